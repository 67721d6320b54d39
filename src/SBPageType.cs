/// <summary>
/// The pages which make up the game
/// </summary>
public enum SBPageType
{
    /// <summary>
    /// None is the default value, 0, and stands for no page chosen.
    /// </summary>
    None,
    UserPage,
    MenuPage,
    GamePage,
    StatsPage,
    SettingsPage,
    HelpPage,
    AwardPage,
    BetaPage
}
