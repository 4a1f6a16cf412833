// The host's part: builds the program's scene in code, as the engine would load it, runs frames and
// acts as a user would (clicks by SendMessage, keys by Input), printing what the screens show.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The objects of the scene that the host acts on.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Parent of every object BuildScene makes. It stays inactive while the fields are wired and is
    /// switched on as the last step of building.
    /// </summary>
    public GameObject root;
    /// <summary>
    /// Holds the input actions that AddAction registers. Each action is one index across its
    /// parallel lists.
    /// </summary>
    public CActionManager actions;
    public CSteamControllerManager controller;
    /// <summary>
    /// The screen switcher. Print reads its activeScreen, and every screen made by Screen&lt;T&gt;
    /// is added to its screens list so it can be found by name.
    /// </summary>
    public CUIManager ui;
    public CMainMenuScreen mainMenu;
    public CMainSubScreen mainSub;
    /// <summary>
    /// The new game sub-screen: its toggles pick the game type and its Start buttons begin a game.
    /// </summary>
    public CMainNewSubScreen newGameSub;
    public CMainOfficialSubScreen officialSub;
    public CMainOptionsSubScreen options;
    /// <summary>
    /// Switches the main menu to the new game sub-screen, saving a breadcrumb first.
    /// </summary>
    public ButtonChooseSubScreen buttonNewGame;
    public ButtonChooseScreen buttonSetup;
    public CGSScreen gameSetup;
    public ButtonChooseScreen buttonPlay;
    public CHUDScreen hud;
    public ButtonChooseScreen buttonDisease;
    public ButtonChooseScreen buttonWorld;
    public ButtonChooseScreen buttonPause;
    public CConfirmOverlay confirm;
    /// <summary>
    /// The map's manager. It holds the country views, the bubble and boat templates and the sea
    /// route, and once they are made, the bubbles in mpBonuses.
    /// </summary>
    public CInterfaceManager map;
    /// <summary>
    /// One view per id in BuildScene's ids array, in that order.
    /// </summary>
    public List<CountryView> countries = new List<CountryView>();
}

