/*
 * Exercises the map's view objects against the world model: bonus bubbles, boats, ape labs and
 * colonies, castles, coop labs, cure-state markers and route lines. Tests add model objects to
 * World.instance, then call Engine.Step so the map creates or updates their views, and read the
 * newest view off the map's lists. Clicks are sent as OnMouseDown messages. Time moves by single
 * frames or by explicit seconds to reach the end of animations and timers. Game type and game
 * state are static, and tests change them mid-way to switch branches.
 */
using System.Collections.Generic;
using BravoVel;
using UnityEngine;
using Xunit;

public class BubbleTests : Scene
{
    private readonly GameScene scene;
    private readonly Disease mine;

    public BubbleTests()
    {
        scene = StartScene();
        CGameManager.gameType = IGame.GameType.Classic;
        CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
        mine = CGameManager.game.GetMyDisease();
        // The first step lets the map build a bubble for each bonus already pending; the click
        // test expects six of them.
        Engine.Step();
    }

    /// <summary>
    /// Finds the live bubble for a country; it returns null once that bubble has left the map's
    /// list.
    /// </summary>
    private BonusObject Bubble(string countryId) => scene.map.mpBonuses.Find(b => b.mpCountry.countryId == countryId);

    /// <summary>
    /// Adds a bonus icon, then steps one frame so the map spawns its view; the result is the list's
    /// last entry, so new views must be appended.
    /// </summary>
    private BonusObject Show(BonusIcon.EBonusIconType type, string countryId, Disease owner, float showTime = 5f)
    {
        World.instance.AddBonusIcon(new BonusIcon(owner, World.instance.GetCountry(countryId), type) { showTime = showTime });
        Engine.Step();
        return scene.map.mpBonuses[scene.map.mpBonuses.Count - 1];
    }

    [Fact]
    public void ClickingACountrysBubbleChoosesTheNexusAndTheOtherBubblesGo()
    {
        Assert.Equal(6, scene.map.mpBonuses.Count);
        BonusObject china = Bubble("china");
        // The bubble's model position holds its offset from the country's view.
        Assert.Equal(china.transform.position - china.mpCountry.transform.position, china.mpBonus.position);

        // The first click pops china and picks it as the nexus; the later click on india changes
        // neither the nexus nor the popped count of 1.
        china.SendMessage("OnMouseDown");
        Bubble("india").SendMessage("OnMouseDown");

        Assert.Equal("china", mine.nexus.id);
        Assert.Equal(1, mine.bubblesPopped);
        Assert.Equal(IGame.GameState.InGame, CGameManager.game.CurrentGameState);
        Engine.Step();
        BonusObject india = Bubble("india");
        Assert.True(india.IsEnding());

        // Each bubble leaves the map at the end of its animation; the game hears of those that hid.
        for (int i = 0; i < 40; i++)
            Engine.Step();
        // Worked count: six bubbles minus china, which was clicked, leaves five reported as
        // hidden.
        Assert.False(china.gameObject.activeSelf);
        Assert.Empty(scene.map.mpBonuses);
        Assert.Equal(5, CGameManager.game.hiddenBonusIcons.Count);
        Assert.DoesNotContain(china.mpBonus, CGameManager.game.hiddenBonusIcons);
        // A click on a bubble that is already ending does nothing.
        india.SendMessage("OnMouseDown");
        Assert.Equal("china", mine.nexus.id);
    }

    [Fact]
    public void ABubbleStaysInsideTheMapAndOutOfTheMultiplayerHud()
    {
        CountryView view = scene.countries[0];
        // The country sits near the map's top edge; every one of 20 spawns must stay at or below
        // 7.3 in Classic.
        view.transform.localPosition = new Vector3(0f, 7.2f, 0f);
        for (int i = 0; i < 20; i++)
        {
            Assert.True(Show(BonusIcon.EBonusIconType.NEURAX, "china", mine).transform.position.y <= 7.3f);
        }
        // In versus the limit drops to 6 even with the country at 6.4, so the bubble clears the
        // multiplayer HUD.
        CGameManager.gameType = IGame.GameType.VersusMP;
        view.transform.localPosition = new Vector3(0f, 6.4f, 0f);
        for (int i = 0; i < 20; i++)
        {
            Assert.True(Show(BonusIcon.EBonusIconType.NEURAX, "china", mine).transform.position.y <= 6f);
        }
    }

