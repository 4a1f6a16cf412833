/*
 * Drives the new-game menu, where the player picks a game mode and starts it. Initialise wires
 * each mode toggle's onChange to OnClickType and each toggle's image button to ToggleClick.
 * OnClickType, SetActive and the controller path in Update all lead to SetGameType. SetGameType
 * writes CGameManager.gameType, swaps between the cure and standard panels, and fills the title,
 * description and images; for the tutorial modes it also calls Forward at once. Forward reads
 * CGameManager.gameType back to decide whether to create a game or open another sub-screen, so
 * SetGameType must run before it. The tutorial callbacks track whether the main tutorial was
 * finished, and Forward passes that on as the extra-popups option.
 */
using UnityEngine;
using BravoVel;

/// <summary>
/// Implements ITutorial so the tutorial system can report module begin and completion events to it;
/// see the Tutorial Monitoring region at the end.
/// </summary>
public class CMainNewSubScreen : CMainSubScreen, ITutorial {
    public UIToggle buttonClassic;
    public UIToggle buttonSpeed;
    public UIToggle buttonOfficial;
    public UIToggle buttonCustom;
    public UIToggle buttonTutorial;
    public UIToggle buttonCure;

    /// <summary>
    /// buttonStart and buttonStartCure both call Forward directly. The two tutorial start buttons
    /// instead select their tutorial mode through OnClickType, and SetGameType then starts it.
    /// </summary>
    public UIButton buttonStart;
    public UIButton buttonStartCure;
    public UIButton buttonStartCureTutorial;
    public UIButton buttonStartTutorial;

    public UILabel textTypeTitle;
    public UILabel textTypeDescription;
    public UISprite spriteTypeImage;
    public UISprite spriteTypeGlow;

    public CConfirmOverlay mpConfirm;

    public UILabelAutotranslate menuTitleText;

    /// <summary>
    /// SetGameType shows curePanel only for the Cure mode; every other applied type shows
    /// standardPanel.
    /// </summary>
    public GameObject curePanel;
    public GameObject standardPanel;

    //  Cure GameType handling.
    public UILabel textTypeTitleCure;
    public UILabel textTypeDescriptionCure;
    public UISprite spriteTypeImageCure;
    public UISprite spriteTypeGlowCure;
    public UILabel cureStartButtonText;

    /// <summary>
    /// Initialised to false. While it is false, the separate tutorial start button is shown instead
    /// of the tutorial toggle, choosing Tutorial starts it immediately, and OnClickType ignores
    /// toggles that are not on.
    /// </summary>
    private bool cureTheWorld = false;
    /// <summary>
    /// Set by the tutorial callbacks: false when module 1A begins, true when module 27B completes.
    /// Forward copies it into the extra-popups option before starting either tutorial.
    /// </summary>
    private bool tutorialFreePlay = false;

    /// <summary>
    /// clickTime and lastClicked let ToggleClick detect a second click on the same selected toggle
    /// within the double-click threshold.
    /// </summary>
    private float clickTime;

    private UIToggle lastClicked = null;
    /// <summary>
    /// Toggle behind the current selection; set by OnClickType from UIToggle.current and by
    /// SetActive when it restores the selection.
    /// </summary>
    private UIToggle currentToggle;