public static class Program
{
    public static void Main()
    {
        // Building ends by switching the root on, so one step lets the woken objects run before
        // the first print.
        GameScene scene = BuildScene();
        Engine.Step();
        Print(scene);

        Console.WriteLine("> click New Game");
        // SendMessage calls OnClick on every component of the button's object, as a real click
        // would. The step after it lets the switch settle before printing.
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        Print(scene);

        Console.WriteLine("> press Escape");
        // Escape is bound to INPUT_EXIT in BuildScene. Press holds it down for one step and
        // releases it in the next.
        Press(KeyCode.Escape);
        Print(scene);

        Console.WriteLine("> click New Game, then Start with Classic chosen");
        scene.buttonNewGame.SendMessage("OnClick");
        Engine.Step();
        // Start is clicked without any toggle being clicked, so the game type is whatever the new
        // game sub-screen holds at this point.
        scene.newGameSub.buttonStart.SendMessage("OnClick");
        Print(scene);

        // The step lets the map make its bubbles before their countries are listed.
        Engine.Step();
        Console.WriteLine("Bubbles: " + string.Join(", ", scene.map.mpBonuses.ConvertAll(b => b.mpCountry.countryId)));
        Console.WriteLine("> click the bubble on china");
        // Find gives null if no bubble sits on china, so this relies on one being there.
        // OnMouseDown is sent to the bubble's object as a mouse press would send it.
        scene.map.mpBonuses.Find(b => b.mpCountry.countryId == "china").SendMessage("OnMouseDown");
        // Shows whether the press set the local disease's nexus and moved the game state on, as
        // CCountrySelect.CountrySelected does.
        Console.WriteLine("Nexus: " + CNetworkManager.network.LocalPlayerInfo.disease.nexus.name + ", " + CGameManager.game.CurrentGameState);

        // What the simulation would do: a boat sets off from the United States for the United Kingdom.
        World.instance.AddVehicle(new Vehicle { type = Vehicle.EVehicleType.Boat, source = World.instance.GetCountry("usa"), destination = World.instance.GetCountry("uk"), actingDisease = CNetworkManager.network.LocalPlayerInfo.disease });
        // The step lets the map turn the new vehicle into a boat. GetComponentsInChildren without
        // an argument skips inactive objects, so the hidden boat template is passed over and [0]
        // is the first active boat under the map.
        Engine.Step();
        BoatObject boat = scene.map.GetComponentsInChildren<BoatObject>()[0];
        Console.WriteLine(boat.name + " leaves usa at " + boat.transform.position);
        Console.WriteLine("> play four days");
        bool arrived = false;
        // 4 * 60 treats a day as 60 steps. With <= the loop runs 241 steps, for i from 0 to 240.
        for (int i = 0; i <= 4 * 60; i++)
        {
            Engine.Step();
            // The flag makes the arrival print only once, on the first step in which uk's
            // arrivedVehicles is not empty. The day printed is the disease turn at that step.
            if (!arrived && World.instance.GetCountry("uk").arrivedVehicles.Count > 0)
            {
                arrived = true;
                Console.WriteLine(boat.name + " arrived in uk at " + boat.transform.position + " on day " + World.instance.DiseaseTurn);
            }
        }
        // activeSelf shows whether the boat's object is still switched on after the four days.
        Console.WriteLine(boat.name + " shown: " + boat.gameObject.activeSelf);
        foreach (Country country in World.instance.countries)
        {
            Console.WriteLine("  " + country.name + ": " + country.totalInfected + " infected, " + country.deadPopulation + " dead");
        }
        foreach (IGame.NewsItem item in World.instance.news)
        {
            // Each parameter fills the first %s still left, in order. For example, "%s reaches %s"
            // with values A and B gives "A reaches B". A parameter with no %s left is dropped, a
            // %s with no parameter stays as it is, and a %s inside a value is filled by the next
            // parameter.
            string headline = item.headline.text;
            foreach (StringParameter parameter in item.headline.parameters)
            {
                // Substring(0, at) keeps the text before the marker, and at + 2 skips the marker's
                // two characters.
                int at = headline.IndexOf("%s");
                if (at >= 0)
                    headline = headline.Substring(0, at) + parameter.value + headline.Substring(at + 2);
            }
            Console.WriteLine("  News, day " + item.turn + ": " + headline);
        }
        // The display date is the world's start date moved on by DiseaseTurn days.
        Console.WriteLine("Day " + World.instance.DiseaseTurn + ", " + CGameManager.GetDisplayDate());

        Console.WriteLine("> press Escape, choose Official and Start");
        Press(KeyCode.Escape);
        // The Official toggle is clicked before Start, so the new game sub-screen holds that
        // choice when Start runs.
        scene.newGameSub.buttonOfficial.SendMessage("OnClick");
        scene.newGameSub.buttonStart.SendMessage("OnClick");
        Engine.Step();
        Print(scene);
        CMainOfficialSubScreen official = scene.officialSub;
        // Unlocked buttons are listed before locked ones. Each child of the two tables is expected
        // to carry a ScenarioButton, as the template built in WireOfficial does.
        foreach (UITable table in new[] { official.scenarioUnlockedTable, official.scenarioLockedTable })
        {
            foreach (Transform child in table.children)
            {
                ScenarioButton button = child.GetComponent<ScenarioButton>();
                Console.WriteLine("  " + button.title.text + (button.IsLocked ? " (locked)" : ""));
            }
        }
        // The title label names the scenario that is selected.
        Console.WriteLine("Progress: " + official.progressLabel.text + ", selected: " + official.textTypeTitle.text);
        Console.WriteLine("> press Down");
        // DownArrow is bound to INPUT_DOWN. The labels read next show whether the selection moved
        // and whether Continue is shown for the new choice.
        Press(KeyCode.DownArrow);
        Console.WriteLine("Selected: " + official.textTypeTitle.text + ", Continue shown: " + official.scenarioContinue.gameObject.activeSelf);
        Console.WriteLine("> press Up, click Continue");
        // Up returns to the earlier selection before Continue is clicked.
        Press(KeyCode.UpArrow);
        official.scenarioContinue.SendMessage("OnClick");
        Engine.Step();
        Print(scene);

        Console.WriteLine("> press Escape twice, choose Cure and Start");
        // Press releases the key between the two calls, so they are two separate presses and not
        // one long hold.
        Press(KeyCode.Escape);
        Press(KeyCode.Escape);
        scene.newGameSub.buttonCure.SendMessage("OnClick");
        // The cure Start button's label is read after the Cure toggle is clicked and before that
        // button is.
        Console.WriteLine("Start button: " + scene.newGameSub.cureStartButtonText.text);
        scene.newGameSub.buttonStartCure.SendMessage("OnClick");
        Print(scene);

        Application.Quit();
    }

