/*
 * Cycles through localised lobby tips for the current multiplayer mode, starting at a random tip
 * and advancing by one each time UpdateTip is called.
 */
using UnityEngine;

public class LobbyTipBarAnim : MonoBehaviour
{
    IGame.GameType gameType;
    public UILabel textLabel;

    const int MP_TOTAL_TIPS = 12;
    const int COOP_TOTAL_TIPS = 14;
    
    int currentTipId;

    public void Init(IGame.GameType gameType)
    {
        this.gameType = gameType;
        // UpdateTip advances before displaying, so the first tip shown is one past this random
        // start, wrapping to 0.
        currentTipId = Random.Range(0, GetTotalTips());
        UpdateTip();
    }

    int GetTotalTips()
    {
        if (gameType == IGame.GameType.VersusMP)
        {
            return MP_TOTAL_TIPS;
        }
        else if (gameType == IGame.GameType.CoopMP)
        {
            return COOP_TOTAL_TIPS;
        }
        else
        {
            // With zero tips, UpdateTip wraps the index to 0 and shows empty text.
            return 0;
        }
    }

    public void UpdateTip()
    {
        currentTipId++;
        if (currentTipId >= GetTotalTips())
        {
            currentTipId = 0;
        }

        if (gameType == IGame.GameType.VersusMP)
        {
            // Keys are 1-based: index 11 in versus shows "MP_Lobby_Tip12".
            textLabel.text = CLocalisationManager.GetText("MP_Lobby_Tip" + (currentTipId + 1).ToString(), CLocalisationManager.ETextType.EAllText);
        }
        else if (gameType == IGame.GameType.CoopMP)
        {
            textLabel.text = CLocalisationManager.GetText("MP_Coop_Lobby_Tip" + (currentTipId + 1).ToString(), CLocalisationManager.ETextType.EAllText);
        }
        else
        {
            textLabel.text = "";
        }
    }
}
