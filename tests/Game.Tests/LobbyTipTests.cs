/*
 * Checks the lobby tip bar and the localisation lookup behind it. Init picks the tip set for the
 * game type and shows its first tip, and each later UpdateTip moves to the next one. ShowTips
 * records the label after Init and after every update. Unknown localisation keys come back
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LobbyTipTests : Scene
{
    private static List<string> ShowTips(IGame.GameType gameType, int count)
    {
        LobbyTipBarAnim tips = Make<LobbyTipBarAnim>(c => c.textLabel = new GameObject("Label").AddComponent<UILabel>());
        tips.Init(gameType);
        var shown = new List<string> { tips.textLabel.text };
        for (int i = 1; i < count; i++)
        {
            tips.UpdateTip();
            shown.Add(tips.textLabel.text);
        }
        return shown;
    }

    [Theory]
    [InlineData(IGame.GameType.VersusMP, "MP_Lobby_Tip", 12)]
    [InlineData(IGame.GameType.CoopMP, "MP_Coop_Lobby_Tip", 14)]
    public void TipsRotateThroughEveryLocalisedTipThenWrap(IGame.GameType gameType, string keyPrefix, int total)
    {
        // One more tip than the set holds is requested. The first total tips must cover every
        // localised tip once, and the extra one must equal the first, showing the cycle wraps; for
        // versus that is 12 tips and then a repeat.
        List<string> shown = ShowTips(gameType, total + 1);

        var expected = new HashSet<string>();
        for (int i = 1; i <= total; i++)
        {
            expected.Add(CLocalisationManager.GetText(keyPrefix + i, CLocalisationManager.ETextType.EAllText));
        }
        Assert.Equal(expected, new HashSet<string>(shown.GetRange(0, total)));
        // No shown text may still start with the key prefix, so every key resolved to real text.
        Assert.DoesNotContain(shown, text => text.StartsWith(keyPrefix));
        Assert.Equal(shown[0], shown[total]);
    }

    [Fact]
    public void OtherGameTypesClearTheTip()
    {
        // Classic has no tip set, so the label stays empty on Init and on update.
        Assert.Equal(new[] { "", "" }, ShowTips(IGame.GameType.Classic, 2));
    }

    [Fact]
    public void UnknownKeyComesBackAsItself()
    {
        Assert.Equal("Main Game", CLocalisationManager.GetText("FE_Game_Mode_Classic"));
        Assert.Equal("No_Such_Key", CLocalisationManager.GetText("No_Such_Key", CLocalisationManager.ETextType.EAllText));
    }
}
