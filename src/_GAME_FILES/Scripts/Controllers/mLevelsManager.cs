/*
 * Loads a planet's level scene additively and moves its tagged content under objects in this
 * scene. A loaded level is swapped out by unloading it first and then requesting the new one
 * again. The level path is kept in ActualLevelPath. While loading, a slider shows progress. The
 * foreground root, the avatar start and the level-complete trigger are then handed to
 * GameController, which is told the level is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mLevelsManager : MonoBehaviour
{
    [SerializeField] private GameObject LevelParentObject;
    private GameObject[] TempLevelObjs;
    private GameObject levelObj;

    [SerializeField] private GameObject ParallaxContainerObject;
    private GameObject[] TempParallaxLevelObjs;
    private GameObject levelParallaxObj;

    private string defaultLevelsPath = "Assets/_GAME_FILES/Scenes/GameLevels/";
    private string ActualLevelPath = string.Empty;

    AppStatesManager mAppStatesManager;

    AsyncOperation levelLoader;
    [SerializeField] private Slider LoaderSlider;

    private void Awake()
    {
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
    }

    /// <summary>
    /// -1 means replay the level number stored in the shared game page state.
    /// </summary>
    public void RequestLevel(int levelNumber = -1)
    {
        string planetName = mPlanetsList.current.GetPlanetsNamesList()[mAppStatesManager.gamePageState.SelectedGamePlanetIndex];

        if(levelNumber == -1) {
            levelNumber = mAppStatesManager.gamePageState.ActualLevelNumber;
        }

        // A loaded level is unloaded first; UnloadLevel clears the path and calls back here with
        // the same level number.
        if (ActualLevelPath != string.Empty)
        {
            // un load scene first
            StartCoroutine(UnloadLevel(ActualLevelPath, levelNumber));
        }
        else
        {
            // Past the last level of the planet (for example level 5 on a planet of 5 levels,
            // indexed 0–4) the app returns to the main page instead of loading.
            if(levelNumber > mPlanetsList.current.GetNumberOfLevelsXPlanetID(mAppStatesManager.gamePageState.SelectedGamePlanetIndex) - 1)
            {
                mAppStatesManager.currentState.ToMainPage();
                return;
            }

            // For level 3 this gives "<defaultLevelsPath><planetName>/Level_3.unity".
            ActualLevelPath = defaultLevelsPath + planetName + "/Level_" + levelNumber + ".unity";
            LoadLevelScene(ActualLevelPath);
        }
    }

    private void LoadLevelScene(string LevelPath)
    {
        levelLoader = SceneManager.LoadSceneAsync(LevelPath, LoadSceneMode.Additive);
        StartCoroutine(CheckLevelCompletition());
    }

    IEnumerator CheckLevelCompletition()
    {
        while (!levelLoader.isDone)
        {
            // Async progress stops at 0.9 until activation, so 0.1 is added to let the slider
            // reach the end.
            LoaderSlider.value = levelLoader.progress + 0.1f;
            yield return new WaitForSeconds(0.05f);
        }



        // Get all the level element objs and parent them to the LevelParent

        TempLevelObjs = GameObject.FindGameObjectsWithTag("LevelSceneForeground");
        // Each scene must contain at least one object with this tag, and one each tagged
        // AvatarStart and LevelCompleteTrigger, or the [0] lookups throw. Only the first match of
        // each is used.
        levelObj = TempLevelObjs[0];
        levelObj.transform.SetParent(LevelParentObject.transform);

        TempParallaxLevelObjs = GameObject.FindGameObjectsWithTag("LevelSceneParallax");
        // The parallax layer is optional and is only reparented when one exists.
        if(TempParallaxLevelObjs.Length > 0)
        {
            levelParallaxObj = TempParallaxLevelObjs[0];
            levelParallaxObj.transform.SetParent(ParallaxContainerObject.transform);
        }
        

        GameObject[] AvatarStart = GameObject.FindGameObjectsWithTag("AvatarStart");
        GameController.current.AvatarStartObject = AvatarStart[0];


        GameObject[] LevelCompleteTrigger = GameObject.FindGameObjectsWithTag("LevelCompleteTrigger");
        GameController.current.LevelCompletedTriggerObject = LevelCompleteTrigger[0];
        Debug.Log("LEVEL LOADED AND PARENTED");
        GameController.current.OnLevelReady();
        yield return null;
    }

    IEnumerator UnloadLevel(string levelPath, int newLevel)
    {
        AsyncOperation levelUnloader = SceneManager.UnloadSceneAsync(levelPath);
        while (!levelUnloader.isDone)
        {
            yield return new WaitForSeconds(0.1f);
        }

        DestroyParentedObjects();

        ActualLevelPath = string.Empty;
        RequestLevel(newLevel);
        yield return null;
    }

    /// <summary>
    /// The tagged objects were moved under objects outside the level scene, so unloading the scene
    /// does not remove them. Every match found at load time is destroyed here, not just the first.
    /// </summary>
    private void DestroyParentedObjects()
    {
        // Destroy cloned objs
        for (int i = 0; i < TempLevelObjs.Length; i++)
        {
            DestroyImmediate(TempLevelObjs[i]);
        }

        if (TempParallaxLevelObjs.Length > 0)
        {
            for (int i = 0; i < TempParallaxLevelObjs.Length; i++)
            {
                DestroyImmediate(TempParallaxLevelObjs[i]);
            }
        }
    }

    /// <summary>
    /// Null until the first level has finished loading.
    /// </summary>
    public Transform GetLevelActualObjectTransform()
    {
        return levelObj.transform;
    }
}
