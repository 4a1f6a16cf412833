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
        Engine.Step();
    }

    private BonusObject Bubble(string countryId) => scene.map.mpBonuses.Find(b => b.mpCountry.countryId == countryId);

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
        Assert.Equal(china.transform.position - china.mpCountry.transform.position, china.mpBonus.position);

        china.SendMessage("OnMouseDown");
        Bubble("india").SendMessage("OnMouseDown");

        Assert.Equal("china", mine.nexus.id);
        Assert.Equal(1, mine.bubblesPopped);
        Assert.Equal(IGame.GameState.InGame, CGameManager.game.CurrentGameState);
        Engine.Step();
        Assert.True(Bubble("india").IsEnding());

        china.SendMessage("DeathCallback");
        Engine.Step();
        Assert.False(china.gameObject.activeSelf);
        Assert.DoesNotContain(china, scene.map.mpBonuses);
    }

    [Fact]
    public void ABubbleStaysInsideTheMapAndOutOfTheMultiplayerHud()
    {
        CountryView view = scene.countries[0];
        view.transform.localPosition = new Vector3(0f, 7.2f, 0f);
        for (int i = 0; i < 20; i++)
        {
            Assert.True(Show(BonusIcon.EBonusIconType.NEURAX, "china", mine).transform.position.y <= 7.3f);
        }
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
        while (!TutorialSystem.IsModuleActive("15A"))
            TutorialSystem.CheckModule(() => true, TutorialSystem.GetActiveModuleName());
        bubble.SendMessage("OnMouseDown");
        Assert.Equal(0, mine.bubblesPopped);

        CGameManager.gameType = IGame.GameType.Classic;
        bubble.SendMessage("OnMouseDown");
        bubble.SendMessage("OnMouseDown");
        Assert.Equal(1, mine.bubblesPopped);
        Assert.Contains(bubble.mpBonus, mine.clickedBonusIcons);
    }

    [Fact]
    public void AnUnclickedBubbleHidesAfterItsLifeOrPopsItselfAfterASecond()
    {
        CGameManager.game.CurrentGameState = IGame.GameState.InGame;
        BonusObject fading = Show(BonusIcon.EBonusIconType.NEURAX, "uk", mine, 0.5f);
        BonusObject popping = Show(BonusIcon.EBonusIconType.NEURAX, "egypt", mine);
        BonusObject kept = Show(BonusIcon.EBonusIconType.NEURAX, "usa", mine);
        popping.autoPop = kept.autoPop = true;
        kept.mpBonus.disableAutoHide = true;

        for (int i = 0; i < 120; i++)
            Engine.Step();

        Assert.True(fading.IsEnding());
        Assert.False(fading.HasBeenClicked);
        Assert.Equal(new[] { popping.mpBonus }, mine.clickedBonusIcons);
        Assert.False(kept.IsEnding());

        CGameManager.gameType = IGame.GameType.Cure;
        Engine.Step();
        Assert.True(kept.HasBeenClicked);
    }

    [Fact]
    public void APopWithoutAClickerIsCreditedToTheOwnerAndAnotherPlayersPopShowsSo()
    {
        Disease theirs = World.instance.CreateDisease();
        World.instance.AddDisease(theirs);
        BonusObject bubble = Show(BonusIcon.EBonusIconType.NEURAX, "uk", mine);
        bubble.DoBubblePop();
        Assert.Equal(1, mine.bubblesPopped);
        Assert.True(bubble.bonusAnimator.GetBool("Clicked"));

        BonusObject other = Show(BonusIcon.EBonusIconType.NEURAX, "uk", mine);
        other.DoBubblePop(theirs, false);
        Assert.Equal(1, theirs.bubblesPopped);
        Assert.True(other.bonusAnimator.GetBool("Clicked_MP"));
    }
}
