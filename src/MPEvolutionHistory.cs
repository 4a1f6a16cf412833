/*
 * Fills one row of the evolution history list with the tech's localised name, the in-game date it
 * was evolved and the hex drawn by MPTechHex.
 */
using UnityEngine;

public class MPEvolutionHistory : MonoBehaviour
{
    public UIDragPanelContents panel;

    public UILabel techName;

    public UILabel techDate;

    public MPTechHex techHex;

    public void SetTech(Disease d, int playerId, TechHistory techEvent, bool canAfford = false)
    {
        techHex.gameObject.SetActive(true);
        Technology technology = d.GetTechnology(techEvent.id);
        techName.text = CLocalisationManager.GetText(technology.name, CLocalisationManager.ETextType.EAllText);
        techDate.text = string.Empty;
        // Pre-evolved techs keep an empty date; others add techEvent.turn days to
        // World.instance.startDate, which is read as a tick count.
        if (!technology.isPreEvolved)
        {
            techDate.text = CUtils.FormatDateShort(new System.DateTime(World.instance.startDate).AddDays(techEvent.turn));
        }
        techHex.SetTech(d, playerId, technology, true, canAfford);
    }

    public void SetEmpty(Disease d)
    {
        // A null disease leaves the hex as it is and clears only the labels.
        if (d != null)
        {
            techHex.SetTechEmpty(d);
        }
        techName.text = "";
        techDate.text = "";
    }
}
