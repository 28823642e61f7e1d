/*
 * Runs the language picker screen as one state of the app's state machine. AppStatesManager builds
 * it with its scene name and switches to it, and UI button commands arrive through ExecCommand. A
 * language button sets the language through MyLocalizedStrings and invalidates the app caches. Two
 * public flags set by the caller then decide where to go next: on first run the tutorial or the
 * main page, back to the settings page when asked, and otherwise the main page. Each transition
 * loads the target scene and then makes that target the current state, and most of them close any
 * open message window first.
 */
using UnityEngine;

public class LanguageSelectState : IAppStates
{
    private readonly AppStatesManager appStatesManager;

    public string SceneToLoadName { get; set; }

    /// <summary>
    /// Set by whoever opens this screen at first launch. ExecCommand checks it before
    /// ReturnToAppSettingsPage, so it wins when both are true. It is cleared after one use, so
    /// later visits do not repeat the first-run route.
    /// </summary>
    public bool isFirstRun = false;

    /// <summary>
    /// Set when the picker is opened from the settings page, so the user goes back there
    /// afterwards. It is cleared after one use, so the next visit falls back to the main page
    /// unless it is set again.
    /// </summary>
    public bool ReturnToAppSettingsPage = false;

    public LanguageSelectState(AppStatesManager AppStatesManager)
    {
        SceneToLoadName = "LanguageSelect";
        appStatesManager = AppStatesManager;
    }

    public void StartState()
    {
        // Hides the bottom menu while a language is chosen. Unlike most content states, this state
        // starts no music.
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

    public void ToMainPage()
    {
        // Closes any open message window before the scene changes. ToShopPage, ToLeaderboardsPage
        // and ToSplashScreenState skip this step.
        m_AppController.current.CloseMessageWindow();

        appStatesManager.LoadScene(appStatesManager.mainPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.mainPageState);
    }

    public void ToGamePage()
    {
        m_AppController.current.CloseMessageWindow();

        appStatesManager.LoadScene(appStatesManager.gamePageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.gamePageState);
    }

    public void ToLevelSelectPage()
    {
        m_AppController.current.CloseMessageWindow();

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
        m_AppController.current.CloseMessageWindow();

        appStatesManager.LoadScene(appStatesManager.newContentAvailableState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.newContentAvailableState);
    }

    public void ToLanguageSelectState()
    {
        m_AppController.current.CloseMessageWindow();

        appStatesManager.LoadScene(appStatesManager.languageSelectState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.languageSelectState);
    }

    public void ToAchievementsState()
    {
        // This is the same gate the other states use. If new contents are pending, the
        // achievements state is saved as StateToGo and the new-content screen is shown instead.
        // The return stops the direct load from also running.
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
        m_AppController.current.CloseMessageWindow();

        appStatesManager.LoadScene(appStatesManager.appSettingsState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.appSettingsState);
    }

    public void ToTutorialPage()
    {
        m_AppController.current.CloseMessageWindow();

        appStatesManager.LoadScene(appStatesManager.tutorialSceneState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.tutorialSceneState);
    }

    public void ExecCommand(string Command)
    {
        Debug.Log("ExecCommand for State: " + GetType().ToString() + " Requested Command: " + Command);

        switch (Command)
        {
            case "BTN_SET_LANG_IT":
                MyLocalizedStrings.current.SetLanguage("IT");
                break;
            case "BTN_SET_LANG_EN":
                MyLocalizedStrings.current.SetLanguage("EN");
                break;
            case "BTN_SET_LANG_DE":
                MyLocalizedStrings.current.SetLanguage("DE");
                break;
            case "BTN_SET_LANG_SP":
                MyLocalizedStrings.current.SetLanguage("SP");
                break;
            case "BTN_SET_LANG_FR":
                MyLocalizedStrings.current.SetLanguage("FR");
                break;
            case "BTN_SET_LANG_NOR":
                MyLocalizedStrings.current.SetLanguage("NOR");
                break;
            // Cancel returns at once, so the caches stay valid, both flags keep their values and
            // no navigation happens.
            case "BTN_ANNULLA":
                return;
        }

        // Every command except cancel reaches this line, including one that matches no case.
        // Caches are invalidated and navigation follows even when no language was set.
        m_AppController.current.InvalidateAppCaches();

        // First-run example: with isFirstRun true and ShowTutorialAtFirstRun false, the flag is
        // cleared and ToMainPage runs. ReturnToAppSettingsPage is left untouched in that case.
        if (isFirstRun)
        {
            isFirstRun = false;

            if (m_AppController.current.ShowTutorialAtFirstRun)
            {
                ToTutorialPage();
            }
            else
            {
                ToMainPage();
            }
        }
        else if (ReturnToAppSettingsPage)
        {
            ReturnToAppSettingsPage = false;
            ToAppSettingsPage();
        }
        else
        {
            ToMainPage();
        }
    }
}
