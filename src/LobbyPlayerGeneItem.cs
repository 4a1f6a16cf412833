using UnityEngine;

/// <summary>
/// One of the genes a player uses most, with its name and icon.
/// </summary>
public class LobbyPlayerGeneItem : MonoBehaviour
{
    public UILabel geneLabel;

    public UISprite geneIcon;

    /// <summary>
    /// The second player (id 1) sees the icon in their colours.
    /// </summary>
    public void Refresh(Gene gene, int playerId)
    {
        gameObject.SetActive(true);
        geneLabel.text = CLocalisationManager.GetText(gene.id);
        geneIcon.spriteName = "gene_" + gene.id + (playerId == 1 ? "_P2" : "");
    }
}