    [Fact]
    public void AClickIsRefusedOverTheUIWhenHiddenAtTheEndOrInTutorialStep15A()
    {
        BonusObject bubble = Show(BonusIcon.EBonusIconType.NEURAX, "uk", mine);
        // Each refused case in turn: pointer over UI, bubble hidden, game ended, and tutorial
        // module 15A.
        UICamera.hoveredObject = scene.root;
        bubble.SendMessage("OnMouseDown");
        UICamera.hoveredObject = null;
        bubble.SetVisible(false);
        bubble.SendMessage("OnMouseDown");
        bubble.SetVisible(true);
        CGameManager.game.CurrentGameState = IGame.GameState.EndGame;
        bubble.SendMessage("OnMouseDown");
        CGameManager.game.CurrentGameState = IGame.GameState.InGame;
        CGameManager.gameType = IGame.GameType.Tutorial;
        (TutorialSystem.Instance as PIETutorialSystem).ResetAndRewind();
        // Forces each active tutorial module's check to pass until module 15A becomes active.
        while (!TutorialSystem.IsModuleActive("15A"))
            TutorialSystem.CheckModule(() => true, TutorialSystem.GetActiveModuleName());
        bubble.SendMessage("OnMouseDown");
        Assert.Equal(0, mine.bubblesPopped);

        CGameManager.gameType = IGame.GameType.Classic;
        // Back in Classic the first click pops the bubble and the second is ignored, so the count
        // is 1 and the icon is recorded once.
        bubble.SendMessage("OnMouseDown");
        bubble.SendMessage("OnMouseDown");
        Assert.Equal(1, mine.bubblesPopped);
        Assert.Contains(bubble.mpBonus, mine.clickedBonusIcons);
    }

    [Fact]
    public void AnUnclickedBubbleHidesAfterItsLifeOrPopsItselfAfterASecond()
    {
        CGameManager.game.CurrentGameState = IGame.GameState.InGame;
        // fading lives half a second; popping pops itself; kept has autoPop too, but
        // disableAutoHide is set on its model.
        BonusObject fading = Show(BonusIcon.EBonusIconType.NEURAX, "uk", mine, 0.5f);
        BonusObject popping = Show(BonusIcon.EBonusIconType.NEURAX, "egypt", mine);
        BonusObject kept = Show(BonusIcon.EBonusIconType.NEURAX, "usa", mine);
        popping.autoPop = kept.autoPop = true;
        kept.mpBonus.disableAutoHide = true;

        // 120 frames run past both the half-second life and the one-second self-pop.
        for (int i = 0; i < 120; i++)
            Engine.Step();

        Assert.True(fading.IsEnding());
        Assert.False(fading.HasBeenClicked);
        // Only popping counts as clicked; kept neither popped nor started ending, so
        // disableAutoHide holds back its self-pop as well.
        Assert.Equal(new[] { popping.mpBonus }, mine.clickedBonusIcons);
        Assert.False(kept.IsEnding());

        // In Cure the kept bubble is clicked on the next frame despite disableAutoHide.
        CGameManager.gameType = IGame.GameType.Cure;
        Engine.Step();
        Assert.True(kept.HasBeenClicked);

        // A paused game holds the hiding bubble's animation; once it runs, the bubble goes.
        foreach (IGame.EActualSpeed speed in new[] { IGame.EActualSpeed.ACT_PAUSED, IGame.EActualSpeed.ACT_NORMAL })
        {
            CGameManager.game.ActualSpeed = speed;
            fading.ForgetBubbleClick();
            for (int i = 0; i < 60; i++)
                Engine.Step();
            // Paused, the bubble stays on the map and is not reported; at normal speed it leaves
            // the map and joins hiddenBonusIcons.
            bool held = speed == IGame.EActualSpeed.ACT_PAUSED;
            Assert.Equal(held, scene.map.mpBonuses.Contains(fading));
            Assert.Equal(!held, CGameManager.game.hiddenBonusIcons.Contains(fading.mpBonus));
        }
    }

    [Fact]
    public void APopWithoutAClickerIsCreditedToTheOwnerAndAnotherPlayersPopShowsSo()
    {
        Disease theirs = World.instance.CreateDisease();
        World.instance.AddDisease(theirs);
        BonusObject bubble = Show(BonusIcon.EBonusIconType.NEURAX, "uk", mine);
        // With no clicker the pop is credited to the owner and sets the Clicked animator flag.
        bubble.DoBubblePop();
        Assert.Equal(1, mine.bubblesPopped);
        Assert.True(bubble.bonusAnimator.GetBool("Clicked"));

        BonusObject other = Show(BonusIcon.EBonusIconType.NEURAX, "uk", mine);
        // A pop credited to another disease, with false, counts for that disease and sets
        // Clicked_MP instead.
        other.DoBubblePop(theirs, false);
        Assert.Equal(1, theirs.bubblesPopped);
        Assert.True(other.bonusAnimator.GetBool("Clicked_MP"));
    }
}

