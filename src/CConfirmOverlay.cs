/// <summary>
/// A confirmation overlay with nothing beyond the base overlay type.
/// </summary>
public class CConfirmOverlay : CGameOverlay
{
}
