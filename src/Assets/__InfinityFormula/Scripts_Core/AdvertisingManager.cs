/*
 * Decides when banner, interstitial and in-game video ads appear, and sends every display call
 * through mMoPub_ADV_Adapter; the other two provider fields are only initialized. Start loads the
 * tuning values saved through ObscuredPrefs, initializes the providers and subscribes to
 * orientation changes, so a banner that was wanted gets requested again. Interstitials are gated
 * by a request counter with a small random offset, and in-game video requests by a wall-clock
 * window. Banners, interstitials and video requests all skip pro players and any ad type the
 * remote settings switch off, unless a debug flag forces the call. Rewarded results go out to
 * listeners through the static NotifyRewardedVideoFinish event.
 */
using UnityEngine;

public class AdvertisingManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last instance awakened; other scripts reach the manager through it, so
    /// it is only valid after this object's Awake.
    /// </summary>
    public static AdvertisingManager current;

    /// <summary>
    /// When ticked in the Inspector, these flags skip the pro, remote-setting and counter checks
    /// and call the adapter directly.
    /// </summary>
    [SerializeField]
    private bool DEBUG_FORCE_SHOWBANNER;
    [SerializeField]
    private bool DEBUG_FORCE_SHOWINTERSTITIAL;

    [SerializeField]
    private UnityVideoAds_ADV_Provider mUnityVideoAds_ADV_Provider;
    [SerializeField]
    private FBAudienceNetwork_ADV_Provider mFBAudienceNetwork_ADV_Provider;
    [SerializeField]
    private MoPub_ADV_Adapter mMoPub_ADV_Adapter;

    public delegate void RewardedVideoFinishes(bool giveReward);

    /// <summary>
    /// Raised by CanGiveReward; listeners receive true when the reward should be granted.
    /// </summary>
    public static event RewardedVideoFinishes NotifyRewardedVideoFinish;

    /// <summary>
    /// Records that a banner passed the checks in requestBanner, so OnScreenOrientationChange asks
    /// for it again; HideADmobBanner clears it.
    /// </summary>
    private bool isAdmobBannerRequired;
    public bool isShowingAdmob;

    private bool SHOWREALADS = false;

    /// <summary>
    /// These defaults are replaced in InitMe by any value saved earlier through the Set methods; a
    /// frequency below 1 turns banners off.
    /// </summary>
    private float AdvertisingFrequency = 2;
    private int AdmobBannersRequested = 1;
    private int interstitialRequests = 0;
    /// <summary>
    /// ShowInterstitialADS shows an ad only once interstitialRequests reaches this value plus
    /// interstitialRandomOffset.
    /// </summary>
    [SerializeField]private int interstitialsShowIndex = 8;
    private int interstitialRandomOffset = 0;
    private int videoADSRequested = 0;

    /// <summary>
    /// Seconds that must pass on the video timer before requestInGameVideoADS tries to show an ad.
    /// </summary>
    private int VideoAdsInterval = 300;
    private System.DateTime VideoAdsTimerStart;
    private bool hasVideoAdsTimerStarted = false;

    /// <summary>
    /// True only when the app controller allows release advertising and the remote setting agrees;
    /// the field is recomputed on every call, not cached.
    /// </summary>
    public bool GetSHOWREALADS()
    {
        if (m_AppController.current.CANSetAdvertisingForRelease && RemoteCommunicationsManager.current.ShowRealADS)
        {
            SHOWREALADS = true;
        }
        else
        {
            SHOWREALADS = false;
        }

        return SHOWREALADS;
    }

    /// <summary>
    /// Each setter changes the live value and saves it under the key InitMe reads back, so the
    /// change survives a restart.
    /// </summary>
    public void SetBannerFrequency(float freq)
    {
        AdvertisingFrequency = freq;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("Adv_ADFrequency", freq);
    }

    public void SetVideoAdsInterval(int seconds)
    {
        VideoAdsInterval = seconds;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Adv_VideoAdsInterval", seconds);
    }

    public void SetInterstitialShowIndex(int requests)
    {
        interstitialsShowIndex = requests;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Adv_interstitialsShowIndex", requests);
    }

    private void Awake()
    {
        current = this;
    }

    // Use this for initialization
    private void Start()
    {
        InitMe();
        m_AppController.NotifyScreenOrientationChanged += OnScreenOrientationChange;
    }

    private void InitMe()
    {
        // Saved values win over the field defaults; the defaults apply only when a key was never
        // written.
        AdvertisingFrequency = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("Adv_ADFrequency", AdvertisingFrequency);
        VideoAdsInterval = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Adv_VideoAdsInterval", VideoAdsInterval);
        interstitialsShowIndex = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Adv_interstitialsShowIndex", interstitialsShowIndex);
        // All three serialized provider references must be assigned; if one is missing, InitMe
        // throws here and Start never reaches the orientation subscription.
        InitVideoAds();
        mMoPub_ADV_Adapter.InitMe();
        mFBAudienceNetwork_ADV_Provider.InitMe();
    }

    public void requestBanner()
    {
        if (DEBUG_FORCE_SHOWBANNER)
        {
            mMoPub_ADV_Adapter.ShowBanner();
            return;
        }

        if (MyDataManager.playerData.isProVersion || !RemoteCommunicationsManager.current.ShowBottomBanner)
            return;//no Admob if pro or banner off

        // EvaluateBannerRequest returns false only when the frequency is below 1, so any frequency
        // of 1 or more lets the request continue.
        if (!this.EvaluateBannerRequest())//MOLTIPLICATORE RICHIESTE
            return;

        isAdmobBannerRequired = true;

        // No new banner is requested while isShowingAdmob is true.
        if (!isShowingAdmob && AdvertisingFrequency >= 1)
        {
            if (!m_AppController.current.isReleaseVersion)
                Debug.Log("requestBanner CALLING mAdMob_ADV_Provider.ShowADmobBanner()");
            mMoPub_ADV_Adapter.ShowBanner();
        }
    }

    public void HideADmobBanner()
    {
        mMoPub_ADV_Adapter.HideBanner();
        // Clearing the flag stops orientation changes from bringing the banner back.
        isAdmobBannerRequired = false;
    }

    private bool EvaluateBannerRequest()
    {
        AdmobBannersRequested++;

        if (AdvertisingFrequency < 1)
        {
            return false;
        }

        if (AdvertisingFrequency <= 2)
        {
            return true;
        }
                
        return true;
    }

    /// <summary>
    /// Returns true only when the adapter actually showed an interstitial. Example: with
    /// interstitialsShowIndex 8 and an offset of 2, requests 1 to 9 return false and request 10
    /// calls the adapter.
    /// </summary>
    public bool ShowInterstitialADS()
    {
        if (DEBUG_FORCE_SHOWINTERSTITIAL)
        {       
            return mMoPub_ADV_Adapter.ShowInterstitial();
        }
        Debug.Log("ADVERTISING MANAGER: ShowInterstitialADS REQUEST interstitialRequests:" + interstitialRequests);
        if (MyDataManager.playerData.isProVersion || !RemoteCommunicationsManager.current.ShowInterstitials)
            return false;

        interstitialRequests++;
        Debug.Log("ADVERTISING MANAGER: ShowInterstitialADS REQUEST CALLING INTERSTITIAL to Reach:" + (interstitialsShowIndex + interstitialRandomOffset));
        // If the adapter fails, the counter is not reset, so each following request retries until
        // one succeeds.
        if (interstitialRequests >= (interstitialsShowIndex + interstitialRandomOffset))
        {
            Debug.Log("ADVERTISING MANAGER: ShowInterstitialADS REQUEST CALLING INTERSTITIAL");

            if (mMoPub_ADV_Adapter.ShowInterstitial())
            {
                Debug.Log("ADVERTISING MANAGER: ShowInterstitialADS TRUE, ResettingInterstitialRequestsIndex");

                ResetInterstitialRequestsIndex();
                return true;
            }
            else
                Debug.Log("ADVERTISING MANAGER: ShowInterstitialADS RETURNED FALSE!!!?!");
        }

        return false;
    }
    public void ResetInterstitialRequestsIndex()
    {
        interstitialRequests = 0;
        // Random.Range with ints excludes the upper bound, so the offset is 0, 1 or 2, and the
        // next threshold is the show index plus at most two.
        interstitialRandomOffset = Random.Range(0, 3);
    }

    private void OnScreenOrientationChange(ScreenOrientation newOrientation)
    {
        // Runs the full request again with all its checks, so a banner turned off remotely or by
        // going pro is not brought back.
        if (isAdmobBannerRequired)
            this.requestBanner();
    }

    private void InitVideoAds()
    {
        mUnityVideoAds_ADV_Provider.Init();
    }

    /// <summary>
    /// The first call only starts the timer and returns false. Later calls show an interstitial
    /// when the elapsed seconds fall between VideoAdsInterval and VideoAdsInterval plus the remote
    /// offset; past that window the timer restarts and nothing is shown. Example: interval 300 and
    /// offset 60: at 200 s nothing happens, at 330 s an ad shows and the timer restarts, at 500 s
    /// the timer restarts silently.
    /// </summary>
    public bool requestInGameVideoADS()
    {
        if (MyDataManager.playerData.isProVersion) return false;

        if (!RemoteCommunicationsManager.current.ShowVideoAds) return false;

        if (!hasVideoAdsTimerStarted)
        {
            ResetVideoAdsTimer();
            hasVideoAdsTimerStarted = true;
        }
        else
        {
            System.TimeSpan elapsedTime = System.DateTime.UtcNow.Subtract(VideoAdsTimerStart);
            Debug.Log("requestInGameVideoADS elapsedTime:" + elapsedTime.TotalSeconds);
            //SHOW ADS ON INTERVAL!
            if (elapsedTime.TotalSeconds >= VideoAdsInterval && elapsedTime.TotalSeconds <= VideoAdsInterval + RemoteCommunicationsManager.current.VideoAdsSecondsOffsetBeforeReset)
            {
                Debug.Log("requestInGameVideoADS TRYING TO SHOW elapsedTime:" + elapsedTime.TotalSeconds);

                ResetVideoAdsTimer();
                // The interstitial counter also restarts, so the next counted interstitial needs
                // the full number of requests again.
                ResetInterstitialRequestsIndex();
                return mMoPub_ADV_Adapter.ShowInterstitial();
            }//JUST SKIP AND RESET LOAD (IN CASE OF VERY LONG INTERVAL(>1 minute->was 10 hours waiting!
            else if (elapsedTime.TotalSeconds > VideoAdsInterval + RemoteCommunicationsManager.current.VideoAdsSecondsOffsetBeforeReset)
            {
                if (!m_AppController.current.isReleaseVersion)
                    Debug.LogError("requestInGameVideoADS TRYING TO SHOW AFTER LONG PAUSE...RESETTING INSTEAD OF SHOWING. elapsedTime:" + elapsedTime.TotalSeconds);
                ResetVideoAdsTimer();//restarting
                ResetInterstitialRequestsIndex();
            }
        }
        return false;
    }

    private bool EvaluateVideoAdsRequest()
    {
        videoADSRequested++;
        if (AdvertisingFrequency <= 1)
            return false;
        if (AdvertisingFrequency == 2)
        {
            if (videoADSRequested == 10)
            {
                return true;
            }//VIDEO ADS 1
            else if (videoADSRequested == 18)
            {
                return true;
            }//VIDEO ADS 2
            else if (videoADSRequested == 28)
            {
                return true;
            }//VIDEO ADS 3
            else if (videoADSRequested >= 38)
            {
                resetCounter();
                return true;
            }//VIDEO ADS 3

            return false;//IN TUTTI GLI ALTRI CASI AD CHE AREN'T SHOW!
        }
        else if (AdvertisingFrequency == 3)
        {
            if (videoADSRequested == 5)
            {
                return true;
            }//VIDEO ADS 1
            else if (videoADSRequested == 11)
            {
                return true;
            }//VIDEO ADS 2
            else if (videoADSRequested == 18)
            {
                return true;
            }//VIDEO ADS 3
            else if (videoADSRequested >= 26)
            {
                resetCounter();
                return true;
            }
            return false;
        }
        else if (AdvertisingFrequency == 4)
        {
            if (videoADSRequested == 3)
            {
                return true;
            }//VIDEO ADS 1
            else if (videoADSRequested == 8)
            {
                return true;
            }//VIDEO ADS 2
            else if (videoADSRequested >= 14)
            {
                resetCounter();
                return true;
            }
            return false;
        }
        else if (AdvertisingFrequency == 5)
        {
            if (videoADSRequested == 2)
            {
                return true;
            }//VIDEO ADS 1
            else if (videoADSRequested == 5)
            {
                return true;
            }//VIDEO ADS 2
            else if (videoADSRequested >= 12)
            {
                resetCounter();
                return true;
            }
            return false;
        }
        else if (AdvertisingFrequency >= 6)
        {
            if (videoADSRequested == 2)
            {
                return true;
            }//VIDEO ADS 1
            else if (videoADSRequested == 4)
            {
                return true;
            }//VIDEO ADS 2
            else if (videoADSRequested >= 8)
            {
                resetCounter();
                return true;
            }
            return false;
        }
        return true;
    }

    public void resetCounter() { videoADSRequested = 0; }

    /// <summary>
    /// UTC keeps the measured interval independent of time-zone and daylight-saving changes.
    /// </summary>
    public void ResetVideoAdsTimer()
    {
        VideoAdsTimerStart = System.DateTime.UtcNow;
    }

    public bool isVideoAdsReady() { return mMoPub_ADV_Adapter.isVideoAdsReady(); }

    public void ForceRewardedAdsRequest()
    {

        mMoPub_ADV_Adapter.ForceRewardedAdsRequest();
    }

    /// <summary>
    /// Passes canGive to every subscriber of NotifyRewardedVideoFinish; the null check prevents a
    /// NullReferenceException when nobody is subscribed.
    /// </summary>
    public void CanGiveReward(bool canGive) { if (NotifyRewardedVideoFinish != null) NotifyRewardedVideoFinish(canGive); }

    /// <summary>
    /// Unlike banners and interstitials, this applies no pro or remote-setting check before asking
    /// the adapter.
    /// </summary>
    public bool RequestRewardedVideoAD()
    {
        return mMoPub_ADV_Adapter.ShowREWARDEDVideoAds();
    }
}
