/// <summary>
/// An entry of a disease's evolution history.
/// </summary>
public class History
{
}