    /// <summary>
    /// The key is held for exactly one step, then released for another, so code that reads Input
    /// sees it go down and then up.
    /// </summary>
    private static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    /// <summary>
    /// Writes the active screen's name and the names of the sub-screens whose isActive is true, in
    /// the order of its subScreens list. It needs ui.activeScreen to be set.
    /// </summary>
    private static void Print(GameScene scene)
    {
        IGameScreen screen = scene.ui.activeScreen;
        var shown = new List<string>();
        foreach (IGameSubScreen subScreen in screen.subScreens)
        {
            if (subScreen.isActive)
                shown.Add(subScreen.name);
        }
        Console.WriteLine("Screen: " + screen.name + " [" + string.Join(", ", shown) + "]");
    }

    /// <summary>
    /// Builds the scene as the engine loads it: every object with its fields wired before it awakes,
    /// the screens hidden until Main shows one.
    /// </summary>
    public static GameScene BuildScene()
    {
        var scene = new GameScene();
        scene.root = new GameObject("Scene");
        // Components added below an inactive root are not woken yet, so their fields can be set
        // first.
        scene.root.SetActive(false);

        GameObject managers = Child("Managers", scene.root);
        COptionsManager options = managers.AddComponent<COptionsManager>();
        // The version is set on the options manager before it awakes.
        options.version = "1.0";
        Analytics analytics = managers.AddComponent<Analytics>();
        // ga points at a sibling component on the same object.
        analytics.ga = managers.AddComponent<GoogleAnalytics>();
        scene.actions = managers.AddComponent<CActionManager>();
        // Each AddAction call appends one entry to every action list, so the order of the calls
        // sets each action's index.
        AddAction(scene.actions, "INPUT_CONTINUE", KeyCode.Return, ESteamControllerDigitalAction.menu_select);
        AddAction(scene.actions, "INPUT_EXIT", KeyCode.Escape, ESteamControllerDigitalAction.none);
        // The chat action has no key, only a controller button.
        AddAction(scene.actions, "SC_INPUT_CHAT_MESSAGE", KeyCode.None, ESteamControllerDigitalAction.main_chat);
        AddAction(scene.actions, "INPUT_UP", KeyCode.UpArrow, ESteamControllerDigitalAction.menu_up);
        AddAction(scene.actions, "INPUT_DOWN", KeyCode.DownArrow, ESteamControllerDigitalAction.menu_down);
        scene.controller = managers.AddComponent<CSteamControllerManager>();
        // The UI camera and the bubble camera are the same Camera, on the managers object.
        scene.controller.uiCamera = managers.AddComponent<Camera>();
        scene.controller.bubbleCamera = scene.controller.uiCamera;
        scene.controller.fakeCursor = Child("FakeCursor", managers).AddComponent<UITexture>();
        // A curve with keys at (0,0) and (1,1).
        scene.controller.joystickCursorCurve = new AnimationCurve(new Vector2(0f, 0f), new Vector2(1f, 1f));
        // Menu is the default action set. The HUD is given MainGame further down.
        scene.controller.defaultActionSet = ESteamControllerActionSet.Menu;
        scene.ui = managers.AddComponent<CUIManager>();
        managers.AddComponent<PIETutorialSystem>();
        managers.AddComponent<CSoundManager>();
        managers.AddComponent<Main>();

        scene.confirm = Child("Red_Confirm_Overlay", scene.root).AddComponent<CConfirmOverlay>();
        // The confirm overlay starts hidden and is listed in overlays, which IsActiveOverlay and
        // GetOpenOverlay search.
        scene.confirm.gameObject.SetActive(false);
        scene.ui.overlays.Add(scene.confirm);

        // The main menu: its first sub-screen, and the new game sub-screen it leads to.
        scene.mainMenu = Screen<CMainMenuScreen>("MainMenuScreen", scene);
        scene.mainMenu.cureDLCUrl = "https://store.steampowered.com/app/0/";
        scene.mainSub = SubScreen<CMainSubScreen>("Menu_Sub_Main", scene.mainMenu);
        // mainSub is the main menu's only initial sub-screen.
        scene.mainMenu.initialSubScreens.Add(scene.mainSub);
        scene.newGameSub = SubScreen<CMainNewSubScreen>("Menu_Sub_New", scene.mainMenu);
        WireNewGame(scene.newGameSub);
        scene.officialSub = SubScreen<CMainOfficialSubScreen>("Menu_Sub_Official", scene.mainMenu);
        WireOfficial(scene.officialSub);
        // The speed-run and custom sub-screens exist only by name and are not kept in GameScene.
        SubScreen<CMainSubScreen>("Menu_Sub_Speedrun", scene.mainMenu);
        SubScreen<CMainSubScreen>("Menu_Sub_Custom", scene.mainMenu);
        scene.buttonNewGame = Child("Button_NewGame", scene.mainSub.gameObject).AddComponent<ButtonChooseSubScreen>();
        scene.buttonNewGame.gameObject.AddComponent<CControllerCursorAnchor>();
        // With saveBreadcrumb set, the main menu and its showing sub-screens are pushed before the
        // switch, which gives GoBack a place to return to.
        scene.buttonNewGame.saveBreadcrumb = true;
        scene.buttonNewGame.subScreens = new IGameSubScreen[] { scene.newGameSub };
        scene.options = SubScreen<CMainOptionsSubScreen>("Main_Sub_Options", scene.mainMenu);
        scene.options.resolutionList = Child("List_Resolutions", scene.options.gameObject).AddComponent<UIDropdownPopupList>();
        // Button_Setup is the second child of mainSub after Button_NewGame, so ScreenButton places
        // it at y -200.
        scene.buttonSetup = ScreenButton("Button_Setup", scene.mainSub, "GameSetupScreen");

        // The game set-up screens lead to the game's HUD, and the HUD to the disease and world screens.
        scene.gameSetup = Screen<CGSScreen>("GameSetupScreen", scene);
        // A plain IGameSubScreen is the set-up screen's first sub-screen and carries the Play
        // button, which ScreenButton places at y -100.
        IGameSubScreen setupSub = SubScreen<IGameSubScreen>("GS_Sub_Main", scene.gameSetup);
        scene.gameSetup.initialSubScreens.Add(setupSub);
        scene.buttonPlay = ScreenButton("Button_Play", setupSub, "HUDScreen");
        // A second set-up screen, for cure games, with its own initial sub-screen.
        CGSScreen cureSetup = Screen<CGSScreen>("GameSetupScreen_Cure", scene);
        cureSetup.initialSubScreens.Add(SubScreen<IGameSubScreen>("GS_Sub_Cure", cureSetup));
        scene.hud = Screen<CHUDScreen>("HUDScreen", scene);
        // The ability sub-screen is both the HUD's first sub-screen and the one its three buttons
        // sit on.
        scene.hud.abilitySubscreen = SubScreen<CHUDAbilitySubScreen>("HUD_Sub_Abilities", scene.hud);
        scene.hud.initialSubScreens.Add(scene.hud.abilitySubscreen);
        scene.hud.chatOverlay = Child("Chat_Overlay", scene.hud.gameObject).AddComponent<CChatOverlay>();
        // Only the HUD is given the MainGame action set. CUIManager passes each newly shown screen
        // to UpdateActionSet.
        scene.controller.actionSetScreenAssignments = new[] { new CSteamControllerManager.ActionSetScreenAssignment { actionSet = ESteamControllerActionSet.MainGame, screens = new IGameScreen[] { scene.hud } } };
        scene.buttonDisease = ScreenButton("Button_Disease", scene.hud.abilitySubscreen, "DiseaseScreen");
        scene.buttonWorld = ScreenButton("Button_World", scene.hud.abilitySubscreen, "WorldScreen");
        // The three ability buttons lie at y -100, -200 and -300.
        scene.buttonPause = ScreenButton("Button_Pause", scene.hud.abilitySubscreen, "PauseScreen");
        // Each of these screens gets one initial sub-screen named after it with _Sub.
        // MPPauseScreen is the name CUIManager opens for the multiplayer pause.
        foreach (string name in new[] { "DiseaseScreen", "WorldScreen", "PauseScreen", "MPPauseScreen" })
        {
            IGameScreen screen = Screen<IGameScreen>(name, scene);
            screen.initialSubScreens.Add(SubScreen<IGameSubScreen>(name + "_Sub", screen));
        }

        // The map: a view for each country of the world data, a sea route, and the bubble and boat
        // that the map copies.
        GameObject map = Child("Map", scene.root);
        scene.map = map.AddComponent<CInterfaceManager>();
        // Each view sits 2 units right of the one before it, so china is at x 0, usa at 4 and uk
        // at 8.
        string[] ids = { "china", "india", "usa", "brazil", "uk", "egypt" };
        for (int i = 0; i < ids.Length; i++)
        {
            CountryView view = Child("Country_" + ids[i], map).AddComponent<CountryView>();
            view.countryId = ids[i];
            view.transform.localPosition = new Vector3(i * 2f, 0f, 0f);
            scene.countries.Add(view);
        }
        scene.map.countryViews.AddRange(scene.countries);
        // Local and other players' bubbles share one template.
        scene.map.localBonusTemplate = scene.map.otherBonusTemplate = Bubble(map);
        scene.map.boatTemplate = Boat(map);
        GameObject route = Child("Route_usa_uk", map);
        Spline spline = route.AddComponent<Spline>();
        for (int i = 0; i < 3; i++)
        {
            // -i % 2 is (-i) % 2, so the nodes sit at (4,0,0), (6,-1,0) and (8,0,0). With the map
            // at the origin they run from usa's x to uk's, dipping in the middle.
            Child("Node" + i, route).AddComponent<SplineNode>().transform.position = new Vector3(4f + i * 2f, -i % 2, 0f);
        }
        // The route is keyed by the ids of the two countries it joins.
        scene.map.routes.Add(new RouteBoat { from = "usa", to = "uk", spline = spline });

        // Switching the root on wakes every object built above at once, all with their fields
        // already set.
        scene.root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Wires every field of the new game sub-screen to a fresh child object. The cure panel has its
    /// own title, description, image and glow, separate from the standard panel's.
    /// </summary>
    private static void WireNewGame(CMainNewSubScreen sub)
    {
        GameObject go = sub.gameObject;
        sub.buttonBack = Child("Button_Back", go).AddComponent<UIButton>();
        // All six toggles share group 1, so only one game type is picked at a time. Toggle places
        // them by child count, so Classic, the second child after Button_Back, is at y 100 and
        // each next toggle is 50 lower.
        sub.buttonClassic = Toggle("Toggle_Classic", go, 1);
        sub.buttonSpeed = Toggle("Toggle_SpeedRun", go, 1);
        sub.buttonOfficial = Toggle("Toggle_Official", go, 1);
        sub.buttonCustom = Toggle("Toggle_Custom", go, 1);
        sub.buttonTutorial = Toggle("Toggle_Tutorial", go, 1);
        sub.buttonCure = Toggle("Toggle_Cure", go, 1);
        sub.buttonStart = Child("Button_Start", go).AddComponent<UIButton>();
        sub.buttonStartTutorial = Child("Button_StartTutorial", go).AddComponent<UIButton>();
        sub.standardPanel = Child("Panel_Standard", go);
        sub.textTypeTitle = Child("Title", sub.standardPanel).AddComponent<UILabel>();
        sub.textTypeDescription = Child("Description", sub.standardPanel).AddComponent<UILabel>();
        sub.spriteTypeImage = Child("Image", sub.standardPanel).AddComponent<UISprite>();
        sub.spriteTypeGlow = Child("Glow", sub.standardPanel).AddComponent<UISprite>();
        sub.curePanel = Child("Panel_Cure", go);
        sub.buttonStartCure = Child("Button_StartCure", sub.curePanel).AddComponent<UIButton>();
        sub.buttonStartCureTutorial = Child("Button_StartCureTutorial", sub.curePanel).AddComponent<UIButton>();
        // The cure Start button's text is a label on that button's own object.
        sub.cureStartButtonText = Child("Label", sub.buttonStartCure.gameObject).AddComponent<UILabel>();
        sub.textTypeTitleCure = Child("Title", sub.curePanel).AddComponent<UILabel>();
        sub.textTypeDescriptionCure = Child("Description", sub.curePanel).AddComponent<UILabel>();
        sub.spriteTypeImageCure = Child("Image", sub.curePanel).AddComponent<UISprite>();
        sub.spriteTypeGlowCure = Child("Glow", sub.curePanel).AddComponent<UISprite>();
        sub.menuTitleText = Child("MenuTitle", go).AddComponent<UILabelAutotranslate>();
    }

    /// <summary>
    /// Wires the official scenario sub-screen and builds the hidden ScenarioButton template that
    /// its list is made from.
    /// </summary>
    private static void WireOfficial(CMainOfficialSubScreen sub)
    {
        GameObject go = sub.gameObject;
        sub.buttonBack = Child("Button_Back", go).AddComponent<UIButton>();
        // The cursor anchor sits on a child of the Back button, not on the button itself.
        Child("Anchor", sub.buttonBack.gameObject).AddComponent<CControllerCursorAnchor>();
        sub.listPanel = Child("Panel_List", go).AddComponent<UIPanel>();
        sub.textTypeTitle = Child("Title", go).AddComponent<UILabel>();
        sub.textTypeDescription = Child("Description", go).AddComponent<UILabel>();
        sub.spriteTypeImage = Child("Image", go).AddComponent<UISprite>();
        sub.scenarioContinue = Child("Button_Continue", go).AddComponent<UIButton>();
        sub.moreInfoButton = Child("Button_MoreInfo", go).AddComponent<UIButton>();
        sub.progressBar = Child("Progress", go).AddComponent<UISlider>();
        sub.progressLabel = Child("ProgressLabel", go).AddComponent<UILabel>();
        sub.dividerObject = Child("Divider", go);
        sub.scenarioScroll = Child("ScrollBar_ScenarioList", go).AddComponent<UIScrollBar>();
        // The scenario table lies inside the list panel, and the unlocked and locked tables lie
        // inside it.
        sub.scenarioParent = Child("Table_Scenarios", sub.listPanel.gameObject).AddComponent<UITable>();
        sub.scenarioUnlockedTable = Child("Table_Unlocked", sub.scenarioParent.gameObject).AddComponent<UITable>();
        sub.scenarioLockedTable = Child("Table_Locked", sub.scenarioParent.gameObject).AddComponent<UITable>();

        // The scenario button the list is made of, kept hidden.
        GameObject template = Child("ScenarioButton", go);
        template.SetActive(false);
        template.AddComponent<UIButton>();
        // Group 2 keeps the scenario toggles apart from the new game toggles in group 1.
        template.AddComponent<UIToggle>().group = 2;
        ScenarioButton button = template.AddComponent<ScenarioButton>();
        button.title = Child("Title", template).AddComponent<UILabel>();
        button.scenarioIcon = Child("Icon", template).AddComponent<UISprite>();
        button.lockedSprite = Child("Locked", template);
        button.unlockedSprite = Child("Unlocked", template);
        button.ratingIconParent = Child("Rating", template);
        // One star sprite per rating, SCENARIO_RATINGS in all, each under the rating parent.
        button.rating = new UISprite[IPlayerInfo.SCENARIO_RATINGS];
        for (int i = 0; i < button.rating.Length; i++)
        {
            button.rating[i] = Child("Star" + i, button.ratingIconParent).AddComponent<UISprite>();
        }
        button.unlockText = Child("UnlockText", template).AddComponent<UILabel>();
        button.cursorAnchor = template.AddComponent<CControllerCursorAnchor>();
        sub.scenarioTemplate = button;
    }

    /// <summary>
    /// Builds the hidden bubble template: an icon child with a renderer, an animator, a collider, a
    /// cursor anchor and three sound names.
    /// </summary>
    private static BonusObject Bubble(GameObject map)
    {
        GameObject go = Child("Bubble", map);
        go.SetActive(false);
        BonusObject bubble = go.AddComponent<BonusObject>();
        bubble.bonusParent = Child("Icon", go);
        bubble.iconRenderer = bubble.bonusParent.AddComponent<MeshRenderer>();
        bubble.bonusAnimator = go.AddComponent<Animator>();
        // The controller's states that end the bubble, each calling DeathCallback at its end.
        foreach (string state in new[] { "Clicked", "Clicked_MP", "Dead" })
        {
            bubble.bonusAnimator.AddState(state, 0.5f, "DeathCallback");
        }
        bubble.bonusCollider = go.AddComponent<Collider>();
        CControllerCursorAnchor anchor = go.AddComponent<CControllerCursorAnchor>();
        anchor.bonusObject = bubble;
        // The anchor points back at its bubble and is marked as not standard.
        anchor.isStandard = false;
        bubble.bubbleSoundFX = "bubble_appear";
        bubble.bubbleInteractFX = "bubble_click";
        bubble.bubblePopFX = "bubble_pop";
        return bubble;
    }

    /// <summary>
    /// Builds the hidden boat template. The hull child holds its only mesh renderer, and the trail
    /// is a line renderer on a child of its own.
    /// </summary>
    private static BoatObject Boat(GameObject map)
    {
        GameObject go = Child("Boat", map);
        go.SetActive(false);
        BoatObject boat = go.AddComponent<BoatObject>();
        boat.scaleObject = Child("Hull", go);
        boat.meshRenderers = new[] { boat.scaleObject.AddComponent<MeshRenderer>() };
        boat.particleSystems = new[] { go.AddComponent<ParticleSystem>() };
        boat.diseaseTrail = Child("Trail", go).AddComponent<LineRenderer>();
        return boat;
    }

    private static ButtonChooseScreen ScreenButton(string name, IGameSubScreen on, string screenName)
    {
        GameObject go = Child(name, on.gameObject);
        // childCount includes the new button, so the first child of a sub-screen sits at y -100,
        // the second at -200, and so on.
        go.transform.localPosition = new Vector3(0f, -100f * on.transform.childCount, 0f);
        go.AddComponent<CControllerCursorAnchor>();
        go.AddComponent<UIButton>();
        ButtonChooseScreen button = go.AddComponent<ButtonChooseScreen>();
        button.screenName = screenName;
        button.saveBreadcrumb = true;
        return button;
    }

    private static void AddAction(CActionManager actions, string name, KeyCode key, ESteamControllerDigitalAction button)
    {
        // Keys go in mActions1 and mActions2 and controller buttons in mActions3 to mActions6.
        // Only the first slot of each kind gets a value here, and every action is Global.
        actions.mAction.Add(name);
        actions.mActionLoc.Add(name);
        actions.mActionContext.Add(CActionManager.Context.Global);
        actions.mActions1.Add(key);
        actions.mActions2.Add(KeyCode.None);
        actions.mActions3.Add(button);
        actions.mActions4.Add(ESteamControllerDigitalAction.none);
        actions.mActions5.Add(ESteamControllerDigitalAction.none);
        actions.mActions6.Add(ESteamControllerDigitalAction.none);
    }

    private static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        // Every object BuildScene makes goes through here, so all of them hang below the root.
        go.transform.parent = parent.transform;
        return go;
    }

