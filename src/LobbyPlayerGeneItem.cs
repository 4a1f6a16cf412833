using UnityEngine;

public class LobbyPlayerGeneItem : MonoBehaviour
{
    public UILabel geneLabel;

    public void Refresh(Gene gene, int playerId)
    {
        if (geneLabel != null)
            geneLabel.text = CLocalisationManager.GetText(gene.id);
    }
}
