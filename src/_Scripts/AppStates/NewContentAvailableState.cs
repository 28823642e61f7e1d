/*
 * Runs the screen that other states open when new contents are pending, after they have stored
 * their intended destination in StateToGo. Its own transitions go straight to their targets
 * without the new-content check. The exception is ToAchievementsState, which keeps the check and
 * can therefore reload this same scene. Most exits also hide the AdMob banner, but the game page
 * and new-content transitions do not. The congratulations buttons raise the level, save it, and go
 * to the main page.
 */
using UnityEngine;

public class NewContentAvailableState : IAppStates
{
    private readonly AppStatesManager appStatesManager;

    public string SceneToLoadName { get; set; }

    public NewContentAvailableState(AppStatesManager AppStatesManager)
    {
        SceneToLoadName = "NewContentAvailableScene";
        appStatesManager = AppStatesManager;
    }

    public void StartState()
    {
        // Hides the bottom menu and starts music when this screen is entered.
        appStatesManager.SetBottomMenuVisibility(false);
        mSoundsManager.current.PlayMusic();
    }

    public void UpdateState()
    {

    }

    // ------------------------------------------------------------

    public void ToSplashScreenState()
    {
        appStatesManager.LoadScene(appStatesManager.splashScreenPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.splashScreenPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToMainPage()
    {
        // No new-content check here, because the move to the main page is never redirected back to
        // this screen.
        appStatesManager.LoadScene(appStatesManager.mainPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.mainPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToGamePage()
    {
        // A redirected ToGamePage from the main page returns before its own bundle load. This call
        // makes up for it by setting the planet and level and fetching the bundle before the game
        // scene loads.
        appStatesManager.levelSelectPageState.LoadPlanetAssetBundle();
        appStatesManager.LoadScene(appStatesManager.gamePageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.gamePageState);
    }

    public void ToLevelSelectPage()
    {
        appStatesManager.LoadScene(appStatesManager.levelSelectPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.levelSelectPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToShopPage()
    {
        appStatesManager.LoadScene(appStatesManager.shopPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.shopPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToLeaderboardsPage()
    {
        appStatesManager.LoadScene(appStatesManager.leaderboardsPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.leaderboardsPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    /// <summary>
    /// Reloads this scene and state. Unlike most other exits, it does not hide the banner.
    /// </summary>
    public void ToNewContentAvailableState()
    {
        appStatesManager.LoadScene(appStatesManager.newContentAvailableState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.newContentAvailableState);
    }

    public void ToLanguageSelectState()
    {
        appStatesManager.LoadScene(appStatesManager.languageSelectState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.languageSelectState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToAchievementsState()
    {
        // The only gated exit. If contents are still pending, the achievements state becomes
        // StateToGo again and this same scene is reloaded.
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.achievementsPageState;
            ToNewContentAvailableState();
            return;
        }

        appStatesManager.LoadScene(appStatesManager.achievementsPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.achievementsPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToAppSettingsPage()
    {
        appStatesManager.LoadScene(appStatesManager.appSettingsState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.appSettingsState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToTutorialPage()
    {
        appStatesManager.LoadScene(appStatesManager.tutorialSceneState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.tutorialSceneState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ExecCommand(string Command)
    {
        Debug.Log("ExecCommand for State: " + GetType().ToString() + " Requested Command: " + Command);

        switch (Command)
        {
            // Raises the level by one and saves it, then goes to the main page. From this state
            // that move is never redirected.
            case "CongratsMSG_BTN_CONTINUA":
                MyDataManager.playerData.ActualUserLevel++;
                MyDataManager.current.SavePlayerData();
                ToMainPage();
                break;
            // Sharing only returns to the main page, with no level change and no save.
            case "CongratsMSG_BTN_SHARE_FB":
                ToMainPage();
                break;
        }
    }

}