    // The toggle takes the click before the image button, so the sub-screen sees the new choice.
    private static UIToggle Toggle(string name, GameObject parent, int group)
    {
        GameObject go = Child(name, parent);
        // childCount is read after this toggle is added: the second child gets y 100, the third
        // 50.
        go.transform.localPosition = new Vector3(0f, 200f - parent.transform.childCount * 50f, 0f);
        go.AddComponent<CControllerCursorAnchor>();
        UIToggle toggle = go.AddComponent<UIToggle>();
        toggle.group = group;
        go.AddComponent<UIImageButton>();
        return toggle;
    }

    private static T Screen<T>(string name, GameScene scene) where T : IGameScreen, new()
    {
        // A screen's object starts hidden and has a UIPanel. Listing it in ui.screens lets
        // GetScreen find it by name.
        GameObject go = Child(name, scene.root);
        go.SetActive(false);
        go.AddComponent<UIPanel>();
        T screen = go.AddComponent<T>();
        scene.ui.screens.Add(screen);
        return screen;
    }

    private static T SubScreen<T>(string name, IGameScreen screen) where T : IGameSubScreen, new()
    {
        // A sub-screen's object is left active and is listed in its screen's subScreens, which
        // Print and the breadcrumbs walk.
        GameObject go = Child(name, screen.gameObject);
        go.AddComponent<UIPanel>();
        T subScreen = go.AddComponent<T>();
        screen.subScreens.Add(subScreen);
        return subScreen;
    }
}
