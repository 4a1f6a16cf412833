/// <summary>
/// The controller action sets; each name is the set's name in Steam's controller configuration.
/// </summary>
public enum ESteamControllerActionSet
{
    MainGame,
    DiseaseScreen,
    WorldScreen,
    Menu
}
