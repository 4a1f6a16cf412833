/*
 * Draws one hex tile of a multiplayer end-screen history: a technology that was evolved or
 * devolved, or an active ability that was used. SetHistory picks the path by the history's runtime
 * type. Each path sets the name, the day label and a background chosen by whether the entry
 * belongs to the local player's disease, along with the icon, number and overlay parts. Both paths
 * set the active state of every part they use, so one tile can be reused for any kind of entry;
 * SetTechEmpty blanks it.
 */
using System;
using UnityEngine;

public class MPEndscreenTechHex : MonoBehaviour
{
    /// <summary>
    /// Appended to icon and overlay sprite names, so a base graphic "X" becomes the sprite "X_0".
    /// </summary>
    private static string iconSuffix = "_0";

    // Inspector fields
    public UILabel techName;
    public UILabel techDate;
    public UISprite background;
    public UISprite icon;
    public UITexture customIcon;
    public UISprite overlay;
    public UITexture customOverlay;

    public UISprite number;

    // Private fields
    private Material customIconMaterialCopy;
    private Material customOverlayMaterialCopy;

    /// <summary>
    /// The disease argument is not read; every part except the background is hidden.
    /// </summary>
    public void SetTechEmpty(Disease disease)
    {
        background.spriteName = "Hex_Evolved";
        NGUITools.SetActive(icon.gameObject, false);
        NGUITools.SetActive(overlay.gameObject, false);
        NGUITools.SetActive(number.gameObject, false);
        NGUITools.SetActive(customIcon.gameObject, false);
        NGUITools.SetActive(customOverlay.gameObject, false);
        NGUITools.SetActive(techName.gameObject, false);
        NGUITools.SetActive(techDate.gameObject, false);
    }

    public void SetHistory(History history, bool isMyDisease)
    {
        // History entries of any other type leave the tile unchanged.
        if (history is TechHistory)
        {
            SetTechnology(history as TechHistory, isMyDisease);
        }
        else if (history is AbilityHistory)
        {
            SetAbility(history as AbilityHistory, isMyDisease);
        }
    }

    public void SetTechnology(TechHistory history, bool isMyDisease)
    {
        Technology technology = history.disease.GetTechnology(history.id);
        
        NGUITools.SetActive(techName.gameObject, true);
        string text = "";
        
        if (history.evolved)
        {
            text = CLocalisationManager.GetText(technology.name, CLocalisationManager.ETextType.EAllText);
        }
        else
        {
            // For a devolved tech, the %s in the localised template is replaced by the localised
            // tech name.
            text = CLocalisationManager.GetText("MP_Evolution_History_Devolved", 
                CLocalisationManager.ETextType.EAllText)
                .Replace("%s", CLocalisationManager.GetText(technology.name, 
                    CLocalisationManager.ETextType.EAllText));
        }
        techName.text = text;
        
        NGUITools.SetActive(techDate.gameObject, true);
        // Turn number followed by the localised day word, e.g. turn 42 gives "42 " plus the
        // IG_Days text.
        techDate.text = history.turn + " " + CLocalisationManager.GetText("IG_Days", 
            CLocalisationManager.ETextType.EAllText);
        
        if (history.evolved)
        {
            background.spriteName = isMyDisease ? "Hex_Evolved" : "Hex_Evolved_Pota_Humans";
        }
        else
        {
            background.spriteName = isMyDisease ? "MP_Hex_Devolve_P1" : "MP_Hex_Devolve_P2";
        }

        // Handle custom vs base icons
        if (technology.customGraphic != null)
        {
            NGUITools.SetActive(customIcon.gameObject, true);
            NGUITools.SetActive(icon.gameObject, false);

            // The copy is made once per tile and reused, so the _MaskInvert set below changes only
            // this tile's material.
            if (!customIconMaterialCopy)
            {
                customIconMaterialCopy = new Material(customIcon.material);
                customIcon.material = customIconMaterialCopy;
            }
            customIcon.mainTexture = technology.customGraphic;
            customIcon.material.SetFloat("_MaskInvert", 1f);
        }
        else
        {
            NGUITools.SetActive(customIcon.gameObject, false);
            NGUITools.SetActive(icon.gameObject, true);
            icon.spriteName = technology.baseGraphic + iconSuffix;
        }

        // Handle number display
        string numberStr = technology.GetNumber();
        // The number sprite is shown only when GetNumber returns a name, which is then used
        // unchanged as the sprite name.
        NGUITools.SetActive(number.gameObject, numberStr != null);
        if (numberStr != null)
        {
            number.spriteName = numberStr;
        }

        // Handle custom vs overlay overlays
        if (technology.customOverlay != null)
        {
            NGUITools.SetActive(overlay.gameObject, false);
            NGUITools.SetActive(customOverlay.gameObject, true);

            if (!customOverlayMaterialCopy)
            {
                customOverlayMaterialCopy = new Material(customOverlay.material);
                customOverlay.material = customOverlayMaterialCopy;
            }
            customOverlay.mainTexture = technology.customOverlay;
        }
        else
        {
            // Unlike the base icon, the overlay is hidden altogether when GetOverlay returns null.
            string overlayStr = technology.GetOverlay();
            NGUITools.SetActive(overlay.gameObject, overlayStr != null);
            NGUITools.SetActive(customOverlay.gameObject, false);
            if (overlayStr != null)
            {
                overlay.spriteName = overlayStr + iconSuffix;
            }
        }
    }

    public void SetAbility(AbilityHistory history, bool isMyDisease)
    {
        // Looks the ability up by history.ability in the current game's ability table.
        ActiveAbility ability = CGameManager.game.Abilities[history.ability];
        
        NGUITools.SetActive(techName.gameObject, true);
        techName.text = CLocalisationManager.GetText("MP_Evolution_History_Used", 
            CLocalisationManager.ETextType.EAllText)
            .Replace("%s", CLocalisationManager.GetText(ability.aaTitle, 
                CLocalisationManager.ETextType.EAllText));
            
        NGUITools.SetActive(techDate.gameObject, true);
        techDate.text = history.turn + " " + CLocalisationManager.GetText("IG_Days", 
            CLocalisationManager.ETextType.EAllText);
        
        background.spriteName = isMyDisease ? "MP_AA_Tech_P1" : "MP_AA_Tech_P2";

        NGUITools.SetActive(customIcon.gameObject, false);
        NGUITools.SetActive(icon.gameObject, true);
        icon.spriteName = ability.aaGraphicPc + iconSuffix;
        
        // Ability tiles show no number or overlay, so any left from an earlier technology are
        // hidden.
        NGUITools.SetActive(number.gameObject, false);
        NGUITools.SetActive(overlay.gameObject, false);
        NGUITools.SetActive(customOverlay.gameObject, false);
    }
}
