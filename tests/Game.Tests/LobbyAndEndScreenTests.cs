/*
 * Drives the multiplayer lobby stats panel and the end-screen history widgets inside a versus
 * game. The constructor builds that game with the local disease and adds a second disease to the
 * world. The helper factories wire fresh labels and sprites into each widget, so that Populate,
 * SetHistory, SetTech and the empty-state calls find every field they write. Each lobby test seeds
 * the local player's stats object and per-gene user stats before calling Populate, because
 * Populate reads them when it runs.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using Xunit;

public class LobbyAndEndScreenTests : Scene
{
    private readonly Disease mine;
    private readonly Disease theirs;
    /// <summary>
    /// Field initialisers run before the constructor body, so this cast reads whatever local player
    /// the network holds at that point; the cast throws if that player is not the Steam-backed
    /// kind.
    /// </summary>
    private readonly CPlayerInfoSteam player = (CPlayerInfoSteam)CNetworkManager.network.LocalPlayerInfo;

    public LobbyAndEndScreenTests()
    {
        StartScene();
        CGameManager.gameType = IGame.GameType.VersusMP;
        CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
        mine = CGameManager.game.GetMyDisease();
        // The second disease is both created and added to the world, giving the end-screen test
        // another player's disease whose techs can carry their own graphics.
        theirs = World.instance.CreateDisease();
        World.instance.AddDisease(theirs);
    }

    private static UILabel Label() => new GameObject("Label").AddComponent<UILabel>();

    private static UISprite Sprite() => new GameObject("Sprite").AddComponent<UISprite>();

    /// <summary>
    /// Builds a stats panel with every label and icon Populate fills, plus the given number of gene
    /// slots; slots left unused are expected to end up inactive.
    /// </summary>
    private LobbyPlayerStatsUI Stats(int genes) => Make<LobbyPlayerStatsUI>(s =>
    {
        s.mpRatingLabel = Label();
        s.mpGamesPlayedLabel = Label();
        s.mpGamesWonLabel = Label();
        s.mpGamesDrawnLabel = Label();
        s.mpBacteriaLabel = Label();
        s.mpBacteriaNumberLabel = Label();
        s.mpBacteriaIcon = Sprite();
        s.geneItems = new LobbyPlayerGeneItem[genes];
        for (int i = 0; i < genes; i++)
            s.geneItems[i] = Make<LobbyPlayerGeneItem>(g => { g.geneLabel = Label(); g.geneIcon = Sprite(); });
    });

    private static readonly List<Disease.EDiseaseType> Diseases = new List<Disease.EDiseaseType> { Disease.EDiseaseType.BACTERIA, Disease.EDiseaseType.VIRUS, Disease.EDiseaseType.FUNGUS };

    private static readonly List<Gene> Genes = new List<Gene> { new Gene { id = "g1" }, new Gene { id = "g2" }, new Gene { id = "g3" } };

    [Fact]
    public void TheLobbyShowsTheVersusRecordTheMostUsedDiseaseAndTheTopGenes()
    {
        // Worked example: the record reads 9 played, 4 won, 1 drawn; Virus at 5 beats Fungus at 2
        // and unset Bacteria, so Virus is shown as the most used disease.
        player.playerStats = new PlayerStats { MP_GamesPlayed = 9, MP_GamesWon = 4, MP_GamesDrawn = 1, MP_Disease_VIRUS = 5, MP_Disease_FUNGUS = 2 };
        // Gene use counts are g3 = 6, g1 = 3 and g2 = 1; the assertions expect g3, then g1, in the
        // first two slots and the third slot inactive.
        SteamUserStats.SetUserStat(player.steamID, "GENE_g1", 3);
        SteamUserStats.SetUserStat(player.steamID, "GENE_g2", 1);
        SteamUserStats.SetUserStat(player.steamID, "GENE_g3", 6);
        LobbyPlayerStatsUI stats = Stats(3);

        // Player index 1 gives sprite names the _P2 suffix; the coop test passes index 0 and gets
        // names with no suffix.
        stats.Populate(IGame.GameType.VersusMP, 1, player, Diseases, Genes);

        Assert.Equal(new[] { "9", "4", "1" }, new[] { stats.mpGamesPlayedLabel.text, stats.mpGamesWonLabel.text, stats.mpGamesDrawnLabel.text });
        Assert.Equal("Virus", stats.mpBacteriaLabel.text);
        Assert.Equal("5", stats.mpBacteriaNumberLabel.text);
        Assert.Equal("disease_virus_P2", stats.mpBacteriaIcon.spriteName);
        Assert.Equal(new[] { "gene_g3_P2", "gene_g1_P2" }, new[] { stats.geneItems[0].geneIcon.spriteName, stats.geneItems[1].geneIcon.spriteName });
        Assert.False(stats.geneItems[2].gameObject.activeSelf);
    }

    [Fact]
    public void TheCoopLobbyShowsNoDrawsAndFallsBackToBacteria()
    {
        // Coop reads its own played count and GENE_Coop_ keys; the Virus count of 5 is set but the
        // panel still shows Bacteria while Bacteria is among the choices.
        player.playerStats = new PlayerStats { MP_Coop_GamesPlayed = 2, MP_Disease_VIRUS = 5 };
        SteamUserStats.SetUserStat(player.steamID, "GENE_Coop_g1", 4);
        LobbyPlayerStatsUI stats = Stats(1);

        stats.Populate(IGame.GameType.CoopMP, 0, player, Diseases, Genes);

        Assert.Equal("2", stats.mpGamesPlayedLabel.text);
        // The coop panel has no draws, so the drawn label shows a dash.
        Assert.Equal("-", stats.mpGamesDrawnLabel.text);
        Assert.Equal("Bacteria", stats.mpBacteriaLabel.text);
        Assert.Equal("disease_bacteria", stats.mpBacteriaIcon.spriteName);
        Assert.Equal("g1", stats.geneItems[0].geneLabel.text);

        // Without bacteria among the choices the first one stays.
        stats.Populate(IGame.GameType.CoopMP, 0, player, new List<Disease.EDiseaseType> { Disease.EDiseaseType.VIRUS, Disease.EDiseaseType.FUNGUS }, Genes);
        Assert.Equal("Virus", stats.mpBacteriaLabel.text);
    }

    /// <summary>
    /// Builds a tech hex with both sprite slots and texture slots; each custom texture slot gets
    /// its own material, and the test later reads customIcon.mainTexture after SetHistory.
    /// </summary>
    private MPEndscreenTechHex Hex() => Make<MPEndscreenTechHex>(h =>
    {
        h.techName = Label();
        h.techDate = Label();
        h.background = Sprite();
        h.icon = Sprite();
        h.customIcon = new GameObject("CustomIcon").AddComponent<UITexture>();
        h.customIcon.material = new Material();
        h.overlay = Sprite();
        h.customOverlay = new GameObject("CustomOverlay").AddComponent<UITexture>();
        h.customOverlay.material = new Material();
        h.number = Sprite();
    });

    [Fact]
    public void TheEndScreenShowsEvolvedAndDevolvedTechsAndUsedAbilities()
    {
        MPEndscreenTechHex hex = Hex();
        // Worked example: own disease, evolved air1 at turn 12 gives the name "Air 1", "12 Days",
        // the Hex_Evolved background and the sprites tech_air_0, num_1 and overlay_air_0 derived
        // from the id.
        hex.SetHistory(new TechHistory { disease = mine, id = "air1", evolved = true, turn = 12 }, true);
        Assert.Equal("Air 1", hex.techName.text);
        Assert.Equal("12 Days", hex.techDate.text);
        Assert.Equal("Hex_Evolved", hex.background.spriteName);
        Assert.Equal(new[] { "tech_air_0", "num_1", "overlay_air_0" }, new[] { hex.icon.spriteName, hex.number.spriteName, hex.overlay.spriteName });

        var texture = new Texture();
        // A custom graphic and overlay on the rival's tech switch the hex to its texture slots:
        // the sprite icon, number and overlay go inactive and customOverlay shows.
        theirs.GetTechnology("cough").customGraphic = texture;
        theirs.GetTechnology("cough").customOverlay = texture;
        // A devolved entry gets the "devolved" name and the P2 devolve background when the last
        // argument is false.
        hex.SetHistory(new TechHistory { disease = theirs, id = "cough", evolved = false, turn = 3 }, false);
        Assert.Equal("Coughing devolved", hex.techName.text);
        Assert.Equal("MP_Hex_Devolve_P2", hex.background.spriteName);
        Assert.Same(texture, hex.customIcon.mainTexture);
        Assert.False(hex.icon.gameObject.activeSelf || hex.number.gameObject.activeSelf || hex.overlay.gameObject.activeSelf);
        Assert.True(hex.customOverlay.gameObject.activeSelf);

        // Ability entries reuse the same hex, with an "used" name, an aa_ icon and the P2 ability
        // background.
        hex.SetHistory(new AbilityHistory { ability = EAbilityType.Shield, turn = 7 }, false);
        Assert.Equal("Shield used", hex.techName.text);
        Assert.Equal("aa_shield_0", hex.icon.spriteName);
        Assert.Equal("MP_AA_Tech_P2", hex.background.spriteName);

        // The empty state hides the tech name label.
        hex.SetTechEmpty(mine);
        Assert.False(hex.techName.gameObject.activeSelf);
    }

    [Fact]
    public void AHistoryRowDatesATechUnlessItCamePreEvolved()
    {
        // The simulation is started and the start date set so that a turn number converts to a
        // calendar date; turn 3 lands three days after the start.
        World.instance.StartSimulation();
        World.instance.startDate = new System.DateTime(2026, 1, 1).Ticks;
        MPEvolutionHistory row = Make<MPEvolutionHistory>(r =>
        {
            r.techName = Label();
            r.techDate = Label();
            r.techHex = Make<MPTechHex>(h => { h.nameLabel = Label(); h.background = Sprite(); });
        });
        row.SetTech(mine, 0, new TechHistory { id = "air1", turn = 3 });
        Assert.Equal("Air 1", row.techName.text);
        Assert.Equal("4 Jan 2026", row.techDate.text);
        Assert.Equal("hex_evolved", row.techHex.background.spriteName);

        // drug1 counts as pre-evolved here, so its row leaves the date blank.
        row.SetTech(mine, 0, new TechHistory { id = "drug1", turn = 3 });
        Assert.Equal("", row.techDate.text);

        // SetEmpty switches the hex to hex_empty and clears the name.
        row.SetEmpty(mine);
        Assert.Equal("hex_empty", row.techHex.background.spriteName);
        Assert.Equal("", row.techName.text);
    }
}
