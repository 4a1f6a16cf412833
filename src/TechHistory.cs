/// <summary>
/// A History entry recording, for a disease, a technology id, whether it was evolved, and the turn.
/// </summary>
public class TechHistory : History
{
    public Disease disease;

    public string id;

    public bool evolved;

    public int turn;
}
