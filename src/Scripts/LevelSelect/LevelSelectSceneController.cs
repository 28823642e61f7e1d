/*
 * Builds the level list for the planet whose index is stored in the app state. It clears old
 * entries and sets the planet title, colours and 3D preview. It then instantiates one item per
 * level, fills in its thumbnail, lock state and best score, and calls the item's InitMe. Items
 * call back into PlayLevel_BTN and UnlockLevelWithGems with their level number. Afterwards scroll
 * occlusion is enabled at the end of the frame, and the view scrolls to the last unlocked level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine.UI.Extensions;
using DG.Tweening;

public class LevelSelectSceneController : MonoBehaviour {
    

    private AppStatesManager mAppStatesManager;

    [SerializeField] private GameObject ScrollContainer;
    [SerializeField] private GameObject LevelScrollItemPrefab;

    [SerializeField] private Text PlanetNameText;
    [SerializeField] private UnityEngine.UI.Image PlanetSelectTop;

    [SerializeField] private bool UnlockAllLevels;
    [SerializeField] private UI_ScrollRectOcclusion mUI_ScrollRectOcclusion;
    [SerializeField] private SingleObjectToTextureManager mSingleObjectToTextureManager;

    private bool hasPlayBTNAlreadyTouched = false;
    [SerializeField] private ScrollRect scrollRect;      //assign via inspector
    [SerializeField] private RectTransform contentPanel; //assign via inspector

    void Awake()
    {
        // AppStatesManager is taken from the app controller's object; its levelSelectPageState
        // supplies the planet index used throughout.
        mAppStatesManager = m_AppController.current.gameObject.GetComponent<AppStatesManager>();
    }

    // Use this for initialization
    void Start () {
        InitLevelSelectScene();
    }

    void InitLevelSelectScene()
    {
        // Set at the first locked level, so only that level gets the unlock button; later locked
        // levels show the lock without it.
        bool isLockedAlreadyFlag = false;

        DestroyScrollItems();

        var numberOfLevels = mPlanetsList.current.GetNumberOfLevelsXPlanetID(mAppStatesManager.levelSelectPageState.planetIndex);
        var planetName = mPlanetsList.current.GetPlanetsNamesList()[mAppStatesManager.levelSelectPageState.planetIndex];        
        PlanetNameText.text = MyLocalizedStrings.current.GetLocalizedString(planetName);
        PlanetSelectTop.color = mPlanetsList.current.GetCubeBoxMaterialByID(mAppStatesManager.levelSelectPageState.planetIndex).color;
        scrollRect.gameObject.GetComponent<UnityEngine.UI.Image>().color = mPlanetsList.current.GetCubeBoxMaterialByID(mAppStatesManager.levelSelectPageState.planetIndex).color;
        
        mSingleObjectToTextureManager.ShowObj(mPlanetsList.current.GetPlanetPrefabByID(mAppStatesManager.levelSelectPageState.planetIndex));

        ActualScore level_score;

        int[] contentHighlightProperties;

        // Each unlocked level overwrites these two, so after the loop they hold the last unlocked
        // item and its index, which serve as the scroll target.
        RectTransform LargestRectangleWCPosition = new RectTransform();
        int temp_number_largestposition = 0;

        for (int i = 0; i < numberOfLevels; i++)
        {
            GameObject mPrefabItem = Instantiate(LevelScrollItemPrefab, ScrollContainer.gameObject.transform) as GameObject;
            
            var mPlayLevelItemManager = mPrefabItem.GetComponent<PlayLevelItemManager>();
            // Thumbnails are loaded from the planet's asset bundle by name; level index 3 loads
            // "Level_3".
            mPlayLevelItemManager.ThumbRawImge.texture = mAppStatesManager.levelSelectPageState.PlanetLevelsAssetBundle.LoadAsset<Texture>("Level_" + i.ToString());
            mPlayLevelItemManager.totalStars = 0;
            mPlayLevelItemManager.mLevelSelectSceneController = this;
            mPlayLevelItemManager.levelNumber = i;

            //Unlock manager
            contentHighlightProperties = new int[2];
            // The unlock key is built from [planetIndex, level index] as a PlanetLevel content id;
            // UnlockAllLevels skips the check entirely.
            contentHighlightProperties[0] = mAppStatesManager.levelSelectPageState.planetIndex;
            contentHighlightProperties[1] = i;            
            if (UnlockAllLevels)
            {
                mPlayLevelItemManager.isLocked = false;
            }
            else
            {
                mPlayLevelItemManager.isLocked = !ArcadeLockedContentsManager.current.isUnlocked(ArcadeLockedContentsManager.current.BuildContentStringID(contentHighlightProperties, ContentAvailableType.PlanetLevel));
            }
            
            if (mPlayLevelItemManager.isLocked == true)
            {
                //livello bloccato..metto la manina id sblocco..
                mPlayLevelItemManager.levelCompletition = 0f;

                if ( !isLockedAlreadyFlag )
                {
                    mPlayLevelItemManager.showUnlockLevelButton = true;
                    isLockedAlreadyFlag = true;
                }
            }
            else
            {
                LargestRectangleWCPosition = mPrefabItem.GetComponent<RectTransform>();
                temp_number_largestposition = i;

                //livello sbloccato
                level_score = ArcadeScoreManager.current.GetHighScore(planetName, i);

                if (level_score != null)
                {
                    mPlayLevelItemManager.levelCompletition = level_score.percentComplete;
                    mPlayLevelItemManager.totalStars = level_score.levelStars;
                    mPlayLevelItemManager.highScore = level_score.score;
                    mPlayLevelItemManager.DifficultyLevel = level_score.DifficultyLevel;
                }
                else
                {
                    mPlayLevelItemManager.levelCompletition = 0f;
                }
            }

            // InitMe comes after every field is set, because it reads them to build the item's
            // display.
            mPlayLevelItemManager.InitMe();

        }//end for


        //FORZO SCROLLRECT OCCLUSION PER NON AVERLO DISATTIVATO
        StartCoroutine(InitScrollrectOcclusion());


        // Snapping happens only when the last unlocked level is index 2 or later. With levels 0-4
        // unlocked the list scrolls to item 4; with only 0 and 1 it stays put.
        if (temp_number_largestposition > 1)
        {
            SnapTo( LargestRectangleWCPosition );
        }

    }

    IEnumerator InitScrollrectOcclusion()
    {
        // Waiting for end of frame lets the new items be laid out before occlusion initialises on
        // them.
        yield return new WaitForEndOfFrame();
        mUI_ScrollRectOcclusion.enabled = true;
        mUI_ScrollRectOcclusion.Init();
        yield return null;
    }

    private void DestroyScrollItems()
    {
        // Children are removed back to front because DestroyImmediate detaches each one at once,
        // which would shift the indices of the rest.
        for (int i = ScrollContainer.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = ScrollContainer.transform.GetChild(i);
            child.gameObject.SetActive(false);
            DestroyImmediate(child.gameObject);
        }
    }
	
    public void PlayLevel_BTN(int levelNumber)
    {
        // The first tap locks out further taps for this controller's lifetime, so one level start
        // is requested at most once.
        if (!hasPlayBTNAlreadyTouched)
        {
            hasPlayBTNAlreadyTouched = true;

            mAppStatesManager.gamePageState.SelectedGamePlanetIndex = mAppStatesManager.levelSelectPageState.planetIndex;
            mAppStatesManager.gamePageState.ActualLevelNumber = levelNumber;

            // The planet and level are written to the game state before the switch to
            // GamePageState is requested.
            m_AppController.current.BTN_MainMenu("GamePageState");
        }
    }

    public void BackButton_BTN()
    {
        mAppStatesManager.GoToBackState();
    }

    public void UnlockLevelWithGems(int levelNumber)
    {
        UnlockWithGemsManager.current.OpenUnlockWindow(mAppStatesManager.levelSelectPageState.planetIndex, levelNumber, UnlockWithGemsContext.LevelSelectPage);
    }

    public void UnlockLevelWithADS_BTN()
    {
        
    }

    public void UnlockLevelWithADS_SuccessAction()
    {
      
    }

    public void UnlockLevelWithADS_FailAction()
    {
      
    }

    //SNAPP SCROLLRECT
    void SnapTo(RectTransform target)
    {
        // Layout is forced so the target's position reflects the freshly built list. The content
        // is then tweened over 0.7 s by the content-to-target offset in the scroll rect's local
        // space, shifted a further 350 on y.
        Canvas.ForceUpdateCanvases();

        contentPanel.DOAnchorPos( (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position) - (Vector2)scrollRect.transform.InverseTransformPoint(target.position) - new Vector2(0, 350f), 0.7f).SetEase(Ease.InOutCubic);
            
    }

    public void GoToTop_BTN()
    {
        Canvas.ForceUpdateCanvases();
        // Tweening the content's anchored position back to zero returns the list to its start with
        // the same 0.7 s ease.
        contentPanel.DOAnchorPos(new Vector2(0f, 0f), 0.7f).SetEase(Ease.InOutCubic);
    }

}//end class
