/// <summary>
/// The game set-up screen.
/// </summary>
public class CGSScreen : IGameScreen
{
}
