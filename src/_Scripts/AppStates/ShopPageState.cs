/*
 * Runs the shop screen within the app state machine and keeps a list of billing transactions typed
 * by the VoxelBusters native plugins. When started it hides the bottom menu and plays music.
 * Transitions to the main, game, level select and achievements pages first check for pending new
 * contents. If any are pending, they store the requested state in StateToGo and show the
 * new-content screen. The other transitions load the target scene and then set it current.
 * ExecCommand answers the shop's message buttons by going to the main page or reloading the shop.
 */
using System.Collections.Generic;
using UnityEngine;

using VoxelBusters.NativePlugins;

public class ShopPageState : IAppStates
{
    
    private readonly AppStatesManager appStatesManager;

    /// <summary>
    /// Created empty together with the state object, so it starts non-null and lasts as long as
    /// this state instance.
    /// </summary>
    public List<BillingTransaction> ExternalTransactionsList = new List<BillingTransaction>();

    public string SceneToLoadName { get; set; }

    public ShopPageState(AppStatesManager AppStatesManager)
    {
        SceneToLoadName = "ShopScene";
        appStatesManager = AppStatesManager;
    }

    public void StartState()
    {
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
    }

    public void ToMainPage()
    {
        // If new contents are pending, the main page is saved as StateToGo and the new-content
        // screen is shown instead. The return keeps the main scene from also loading.
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.mainPageState;
            ToNewContentAvailableState();
            return;
        }

        appStatesManager.LoadScene(appStatesManager.mainPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.mainPageState);
    }

    public void ToGamePage()
    {
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.gamePageState;
            ToNewContentAvailableState();
            return;
        }

        // Unlike the main and new-content states, this path does not call LoadPlanetAssetBundle
        // before loading the game scene.
        appStatesManager.LoadScene(appStatesManager.gamePageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.gamePageState);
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
    }

    public void ToShopPage()
    {
        appStatesManager.LoadScene(appStatesManager.shopPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.shopPageState);
    }

    public void ToLeaderboardsPage()
    {
        appStatesManager.LoadScene(appStatesManager.leaderboardsPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.leaderboardsPageState);
    }

    public void ToNewContentAvailableState()
    {
        appStatesManager.LoadScene(appStatesManager.newContentAvailableState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.newContentAvailableState);
    }

    public void ToLanguageSelectState()
    {
        appStatesManager.LoadScene(appStatesManager.languageSelectState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.languageSelectState);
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
    }

    public void ToAppSettingsPage()
    {
        appStatesManager.LoadScene(appStatesManager.appSettingsState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.appSettingsState);
    }

    public void ToTutorialPage()
    {
        appStatesManager.LoadScene(appStatesManager.tutorialSceneState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.tutorialSceneState);
    }

    public void ExecCommand(string Command)
    {
        Debug.Log("ExecCommand for State: " + GetType().ToString() + " Requested Command: " + Command);

        // Any command other than the two below only produces the log line above.
        switch (Command)
        {
            // OK returns to the main page through ToMainPage, so pending new contents are shown
            // first.
            case "BTN_OK":
                ToMainPage();
                break;
            // Retry reloads the shop scene and sets the shop state again, even though it is
            // already the current state.
            case "BTN_RETRY":
                ToShopPage();
                break;
        }

    }
    
}
