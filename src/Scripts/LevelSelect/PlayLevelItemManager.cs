/*
 * Shows one level tile in the level-select list. LevelSelectSceneController sets the public fields
 * and then calls InitMe, which picks either the locked look or the unlocked look with completion
 * bar, score and stars. The play button goes through mOnClick and the unlock button through
 * UnlockLevel_BTN, both passing levelNumber back to the controller. Each frame the thumbnail is
 * offset against the tile's world height.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using TMPro;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Networking;

public class PlayLevelItemManager : MonoBehaviour {

    public LevelSelectSceneController mLevelSelectSceneController;

    //LevelCompletition
    public UnityEngine.UI.Image LevelThumbImage;
    public UnityEngine.UI.RawImage ThumbRawImge;
    [SerializeField] private GameObject LevelCompletitionOverlayPanel;
    [SerializeField] private TextMeshProUGUI CompletitionPercentager_TMP;
    [SerializeField] private TextMeshProUGUI LevelScoreText_TMP;
    [SerializeField] private TextMeshProUGUI LevelNumber_TMP;

    [SerializeField] private Button PlayLevelButton;

    //LevelLocked
    [SerializeField] private GameObject LevelLockedPanel;
    [SerializeField] private Button UnlockLevelButton;
    /// <summary>
    /// Set by the controller only on the first locked level of the list.
    /// </summary>
    public bool showUnlockLevelButton = false;

    [SerializeField] private GameObject PlayIcon;
    [SerializeField] private UnityEngine.UI.RawImage Star_1;
    [SerializeField] private UnityEngine.UI.RawImage Star_2;
    [SerializeField] private UnityEngine.UI.RawImage Star_3;
    public int totalStars;

    [SerializeField] private UnityEngine.UI.Text HighScoreText;
    public int highScore;
    public int DifficultyLevel;
    public int levelNumber;
    public float levelCompletition;
    public bool isLocked;

    //ANTI PARALLAX EFFECT!!!    
    [SerializeField] private RectTransform levelThumbRectTransform;
    private float parallaxThumbSpeed = 1.1f;

    void Awake()
    {
        // Awake applies the same offset Update does, so the thumbnail is placed before the first
        // frame.
        levelThumbRectTransform.anchoredPosition = new Vector2(0, -LevelThumbImage.transform.position.y * parallaxThumbSpeed);
    }

    void Update()
    {
        // The thumbnail moves opposite the tile's world y, scaled by 1.1: a world y of 200 gives
        // an anchored y of -220.
        levelThumbRectTransform.anchoredPosition = new Vector2( 0, -LevelThumbImage.transform.position.y * parallaxThumbSpeed );
    }

    //INIT
    public void InitMe()
    {
        // Level numbers are stored zero-based and shown one-based.
        LevelNumber_TMP.text = (levelNumber + 1).ToString();
        UnlockLevelButton.gameObject.SetActive(showUnlockLevelButton);

        // All optional badges start hidden and are turned on below only when the data calls for
        // them.
        Star_1.gameObject.SetActive(false);
        Star_2.gameObject.SetActive(false);
        Star_3.gameObject.SetActive(false);
        PlayIcon.SetActive(false);
        HighScoreText.gameObject.SetActive(false);

        if (isLocked)
        {
            LevelLockedPanel.gameObject.SetActive(true);
            LevelCompletitionOverlayPanel.gameObject.SetActive(false);
            CompletitionPercentager_TMP.gameObject.SetActive(false);
            LevelScoreText_TMP.gameObject.SetActive(false);
            PlayLevelButton.gameObject.SetActive(false);
        }
        else
        {
            //Level unlocked...
            var rt = LevelCompletitionOverlayPanel.GetComponent<RectTransform>();
            // The overlay shrinks by the completed fraction: a width of 300 at 40 percent loses
            // 120 and becomes 180.
            float x = rt.sizeDelta.x * levelCompletition / 100f;
            rt.sizeDelta = new Vector2(rt.sizeDelta.x - x, rt.sizeDelta.y);

            PlayLevelButton.gameObject.SetActive(true);
            // The click is wired only in the unlocked branch, so locked tiles never start a level.
            PlayLevelButton.onClick.AddListener(mOnClick);

            LevelLockedPanel.gameObject.SetActive(false);

            // Percent text and overlay show only for partial progress; exactly 0 or 100 hides the
            // text.
            if (levelCompletition < 100f && levelCompletition > 0f )
            {
                CompletitionPercentager_TMP.text = levelCompletition.ToString("F0") + "%";
                LevelCompletitionOverlayPanel.gameObject.SetActive(true);
                CompletitionPercentager_TMP.gameObject.SetActive(true);
            }
            else
            {
                CompletitionPercentager_TMP.gameObject.SetActive(false);
            }

            // The play icon marks every unlocked level whose completion is not exactly 100.
            if ( levelCompletition != 100f )
            {
                PlayIcon.SetActive(true);    
            }


            if (highScore > 0)
            {
                // "n0" uses the current culture's group separators with no decimals, so 12345
                // shows as "12,345" in English.
                LevelScoreText_TMP.text = string.Format("{0:n0}", highScore);
                
                // Score colour is cyan for difficulty level 0 and white otherwise.
                if (DifficultyLevel == 0) {
                    LevelScoreText_TMP.color = new Color(0, 1, 1);
                }
                else {
                    LevelScoreText_TMP.color = new Color(1, 1, 1);
                }

                LevelScoreText_TMP.gameObject.SetActive(true);

                // Stars are enabled cumulatively, and values outside 1-3 show none; stars appear
                // only when a positive high score exists.
                switch (totalStars)
                {
                    case 0:
                        break;
                    case 1:
                        Star_1.gameObject.SetActive(true);
                        break;
                    case 2:
                        Star_1.gameObject.SetActive(true);
                        Star_2.gameObject.SetActive(true);
                        break;
                    case 3:
                        Star_1.gameObject.SetActive(true);
                        Star_2.gameObject.SetActive(true);
                        Star_3.gameObject.SetActive(true);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                LevelScoreText_TMP.gameObject.SetActive(false);
            }
        }

        
    }

    //UNLOCK LEVEL ACTION
    public void UnlockLevel_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        mLevelSelectSceneController.UnlockLevelWithGems(levelNumber);
    }

    //PLAY LEVEL ACTION
    public void OnPointerClick(PointerEventData eventData)
    {
        // Only logs; starting a level goes through mOnClick on the play button.
        Debug.Log("You have clicked the button! OnPointerClick");
    }

    public void mOnClick()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        mLevelSelectSceneController.PlayLevel_BTN(levelNumber);
    }

    private void OnDestroy()
    {
    }

}//end class