/// <summary>
/// Boats are spawned from Boat vehicles while the game is InGame, and are followed along their
/// route to arrival.
/// </summary>
public class BoatTests : Scene
{
    private readonly GameScene scene;

    public BoatTests()
    {
        scene = StartScene();
        CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
        CGameManager.game.CurrentGameState = IGame.GameState.InGame;
    }

    /// <summary>
    /// Adds a boat vehicle for the local disease and steps once to spawn its view; the search
    /// includes inactive children, so a boat that switched itself off at once is still found.
    /// </summary>
    private BoatObject Sail(string from, string to)
    {
        var vehicle = new Vehicle { type = Vehicle.EVehicleType.Boat, source = World.instance.GetCountry(from), destination = World.instance.GetCountry(to), actingDisease = CGameManager.game.GetMyDisease() };
        World.instance.AddVehicle(vehicle);
        Engine.Step();
        BoatObject[] boats = scene.map.GetComponentsInChildren<BoatObject>(true);
        return boats[boats.Length - 1];
    }

    [Fact]
    public void ABoatSailsItsRouteGrowingAndShrinkingAndArrivesAFrameAfterTheEnd()
    {
        Country uk = World.instance.GetCountry("uk");
        BoatObject boat = Sail("usa", "uk");
        var scales = new List<float> { boat.scaleObject.transform.localScale.x };
        Quaternion setOff = boat.transform.rotation;
        // Steps until the boat reaches the route's end point, recording its scale each frame;
        // scales start below 1, reach 1, and end below 1.
        while (boat.transform.position != new Vector3(8f, 0f, 0f))
        {
            Engine.Step();
            scales.Add(boat.scaleObject.transform.localScale.x);
        }
        Assert.True(scales[0] < 1f && scales.Contains(1f) && scales[scales.Count - 1] < 1f);
        // The route bends: the boat heads down at first and up at the end.
        Assert.True(setOff.z < 0f && boat.transform.rotation.z > 0f);
        // Reaching the end point is not yet arrival; the vehicle is delivered on the following
        // frame.
        Assert.Empty(uk.arrivedVehicles);
        Assert.True(boat.diseaseTrail.positionCount > 2);

        // Delivery adds one arrived vehicle and one infected person to the UK, and disables the
        // boat.
        Engine.Step();
        Assert.Single(uk.arrivedVehicles);
        Assert.Equal(1L, uk.totalInfected);
        Assert.False(boat.enabled);
        // After 1 and then 2 more seconds, and one further frame, the boat's object is inactive.
        Engine.Step(1f);
        Engine.Step(2f);
        Engine.Step();
        Assert.False(boat.gameObject.activeSelf);
    }

    [Fact]
    public void ABoatWalksTheOppositeRouteInReverseAndOneWithoutARouteStopsAtOnce()
    {
        BoatObject reverse = Sail("uk", "usa");
        // The reversed route starts at the UK end, above x = 7.
        Assert.True(reverse.transform.position.x > 7f);
        // Turned round: it heads west, back along the route (a turn of over 90 degrees about the map's normal).
        Assert.True(Mathf.Abs(reverse.transform.rotation.z) > Mathf.Abs(reverse.transform.rotation.w));
        // No route links these countries, so the boat goes inactive at once.
        BoatObject lost = Sail("usa", "china");
        Assert.False(lost.gameObject.activeSelf);
    }
}

/// <summary>
/// Map markers are built by hand with every state part wired, then driven through their state
/// setters.
/// </summary>
public class MarkerTests : Scene
{
    private readonly GameScene scene;

    public MarkerTests()
    {
        scene = StartScene();
        CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
    }

    /// <summary>
    /// A bare named object stands for each state part whose active flag the markers toggle.
    /// </summary>
    private static GameObject Part(string name) => new GameObject(name);

