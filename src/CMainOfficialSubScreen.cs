/*
 * Builds the official scenario list, shows details of the selected scenario and starts it. Each
 * time the screen is shown, SetActive may unlock all scenarios for the player. It then rebuilds
 * the buttons into an unlocked table and a locked table, each sorted newest first and then by
 * title, selects the first button and sets the completion bar. Mouse clicks go through
 * OnScenarioClick, which selects a scenario or, on a double click, starts it. Up and down input
 * walk the combined tables by index and simulate clicks on the neighbour. Starting waits one
 * frame, then loads the scenario file and creates an official game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BravoVel;
using System.IO;

public class CMainOfficialSubScreen : CMainSubScreen {
    public UIPanel listPanel;
    public UILabel textTypeTitle;
    public UILabel textTypeDescription;
    public UISprite spriteTypeImage;
    public UIButton scenarioContinue;
    public UIButton moreInfoButton;
    public UISlider progressBar;
    public UILabel progressLabel;
    /// <summary>
    /// Scenarios split by whether the local player has unlocked them; both lists are rebuilt on
    /// every SetActive(true).
    /// </summary>
    private List<ScenarioInformation> mpScenariosLocked = new List<ScenarioInformation>();
    private List<ScenarioInformation> mpScenariosUnlocked = new List<ScenarioInformation>();

    public GameObject dividerObject;
    public UIScrollBar scenarioScroll;
    public ScenarioButton scenarioTemplate;
    public UITable scenarioParent;
    public UITable scenarioUnlockedTable;
    public UITable scenarioLockedTable;

    /// <summary>
    /// Buttons currently created, unlocked ones first and then locked ones; the list is emptied
    /// whenever the screen is hidden or rebuilt.
    /// </summary>
    private List<ScenarioButton> mpScenarios = new List<ScenarioButton>();
    /// <summary>
    /// Selected button; OnScenarioClick, up and down navigation, MoreInfo and RunScenarioStartup
    /// all act on it.
    /// </summary>
    private ScenarioButton mpCurrentScenario;

    /// <summary>
    /// Found by name in Initialise and driven by FocusScrollbarOnSelected. It is separate from
    /// scenarioScroll, which SetCurrentScenario and SetActive reset to 0.
    /// </summary>
    private UIScrollBar m_scrollBarForScenarioList;
    private static string SCENARIO_DIRECTORY;

    public CConfirmOverlay mpConfirm;
    /// <summary>
    /// Time of the last single click, used by OnScenarioClick for double-click detection.
    /// </summary>
    private float clickTime;

    public override void Initialise() {
        base.Initialise();

        InitialiseScrollBarForScenarioList();

        EventDelegate.Set(scenarioContinue.onClick, RunScenarioStartup);
        EventDelegate.Set(moreInfoButton.onClick, MoreInfo);
        // The up and down listeners are registered with this gameObject passed to AddListener.
        CActionManager.instance.AddListener("INPUT_UP", OnUpInput, gameObject);
        CActionManager.instance.AddListener("INPUT_DOWN", OnDownInput, gameObject);
    }

    public override void SetActive(bool b) {
        base.SetActive(b);

        if (b) {
            IPlayerInfo local = CNetworkManager.network.LocalPlayerInfo;

            bool anyScensariosPlayed = false;

            int maxCount = 1;
            int tickCount = 0;

            // If any default scenario has more than zero at element 0 of its stars, everything is
            // unlocked for the player.
            foreach (string officialName in CGameManager.DefaultScenarios) {
                ScenarioInformation si = CGameManager.GetOfficialScenario(officialName);
                if (si != null) {
                    if (local.GetScenarioStars(si)[0] > 0) {
                        anyScensariosPlayed = true;

                        // Fully unlock all scenarios
                        CGameManager.UnlockAllScenariosForPlayer();
                    }
                }              
            }

            // Otherwise, having unlocked any scenario outside the defaults also unlocks them all.
            if (anyScensariosPlayed == false) {
                foreach (ScenarioInformation si in CGameManager.OfficialScenarios) {
                    if (!CGameManager.DefaultScenarios.Contains(si.id) && local.HasUnlockedScenario(si.id) && !CGameManager.DefaultScenarios.Contains(si.id)) {
                        // Fully unlock all scenarios
                        CGameManager.UnlockAllScenariosForPlayer();
                        break;
                    }
                }
            }

            // Destroy all scenario buttons before we create more
            if (mpScenarios.Count > 0) {
                foreach (ScenarioButton script in mpScenarios) {
                    GameObject.Destroy(script.gameObject);
                }
                mpScenarios.Clear();
            }

            // Determine how many scenarios are going to be unlocked
            int scenariosLessCure = 0;
            foreach (ScenarioInformation scenario in CGameManager.OfficialScenarios) {
                string compare = scenario.id;

                // must be nulled for speed tutorial or cure cinematic.
                if (compare != null && !compare.StartsWith("cure_") && compare != "cure") {
                    scenariosLessCure++;
                }
            }

            // Arithmetic: with 10 non-cure scenarios, maxCount is 10 × 3 × 4 = 120.
            maxCount = (scenariosLessCure) * 3 * 4;

            mpScenariosUnlocked.Clear();
            mpScenariosLocked.Clear();

            foreach (ScenarioInformation scenario in CGameManager.OfficialScenarios) {
                string compare = scenario.id;

                // Takes the first five characters so ids starting with "cure_" are caught; ids of
                // four characters or fewer stay whole. A null id is left out, as in the count above.
                if (compare != null && compare.Length > 4) {
                    compare = compare.Substring(0, 5);
                }

                // An id of exactly "cure" is excluded as well, matching the count above.
                if (compare != null && compare != "cure_"
                    && scenario.id != "cure") {

                    // Unlock state is read after the unlock step above, so scenarios unlocked
                    // there land in the unlocked list.
                    if (local.HasUnlockedScenario(scenario.id)) {
                        mpScenariosUnlocked.Add(scenario);
                    } else {
                        mpScenariosLocked.Add(scenario);
                    }
                }
            }

            // ScenarioSort puts a newer created date first when both dates parse as integers and
            // differ; otherwise it orders by localised title.
            mpScenariosUnlocked.Sort(ScenarioSort);
            mpScenariosLocked.Sort(ScenarioSort);

            // Only the unlocked list's return value is added to tickCount for the progress bar.
            tickCount += CreateButtons(0, mpScenariosUnlocked, null, false);
            // Numbering skips one position between the lists. For example, with 5 unlocked
            // scenarios they are named 1 to 5, and the locked names start at 7.
            CreateButtons(mpScenariosUnlocked.Count + 1, mpScenariosLocked, dividerObject, true);

            if (mpScenarios.Count > 0) {
                // A button is selected and shown only when at least one exists.
                mpScenarios[0].GetComponent<UIToggle>().value = true;
                mpCurrentScenario = mpScenarios[0];
                SetCurrentScenario(mpCurrentScenario.scenario);
            }

            // Example: tickCount 30 out of maxCount 120 gives 0.25, labelled 25%. The int cast
            // truncates, so 0.999 shows 99%.
            float progress = (float)tickCount / maxCount;

            progressBar.value = progress;
            progressLabel.text = ((int)(progress * 100)).ToString() + "%";

            // The two child tables reposition now; the parent table repositions only after the end
            // of the frame, after its children.
            StartCoroutine(SortTable());

            scenarioScroll.value = 0;

        } else {
            // Hiding returns the buttons to ScenarioButton's pool instead of destroying them.
            foreach (ScenarioButton s in mpScenarios) {
                ScenarioButton.Recycle(s, false);
            }
            mpScenarios.Clear();
        }
    }

    /// <summary>
    /// Up and down move the selection through the list; Initialise registers them.
    /// </summary>
    private void OnUpInput(CActionManager.ActionType type) {
        // Acts only on the START phase of the action; other phases are ignored.
        if (type != CActionManager.ActionType.START) {
            return;
        }

        UIButton button;
        UIToggle toggle;
        // At the top of the list no move happens; the clamped target is still returned but
        // ignored.
        bool canMovePrevious = GetButtonAndToggleForSibling(-1, out button, out toggle);
        if (canMovePrevious) {
            // The simulated click runs OnScenarioClick for the neighbour, which makes it current;
            // turning its toggle on then shows the selection.
            FakeClickOn(button);
            FakeClickOn(toggle);

            FocusScrollbarOnSelected();
        }
    }

    private void OnDownInput(CActionManager.ActionType type) {
        if (type != CActionManager.ActionType.START) {
            return;
        }

        UIButton button;
        UIToggle toggle;
        bool canMoveNext = GetButtonAndToggleForSibling(1, out button, out toggle);
        if (canMoveNext) {
            FakeClickOn(button);
            FakeClickOn(toggle);

            FocusScrollbarOnSelected();
        }
    }

    private void InitialiseScrollBarForScenarioList() {
        // The true argument includes inactive children, so the bar is found even while it is
        // hidden. The first bar with the matching name wins; if none matches, the field stays
        // null.
        foreach (UIScrollBar scrollBar in GetComponentsInChildren<UIScrollBar>(true)) {
            if (scrollBar.gameObject.name == "ScrollBar_ScenarioList") {
                m_scrollBarForScenarioList = scrollBar;
                return;
            }
        }
    }

    /// <summary>
    /// Creates one button per scenario in info and parents it to the unlocked or locked table by
    /// the player's unlock state. Each button is named with its 1-based position and scenario name
    /// and has its click wired to OnScenarioClick. Returns the sum of SetScenario's results, which
    /// SetActive uses as progress ticks.
    /// </summary>
    private int CreateButtons(int listPosition, List<ScenarioInformation> info, GameObject divider, bool isLocked) {
        int totalScensFakeTick = 0;
        int baseIndex;
        IPlayerInfo local = CNetworkManager.network.LocalPlayerInfo;

        // Each button's cursor anchor gets the back button's anchor as its left neighbour and
        // listPanel as its panel.
        CControllerCursorAnchor left = buttonBack.gameObject.GetComponentInChildren<CControllerCursorAnchor>();

        for (int i = 0; i < info.Count; i++) {
            baseIndex = listPosition + i;

            ScenarioInformation si = info[i];
            ScenarioButton button = ScenarioButton.Create(scenarioTemplate, false);
            // Example: listPosition 0 and i 2 give baseIndex 2 and a name starting "3.Scenario ".
            button.name = (baseIndex + 1).ToString() + ".Scenario " + si.scenName;
            if (local.HasUnlockedScenario(info[i].id)) {
                button.transform.parent = scenarioUnlockedTable.transform;
            } else {
                button.transform.parent = scenarioLockedTable.transform;
            }
            // Scale and position are reset after reparenting; SortTable then has the tables lay
            // the buttons out.
            button.transform.localScale = Vector3.one;
            button.transform.localPosition = Vector3.zero;

            button.gameObject.SetActive(true);

            EventDelegate.Set(button.GetComponent<UIButton>().onClick, OnScenarioClick);

            totalScensFakeTick += button.SetScenario(si, si.scenName, isLocked, false);

            if (button.cursorAnchor != null) {
                button.cursorAnchor.panel = listPanel;
                button.cursorAnchor.left = left;
            }

            mpScenarios.Add(button);
        }

        return totalScensFakeTick;
    }

    private IEnumerator SortTable() {
        scenarioUnlockedTable.repositionNow = true;
        scenarioLockedTable.repositionNow = true;

        yield return new WaitForEndOfFrame();

        scenarioParent.repositionNow = true;
    }

    /// <summary>
    /// Comparison for List.Sort. Integer dates sort newest first: a at 200 and b at 150 returns
    /// -50, so a comes first. If either date fails to parse or the dates are equal, the localised
    /// titles are compared with string.CompareTo.
    /// </summary>
    private int ScenarioSort(ScenarioInformation a, ScenarioInformation b) {
        int timestampA, timestampB;
        if (int.TryParse(a.scenCreatedDate, out timestampA) && int.TryParse(b.scenCreatedDate, out timestampB) && timestampA != timestampB) {
            return timestampB - timestampA;
        }

        return CLocalisationManager.GetText(a.scenTitle).CompareTo(CLocalisationManager.GetText(b.scenTitle));
    }

    /// <summary>
    /// A second click on the current button within the double-click threshold starts its scenario.
    /// Any other click selects the clicked button and restarts the timer. Afterwards, the continue
    /// button is shown only if the current scenario is unlocked.
    /// </summary>
    private void OnScenarioClick() {
        IPlayerInfo local = CNetworkManager.network.LocalPlayerInfo;
        ScenarioButton button = UIButton.current.GetComponent<ScenarioButton>();

        if (mpCurrentScenario == button && (Time.realtimeSinceStartup - clickTime < CActionManager.DOUBLE_CLICK_THRESHOLD)) {
            SetCurrentScenario(mpCurrentScenario.scenario);

            RunScenarioStartup();

        } else {
            clickTime = Time.realtimeSinceStartup;

            mpCurrentScenario = button;
            SetCurrentScenario(mpCurrentScenario.scenario);
        }

        if (!local.HasUnlockedScenario(mpCurrentScenario.scenario.id)) {
            scenarioContinue.gameObject.SetActive(false);
        } else {
            scenarioContinue.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the detail pane from the scenario's localisation keys and icon name. More Info is
    /// shown only when the link is neither empty nor "0".
    /// </summary>
    private void SetCurrentScenario(ScenarioInformation scenario) {
        textTypeTitle.text = CLocalisationManager.GetText(scenario.scenTitle);

        textTypeDescription.text = CLocalisationManager.GetText(scenario.scenDescription);

        spriteTypeImage.spriteName = scenario.scenIcon;

        scenarioScroll.value = 0;

        moreInfoButton.gameObject.SetActive(!String.IsNullOrEmpty(scenario.scenLink) && scenario.scenLink != "0");
    }

    /// <summary>
    /// Applies the same link check as SetCurrentScenario before opening the address.
    /// </summary>
    private void MoreInfo() {
        string url = mpCurrentScenario.scenario.scenLink;
        if (!String.IsNullOrEmpty(url) && url != "0") {
            ElvotixAnalytics.OpenURL(url);
        }
    }

    private void RunScenarioStartup() {
        // Unity's bool conversion on the component treats a missing button as false; nothing
        // starts without a current unlocked scenario.
        if (!mpCurrentScenario || mpCurrentScenario.IsLocked) {
            return;
        }

        CUIManager.instance.SaveBreadcrumbCurrent();

        StartCoroutine(ScenarioStart(mpCurrentScenario.scenario));
    }

    private IEnumerator ScenarioStart(ScenarioInformation si) {
        // skip frame so game shows loading screen
        yield return null;

        // Official is written to the global game type before the game is created.
        CGameManager.gameType = IGame.GameType.Official;
        Scenario s = Scenario.LoadScenario(si.filePath, true);
        // The loaded scenario is tagged with its list entry and marked official before CreateGame
        // receives it.
        s.scenarioInformation = si;
        s.isOfficial = true;
        CGameManager.CreateGame(s, Disease.EDiseaseType.BACTERIA);
    }

    /// <summary>
    /// Finds the button position steps away from the current one in the combined order: unlocked
    /// table children, then locked. Falls back to the first button when none is current. The target
    /// index is clamped, and canMove is false when clamping was needed. For example, with 8
    /// buttons, current index 7 and position +1 give 8, which is clamped to 7; the current button's
    /// components come back with false.
    /// </summary>
    private bool GetButtonAndToggleForSibling(int position, out UIButton button, out UIToggle toggle) {
        ScenarioButton current = mpCurrentScenario;
        if (!current) {
            current = mpScenarios[0];
        }

        string name = current.scenario.id;
        // Looks the button up by scenario id through mpScenarios, then finds its index from the
        // table order.
        UIButton currentButton = TryGetComponentForScenarioNamed<UIButton>(name);

        bool canMove = true;
        Transform nextScenario;
        int autoSelectIndex = TryGetIndexForScenario(currentButton.transform);
        int maxScenarioIndex = GetTotalScenarioCount() - 1;
        int effectiveScenarioIndex = autoSelectIndex + position;

        if (effectiveScenarioIndex < 0) {
            effectiveScenarioIndex = 0;
            canMove = false;
        } else if (effectiveScenarioIndex > maxScenarioIndex) {
            effectiveScenarioIndex = maxScenarioIndex;
            canMove = false;
        }

        nextScenario = TryGetScenarioForIndex(effectiveScenarioIndex);
        button = nextScenario.GetComponent<UIButton>();
        toggle = nextScenario.GetComponent<UIToggle>();

        return canMove;
    }

    /// <summary>
    /// Walks the parent's child tables in order as one list. For example, with tables of 5 and 3
    /// children, index 6 falls in the second table at 6 - 5 = 1. Returns null when the index is out
    /// of range.
    /// </summary>
    private Transform TryGetScenarioForIndex(int seekIndex) {
        Transform result = null;
        int processedCount = 0;

        foreach (Transform scenarioChild in scenarioParent.children) {

            UITable scenarioTable = scenarioChild.GetComponent<UITable>();
            List<Transform> childrenOfTable = scenarioTable.children;

            if (seekIndex >= processedCount && seekIndex < processedCount + childrenOfTable.Count) {
                result = childrenOfTable[seekIndex - processedCount];
                break;
            }

            processedCount += childrenOfTable.Count;
        }

        return result;
    }

    /// <summary>
    /// Inverse of TryGetScenarioForIndex; returns -1 when the transform is in none of the tables.
    /// </summary>
    private int TryGetIndexForScenario(Transform seekTransform) {
        int result = -1;
        int processedCount = 0;

        foreach (Transform scenarioChild in scenarioParent.children) {

            UITable scenarioTable = scenarioChild.GetComponent<UITable>();
            List<Transform> childrenOfTable = scenarioTable.children;

            if (childrenOfTable.Contains(seekTransform)) {
                result = childrenOfTable.IndexOf(seekTransform) + processedCount;
                break;
            }

            processedCount += childrenOfTable.Count;
        }

        return result;
    }

    /// <summary>
    /// Total number of children across all child tables; GetButtonAndToggleForSibling clamps
    /// against this.
    /// </summary>
    private int GetTotalScenarioCount() {
        int result = 0;

        foreach (Transform scenarioChild in scenarioParent.children) {

            UITable scenarioTable = scenarioChild.GetComponent<UITable>();
            List<Transform> childrenOfTable = scenarioTable.children;
            result += childrenOfTable.Count;
        }

        return result;
    }

    /// <summary>
    /// UIButton.current is set during the call because OnScenarioClick reads it to find the clicked
    /// ScenarioButton; it is cleared afterwards.
    /// </summary>
    private void FakeClickOn(UIButton toSelectNext) {
        UIButton.current = toSelectNext;
        EventDelegate.Execute(toSelectNext.onClick);
        UIButton.current = null;
    }

    private void FakeClickOn(UIToggle toSelectNext) {
        toSelectNext.Set(true);
    }

    /// <summary>
    /// Sets the list scroll bar from the selected button's local Y inside scenarioParent. The range
    /// is the parent height minus one item height. Example: item 40, parent 440 and button at y =
    /// -220 give -(-220 + 20) / 400 = 0.5.
    /// </summary>
    private void FocusScrollbarOnSelected() {
        bool includeChildren = true;
        float heightOfItem = NGUIMath.CalculateRelativeWidgetBounds(scenarioTemplate.transform, includeChildren).size.y;
        float scenarioParentStopper = NGUIMath.CalculateRelativeWidgetBounds(scenarioParent.transform, includeChildren).size.y - heightOfItem;

        string name = mpCurrentScenario.scenario.id;
        UIButton currentButton = TryGetComponentForScenarioNamed<UIButton>(name);

        float predictedTopY = scenarioParent.transform.InverseTransformPoint(currentButton.transform.position).y;

        float resultantValue = 1 / scenarioParentStopper * -(predictedTopY + heightOfItem * 0.5f);
        m_scrollBarForScenarioList.value = resultantValue;
    }

    /// <summary>
    /// Returns the component from the last button whose scenario id matches, or null when none
    /// does.
    /// </summary>
    private T TryGetComponentForScenarioNamed<T>(string name) where T : Component {
        T result = default(T);

        foreach (ScenarioButton scenarioButton in mpScenarios) {
            if (scenarioButton.scenario.id == name) {
                result = scenarioButton.gameObject.GetComponent<T>();
            }
        }

        return result;
    }
}
