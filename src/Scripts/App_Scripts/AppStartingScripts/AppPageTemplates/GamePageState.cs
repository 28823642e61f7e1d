/*
 * Runs the gameplay page and carries the session's selections and checkpoint data between visits,
 * because the manager reuses the same instance. On entry it stops music, clears the
 * checkpoint-start flag and fills in unset selections. The avatar comes from saved player data;
 * the planet and level are left to the level select state. Leaving works like on other pages, but
 * every To* method except the move to the new-content page also hides the banner ad. The exits to
 * the splash screen and the main page also unload the planet asset bundle found through the level
 * select state's planetIndex.
 */
using UnityEngine;

public class GamePageState : IAppStates
{
    public string SceneToLoadName { get; set; }

    private readonly AppStatesManager appStatesManager;

    /// <summary>
    /// Not read in this class; it is set and used elsewhere.
    /// </summary>
    public GameMode ActualGameMode;

    /// <summary>
    /// -1 means unset for this and the other index fields below.
    /// </summary>
    public int LastCheckPointIndex = -1;

    public int SelectedGamePlanetIndex = -1;
    public int SelectedAvatarIndex = -1;

    /// <summary>
    /// Reset to false on every entry, so a true value set before entering is lost.
    /// </summary>
    public bool CanStartFromCheckpoint;
    /// <summary>
    /// Checkpoint snapshot values; apart from declaring them, this class neither reads nor writes
    /// them.
    /// </summary>
    public float CheckPointRespawnY;
    public System.TimeSpan CheckPointTime;

    public int ActualLevelNumber = -1;

    public int gemsAtCheckpoint;

    public bool useCheckPointLevelSpeedMultiplier = false;

    public float CheckPointRingSpeed;
    public float CheckPointLevelSpeedMultiplier;
    public float CheckPointLevelDistanceDone;
    public GamePageState(AppStatesManager AppStatesManager)
    {
        SceneToLoadName = "GameAsterings";
        appStatesManager = AppStatesManager;
    }

    public void StartState()
    {
        appStatesManager.SetBottomMenuVisibility(false);

        mSoundsManager.current.StopMusic();

        CanStartFromCheckpoint = false;

        // Initialize player chosen stars for game, but check if gameplay is following a selection made for the tournament; and is not choosen in level select state
        if(SelectedAvatarIndex == -1)
            SelectedAvatarIndex = MyDataManager.playerData.AvatarSlotSelected;

        // Initialize default or chosen level star controller
        if (SelectedGamePlanetIndex == -1 || ActualLevelNumber == -1)
        {
            appStatesManager.levelSelectPageState.CheckAndSetLatestPlanetAndLevel();
        }
    }

    public void UpdateState()
    {

    }

    public void ToSplashScreenState()
    {
        appStatesManager.LoadScene(appStatesManager.splashScreenPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.splashScreenPageState);
        // The bundle name comes from levelSelectPageState.planetIndex, not from
        // SelectedGamePlanetIndex, and the bundle is unloaded after the switch to the splash
        // state.
        AssetBundlesManager.current.UnLoadBundle(mPlanetsList.current.GetPlanetAssetBundleNameByPlanetID(appStatesManager.levelSelectPageState.planetIndex));

        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToMainPage()
    {
        // When the move is diverted, the early return means no bundle unload and no banner hiding.
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.mainPageState;
            ToNewContentAvailableState();
            return;
        }

        appStatesManager.LoadScene(appStatesManager.mainPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.mainPageState);
        AssetBundlesManager.current.UnLoadBundle(mPlanetsList.current.GetPlanetAssetBundleNameByPlanetID(appStatesManager.levelSelectPageState.planetIndex));

        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToGamePage()
    {
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.gamePageState;
            ToNewContentAvailableState();
            return;
        }

        // Restarting from this page reloads the game scene. The manager adds no breadcrumb entry
        // for the same state, and StartState runs again, which clears CanStartFromCheckpoint.
        appStatesManager.LoadScene(appStatesManager.gamePageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.gamePageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToLevelSelectPage()
    {
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.levelSelectPageState;
            ToNewContentAvailableState();
            return;
        }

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
    /// The only To* method here that leaves the banner as it is.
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
        Debug.Log("ExecCommand for State: " +this.GetType().ToString() +" Requested Command: " + Command);

        switch (Command)
        {
            // Switch back to main page from this page
            case "CongratsMSG_BTN_CONTINUA":

                // The level is saved before ToMainPage, so the increment is stored even if that
                // move is diverted to the new-content page.
                MyDataManager.playerData.ActualUserLevel++;

                MyDataManager.current.SavePlayerData();

                ToMainPage();
                break;

            case "CongratsMSG_BTN_SHARE_FB":

                ToMainPage();
                break;
        }
    }
}
