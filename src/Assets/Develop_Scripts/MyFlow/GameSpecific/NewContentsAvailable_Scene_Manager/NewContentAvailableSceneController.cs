/*
 * Presents queued new-content items one at a time, such as avatars, planets, achievements, gem
 * gifts, rank-ups and app-version notices, and leaves the screen once none remain. ShowItemActions
 * asks NewContentsAvailableGeneralManager for the next item, picks a branch by the name of the
 * object that manager returns, fills the labels through setContentLabels and reveals a button
 * after a short intro animation. The button handlers usually end in Collect_BTN, which removes the
 * current item from the shared list and restarts ShowItemActions, so the screen loops until
 * GoBackToGame switches to NewContentsAvailableGeneralManager.StateToGo. contentAvailableItem, the
 * gem and score totals and mCurrentAchievementSO are set by ShowItemActions and read later by the
 * handlers.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.Assertions;

public class NewContentAvailableSceneController : MonoBehaviour
{
    /// <summary>
    /// Resolved in Start; UseNowButton_BTN writes the chosen avatar, planet and level into its page
    /// states, and GoBackToGame switches state through it.
    /// </summary>
    private AppStatesManager myAppStatesManager;

    //VARS ======================================================

    [SerializeField] private SingleObjectToTextureManager singleObjectToTextureManager;
    [SerializeField] private GameObject ItemPanel_GO;

    private Transform ItemPanel_OriginalTransform;
    private Tween ItemPanelTween;

    [SerializeField] private Text TitleText;
    [SerializeField] private Text DescriptionText;
    [SerializeField] private Text ReasonText;
    [SerializeField] private TextMeshProUGUI TMP_PlayerRankNumber;
    
    [SerializeField] private Button DefaultCollectButton;
    [SerializeField] private Text ButtonText;

    [SerializeField] private Button UseNowButton;
    [SerializeField] private Text UseNowButtonText;

    [SerializeField] private Button CollectPrizeButton;
    [SerializeField] private Text CollectPrizeButtonText;
    [SerializeField] private Text PrizeValueText;
    /// <summary>
    /// Seconds used for the collect button punch, the gem particle timing and the prize countdown
    /// in AnimatePrizeText.
    /// </summary>
    private float PrizeCollectAnimationsTime = 0.9f;
    /// <summary>
    /// Divisor that turns a large gem reward into a smaller particle count in
    /// CollectWithPrizeActions, e.g. 50 gems show 5 particles.
    /// </summary>
    private float PrizeFractionToBeShown = 10f;

    [SerializeField] private Image PrizeIconImage;
    [SerializeField] private GameObject ScoreTextContainer;
    [SerializeField] private Text ScoreValueText;
    private Tween CollectButtonTween;

    [SerializeField] private Text ItemStringID_Text;
    [SerializeField] private GameObject RenderedTextureObject;
    [SerializeField] private GameObject StandardTextureObject;
    private ContentAvailableItem contentAvailableItem;

    [SerializeField] private AudioSource AchievementAudio;
    [SerializeField] private AudioSource ContentUnlockedAudio;
    [SerializeField] private AudioSource CollectAudio;

    [SerializeField] private CollectingEffectController mCollectingEffectController;
    /// <summary>
    /// Gems credited by CollectWithPrizeActions; set from the achievement asset, or from IDArray[1]
    /// for gift boxes and rank-ups.
    /// </summary>
    private int TotalGemsToCollect;
    /// <summary>
    /// Reset to 0 for every item and set only in the achievement branch, so only achievements add
    /// score on collection.
    /// </summary>
    private int TotalScoreToCollect;
    /// <summary>
    /// Must be assigned before setContentLabels runs for an achievement, because that case reads
    /// its StringID and Gems.
    /// </summary>
    private AchievementScriptableObject mCurrentAchievementSO;
    

    [SerializeField] private Texture2D newAppIcon;
    [SerializeField] private Material RawImageMaterial;


    private void Start()
    {
        // Resolved before the first ShowItemActions pass, since an empty list goes straight to
        // GoBackToGame, which needs it.
        myAppStatesManager = m_AppController.current.gameObject.GetComponent<AppStatesManager>();
        ItemPanel_OriginalTransform = ItemPanel_GO.transform;
        StartCoroutine(ShowItemActions());

        Material newMaterial = Instantiate(StandardTextureObject.GetComponent<RawImage>().material);
        // Every icon later shown on StandardTextureObject is drawn with the serialized
        // RawImageMaterial.
        StandardTextureObject.GetComponent<RawImage>().material = RawImageMaterial;
    }

    /// <summary>
    /// Hides every button, the reason text and the rank number first, then each branch switches on
    /// only what its item needs, so nothing from the previous item stays visible. Gift, achievement
    /// and rank-up items get the prize button; app-version and 3D items get the default button.
    /// </summary>
    IEnumerator ShowItemActions()
    {
        // Stops any punch still running from the previous item or from Collect_BTN before the
        // panel is rescaled.
        ItemPanelTween.Kill();
        ItemPanel_GO.transform.localScale = ItemPanel_OriginalTransform.localScale;

        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Success);
            // GetNextContentToShow also records this item's list index, which
            // RemoveLastContentFromList later uses to delete exactly this entry.
            contentAvailableItem = NewContentsAvailableGeneralManager.current.GetNextContentToShow();
            // Label reads type@IDs, e.g. a GemGiftBox with IDArray {0, 50, 3} gives
            // GemGiftBox@0_50_3.
            ItemStringID_Text.text = contentAvailableItem.type + "@" + string.Join("_", contentAvailableItem.IDArray);
            // Gift boxes, rank-ups and app versions get a new placeholder named after their type;
            // avatars and planets return their content prefab; achievements get whatever
            // AchievementsManager supplies.
            GameObject CurrentGO = NewContentsAvailableGeneralManager.current.getGOFromString(contentAvailableItem);
            
            ItemPanel_GO.SetActive(true);
            ItemPanel_GO.transform.localScale = new Vector3(1, 1, 1);
            // Entrance effect: scale is reset to 1 and then punched by 0.2 for one second with 10
            // vibrations.
            ItemPanelTween = ItemPanel_GO.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 1f, 10, 1f);
            DefaultCollectButton.gameObject.SetActive(false);
            UseNowButton.gameObject.SetActive(false);
            CollectPrizeButton.gameObject.SetActive(false);
            ReasonText.gameObject.SetActive(false);
            TMP_PlayerRankNumber.gameObject.SetActive(false);
            
            TotalScoreToCollect = 0;
            ScoreTextContainer.SetActive(false);
            
            // The branch is chosen by the returned object's name; anything without one of the four
            // placeholder names, such as an avatar or planet prefab, reaches the final else and is
            // shown as a rendered 3D object.
            if (CurrentGO.name == "Achievement_PlaceHolder")
            {
                AchievementAudio.Play();
                // Looked up before setContentLabels because its Achievement case reads
                // mCurrentAchievementSO.
                mCurrentAchievementSO = AchievementsManager.current.getAch_SOFromStringID(contentAvailableItem.Content_Params);
                TotalGemsToCollect = mCurrentAchievementSO.Gems;
                TotalScoreToCollect = mCurrentAchievementSO.Score;
                setContentLabels(contentAvailableItem);
                ReasonText.gameObject.SetActive(true);
                RenderedTextureObject.SetActive(false);
                StandardTextureObject.SetActive(true);
                StandardTextureObject.GetComponent<RawImage>().texture = AchievementsManager.current.GetAchievementIcon(contentAvailableItem.Content_Params);

                StandardTextureObject.transform
                    .DORotate(new Vector3(0f, 359f, 0), 1f, RotateMode.Fast)
                    .SetEase(Ease.OutElastic);
                StandardTextureObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2f, 10, 1f);

                // Buttons appear 0.7 s into the 1 to 2 s intro animations; the prize button is
                // made interactable again because CollectWithPrizeActions disables it.
                yield return new WaitForSeconds(0.7f);
                CollectPrizeButton.gameObject.GetComponent<Button>().interactable = true;
                CollectPrizeButton.gameObject.SetActive(true);
                
                ScoreTextContainer.SetActive(true);
                // Localized label plus " +" and the total, e.g. a label of "Score" and 20 points
                // gives "Score +20".
                ScoreValueText.text = MyLocalizedStrings.current.GetLocalizedString("labelScore") + " +" + TotalScoreToCollect.ToString();
            }
            else if (CurrentGO.name == "GemGiftBox_PlaceHolder")
            {
                AchievementAudio.Play();
                // For gift boxes IDArray[1] is the gem amount; setContentLabels shows the same
                // value as the prize.
                TotalGemsToCollect = contentAvailableItem.IDArray[1];
                setContentLabels(contentAvailableItem);
                ReasonText.gameObject.SetActive(true);
                RenderedTextureObject.SetActive(false);
                StandardTextureObject.SetActive(true);
                StandardTextureObject.GetComponent<RawImage>().texture = GiftsManager.current.GetGiftBoxTexture();
                
                StandardTextureObject.transform
                    .DORotate(new Vector3(0f, 359f, 0), 1f, RotateMode.Fast)
                    .SetEase(Ease.OutElastic);
                StandardTextureObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2f, 10, 1f);

                yield return new WaitForSeconds(0.7f);
                CollectPrizeButton.gameObject.GetComponent<Button>().interactable = true;
                CollectPrizeButton.gameObject.SetActive(true);
            }
            else if (CurrentGO.name == "newAppVersion_PlaceHolder")
            {
                // An already updated app drops the notice unseen and starts a fresh pass for the
                // next item; yield break ends this pass so it does not go on to fill the panel.
                if (RemoteCommunicationsManager.current.isAppUpdated())
                {
                    NewContentsAvailableGeneralManager.current.RemoveLastContentFromList();
                    StartCoroutine(ShowItemActions());
                    yield break;
                }
                ContentUnlockedAudio.Play();
                setContentLabels(contentAvailableItem);
                RenderedTextureObject.SetActive(false);
                StandardTextureObject.SetActive(true);
                StandardTextureObject.GetComponent<RawImage>().texture = newAppIcon;
                
                StandardTextureObject.transform
                    .DORotate(new Vector3(0f, 359f, 0f), 1f, RotateMode.Fast)
                    .SetEase(Ease.OutElastic);
                StandardTextureObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2f, 10, 1f);
                
                yield return new WaitForSeconds(0.7f);
                // App-version notices use the default button, whose Collect_BTN handler opens the
                // store link.
                DefaultCollectButton.gameObject.SetActive(true);
            }
            else if (CurrentGO.name == "newUserRank_PlaceHolder")
            {
                AchievementAudio.Play();
                // For rank-ups IDArray[0] is the rank shown in TMP_PlayerRankNumber and IDArray[1]
                // the gem reward.
                TotalGemsToCollect = contentAvailableItem.IDArray[1];
                setContentLabels(contentAvailableItem);
                ReasonText.gameObject.SetActive(false);
                TMP_PlayerRankNumber.gameObject.SetActive(true);
                RenderedTextureObject.SetActive(false);
                StandardTextureObject.SetActive(true);
                StandardTextureObject.GetComponent<RawImage>().texture = PlayerRankingSystemManager.current.GetUserRankIcon();
                
                StandardTextureObject.transform
                    .DORotate(new Vector3(0f, 359f, 0), 1f, RotateMode.Fast)
                    .SetEase(Ease.OutElastic);
                StandardTextureObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2f, 10, 1f);

                yield return new WaitForSeconds(0.7f);
                CollectPrizeButton.gameObject.GetComponent<Button>().interactable = true;
                CollectPrizeButton.gameObject.SetActive(true);
            }
            else
            {
                ContentUnlockedAudio.Play();
                setContentLabels(contentAvailableItem);
                RenderedTextureObject.SetActive(true);
                StandardTextureObject.SetActive(false);
                // getGOFromString is called again to get the prefab, which
                // singleObjectToTextureManager draws into RenderedTextureObject.
                singleObjectToTextureManager.ShowObj(NewContentsAvailableGeneralManager.current.getGOFromString(contentAvailableItem));
                
                RenderedTextureObject.transform
                    .DORotate(new Vector3(0f, 359f, 0), 1f, RotateMode.Fast)
                    .SetEase(Ease.OutElastic);
                RenderedTextureObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 3f, 10, 1f);
                
                yield return new WaitForSeconds(0.7f);
                DefaultCollectButton.gameObject.SetActive(true);
            }
        }
        else
        {
            // Empty list: return to StateToGo, which UseNowButton_BTN points at the game page
            // after a planet is chosen.
            GoBackToGame();
        }
        yield return null;
    }

    /// <summary>
    /// Sets title, description, reason and button captions for the item's type, and for avatars and
    /// planets also shows UseNowButton. Templates containing "@" get the content name, e.g. a title
    /// "@ unlocked!" with planet name "Ice" becomes "Ice unlocked!".
    /// </summary>
    private void setContentLabels(ContentAvailableItem mContentAvailableItem)
    {
        switch (mContentAvailableItem.type)
        {

            case ContentAvailableType.Avatar:
                // Avatars that are new app content name the avatar in the title; other reasons
                // show the upper-cased name as the description plus a reason line.
                if (mContentAvailableItem.Reason == ContentAvailabilityReason.ContentIsNewAppContent)
                {
                    // IDArray[0] indexes the avatar names list, whose entry is itself a
                    // localization key.
                    string avatarName = MyLocalizedStrings.current.GetLocalizedString(mAvatarsList.current.GetAvatarNamesList()[mContentAvailableItem.IDArray[0]]);
                    TitleText.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarUnlockedTitle").Replace("@", avatarName);
                    DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarUnlockedDescription");
                    ButtonText.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarUnlockedButtonLabel");
                    UseNowButton.gameObject.SetActive(true);
                    UseNowButtonText.text = MyLocalizedStrings.current.GetLocalizedString("labelUseNow");
                }
                else
                {
                    string avatarName = MyLocalizedStrings.current.GetLocalizedString(mAvatarsList.current.GetAvatarNamesList()[mContentAvailableItem.IDArray[0]]);
                    TitleText.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarAvailableTitle");
                    DescriptionText.text = avatarName.ToUpper();
                    ButtonText.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarUnlockedButtonLabel");
                    ReasonText.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarAvailableReason");
                    ReasonText.gameObject.SetActive(true);
                    UseNowButton.gameObject.SetActive(true);
                    UseNowButtonText.text = MyLocalizedStrings.current.GetLocalizedString("labelUseNow");
                }
                break;

            case ContentAvailableType.Planet:
                string planetName = MyLocalizedStrings.current.GetLocalizedString(mPlanetsList.current.GetPlanetNameByID(mContentAvailableItem.IDArray[0]));
                Debug.Log("NewContentAvailableSceneController setContentLabels planetName: " + planetName + "ContentSringID: " + mContentAvailableItem.IDArray);
                TitleText.text = MyLocalizedStrings.current.GetLocalizedString("newPlanetUnlockedTitle").Replace("@", planetName);
                DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newPlanetUnlockedDescription");
                ButtonText.text = MyLocalizedStrings.current.GetLocalizedString("newPlanetUnlockedButtonLabel");
                UseNowButton.gameObject.SetActive(true);
                UseNowButtonText.text = MyLocalizedStrings.current.GetLocalizedString("labelGoToPlanet");
                break;

            case ContentAvailableType.Achievement:
                Debug.Log("NewContentAvailableSceneController setContentLabels Achievement: ContentSringID: " + mContentAvailableItem.IDArray);
                TitleText.text = MyLocalizedStrings.current.GetLocalizedString("newAchievementUnlockedTitle");
                // Description key is the achievements prefix joined with Content_Params.
                DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString(AchievementsManager.current.LocalizedStrings_StringIDPrefix + mContentAvailableItem.Content_Params);
                CollectPrizeButtonText.text = MyLocalizedStrings.current.GetLocalizedString("labelCollectAchievementPrize");
                ReasonText.text = AchievementsManager.current.GetAchReasonFromStringID(mCurrentAchievementSO.StringID);
                PrizeValueText.text = mCurrentAchievementSO.Gems.ToString();
                break;

            case ContentAvailableType.GemGiftBox:
                Debug.Log("NewContentAvailableSceneController setContentLabels GemGiftBox: ContentSringID: " + mContentAvailableItem.IDArray);
                // IDArray[0] selects the gift kind: 0 is the daily reward, whose IDArray[2] is
                // shown as "x N"; 1 is a static gift whose Content_Params is the key of its
                // description. Any other value keeps the previous item's title and description.
                if (mContentAvailableItem.IDArray[0] == 0)
                {
                    TitleText.text = MyLocalizedStrings.current.GetLocalizedString("newDailyRewardTitle");
                    DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newDailyRewardDescription");
                    ReasonText.text = "x " + mContentAvailableItem.IDArray[2].ToString();
                }
                else if (mContentAvailableItem.IDArray[0] == 1)
                {
                    TitleText.text = MyLocalizedStrings.current.GetLocalizedString("newGiftAvailableTitle");
                    DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString(mContentAvailableItem.Content_Params);
                    ReasonText.text = string.Empty;
                }
                CollectPrizeButtonText.text = MyLocalizedStrings.current.GetLocalizedString("newDailyRewardButtonLabel");
                PrizeValueText.text = mContentAvailableItem.IDArray[1].ToString();
                break;

            case ContentAvailableType.appReviewRequest:
                TitleText.text = MyLocalizedStrings.current.GetLocalizedString("newAppReviewRequestTitle");
                DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newAppReviewRequestDescription");
                ButtonText.text = MyLocalizedStrings.current.GetLocalizedString("newAppReviewRequestButtonLabel");
                break;

            case ContentAvailableType.newAppVersion:
                TitleText.text = MyLocalizedStrings.current.GetLocalizedString("newAppVersionAvailableTitle");
                DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newAppVersionAvailableDescription");
                ButtonText.text = MyLocalizedStrings.current.GetLocalizedString("newAppVersionAvailableButtonLabel");
                break;

            case ContentAvailableType.newUserRank:
                int thsRank = mContentAvailableItem.IDArray[0];
                int thsRewardValue = mContentAvailableItem.IDArray[1];
                TitleText.text = MyLocalizedStrings.current.GetLocalizedString("newLevelUnlockedTitle");
                DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newLevelUnlockedDescription");
                TMP_PlayerRankNumber.text = thsRank.ToString();
                CollectPrizeButtonText.text = MyLocalizedStrings.current.GetLocalizedString("newDailyRewardButtonLabel");
                PrizeValueText.text = thsRewardValue.ToString();
                break;

            default:
                // Unlisted types keep whatever labels the previous item left.
                Debug.Log("NewContentAvailableSceneController setContentLabels Type not implemented: DO IT HERE!!! " + mContentAvailableItem.type);
                break;
        }
    }

    public void UpdateApp_BTN()
    {
        Application.OpenURL(RemoteCommunicationsManager.current.AppStoreLink);
    }
    
    /// <summary>
    /// Plays feedback, shrinks the panel, then usually removes the current item and shows the next.
    /// For app-version notices the store is opened first; the notice is removed when the app
    /// reports itself updated or when IDArray[0] is not 1, while an outdated app with IDArray[0] of
    /// 1 gets the same notice shown again.
    /// </summary>
    public void Collect_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        CollectAudio.Play();

        ItemPanelTween = ItemPanel_GO.transform.DOPunchScale(new Vector3(-0.2f, -0.2f, -0.2f), 1f, 10, 1f);
        
        if (contentAvailableItem.type == ContentAvailableType.newAppVersion)
        {
            UpdateApp_BTN();
            // Cancels the shrink punch just started, so app-version notices keep their scale.
            ItemPanelTween.Kill();
            if (RemoteCommunicationsManager.current.isAppUpdated())
            {
                NewContentsAvailableGeneralManager.current.RemoveLastContentFromList();
                StartCoroutine(ShowItemActions());
                return;
            }
            else if (!RemoteCommunicationsManager.current.isAppUpdated() && contentAvailableItem.IDArray[0] == 1)
            {
                StartCoroutine(ShowItemActions());
                return;
            }
        }
        NewContentsAvailableGeneralManager.current.RemoveLastContentFromList();
        StartCoroutine(ShowItemActions());
    }
    
    /// <summary>
    /// Gift boxes notify GiftsManager by kind, 0 for daily and 1 for static, before the animation;
    /// the gems themselves are credited later in CollectWithPrizeActions.
    /// </summary>
    public void CollectWithPrize_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        if (contentAvailableItem.type == ContentAvailableType.GemGiftBox)
        {
            if (contentAvailableItem.IDArray[0] == 0){
                GiftsManager.current.CollectDailyGift();
            }
            if (contentAvailableItem.IDArray[0] == 1){
                GiftsManager.current.CollectStaticGift();
            }
        }
        StartCoroutine(CollectWithPrizeActions());
    }
    
    IEnumerator CollectWithPrizeActions()
    {
        // Disabling the button blocks a second tap during the roughly 1.9 s sequence that follows.
        CollectPrizeButton.gameObject.GetComponent<Button>().interactable = false;
        CollectPrizeButton.gameObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), PrizeCollectAnimationsTime, 10, 1f);
        
        StartCoroutine(AnimatePrizeText());

        int gemsClampValue = 7;

        int GemsToCollect;
        // Particle count: totals above 7 are divided by 10 with a floor of 1, then capped at 7; 5
        // gems show 5, 50 show 5, 200 show 7.
        if (TotalGemsToCollect > gemsClampValue)
        {
            GemsToCollect = Mathf.Max(1, (int)(TotalGemsToCollect / PrizeFractionToBeShown));
        }
        else
        {
            GemsToCollect = TotalGemsToCollect;
        }

        if (GemsToCollect > gemsClampValue)
        {
            GemsToCollect = gemsClampValue;
        }
        
        // Spreads the particles over 70% of the animation time: 5 particles give 0.63 / 5 = 0.126
        // s between them.
        mCollectingEffectController._emissionRate = PrizeCollectAnimationsTime*0.7f / GemsToCollect;
        mCollectingEffectController.CollectItem(GemsToCollect);
        yield return new WaitForSeconds(PrizeCollectAnimationsTime + 0.5f);

        // The full total is credited whatever the particle count, and only after the animation
        // wait.
        MyDataManager.playerResources.gems += TotalGemsToCollect;
        MyDataManager.current.SavePlayerResources();

        if (TotalScoreToCollect > 0)
        {
            Debug.LogWarning("COLLECTING SCORE HERE!!!! TotalScoreToCollect:" + TotalScoreToCollect.ToString());
            ArcadeScoreManager.current.AddAchievementsScore(TotalScoreToCollect);
            // Runs after the score is added so the rank check sees the new total.
            PlayerRankingSystemManager.current.CheckPlayerRank();
        }

        yield return new WaitForSeconds(0.5f);
        
        // Collect_BTN removes the collected item and moves on to the next one.
        Collect_BTN();
        yield return null;
    }

    /// <summary>
    /// Counts PrizeValueText down from the gem total over about PrizeCollectAnimationsTime. The
    /// step is the gems per 0.066 s tick: 50 gems give 55.6 per second, 3.67 per tick, so 3; under
    /// one per tick falls back to 1, so 8 gems take 9 ticks, about 0.6 s. The loop ends once the
    /// count drops below zero and the label is then set to 0.
    /// </summary>
    IEnumerator AnimatePrizeText()
    {
        int totalGems = TotalGemsToCollect;
        float interval = 0.066f;
        float gemsPerSecond = totalGems / PrizeCollectAnimationsTime;
        int deltaGems = ((interval*gemsPerSecond) > 1)? (int)(interval*gemsPerSecond) : 1;
        
        
        while (totalGems >= 0)
        {
            totalGems -= deltaGems;
            yield return new WaitForSeconds(interval);
            PrizeValueText.text = totalGems.ToString();
        }

        PrizeValueText.text = "0";
        yield return null;
    }
    
    /// <summary>
    /// Applies the item's "use now" action and then collects it through Collect_BTN. Avatars with
    /// GenericNotifyUser open the unlock window and return early, leaving the item in the list and
    /// on screen. Planets set StateToGo to the game page with that planet and level 0, so leaving
    /// the screen enters it; other types are simply collected.
    /// </summary>
    public void UseNowButton_BTN()
    {
        switch(contentAvailableItem.type)
        {
            case ContentAvailableType.Avatar:
                if (contentAvailableItem.Reason == ContentAvailabilityReason.ContentIsNewAppContent)
                {
                    myAppStatesManager.gamePageState.SelectedAvatarIndex = contentAvailableItem.IDArray[0];
                    // The choice goes both into the live page state and into saved player data.
                    MyDataManager.playerData.AvatarSlotSelected = contentAvailableItem.IDArray[0];
                    MyDataManager.current.SavePlayerData();
                }else if (contentAvailableItem.Reason == ContentAvailabilityReason.GenericNotifyUser)
                {
                    Debug.Log("Opening UnlockwithGemsWindow");
                    UnlockWithGemsManager.current.OpenUnlockWindow(-1, -1, UnlockWithGemsContext.UnlockRingFromNewContentsAvailable, contentAvailableItem.IDArray[0]);
                    return;//NO COLLECT YET
                }
            break;

            case ContentAvailableType.Planet:
                NewContentsAvailableGeneralManager.current.StateToGo = myAppStatesManager.gamePageState;
                myAppStatesManager.levelSelectPageState.planetIndex = contentAvailableItem.IDArray[0];
                myAppStatesManager.gamePageState.SelectedGamePlanetIndex = contentAvailableItem.IDArray[0];
                myAppStatesManager.gamePageState.ActualLevelNumber = 0;
                MyDataManager.playerData.PlanetSlotSelected = contentAvailableItem.IDArray[0];
                MyDataManager.current.SavePlayerData();
            break;
        }
        Collect_BTN();
    }

    void OpenPanel()
    {
        //Nothing Action Here...
    }

    void ClosePanel()
    {
        //Nothing Action Here...
    }

    private void GoBackToGame()
    {
        myAppStatesManager.goToState(NewContentsAvailableGeneralManager.current.StateToGo);
    }
    
    public void Share_BTN()
    {
        CrossPlatformNativesManager.current.ShareScreenShotUsingShareSheet(1);
    }
}
