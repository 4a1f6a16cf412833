/// <summary>
/// Holds an active ability's title and its PC graphic name.
/// </summary>
public class ActiveAbility
{
    public string aaTitle;

    public string aaGraphicPc;
}