    [Fact]
    public void AnApeLabShowsItsStateFadesAfterItsDestructionAndGoesWithNone()
    {
        ApeLabObject lab = Make<ApeLabObject>(l =>
        {
            l.mapObject = Make<MapObject>();
            l.stateOn = Part("On");
            l.stateOff = Part("Off");
            l.activeState = Part("Active");
            l.inactiveState = Part("Inactive");
            l.destroyedState = Part("Destroyed");
            l.attackedObjects = new[] { Part("Attacked") };
        });
        // The active state shows its active and on parts and registers the lab in the map's
        // scaleObjects.
        lab.InitialiseLab(EApeLabState.APE_LAB_ACTIVE, scene.countries[0]);
        Engine.Step();
        Assert.True(lab.activeState.activeSelf && lab.stateOn.activeSelf);
        Assert.Contains(lab, scene.map.scaleObjects);
        // Being attacked shows the attacked parts and hides the active state.
        lab.SetAttackedState(true);
        Assert.True(lab.attackedObjects[0].activeSelf);
        Assert.False(lab.activeState.activeSelf);

        // Destroyed shows its destroyed and off parts at once.
        lab.SetState(EApeLabState.APE_LAB_DESTROYED);
        Assert.True(lab.destroyedState.activeSelf && lab.stateOff.activeSelf);
        Engine.Step(3f);
        // Setting Destroyed again after 3 seconds: the off part still shows 1 second later, is
        // gone 1.5 seconds after that, and the z scale is flattened to 0.01.
        lab.SetState(EApeLabState.APE_LAB_DESTROYED);
        Engine.Step(1f);
        Assert.True(lab.stateOff.activeSelf);
        Engine.Step(1.5f);
        Assert.False(lab.stateOff.activeSelf);
        Assert.Equal(0.01f, lab.transform.localScale.z);

        lab.SetState(EApeLabState.APE_LAB_NONE);
        // Unity's equality reports a destroyed object as null, so None removes the lab entirely,
        // and it leaves scaleObjects too.
        Assert.True(lab == null);
        Assert.DoesNotContain(lab, scene.map.scaleObjects);
    }

    [Fact]
    public void AColonyAndACastleShowTheirStateAndFollowTheZoom()
    {
        ApeColonyObject colony = Make<ApeColonyObject>(c =>
        {
            c.mapObject = Make<MapObject>();
            c.activeObjects = new[] { Part("Alive") };
            c.destroyedObjects = new[] { Part("Ruin") };
            c.scaleObject = Part("Scale");
            c.tweenScale = Part("Tween").AddComponent<TweenScale>();
            c.explosionObject = Part("Boom");
            c.leafParticles = Part("Leaves").AddComponent<ParticleSystem>();
            c.min = 1f;
            c.max = 3f;
        });
        colony.Initialise(EApeColonyState.APE_COLONY_ALIVE, scene.countries[1]);
        Engine.Step();
        Assert.True(colony.activeObjects[0].activeSelf);
        Assert.False(colony.explosionObject.activeSelf);
        // Worked example: with min 1 and max 3, a factor of 0.5 gives 1 + 0.5 × 2 = 2 on the z
        // scale.
        colony.SetScaleFactor(0.5f);
        Assert.Equal(2f, colony.scaleObject.transform.localScale.z);
        colony.SetState(EApeColonyState.APE_COLONY_DESTROYED);
        Assert.True(colony.destroyedObjects[0].activeSelf && colony.explosionObject.activeSelf);
        colony.SetState(EApeColonyState.APE_COLONY_NONE);
        Assert.False(colony.gameObject.activeSelf);

        Transform zoom = Part("Zoom").transform, origin = Part("Origin").transform, target = Part("Target").transform;
        target.localPosition = new Vector3(0f, 4f, 0f);
        CastleObject castle = Make<CastleObject>(c =>
        {
            c.mapObject = Make<MapObject>();
            c.scaleObject = Part("Scale");
            c.animator = c.gameObject.AddComponent<Animator>();
            c.tweenScale = Part("Tween").AddComponent<TweenScale>();
            c.leafParticles = Part("Leaves").AddComponent<ParticleSystem>();
            // With the origin at 0, the target at 4 and a linear curve, a factor of 0.25 is
            // expected to put the zoom transform at 3, three quarters of the way to the target.
            c.objectScaleCurve = new AnimationCurve(new Vector2(0f, 0f), new Vector2(1f, 1f));
            c.zoomTransforms = new[] { zoom };
            c.zoomTransformOrigin = new[] { origin };
            c.zoomTransformTarget = new[] { target };
        });
        castle.SetScaleFactor(0.25f);
        Assert.Equal(3f, zoom.localPosition.y);
        castle.SetPortalActive(true);
        Assert.True(castle.animator.GetBool("Shadow_Portal"));
    }

