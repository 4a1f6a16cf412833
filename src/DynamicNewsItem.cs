/// <summary>
/// A news item's id and text, filled from one row by DataImporter.ImportDynamicNews.
/// </summary>
public class DynamicNewsItem
{
    public string id;

    public string text;
}
