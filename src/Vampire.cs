/// <summary>
/// Declares the Vampire type, which has no members.
/// </summary>
public class Vampire
{
}
