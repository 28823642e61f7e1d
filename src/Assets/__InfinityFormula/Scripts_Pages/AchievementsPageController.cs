/*
 * Builds the achievements screen once, in Start: for each achievement asset from
 * AchievementsManager it creates a row prefab, fills it with a localized title, gem prize and
 * either the reason or the how-to text, and calls InitItem. Gained achievements are always listed
 * and counted; locked ones appear only when ShowIfLocked is set. A closing panel follows the rows,
 * and scroll occlusion is switched on at the end of the frame. The back button goes through
 * AppStatesManager, taken in Awake from the app controller's object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Collections;

public class AchievementsPageController : MonoBehaviour
{
    private AppStatesManager mAppStatesManager;
    [SerializeField]
    private GameObject ScrollContainer;
    [SerializeField]
    private GameObject AchScrollItemPrefab;
    [SerializeField]
    private GameObject AchScrollItemClosingPanelPrefab;
    [SerializeField]
    private Text TotalAchivementsUnlockedText;
    [SerializeField]
    private UI_ScrollRectOcclusion mUI_ScrollRectOcclusion;

    [SerializeField]
    private Text GameServiceNameText;
    [SerializeField]
    private Image GameServiceIcon;
    [SerializeField]
    private Sprite GooglePlayIcon;
    [SerializeField]
    private Sprite iOSGameCenterIcon;

    private void Awake()
    {
        // m_AppController.current must already be set and carry an AppStatesManager when this
        // Awake runs, or this line throws.
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
    }
   
    private void Start()
    {
        InitAchievementsScene();
    }

    private void InitAchievementsScene()
    {

        int UnlockedAchiCounter = 0;
        // Rows are added in the order the list returns them, so that order is the order on screen.
        foreach (AchievementScriptableObject SO_Item in AchievementsManager.current.GetAchievements_SO_List())
        {
            if (AchievementsManager.current.isAchievementAlreadyGained(SO_Item.StringID))
            {
                /// INIT GAINED ACH ITEM                
                GameObject mAchItem = Instantiate(AchScrollItemPrefab, ScrollContainer.transform);
                AchievementItemPrefabManager mAchievementItemPrefabManager = mAchItem.GetComponent<AchievementItemPrefabManager>();
                mAchievementItemPrefabManager.AchIcon = AchievementsManager.current.GetAchievementIcon(SO_Item.StringID);
                mAchievementItemPrefabManager.isLocked = false;
                mAchievementItemPrefabManager.PrizeGems = SO_Item.Gems;
                mAchievementItemPrefabManager.AchTitle = MyLocalizedStrings.current.GetLocalizedString(AchievementsManager.current.LocalizedStrings_StringIDPrefix + SO_Item.StringID);
                mAchievementItemPrefabManager.AchReason = AchievementsManager.current.GetAchReasonFromStringID(SO_Item.StringID);
                mAchievementItemPrefabManager.InitItem();
                mAchItem.SetActive(true);
                // Only gained achievements are counted; locked ones are never counted, whether
                // shown or not.
                UnlockedAchiCounter++;
            }
            else
            {
                if (SO_Item.ShowIfLocked)
                {
                    GameObject mAchItem = Instantiate(AchScrollItemPrefab, ScrollContainer.transform);
                    AchievementItemPrefabManager mAchievementItemPrefabManager = mAchItem.GetComponent<AchievementItemPrefabManager>();
                    mAchievementItemPrefabManager.isLocked = true;
                    mAchievementItemPrefabManager.PrizeGems = SO_Item.Gems;
                    mAchievementItemPrefabManager.AchTitle = MyLocalizedStrings.current.GetLocalizedString(AchievementsManager.current.LocalizedStrings_StringIDPrefix + SO_Item.StringID);
                    mAchievementItemPrefabManager.AchHowTo = AchievementsManager.current.GetAchHowTOFromStringID(SO_Item.StringID);
                    mAchievementItemPrefabManager.InitItem();
                    mAchItem.SetActive(true);
                }
                
            }
        }
        TotalAchivementsUnlockedText.text = UnlockedAchiCounter.ToString();

        GameServiceIcon.sprite = GooglePlayIcon;
        GameServiceNameText.text = MyLocalizedStrings.current.GetLocalizedString("LabelGameService_ANDROID");
        
        // Created after the loop, so it becomes the last child and closes the list.
        GameObject mClosingItem = Instantiate(AchScrollItemClosingPanelPrefab, ScrollContainer.transform);        
        mClosingItem.SetActive(true);

        StartCoroutine(InitScrollrectOcclusion());
    }

    IEnumerator InitScrollrectOcclusion()
    {
        // Waiting until the end of the frame lets the new rows go through layout before the
        // occlusion component is enabled and initialized.
        yield return new WaitForEndOfFrame();
        mUI_ScrollRectOcclusion.enabled = true;
        mUI_ScrollRectOcclusion.Init();
        yield return null;
    }

    private void DestroyScrollItems()
    {
        foreach (Transform child in ScrollContainer.transform)
        {
            if (child.gameObject.name != "AchievementsSummaryPanel")
            {
                child.gameObject.SetActive(false);
                DestroyImmediate(child.gameObject);
            }
        }
    }

    public void OpenGameServiceAchievements_BTN()
    {
        Debug.Log("OpenGameServiceAchievements_BTN");
        // Opens the platform game service's own achievements screen through
        // CrossPlatformNativesManager.
        CrossPlatformNativesManager.current.ShowAchievementsUI();
    }

    public void BackButton_BTN()
    {
        // AchievementsEndPanelManager's Continue button also calls this.
        mAppStatesManager.GoToBackState();
    }

}
