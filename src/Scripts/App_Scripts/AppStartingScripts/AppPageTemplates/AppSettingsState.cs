/*
 * Runs the settings page, which is also where the language is chosen. Each language button sets
 * the language, invalidates the app's caches and then leaves the page. The isFirstRun flag decides
 * where that exit goes: the tutorial when it is true, the main page otherwise. The flag is cleared
 * after the first such exit. Other moves follow the common pattern of requesting the scene and
 * then making the state current. Of the moves here, only the one to achievements checks for new
 * content first.
 */
using UnityEngine;

public class AppSettingsState : IAppStates
{
    public string SceneToLoadName { get; set; }

    private readonly AppStatesManager appStatesManager;

    /// <summary>
    /// This class never sets the flag to true. It has to be set from outside before a language
    /// button is pressed for the tutorial route to be taken.
    /// </summary>
    public bool isFirstRun;

    public AppSettingsState(AppStatesManager AppStatesManager)
    {
        SceneToLoadName = "AppSettings";

        appStatesManager = AppStatesManager;
    }

    /// <summary>
    /// Only the bottom menu is hidden on entry; music is left as the previous page set it.
    /// </summary>
    public void StartState()
    {
        appStatesManager.SetBottomMenuVisibility(false);
    }

    public void UpdateState()
    {

    }

    public void ToSplashScreenState()
    {
        appStatesManager.LoadScene(appStatesManager.splashScreenPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.splashScreenPageState);
    }

    /// <summary>
    /// Unlike several other pages, this page enters the main page directly, without the new-content
    /// check.
    /// </summary>
    public void ToMainPage()
    {
        appStatesManager.LoadScene(appStatesManager.mainPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.mainPageState);
    }

    public void ToGamePage()
    {
        appStatesManager.LoadScene(appStatesManager.gamePageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.gamePageState);
    }

    public void ToLevelSelectPage()
    {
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
        Debug.Log("ExecCommand for State: " +this.GetType().ToString() +" Requested Command: " + Command);

        // A command string that matches no case does nothing, and the page stays current.
        switch (Command)
        {
            case "BTN_SET_LANG_IT":
                // Caches are invalidated after the language switch and before leaving the page.
                MyLocalizedStrings.current.SetLanguage("IT");

                m_AppController.current.InvalidateAppCaches();

                // The flag is cleared only after ToTutorialPage returns, so the tutorial state's
                // StartState still sees isFirstRun as true. Any later language choice lands on the
                // main page.
                if(isFirstRun)
                {
                    ToTutorialPage();
                    isFirstRun = false;
                }
                else
                ToMainPage();
                break;

            case "BTN_SET_LANG_EN":
                MyLocalizedStrings.current.SetLanguage("EN");

                m_AppController.current.InvalidateAppCaches();

                if (isFirstRun)
                {
                    ToTutorialPage();
                    isFirstRun = false;
                }
                else
                    ToMainPage();
                break;

            case "BTN_SET_LANG_DE":
                MyLocalizedStrings.current.SetLanguage("DE");

                m_AppController.current.InvalidateAppCaches();

                if (isFirstRun)
                {
                    ToTutorialPage();
                    isFirstRun = false;
                }
                else
                    ToMainPage();
                break;

            case "BTN_SET_LANG_SP":
                // For every case, the code passed to SetLanguage matches the command's suffix.
                // Adding a language needs both a button command and a case here.
                MyLocalizedStrings.current.SetLanguage("SP");

                m_AppController.current.InvalidateAppCaches();

                if (isFirstRun)
                {
                    ToTutorialPage();
                    isFirstRun = false;
                }
                else
                    ToMainPage();
                break;

            case "BTN_SET_LANG_FR":
                MyLocalizedStrings.current.SetLanguage("FR");

                m_AppController.current.InvalidateAppCaches();

                if (isFirstRun)
                {
                    ToTutorialPage();
                    isFirstRun = false;
                }
                else
                    ToMainPage();
                break;
        }
    }
}
