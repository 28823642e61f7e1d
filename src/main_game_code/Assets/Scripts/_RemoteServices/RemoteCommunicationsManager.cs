/*
 * Holds the app's ad, gift, checkpoint and unlock tuning values, with a static current that points
 * at the instance kept across scene loads. Awake restores the last saved values from ObscuredPrefs
 * and subscribes to RemoteSettings.Updated. Each update reads the remote keys, falling back to the
 * current field values. It then pushes the values into AdvertisingManager, GiftsManager and
 * UnlockWithGemsManager, and queues an update notice when the installed release number is below
 * the latest one. Only a subset is saved back: ad frequency, video interval, interstitial index,
 * gift and unlock values start from their serialized or initial values until an update arrives.
 */
using UnityEngine;
using DG.Tweening;

using CodeStage.AntiCheat.ObscuredTypes;

public class RemoteCommunicationsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake wins.
    /// </summary>
    public static RemoteCommunicationsManager current;

    [SerializeField]
    float ActualReleaseNumber;
    /// <summary>
    /// Stays 0 until the first update, so isAppUpdated reports true before then for any
    /// non-negative ActualReleaseNumber.
    /// </summary>
    float LatestAppReleaseNumber;

    [SerializeField]
    int VideoAdsInterval;

    [SerializeField]
    int interstitialsShowIndex;

    public bool ShowBottomBanner;
    public int CheckPointGemsStep;
    public int CheckPointMaxGemCost;

    #region PRIVATE /PROTECTED METHODS

    #endregion


    #region MONOBEHAVIOR
    /// <summary>
    /// Prefix for every saved key except AppStoreLink, which is stored unprefixed.
    /// </summary>
    private string RemoteSettingsPrefixString = "RemoteSettingsPrefix_";
    private bool isAppUpdateMandatory = true;

    [SerializeField]
    float ADSManagerFrequency = 2;

    public bool ShowVideoAds = true;

    /// <summary>
    /// 300 seconds.
    /// </summary>
    public int VideoAdsSecondsOffsetBeforeReset = 5 * 60; // 60 seconds * 5 minutes
    public int ADSRewardedChestButton_IntervalMinutes = 120;

   
    public bool ShowRealADS = true;
    public bool ShowInterstitials = true;

    public string AppStoreLink = "http://www.app.example";
    private string AppStoreLinkAndroid = "https://play.google.com/store/apps/details?id=com.example.app";
    private string AppStoreLink_iOS = "https://itunes.apple.com/us/app/example-app/id0000000000";




    void Awake()
    {
        current = this;

        DontDestroyOnLoad(gameObject);
        // Restored values are not forwarded to the other managers here. Only HandleRemoteUpdate
        // does that.
        LoadLocalRemmoteSetting();
        // Replaces whatever link LoadLocalRemmoteSetting just read.
        AppStoreLink = AppStoreLinkAndroid;

        // The handler calls GiftsManager, AdvertisingManager, UnlockWithGemsManager and
        // NewContentsAvailableGeneralManager through current, so they must exist when an update
        // fires.
        RemoteSettings.Updated += HandleRemoteUpdate;
    }



    int Gift_GemsStep = 45;
    /// <summary>
    /// 600 minutes between daily gifts, with expiry at 1200 minutes.
    /// </summary>
    int Gift_DailyIntervalMinutes = 10 * 60;
    int Gift_DailyExpireMinutes = 20 * 60;


    int UnlockWGems_GemsStep = 100;
    int UnlockWGems_MaxMultiplier = 256;
    int UnlockWGems_GemsStepMultiplier = 3;


    void HandleRemoteUpdate()
    {
        Debug.Log("***************REMOTE SETTINGS UPDATED**************************");

        // Falls back to the installed number, so a missing key counts as up to date.
        LatestAppReleaseNumber = RemoteSettings.GetFloat("LatestAppReleaseNumber_Android", ActualReleaseNumber);
        // Fallback is a literal true, not the field, so a missing key always means mandatory.
        isAppUpdateMandatory = RemoteSettings.GetBool("IsUpdateMandatory_Android", true);

        ADSManagerFrequency = RemoteSettings.GetFloat("ADSManager_ADSFrequency_Android", ADSManagerFrequency);
        VideoAdsInterval = RemoteSettings.GetInt("ADSManager_VideoAdsInterval", VideoAdsInterval);

        interstitialsShowIndex = RemoteSettings.GetInt("ADSManager_interstitialsShowIndex", interstitialsShowIndex);

        ShowBottomBanner = RemoteSettings.GetBool("ADSManager_ShowBottomBanners_ANDROID", ShowBottomBanner);
        ShowInterstitials = RemoteSettings.GetBool("ADSManager_ShowInterstitialBanners_ANDROID", ShowInterstitials); 

        CheckPointGemsStep = RemoteSettings.GetInt("CheckPointGemsStep", CheckPointGemsStep);
        CheckPointMaxGemCost = RemoteSettings.GetInt("CheckPointMaxGemCost", CheckPointMaxGemCost);

        ShowVideoAds = RemoteSettings.GetBool("ADSManager_ShowVideoAds_withTimer", ShowVideoAds);

        VideoAdsSecondsOffsetBeforeReset = RemoteSettings.GetInt("ADSManager_VideoAdsSecondsOffsetBeforeReset", VideoAdsSecondsOffsetBeforeReset);

        ShowRealADS = RemoteSettings.GetBool("ADSManager_SHOWREALADS", ShowRealADS);

        Gift_GemsStep = RemoteSettings.GetInt("Gift_GemsStep", Gift_GemsStep);
        Gift_DailyIntervalMinutes = RemoteSettings.GetInt("Gift_DailyIntervalMinutes", Gift_DailyIntervalMinutes);
        // Remote key name differs from the field name.
        Gift_DailyExpireMinutes = RemoteSettings.GetInt("Gift_DailyIntervalExpiresMinutes", Gift_DailyExpireMinutes);
        SetGiftManagerParameters();


        Debug.Log("RemoteCommunicationsManager: ActualReleaseNumber:" + ActualReleaseNumber.ToString() + " LatestAppReleaseNumber:" + LatestAppReleaseNumber.ToString());
        Debug.Log("RemoteCommunicationsManager: AppStoreLink:" + AppStoreLink);

        ADSRewardedChestButton_IntervalMinutes = RemoteSettings.GetInt("ADSRewardedChestButton_IntervalMinutes", ADSRewardedChestButton_IntervalMinutes);
        Debug.Log("RemoteCommunicationsManager: ADSRewardedChestButton_IntervalMinutes:" + ADSRewardedChestButton_IntervalMinutes.ToString());

        // Sends VideoAdsInterval before the next line rereads it from a second key. That later
        // value reaches AdvertisingManager only on the following update.
        SetAdvertisingFrequency(ADSManagerFrequency, VideoAdsInterval,interstitialsShowIndex);


        VideoAdsInterval = RemoteSettings.GetInt("Adv_ADFrequency", VideoAdsInterval);

        UnlockWGems_GemsStep = RemoteSettings.GetInt("UnlockWithGems_GemsStep", UnlockWGems_GemsStep);
        UnlockWGems_MaxMultiplier = RemoteSettings.GetInt("UnlockWithGems_MaxMultiplier", UnlockWGems_MaxMultiplier);
        UnlockWGems_GemsStepMultiplier = RemoteSettings.GetInt("UnlockWithGems_GemsStep_Multiplier", UnlockWGems_GemsStepMultiplier);
        SetUnlockWithGemsParameters();

        // Runs on every update while outdated, adding one notice each time.
        if (!isAppUpdated())
        {
            SetAppUpdateMessage(isAppUpdateMandatory);
        }

        // Saved after pushing, and only the keys LoadLocalRemmoteSetting reads back.
        SaveRemoteSettingsLocally();
    }

    public bool isAppUpdated()
    {
        // Strict comparison: 1.2 < 1.3 returns false, while equal numbers count as updated.
        if (ActualReleaseNumber < LatestAppReleaseNumber)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private void SaveRemoteSettingsLocally()
    {
        ObscuredPrefs.SetString("AppStoreLink", AppStoreLink);

        ObscuredPrefs.SetInt(RemoteSettingsPrefixString + "ADSRewardedChestButton_IntervalMinutes", ADSRewardedChestButton_IntervalMinutes);
        ObscuredPrefs.SetBool(RemoteSettingsPrefixString + "ShowRealADS", ShowRealADS);
        ObscuredPrefs.SetBool(RemoteSettingsPrefixString + "ShowBottomBanner", ShowBottomBanner);
        ObscuredPrefs.SetBool(RemoteSettingsPrefixString + "ShowInterstitials", ShowInterstitials);

        ObscuredPrefs.SetInt(RemoteSettingsPrefixString + "CheckPointGemsStep", CheckPointGemsStep);
        ObscuredPrefs.SetInt(RemoteSettingsPrefixString + "CheckPointMaxGemCost", CheckPointMaxGemCost);


        ObscuredPrefs.SetBool(RemoteSettingsPrefixString + "ShowVideoAds", ShowVideoAds);
        ObscuredPrefs.SetInt(RemoteSettingsPrefixString + "VideoAdsSecondsOffsetBeforeReset", VideoAdsSecondsOffsetBeforeReset);
    }

    /// <summary>
    /// Keys mirror SaveRemoteSettingsLocally. Each default is the field's current value, so a first
    /// launch keeps the initial values.
    /// </summary>
    private void LoadLocalRemmoteSetting()
    {
        AppStoreLink = ObscuredPrefs.GetString("AppStoreLink", AppStoreLink);

        ADSRewardedChestButton_IntervalMinutes = ObscuredPrefs.GetInt(RemoteSettingsPrefixString + "ADSRewardedChestButton_IntervalMinutes", ADSRewardedChestButton_IntervalMinutes);


        ShowRealADS = ObscuredPrefs.GetBool(RemoteSettingsPrefixString + "ShowRealADS", ShowRealADS);
        ShowBottomBanner = ObscuredPrefs.GetBool(RemoteSettingsPrefixString + "ShowBottomBanner", ShowBottomBanner);
        ShowInterstitials = ObscuredPrefs.GetBool(RemoteSettingsPrefixString + "ShowInterstitials", ShowInterstitials);

        CheckPointGemsStep = ObscuredPrefs.GetInt(RemoteSettingsPrefixString + "CheckPointGemsStep", CheckPointGemsStep);
        CheckPointMaxGemCost = ObscuredPrefs.GetInt(RemoteSettingsPrefixString + "CheckPointMaxGemCost", CheckPointMaxGemCost);

        ShowVideoAds = ObscuredPrefs.GetBool(RemoteSettingsPrefixString + "ShowVideoAds", ShowVideoAds);
        VideoAdsSecondsOffsetBeforeReset = ObscuredPrefs.GetInt(RemoteSettingsPrefixString + "VideoAdsSecondsOffsetBeforeReset", VideoAdsSecondsOffsetBeforeReset);
    }


    void SetAppUpdateMessage(bool isMandatory)
    {
        Debug.Log("SetAppUpdateMessage ActualReleaseNumber=" + ActualReleaseNumber.ToString() + " LatestAppReleaseNumber: " + LatestAppReleaseNumber.ToString());

        // IDArray carries one flag: 1 for a mandatory update, 0 for an optional one.
        ContentAvailableItem item = new ContentAvailableItem();
        item.type = ContentAvailableType.newAppVersion;
        item.IDArray = new int[1];
        if (isMandatory)
        {
            item.IDArray[0] = 1;//mandatory update
        }
        else
            item.IDArray[0] = 0;

        item.Reason = ContentAvailabilityReason.RemoteNews;

        NewContentsAvailableGeneralManager.current.AddContentAvailable(item);
    }

    #endregion


    #region THREADS



    #endregion

    #region NON-THREADS METHOD 


    /// <summary>
    /// Forwards banner frequency, video interval and interstitial index, in that order.
    /// </summary>
    void SetAdvertisingFrequency(float freq, int interval,int InterstitialIndex)
    {
        Debug.Log("SetAdvertisingFrequency to: " + freq.ToString() + " VideoAdsInterval:" + interval.ToString());
        AdvertisingManager.current.SetBannerFrequency(freq);

        AdvertisingManager.current.SetVideoAdsInterval(interval);

        AdvertisingManager.current.SetInterstitialShowIndex(InterstitialIndex);
    }

    void SetGiftManagerParameters()
    {
        Debug.Log("SetGiftManagerParameters to:Gift_GemsStep " + Gift_GemsStep.ToString() + " Gift_DailyIntervalMinutes:" + Gift_DailyIntervalMinutes.ToString() +
            " Gift_DailyExpireMinutes:" + Gift_DailyExpireMinutes.ToString());

        GiftsManager.current.UseRemoteSettingsToUpdateParameters(Gift_GemsStep, Gift_DailyIntervalMinutes, Gift_DailyExpireMinutes);
    }

    void SetUnlockWithGemsParameters()
    {
        UnlockWithGemsManager.current.UpdateFromRemoteSettings(UnlockWGems_GemsStep,
            UnlockWGems_MaxMultiplier, UnlockWGems_GemsStepMultiplier);
          
    }




    #endregion

}
