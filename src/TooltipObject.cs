/// <summary>
/// Tooltip that keeps its LocalisationTag in a public field.
/// </summary>
public class TooltipObject : TooltipBase
{
    public string localisationTag;

    public override string LocalisationTag
    {
        get => localisationTag;
        set => localisationTag = value;
    }
}
