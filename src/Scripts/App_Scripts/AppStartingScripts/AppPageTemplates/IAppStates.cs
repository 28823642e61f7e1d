/// <summary>
/// Contract for an app state: a scene name to load, start and update hooks, one method per target
/// page or state, and a string command.
/// </summary>
public interface IAppStates
{
    string SceneToLoadName { get; set; }

    void StartState();
    void UpdateState();
    void ToSplashScreenState();
    void ToMainPage();
    void ToGamePage();
    void ToLevelSelectPage();
    void ToShopPage();
    void ToLeaderboardsPage();
    void ToNewContentAvailableState();
    void ToLanguageSelectState();
    void ToAchievementsState();
    void ToAppSettingsPage();
    void ToTutorialPage();
    void ExecCommand(string Command);
}
