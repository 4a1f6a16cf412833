/*
 * Shows one technology hex: its localised name, and a background sprite for the evolved,
 * affordable, locked or empty case.
 */
using UnityEngine;

/// <summary>
/// One hex of a player's evolution history in the multiplayer lobby.
/// </summary>
public class MPTechHex : MonoBehaviour
{
    public UILabel nameLabel;

    public UISprite background;

    public void SetTech(Disease disease, int playerId, Technology technology, bool evolved, bool canAfford)
    {
        // Each part is skipped when its reference is unset, so a hex without a label still gets
        // its background.
        if (nameLabel != null)
            nameLabel.text = CLocalisationManager.GetText(technology.name, CLocalisationManager.ETextType.EAllText);
        if (background != null)
            background.spriteName = evolved ? "hex_evolved" : canAfford ? "hex_affordable" : "hex_locked";
    }

    public void SetTechEmpty(Disease disease)
    {
        if (nameLabel != null)
            nameLabel.text = "";
        if (background != null)
            background.spriteName = "hex_empty";
    }
}