    public override void Initialise() {
        base.Initialise();

        EventDelegate.Set(buttonStart.onClick, Forward);
        EventDelegate.Set(buttonStartCure.onClick, Forward);

        // Each toggle gets two handlers: the image button's click feeds double-click detection in
        // ToggleClick, while the toggle's onChange selects the mode.
        EventDelegate.Set(buttonClassic.GetComponent<UIImageButton>().onClick, ToggleClick);
        EventDelegate.Set(buttonSpeed.GetComponent<UIImageButton>().onClick, ToggleClick);
        EventDelegate.Set(buttonOfficial.GetComponent<UIImageButton>().onClick, ToggleClick);
        EventDelegate.Set(buttonCustom.GetComponent<UIImageButton>().onClick, ToggleClick);
        EventDelegate.Set(buttonTutorial.GetComponent<UIImageButton>().onClick, ToggleClick);
        EventDelegate.Set(buttonCure.GetComponent<UIImageButton>().onClick, ToggleClick);

        // Classic passes no analytics name, so OnClickType sends no event for it.
        EventDelegate.Set(buttonClassic.onChange, delegate () { OnClickType(IGame.GameType.Classic); });
        EventDelegate.Set(buttonSpeed.onChange, delegate () { OnClickType(IGame.GameType.SpeedRun, "Click Speed Run"); });
        EventDelegate.Set(buttonOfficial.onChange, delegate () { OnClickType(IGame.GameType.Official, "Click Official Scenario"); });
        EventDelegate.Set(buttonCustom.onChange, delegate () { OnClickType(IGame.GameType.Custom, "Click Custom Scenario"); });
        EventDelegate.Set(buttonTutorial.onChange, delegate () { OnClickType(IGame.GameType.Tutorial, "Click Tutorial"); });
        EventDelegate.Set(buttonCure.onChange, delegate () { OnClickType(IGame.GameType.Cure, "Click Cure"); });

        // These start buttons call OnClickType outside a toggle change, and OnClickType lets both
        // tutorial modes through without checking UIToggle.current.
        EventDelegate.Set(buttonStartCureTutorial.onClick, delegate () { OnClickType(IGame.GameType.CureTutorial, "Click Cure Tutorial"); });
        EventDelegate.Set(buttonStartTutorial.onClick, delegate () { OnClickType(IGame.GameType.Tutorial, "Click Tutorial"); });
        // With cureTheWorld false, the standalone tutorial start button is shown and the tutorial
        // toggle is hidden; when it is true, the reverse.
        buttonStartTutorial.gameObject.SetActive(cureTheWorld == false);
        buttonTutorial.gameObject.SetActive(cureTheWorld == true);

        // Register with the tutorial interface so that we know about tutorial events.
        TutorialSystem.RegisterInterface(this);
    }

    /// <summary>
    /// Runs every frame. While controller navigation is on, the selection follows the hovered
    /// widget rather than toggle state: hovering a mode control applies that mode, and then all six
    /// toggles are forced off.
    /// </summary>
    private void Update() {

        // If controller navigation is active, then make sure the disease type can't be changed
        //  by the mouse cursor also having clicked on a different one.

        if (CSteamControllerManager.instance.controllerNavActive) {
            if (CUIManager.instance.IsHovering()) {
                // Get the toggle we're currently hovering.
                UIToggle toggle = CUIManager.instance.GetHover().GetComponent<UIToggle>();
                // Defaults to the current type, so hovering anything that is not one of the listed
                // controls leaves the mode unchanged.
                IGame.GameType gameType = CGameManager.gameType;

                // Get the game type that relates to this toggle.
                if (toggle == buttonClassic) {
                    gameType = IGame.GameType.Classic;
                } else if (toggle == buttonSpeed) {
                    gameType = IGame.GameType.SpeedRun;
                } else if (toggle == buttonOfficial) {
                    gameType = IGame.GameType.Official;
                } else if (toggle == buttonCustom) {
                    gameType = IGame.GameType.Custom;
                } else if (toggle == buttonTutorial) {
                    gameType = IGame.GameType.Tutorial;
                } else if (toggle == buttonCure) {
                    gameType = IGame.GameType.Cure;
                } else if (toggle == buttonStartCureTutorial) {
                    gameType = IGame.GameType.CureTutorial;
                } else if (toggle == buttonStartTutorial) {
                    gameType = IGame.GameType.Tutorial;
                }

                // If the current game type is different to the game type we're currently hovering,
                //  then update the current game type.
                if (CGameManager.gameType != gameType) {
                    // Called only when the mode differs. SetGameType therefore runs once per
                    // change of hovered mode rather than every frame, which also keeps the
                    // tutorial modes, which call Forward, from starting repeatedly.
                    SetGameType(gameType);
                }
            }

            // Clear all toggles so that controller input doesn't change the selection.
            buttonClassic.value = false;
            buttonSpeed.value = false;
            buttonOfficial.value = false;
            buttonCustom.value = false;
            buttonTutorial.value = false;
            buttonCure.value = false;
        }
    }

