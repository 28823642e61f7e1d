/*
 * Manages the level select screen and the planet asset bundle that the game page also relies on.
 * On start, or when another state calls LoadPlanetAssetBundle, it works out which planet and level
 * to use and writes them into the game page state. It then fetches that planet's bundle from
 * AssetBundlesManager into PlanetLevelsAssetBundle. The planet index and last level are kept in
 * this instance and are only computed while either one is still -1. Leaving for the splash screen
 * or the main page unloads the bundle, while the other transitions keep it loaded.
 */
using UnityEngine;

public class LevelSelectPageState : IAppStates
{
    private readonly AppStatesManager appStatesManager;

    public string SceneToLoadName { get; set; }

    /// <summary>
    /// Holds the bundle fetched for planetIndex. LoadPlanetAssetBundle overwrites it, and the
    /// unload calls in this class do not reset the field.
    /// </summary>
    public AssetBundle PlanetLevelsAssetBundle;

    /// <summary>
    /// Starts at -1, meaning no planet has been chosen yet.
    /// </summary>
    public int planetIndex = -1; //serve per tenere memoria del pianeta corrente [evento]

    /// <summary>
    /// Starts at -1. Together with planetIndex it decides whether the choice below is made again.
    /// </summary>
    public int LastSelectedLevelNumber = -1; //serve per tenere memoria dell'ultimo livello selezionato [evento]

    public LevelSelectPageState(AppStatesManager AppStatesManager)
    {
        SceneToLoadName = "LevelSelectScene";
        appStatesManager = AppStatesManager;
    }

    public void StartState()
    {
        appStatesManager.SetBottomMenuVisibility(false);
        // Picks the planet and level and fetches the bundle before the music starts.
        LoadPlanetAssetBundle();
        mSoundsManager.current.PlayMusic();
    }

    public void CheckAndSetLatestPlanetAndLevel()
    {
        // A -1 in either field means nothing has been chosen yet. Once both fields are set, this
        // block is skipped, so later calls keep the earlier planet and level even if
        // PlanetSlotSelected changes.
        if (planetIndex == -1 || LastSelectedLevelNumber == -1)
        {
            //serve per determinare il pianeta corrente che contiene il livello di difficoltà selezionatola prima volta [evento]
            planetIndex = MyDataManager.playerData.PlanetSlotSelected;
            //serve per determinare quanti sono i livelli contenuti nel pianeta [evento]
            int numberOfLevelsInPlanet = mPlanetsList.current.GetNumberOfLevelsXPlanetID(planetIndex);
            //serve per determinare l'indice del livello da caricare di default [evento]
            int levelToPlay = 0;

            // A single two-slot array, holding the planet first and then the level, is refilled on
            // each pass to build the content ID for that level.
            int[] arr_lvlID = new int[2];

            // Scans every level of the planet and keeps the highest index whose content is
            // unlocked. Example: with 4 levels and levels 0, 1 and 3 unlocked, levelToPlay ends at
            // 3. With none unlocked, or a planet that reports 0 levels, it stays 0.
            for (int i = 0; i < numberOfLevelsInPlanet; i++)
            {
                arr_lvlID[0] = planetIndex;
                arr_lvlID[1] = i;

                if (ArcadeLockedContentsManager.current.isUnlocked(ArcadeLockedContentsManager.current.BuildContentStringID(arr_lvlID, ContentAvailableType.PlanetLevel)))
                {
                    //prende l'ultimo pianeta e l'ultimo livello selezionato
                    levelToPlay = i;
                }
            }

            //imposta l'ultimo pianeta e l'ultimo livello selezionato
            LastSelectedLevelNumber = levelToPlay;

            // Pushes the chosen planet and level into the game page state's fields, so whichever
            // state opens the game page finds them already set.
            appStatesManager.gamePageState.SelectedGamePlanetIndex = planetIndex;
            appStatesManager.gamePageState.ActualLevelNumber = levelToPlay;
            Debug.Log("LevelSelectPageState:::SetLatestPlanetAndLevel planetIndex:" + planetIndex.ToString()
                + " levelToPlay:" + levelToPlay.ToString());

        }

        
    }
    public void LoadPlanetAssetBundle()
    {
        // This call must come first because it fills planetIndex, which the bundle name lookup
        // below needs. Without it, planetIndex could still be -1 at that point.
        CheckAndSetLatestPlanetAndLevel();
        PlanetLevelsAssetBundle = AssetBundlesManager.current.GetBundle(mPlanetsList.current.GetPlanetAssetBundleNameByPlanetID(planetIndex));
    }

    public void UpdateState()
    {

    }

    // ------------------------------------------------------------

    public void ToSplashScreenState()
    {
        appStatesManager.LoadScene(appStatesManager.splashScreenPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.splashScreenPageState);

        // The bundle is unloaded by the cached planetIndex after the switch, so it is the same
        // bundle that LoadPlanetAssetBundle fetched.
        AssetBundlesManager.current.UnLoadBundle(mPlanetsList.current.GetPlanetAssetBundleNameByPlanetID(planetIndex));

    }

    public void ToMainPage()
    {
        // If the new-content screen is shown first, the return skips the unload below and the
        // planet bundle stays loaded.
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.mainPageState;
            ToNewContentAvailableState();
            return;
        }

        appStatesManager.LoadScene(appStatesManager.mainPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.mainPageState);

        AssetBundlesManager.current.UnLoadBundle(mPlanetsList.current.GetPlanetAssetBundleNameByPlanetID(planetIndex));
    }

    public void ToGamePage()
    {
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.gamePageState;
            ToNewContentAvailableState();
            return;
        }

        // Unlike the splash and main page transitions, no unload follows here, so the planet
        // bundle stays loaded for the game page.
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

        switch (Command)
        {
            // Raises the level by one and saves it, then leaves through ToMainPage. That call also
            // unloads the planet bundle unless it is redirected to the new-content screen.
            case "CongratsMSG_BTN_CONTINUA":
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