    [Fact]
    public void ACoopLabHighlightsItsOwnerAndNamesItInItsTooltip()
    {
        // Registered in both the world and the game, the rival is the second disease, so a lab
        // owned by its id lights the P2 highlight and names it in its tooltip.
        Disease theirs = World.instance.CreateDisease();
        theirs.name = "Rival";
        World.instance.AddDisease(theirs);
        CGameManager.game.diseases.Add(theirs);
        CoopLabObject lab = Make<CoopLabObject>(l =>
        {
            l.mapObject = Make<MapObject>();
            l.stateOn = Part("On");
            l.stateOff = Part("Off");
            l.p1Highlight = Part("P1");
            l.p2Highlight = Part("P2");
            l.inactiveState = Part("Inactive");
            l.destroyedState = Part("Destroyed");
            l.attackedObjects = new GameObject[0];
            l.tooltip = Make<TooltipObject>();
        });
        lab.InitialiseLab(theirs.id, ECoopLabState.COOP_LAB_INACTIVE, scene.countries[2]);
        Engine.Step();
        Assert.True(lab.p2Highlight.activeSelf);
        Assert.False(lab.p1Highlight.activeSelf);
        Assert.Equal("Rival", lab.tooltip.Variables["s"]);
        Assert.Equal("IG_MouseOver_Help_On_Cure_Lab", lab.tooltip.LocalisationTag);
    }

    [Fact]
    public void ACureStateShowsLockdownOrUnrestAndTheTimersElapsedPart()
    {
        CureStateObject cure = Make<CureStateObject>(c =>
        {
            c.animator = c.gameObject.AddComponent<Animator>();
            c.lockdownTimer = Part("Timer").AddComponent<SpriteRenderer>();
        });
        // Lockdown sets the Lockdown flag, leaves Unrest false and fires the Unrest Pulse trigger.
        cure.SetCureState(CureStateObject.ECureState.Lockdown, true, 0.5f);
        Assert.True(cure.animator.GetBool("Lockdown"));
        Assert.False(cure.animator.GetBool("Unrest"));
        Assert.Equal(new[] { "Unrest Pulse" }, cure.animator.mTriggers);
        // Refreshing with 0.25 writes a single float of 0.75 to the timer's property block.
        cure.RefreshElapsedLockdownTime(0.25f);
        Assert.Equal(0.75f, Assert.Single(cure.lockdownTimer.mProperties.mFloats).Value);
    }

    [Fact]
    public void ARouteLineArcsOrRunsStraightWithItsArrowsTiled()
    {
        GameObject go = Part("Line");
        LineRenderer line = go.AddComponent<LineRenderer>();
        Spline spline = go.AddComponent<Spline>();
        for (int i = 0; i < 3; i++)
            Part("Node").AddComponent<SplineNode>().transform.parent = go.transform;
        SplineLineApproximater approximater = go.AddComponent<SplineLineApproximater>();
        // Before any curve starts, the first step hides the line.
        Engine.Step();
        Assert.False(go.activeSelf);

        var blue = new Color(0f, 0f, 1f);
        // For a 10-unit curve the middle node lifts to z = −1, and the line takes one point per
        // unit of spline length, rounded up. The texture scale of 10 tiles the arrows along the
        // line, and the colour applies at the start.
        approximater.StartCurve(Vector3.zero, new Vector3(10f, 0f, 0f), blue);
        Assert.True(go.activeSelf);
        Assert.Equal(-1f, spline.SegmentNodes[1].transform.position.z);
        Assert.Equal(Mathf.CeilToInt(spline.Length), line.positionCount);
        Assert.Equal(10f, line.material.mainTextureScale.x);
        Assert.Equal(blue, line.startColor);

        // In SendHorde mode a 30-unit curve lifts the middle node only to −0.25, giving a flatter
        // arc.
        approximater.SetLineType(EHudMode.SendHorde);
        approximater.StartCurve(Vector3.zero, new Vector3(30f, 0f, 0f), blue);
        Assert.Equal(-0.25f, spline.SegmentNodes[1].transform.position.z);
        // A straight line keeps its points at z = 0 and uses 4 points for 4 units.
        approximater.StartLine(Vector3.zero, new Vector3(4f, 0f, 0f), blue);
        Assert.Equal(0f, line.GetPosition(1).z);
        Assert.Equal(4, line.positionCount);
    }
}