    /// <summary>
    /// When the screen is shown, restores the previous mode so the panel matches
    /// CGameManager.gameType.
    /// </summary>
    public override void SetActive(bool b) {
        base.SetActive(b);
        if (b) {
            if (CSteamControllerManager.instance.controllerNavActive) {
                // On controller, set the game type to whatever it was last time we were on this menu (or classic if it was a MP game
                //  or the tutorial, and cure after the cure tutorial, so that neither tutorial starts again).
                IGame.GameType lastType = CGameManager.gameType == IGame.GameType.CureTutorial ? IGame.GameType.Cure : CGameManager.gameType;
                // The mapping happens in two steps: CureTutorial first becomes Cure, then Invalid
                // or Tutorial become Classic. For example, SpeedRun stays SpeedRun, while a
                // missing type (Invalid) gives Classic.
                SetGameType(lastType == IGame.GameType.Invalid || lastType == IGame.GameType.Tutorial ? IGame.GameType.Classic : lastType);

            } else {
                // If using mouse, select the appropriate toggle based on the current game type.
                switch (CGameManager.gameType) {
                    case IGame.GameType.Invalid:
                    case IGame.GameType.Classic:
                        currentToggle = buttonClassic;
                        // The explicit SetGameType call below applies the mode even if the toggle
                        // was already on.
                        currentToggle.value = true;
                        SetGameType(IGame.GameType.Classic);
                        break;
                    case IGame.GameType.Custom:
                        currentToggle = buttonCustom;
                        currentToggle.value = true;
                        SetGameType(IGame.GameType.Custom);
                        break;
                    case IGame.GameType.Official:
                        currentToggle = buttonOfficial;
                        currentToggle.value = true;
                        SetGameType(IGame.GameType.Official);
                        break;
                    case IGame.GameType.SpeedRun:
                        currentToggle = buttonSpeed;
                        currentToggle.value = true;
                        SetGameType(IGame.GameType.SpeedRun);
                        break;
                    // SetGameType(Tutorial) would start the tutorial again, so Classic, which shows
                    // the tutorial's start button, is selected.
                    case IGame.GameType.Tutorial:
                        currentToggle = buttonClassic;
                        currentToggle.value = true;
                        SetGameType(IGame.GameType.Classic);
                        break;
                    case IGame.GameType.Cure:
                        currentToggle = buttonCure;
                        currentToggle.value = true;
                        SetGameType(IGame.GameType.Cure);
                        break;
                    // CureTutorial has no toggle of its own, so the cure toggle is highlighted and
                    // Cure selected; SetGameType(CureTutorial) would start the cure tutorial again.
                    case IGame.GameType.CureTutorial:
                        currentToggle = buttonCure;
                        currentToggle.value = true;
                        SetGameType(IGame.GameType.Cure);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Called on every click of a mode toggle's image button. Under controller navigation, a single
    /// click starts the selected mode. With the mouse, the mode starts on a second click on the
    /// same, still-selected toggle within CActionManager.DOUBLE_CLICK_THRESHOLD seconds of the
    /// first. Any other click records its time and toggle for the next comparison.
    /// </summary>
    private void ToggleClick() {
        // Does nothing until some toggle has been selected.
        if (currentToggle != null) {
            // Example: clicks on the same toggle at 10.0 s and 10.2 s start the mode if the
            // threshold exceeds 0.2. A click on a different toggle in between replaces
            // lastClicked, so the pair no longer matches.
            if (CSteamControllerManager.instance.controllerNavActive || ((lastClicked == currentToggle) && lastClicked.value && ((Time.realtimeSinceStartup - clickTime) < CActionManager.DOUBLE_CLICK_THRESHOLD))) {
                Forward();
                return;
            } else {
                // realtimeSinceStartup is unaffected by Time.timeScale, so the double-click timing
                // holds even while the game is paused or slowed.
                clickTime = Time.realtimeSinceStartup;
                lastClicked = currentToggle;
            }
        }
    }

    /// <summary>
    /// Handles a mode choice from a toggle or from a tutorial start button. It sends the named
    /// analytics event if one is given, remembers UIToggle.current as currentToggle and applies the
    /// mode.
    /// </summary>
    private void OnClickType(IGame.GameType gameMode, string analytics = null) {
        // While cureTheWorld is false, non-tutorial modes are accepted only from a toggle that is
        // now on. This stops the onChange fired when a toggle switches off from changing the mode.
        if (!cureTheWorld && !(gameMode == IGame.GameType.CureTutorial || gameMode == IGame.GameType.Tutorial)) {
            if (UIToggle.current == null || !UIToggle.current.value) {
                return;
            }
        }

        if (!string.IsNullOrEmpty(analytics)) {
            Analytics.Event(analytics);
        }

        currentToggle = UIToggle.current;
        SetGameType(gameMode);
    }

    /// <summary>
    /// The single place where a mode is applied. It writes the global game type first and then
    /// updates the UI, and it must run before Forward, which reads that global.
    /// </summary>
    private void SetGameType(IGame.GameType eType) {
        // The global is written even for multiplayer or unknown types, which return from the
        // switch below without touching labels or images.
        CGameManager.gameType = eType;
        curePanel.SetActive(eType == IGame.GameType.Cure);
        standardPanel.SetActive(eType != IGame.GameType.Cure);

        // Prefix for the two sprite names: the A suffix names the main image and B its glow. For
        // example, Classic gives Classic_Mode_A and Classic_Mode_B.
        string titleImageLocString = null;
        switch (eType) {
            case IGame.GameType.Classic:
                textTypeTitle.text = CLocalisationManager.GetText("FE_Game_Mode_Classic");
                textTypeDescription.text = CLocalisationManager.GetText("FE_Game_Mode_Classic_Text");
                titleImageLocString = "Classic_Mode_";
                // The tutorial start button is shown only with Classic; SpeedRun, Official and
                // Custom hide it.
                buttonStartTutorial.gameObject.SetActive(true);
                break;
            case IGame.GameType.SpeedRun:
                textTypeTitle.text = CLocalisationManager.GetText("Speed Run");
                textTypeDescription.text = CLocalisationManager.GetText("FE_Game_Mode_Speed_Run_Text");
                titleImageLocString = "Speedrun_Mode_";
                buttonStartTutorial.gameObject.SetActive(false);
                break;
            case IGame.GameType.Official:
                textTypeTitle.text = CLocalisationManager.GetText("FE_Game_Mode_Official_Scenarios");
                textTypeDescription.text = CLocalisationManager.GetText("FE_Game_Mode_Official_Scenarios_Text");
                titleImageLocString = "Scenario_Mode_";
                buttonStartTutorial.gameObject.SetActive(false);
                break;
            case IGame.GameType.Custom:
                textTypeTitle.text = CLocalisationManager.GetText("FE_Game_Mode_Custom_Scenarios");
                textTypeDescription.text = CLocalisationManager.GetText("FE_Game_Mode_Custom_Scenarios_Text");
                titleImageLocString = "Custom_Scenario_Mode_";
                buttonStartTutorial.gameObject.SetActive(false);
                break;
            case IGame.GameType.Tutorial:
                textTypeTitle.text = CLocalisationManager.GetText("FE_Help_Tutorial");
                textTypeDescription.text = CLocalisationManager.GetText("FE_Game_Mode_Tutorial_Text");
                titleImageLocString = "Tutorial_Mode_";

                // With cureTheWorld false, selecting Tutorial starts it straight away through
                // Forward, which is why SetActive never passes Tutorial back in.
                if (cureTheWorld == false) {
                    Forward();
                }
                break;
            case IGame.GameType.Cure:
                textTypeTitleCure.text = CLocalisationManager.GetText("FE_Game_Mode_Cure");
                textTypeDescriptionCure.text = CLocalisationManager.GetText("Can you save the world?");
                titleImageLocString = "Cure_Mode_";
                break;

            case IGame.GameType.CureTutorial:
                textTypeTitleCure.text = CLocalisationManager.GetText("CURE TUTORIAL");
                textTypeDescriptionCure.text = CLocalisationManager.GetText("Tutorial for cure");
                titleImageLocString = "Cure_Mode_";
                // The cure tutorial always starts as soon as it is selected.
                Forward();
                break;

            case IGame.GameType.VersusMP:
            case IGame.GameType.CoopMP:
            default:
                // Returns before the sprite update, so these types leave the previous images in
                // place.
                return;
        }

        if (eType == IGame.GameType.Cure) {
            // Without the cure DLC, the start button offers to get it instead; Forward makes the
            // same check.
            cureStartButtonText.text = Main.HasCureDLC() ? CLocalisationManager.GetText("Play") : CLocalisationManager.GetText("FE_Get_DLC");
        }

        // Every case that reaches this point sets the prefix, so the images are always updated for
        // the handled modes.
        if (titleImageLocString != null) {
            if (eType == IGame.GameType.Cure) {
                spriteTypeImageCure.spriteName = titleImageLocString + "A";
                spriteTypeGlowCure.spriteName = titleImageLocString + "B";
                // MarkAsChanged makes the widget redraw with the new sprite, and MakePixelPerfect
                // resizes it to the sprite's native size.
                spriteTypeImageCure.MarkAsChanged();
                spriteTypeImageCure.MakePixelPerfect();
                spriteTypeGlowCure.MarkAsChanged();
                spriteTypeGlowCure.MakePixelPerfect();
            } else {
                spriteTypeImage.spriteName = titleImageLocString + "A";
                spriteTypeGlow.spriteName = titleImageLocString + "B";
                spriteTypeImage.MarkAsChanged();
                spriteTypeImage.MakePixelPerfect();
                spriteTypeGlow.MarkAsChanged();
                spriteTypeGlow.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// Acts on the mode stored in CGameManager.gameType, not on which button was pressed. Classic,
    /// Cure (with the DLC) and the scenario modes save a breadcrumb before leaving. Classic and
    /// Cure create a game directly, and the scenario modes open their own sub-screen.
    /// </summary>
    protected override void Forward() {
        switch (CGameManager.gameType) {
            case IGame.GameType.Classic:
                CUIManager.instance.SaveBreadcrumbCurrent();
                // No scenario is passed. Classic and Cure create the same bacteria game here, so
                // the mode difference is carried only by CGameManager.gameType.
                CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
                break;
            case IGame.GameType.Cure:
                if (Main.HasCureDLC()) {
                    CUIManager.instance.SaveBreadcrumbCurrent();
                    CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
                } else {
                    // Without the DLC, no game is created and no breadcrumb is saved; the DLC
                    // website opens instead, with gameScreen cast to CMainMenuScreen for this.
                    Analytics.Event("Click CureDLC NewGame");
                    (gameScreen as CMainMenuScreen).OpenCureDLCWebsite();
                }
                break;
            case IGame.GameType.SpeedRun:
                CUIManager.instance.SaveBreadcrumbCurrent();
                CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Menu_Sub_Speedrun"));
                break;
            case IGame.GameType.Official:
                CUIManager.instance.SaveBreadcrumbCurrent();
                CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Menu_Sub_Official"));
                break;
            case IGame.GameType.Custom:
                CUIManager.instance.SaveBreadcrumbCurrent();
                CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Menu_Sub_Custom"));
                break;
            case IGame.GameType.Tutorial: {
                // Tutorial options: auto-pause on and back-button pause off. Extra popups are on
                // only after the tutorial has been completed, as recorded in tutorialFreePlay.
                COptionsManager.instance.mbAutoPause = true;
                COptionsManager.instance.mbExtraPopups = tutorialFreePlay;
                COptionsManager.instance.mbBackPause = false;
                (TutorialSystem.Instance as PIETutorialSystem).ResetAndRewind();
                CGameManager.CreateGame(null, Disease.EDiseaseType.TUTORIAL);
                // Goes straight to the game setup screen rather than to a sub-screen, and saves no
                // breadcrumb.
                CGSScreen gsscreen = CUIManager.instance.GetScreen("GameSetupScreen") as CGSScreen;
                CUIManager.instance.SetActiveScreen(gsscreen, 0, 0, null, false);
                break;
            }
            case IGame.GameType.CureTutorial: {
                COptionsManager.instance.mbAutoPause = true;
                COptionsManager.instance.mbExtraPopups = tutorialFreePlay;
                COptionsManager.instance.mbBackPause = false;
                (TutorialSystem.Instance as PIETutorialSystem).ResetAndRewind();
                CGameManager.CreateGame(null, Disease.EDiseaseType.CURETUTORIAL);
                // Same sequence as Tutorial, but with the cure tutorial disease type and the cure
                // setup screen.
                CGSScreen gsscreen = CUIManager.instance.GetScreen("GameSetupScreen_Cure") as CGSScreen;
                CUIManager.instance.SetActiveScreen(gsscreen, 0, 0, null, false);
                break;
            }

            case IGame.GameType.VersusMP:
            case IGame.GameType.CoopMP:
            default:
                // Multiplayer and other types do nothing here.
                break;
        }
    }

    #region Tutorial Monitoring
    /// <summary>
    /// Only module 1A is acted on; all other modules fall through the switch.
    /// </summary>
    public void OnTutorialBegin(Tutorial.Module withModule) {
        string moduleName = withModule.Name;
        switch (moduleName) {
            case "1A":
                // Starting from the beginning of the tutorial so turn free play mode off.
                tutorialFreePlay = false;
                // Applied to the options at once as well as stored, so a tutorial already running
                // gets the new setting without waiting for Forward.
                COptionsManager.instance.mbExtraPopups = tutorialFreePlay;
                break;
        }
    }
    public void OnTutorialComplete(Tutorial.Module completedModule) {
        string moduleName = completedModule.Name;
        switch (moduleName) {
            // 27B is treated as the end of the tutorial. Later tutorial starts from Forward then
            // enable extra popups until 1A begins again.
            case "27B":
                // Finished the tutorial so turn free play mode on.
                tutorialFreePlay = true;
                COptionsManager.instance.mbExtraPopups = tutorialFreePlay;
                break;
        }
    }
    /// <summary>
    /// The remaining tutorial events need no action on this screen.
    /// </summary>
    public void OnTutorialSkip(Tutorial.Module skippedModule) { }
    public void OnTutorialModeExit(Tutorial.Module currentModule) { }
    public void OnTutorialSuspend(Tutorial.Module currentModule) { }
    public void OnTutorialResume(Tutorial.Module currentModule) { }
    #endregion
}
