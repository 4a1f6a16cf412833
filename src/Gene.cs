/// <summary>
/// A gene, known only by its id.
/// </summary>
public class Gene
{
    public string id;
}
