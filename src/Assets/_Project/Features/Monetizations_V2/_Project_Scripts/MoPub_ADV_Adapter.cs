/*
 * Drives the MoPub Android SDK for a bottom banner, interstitials and rewarded videos, each picked
 * from an ad-unit array by screen orientation and by AdvertisingManager's real-ads flag. InitMe
 * starts the SDK and loads plugins. The SDK callbacks subscribed in OnEnable set the loaded and
 * available flags that the Show methods read, and on SDK init they trigger the first rewarded and
 * interstitial requests. Each Show method either shows a loaded ad and returns true, or starts a
 * load and returns false so the caller retries later. Reward results and timer resets go through
 * AdvertisingManager.current, and the consent answer is kept in PlayerPrefs between runs.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

public class MoPub_ADV_Adapter : MonoBehaviour
{
/// <summary>
/// Orientation captured at request time; of these, only the rewarded one is read, in
/// isVideoAdsReady, to detect a rotation since the video was requested.
/// </summary>
UnityEngine.ScreenOrientation initedOrientation_Interstitial;
UnityEngine.ScreenOrientation initedOrientation_BottomBanner;
UnityEngine.ScreenOrientation initedOrientation_RewardedVideo;

    //This key tells the Mopub whether it should serve targeted ads
    bool HasGDPRConsent = false;

    /// <summary>
    /// Set by the banner and interstitial SDK callbacks. One banner flag serves both banner units,
    /// so ShowBanner also checks which index was loaded last.
    /// </summary>
    bool isBannerLoaded = false;
    bool isInterstitialLoaded = false;

    /// <summary>
    /// Threshold for ShowInterstitial: once the failed-show counter exceeds it, the SDK is
    /// reinitialized and the counter reset.
    /// </summary>
    [SerializeField]
    private int InterstitialRequestsFailedBeforeReInitMoPub = 5;
    int InterstitialRequestsFailed = 0;

    /// <summary>
    /// Available is set by the loaded callback and cleared by expiry, failure, close, leaving the
    /// app or a discard. MustDiscard marks a rotation after a request. RewardPending is set when a
    /// video is shown and cleared when the reward is given, so a close with it still set means no
    /// reward.
    /// </summary>
    bool isRewardedVideoAvailable = false;
    bool isRewardedVideoLoading = false;
    bool MustDiscardRewardedVideo = false;
    bool isRewardedVideoRewardPending = false;

    /// <summary>
    /// Indexed by GetBannerAtdUnitIndexToShow, which only ever returns entry 0 or the do-not-show
    /// value -2.
    /// </summary>
    readonly string[] _bannerAdUnits = new string[]
                                         {
                                             "YOUR_BANNER_PORTRAIT_AD_UNIT_ID",// BottomBanner PORTRAIT

                                             "YOUR_BANNER_LANDSCAPE_AD_UNIT_ID"// BottomBanner Landscape
                                         };
    /// <summary>
    /// Indexed by GetInterstitialAdUnitIndexToShow, which returns 0 when real ads are off and
    /// otherwise 2 or 3 by orientation. Entry 2 also seeds every SDK initialization, and the whole
    /// array goes to LoadInterstitialPluginsForAdUnits.
    /// </summary>
    readonly string[] _interstitialAdUnits = new string[]
                                         {

                                              "YOUR_TEST_INTERSTITIAL_AD_UNIT_ID",// SYSTEM Interstitial VIDEO DEBUG ONLY DISABLES Real Ads

                                             " ",// REQ Interstitial PORTRAIT BIG SQUARE 300HXW250W

                                             "YOUR_INTERSTITIAL_PORTRAIT_AD_UNIT_ID",// Interstitial VIDEO PORTRAIT BIG SQUARE 300HXW250W

                                              "YOUR_INTERSTITIAL_LANDSCAPE_AD_UNIT_ID",// RequestedInterstitial VIDEO LANDSCAPE 480Hx320W

                                              "YOUR_INTERSTITIAL_PORTRAIT_INSTANT_AD_UNIT_ID",// Interstitial VIDEO PORTRAIT BIG SQUARE 300HXW250W instant Play

                                              "YOUR_INTERSTITIAL_LANDSCAPE_INSTANT_AD_UNIT_ID"// Interstitial VIDEO LANDSCAPE 480Hx320W instant Play

                                         };
    /// <summary>
    /// Indexed by GetRewardedVideoAdsUnitID with the same 0, 2 or 3 choice as the interstitials.
    /// </summary>
    readonly string[] _rewardedVideoAdUnits = new string[]
                                         {
                                             "YOUR_TEST_REWARDED_AD_UNIT_ID",// SYSTEM Rewarded VIDEO PORTRAIT DEBUG ONLY DISABLES Real Ads

                                             " ",// REQ Rewarded VIDEO PORTRAIT 480Hx320W

                                             "YOUR_REWARDED_PORTRAIT_AD_UNIT_ID",// Rewarded VIDEO PORTRAIT 480Hx320W

                                             "YOUR_REWARDED_LANDSCAPE_AD_UNIT_ID"// Rewarded VIDEO LANDSCAPE 480Hx320W

                                         };
    readonly string[] _rewardedRichMediaAdUnits = new string[]
                                     {
                                             "YOUR_REWARDED_RICH_MEDIA_AD_UNIT_ID"// Rewarded RICH Media

                                     };
    /// <summary>
    /// Index of the banner unit last passed to CreateBanner. It stays -1 until the first load, so
    /// the first ShowBanner always loads.
    /// </summary>
    int LatestBannerAdUnitIndexLoaded = -1;
int ActualRequestedBannerAdUnitIndex = -1;
    string currentBannerAdUnit = string.Empty;
    int tempBannerUnitID = -1;

    /// <summary>
    /// Index last requested by LoadIntestitial. ShowInterstitial shows an ad only when this matches
    /// the index for the current orientation.
    /// </summary>
    int LatestInterstizialAdUnitIndexLoaded = -1;
	int ActualRequestedInterstitalAdUnitIndex = -1;
	
	
	void SetADSUnits()
    {
        if (AdvertisingManager.current.GetSHOWREALADS())
        {
        }
    }
	

    void Start()
    {

    }


    /// <summary>
    /// Uses MoPub API to set the consent status, MoPub will not show acks for users that should not be shown ads 
    /// due to consent status.
    /// </summary>
    public void CheckAndSetGDPRConsent()
    {
        // A missing key reads as 0, so a player who was never asked is treated as not consenting
        // and consent is revoked.
        bool hasConsent = PlayerPrefs.GetInt("AppStart_GDPRConsentResponse") != 0;
        Debug.Log("MoPub GDPR CONSENT CHECK:" + hasConsent.ToString());
        if (hasConsent == true)
        {
            MoPubAndroid.PartnerApi.GrantConsent();
        }
        else
        {
            MoPubAndroid.PartnerApi.RevokeConsent();
        }
        
    }

    public void InitMe()
    {
        Debug.Log("INITIALIZING MOPUB");
        initedOrientation_Interstitial = Screen.orientation;
        SetADSUnits();
        // The SDK is initialized with interstitial entry 2, whatever the real-ads flag says.
        MoPubBase.SdkConfiguration sdkConfiguration = new MoPubBase.SdkConfiguration
        {
            AdUnitId = _interstitialAdUnits[2],
        };
        MoPubAndroid.InitializeSdk(sdkConfiguration);
        // Plugins load half a second later through Invoke, which looks the method up by name, so
        // renaming DelayedLoadPlugins stops the plugin load without any compile error.
        Invoke("DelayedLoadPlugins",0.5f);
        
    }

    void DelayedLoadPlugins()
    {
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits);
        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);
    }

    /// <summary>
    /// Coroutine form of InitMe that waits for IsSdkInitialized plus 0.3 seconds of real time
    /// before loading plugins, instead of using a fixed delay. It runs only when started with
    /// StartCoroutine.
    /// </summary>
    IEnumerator MoPubSafeInit()
    {
        initedOrientation_Interstitial = Screen.orientation;
        SetADSUnits();
        MoPubBase.SdkConfiguration sdkConfiguration = new MoPubBase.SdkConfiguration
        {
            AdUnitId = _interstitialAdUnits[2],
        };
        MoPubAndroid.InitializeSdk(sdkConfiguration);

        yield return new WaitUntil(() => MoPubAndroid.IsSdkInitialized);
        yield return new WaitForSecondsRealtime(0.3f);


        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits);
        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);
        Debug.Log("MOPUB is OK - INITIALIZED!");
        yield return null;

    }


    /// <summary>
    /// Reinitializes the SDK only; unlike InitMe, it does not reload plugins.
    /// </summary>
    public void ReInit()
    {
        MoPubBase.SdkConfiguration sdkConfiguration = new MoPubBase.SdkConfiguration
        {
            AdUnitId = _interstitialAdUnits[2],
        };
        MoPubAndroid.InitializeSdk(sdkConfiguration);
        
    }

    /// <summary>
    /// Records the index before the SDK answers; isBannerLoaded changes only when OnAdLoadedEvent
    /// or OnAdFailedEvent arrives. AdUnitIndexToLoad must be 0 or 1 to stay inside the array.
    /// </summary>
    void LoadBanner(int AdUnitIndexToLoad)
    {
        LatestBannerAdUnitIndexLoaded = AdUnitIndexToLoad;
        currentBannerAdUnit = _bannerAdUnits[AdUnitIndexToLoad];
        MoPubAndroid.CreateBanner(currentBannerAdUnit, MoPubBase.AdPosition.BottomCenter);
    }

    /// <summary>
    /// Returns true only when a banner for the wanted index has already loaded. For example, the
    /// first call after init sees LatestBannerAdUnitIndexLoaded at -1, so it creates banner 0 and
    /// returns false. After OnAdLoadedEvent sets isBannerLoaded, the next call finds index 0 loaded
    /// and shows it.
    /// </summary>
    public bool ShowBanner()
    {
        tempBannerUnitID = GetBannerAtdUnitIndexToShow();
        if (tempBannerUnitID == -2) return false;//wrong orientation detected: close

        if (isBannerLoaded == false || LatestBannerAdUnitIndexLoaded != tempBannerUnitID)
        {
            LoadBanner(tempBannerUnitID);
            return false;
        }
        else
        {//it is loaded now lets show since we have the same unit loaded
            if (currentBannerAdUnit != string.Empty)
            {
                MoPubAndroid.ShowBanner(currentBannerAdUnit, true);
            }
            return true;
        }
    }

    public void HideBanner()
    {
        MoPubAndroid.ShowBanner(currentBannerAdUnit, false);
    }

    void DestroyBanner()
    {
        if(currentBannerAdUnit != string.Empty)
        {
            MoPubAndroid.DestroyBanner(currentBannerAdUnit);
        }
    }

    /// <summary>
    /// Returns 0 in test mode. With real ads, portrait, auto-rotation and any other value give 0,
    /// while both landscape cases end at -2, which ShowBanner treats as do-not-show. The result is
    /// also kept in ActualRequestedBannerAdUnitIndex.
    /// </summary>
    int GetBannerAtdUnitIndexToShow()
    {
        if (AdvertisingManager.current.GetSHOWREALADS() == false)
        {
            ActualRequestedBannerAdUnitIndex = 0;
            return 0;
        }
        else
        {
            switch (Screen.orientation)
            {
                
                case ScreenOrientation.Portrait:
                    ActualRequestedBannerAdUnitIndex = 0;
                    break;
                case ScreenOrientation.PortraitUpsideDown:
                    ActualRequestedBannerAdUnitIndex = 0;
                    break;
                case ScreenOrientation.LandscapeLeft:
                    ActualRequestedBannerAdUnitIndex = 1;
                    ActualRequestedBannerAdUnitIndex = -2;
                    break;
                case ScreenOrientation.LandscapeRight:
                    ActualRequestedBannerAdUnitIndex = 1;
                    ActualRequestedBannerAdUnitIndex = -2;
                    break;
                case ScreenOrientation.AutoRotation:
                    ActualRequestedBannerAdUnitIndex = 0;
                    break;
                default: ActualRequestedBannerAdUnitIndex = 0; break;
            }
        }
        return ActualRequestedBannerAdUnitIndex;
    }


    /// <summary>
    /// Marks the index as loaded before the SDK answers; isInterstitialLoaded is set later by
    /// OnInterstitialLoadedEvent. Both extra request arguments are passed empty.
    /// </summary>
    public void LoadIntestitial(int AdUnitIndexToLoad)
    {
        Debug.Log("MOPUB: LoadIntestitial requested");
        LatestInterstizialAdUnitIndexLoaded = AdUnitIndexToLoad;
        MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[AdUnitIndexToLoad],string.Empty,string.Empty);
    }

    public bool ShowInterstitial()
    {
        Debug.Log("MOPUB: ShowInterstitial() requested ISLOADED:" + isInterstitialLoaded.ToString());
        // A loaded ad for another index counts as not loaded. For example, an ad requested in
        // portrait (2) while the device is now landscape (3) triggers a fresh request for 3.
        if (isInterstitialLoaded == false || LatestInterstizialAdUnitIndexLoaded != GetInterstitialAdUnitIndexToShow())
        {
            if (m_AppController.current.isReleaseVersion == false) Debug.LogError("MoPub isInterstitialLoaded:FALSE");
            LoadIntestitial(GetInterstitialAdUnitIndexToShow());

            //IF WE ARE HAVING PROBLEMS LOADING AD: REINITIATE THE MOPUB SYSTEM, CAN BE A CABLE PROBLEM OR AUTH PROBLEM
            InterstitialRequestsFailed++;
            // With the default threshold of 5, calls one to five only re-request. The sixth call
            // makes the count 6, which exceeds 5, so the counter resets and ReInit runs. A
            // successful show also resets the counter.
            if (InterstitialRequestsFailed > InterstitialRequestsFailedBeforeReInitMoPub)
            {
                if (m_AppController.current.isReleaseVersion == false) Debug.LogWarning("MoPub InterstitialRequestsFailed >" + InterstitialRequestsFailedBeforeReInitMoPub.ToString() + " :REINITIATING MOPUB!!!!!!");
                InterstitialRequestsFailed = 0;
                ReInit();
            }
            return false;
        } else
        {
            Debug.Log("MoPub SHOWING Interstitial");
            // The index is recomputed here; the check above has just confirmed that it equals the
            // loaded index.
            MoPubAndroid.ShowInterstitialAd(_interstitialAdUnits[GetInterstitialAdUnitIndexToShow()]);
            InterstitialRequestsFailed = 0;
            isInterstitialLoaded = false;//we should notify that the interstitial is destroyed or is not available any more
            return true;
        }
    }


    /// <summary>
    /// Portrait, upside-down, auto-rotation and unknown orientations all map to 2; only the two
    /// landscape values map to 3.
    /// </summary>
    int GetInterstitialAdUnitIndexToShow()
    {
        if (AdvertisingManager.current.GetSHOWREALADS() == false)
        {
            ActualRequestedInterstitalAdUnitIndex = 0;
            return 0;
        }
        else
        {

            switch (Screen.orientation)
            {

                case ScreenOrientation.Portrait:
                    ActualRequestedInterstitalAdUnitIndex = 2;
                    break;
                case ScreenOrientation.PortraitUpsideDown:
                    ActualRequestedInterstitalAdUnitIndex = 2;
                    break;
                case ScreenOrientation.LandscapeLeft:
                    ActualRequestedInterstitalAdUnitIndex = 3;
                    break;
                case ScreenOrientation.LandscapeRight:
                    ActualRequestedInterstitalAdUnitIndex = 3;
                    break;
                case ScreenOrientation.AutoRotation:
                    ActualRequestedInterstitalAdUnitIndex = 2;
                    break;
                default: ActualRequestedInterstitalAdUnitIndex = 2; break;
            }
        }
        return ActualRequestedInterstitalAdUnitIndex;
    }



    //----------------------------------------------REWARDED VIDEO---------------
    public void ForceRewardedAdsRequest()
    {
        RequestRewardedAds(GetRewardedVideoAdsUnitID());
    }

    /// <summary>
    /// Stores the orientation for this request, which isVideoAdsReady later compares against. This
    /// is the only place it is set, so every rewarded request also resets the rotation check.
    /// </summary>
    public void RequestRewardedAds(int AdUnitID)
    {
        initedOrientation_RewardedVideo = Screen.orientation;
        MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[AdUnitID]);
        if (m_AppController.current.isReleaseVersion == false)
        {
            Debug.Log("MOPUB::RequestRewardedAds:  LOADING...!!!?");
        }
    }

    /// <summary>
    /// Reports whether a rewarded video can be shown, discarding any video loaded for another
    /// orientation. For example, a video requested and loaded in portrait, followed by a rotation
    /// to landscape, takes the mismatch branch: MustDiscard is set, the video is dropped and a new
    /// request stores landscape. When that video loads, the orientations match but MustDiscard is
    /// still set, so it is dropped too, MustDiscard is cleared and another request is made. Only
    /// the video after that is reported ready.
    /// </summary>
    public bool isVideoAdsReady()
    {
        if (initedOrientation_RewardedVideo == Screen.orientation)
        {
            if(isRewardedVideoAvailable == true && MustDiscardRewardedVideo == true)
            {
                isRewardedVideoAvailable = false;
                MustDiscardRewardedVideo = false;
                if (m_AppController.current.isReleaseVersion == false) Debug.LogError("isVideoAdsReady isRewardedVideoAvailable && MustDiscardRewardedVideo: TRUE, DISCARDING VIDEO and FORCE RELOADING");
                ForceRewardedAdsRequest();
                return false;
            } else
            {
                return isRewardedVideoAvailable;
            }
        } else
        {
            if (m_AppController.current.isReleaseVersion == false) Debug.LogError("isVideoAdsReady ORIENTATION CHANGE DETECTED...proceeding on Discarding NEXT REWARDED VIDEO");
            //player rotated his device and we are playing a differtent aspect ratio, so we need to discard this video and 
            //request a new forced proper one!
            MustDiscardRewardedVideo = true;
            // If nothing is loaded yet, no request is made here, so the stored orientation keeps
            // its old value until something else calls RequestRewardedAds, as ShowREWARDEDVideoAds
            // does when it returns false.
            if (isRewardedVideoAvailable == true)
            {//dump current video, reset variables and discard video...
                isRewardedVideoAvailable = false;
                ForceRewardedAdsRequest();
            }
            return false;
        }
    }

    public bool ShowREWARDEDVideoAds()
    {
        // isVideoAdsReady may itself discard and re-request, so this can be false right after a
        // rotation even when a video had loaded.
        if (isVideoAdsReady())
        {
            try
            {
                MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[GetRewardedVideoAdsUnitID()]);
                RequestRewardedAds(GetRewardedVideoAdsUnitID());//we need to request a new rewevideo now since we will be discarding it
                // HasGDPRConsent is set only by OnConsentStatusChangedEvent. While it is false,
                // the reward is granted 0.5 seconds after Show through a name-based Invoke,
                // without waiting for OnRewardedVideoReceivedRewardEvent.
                if(HasGDPRConsent == false)
                {
                    Invoke("GiveRewardActions", 0.5f);
                }
                return true;
            }
            catch (Exception e)
            {
                if (e != null)
                {
                    InternalAnalyticsManager.current.SendExceptionEvent("ShowREWARDEDVideoAds EXCEPTION", e.Message);
                    Debug.LogError("MoPubAdapter ShowREWARDEDVideoAds EXCEPTION:" + e.ToString());
                }
                RequestRewardedAds(GetRewardedVideoAdsUnitID());//must reload or else wont load subsequent times
                return false;
            }
        }
        else
        {
            RequestRewardedAds(GetRewardedVideoAdsUnitID());//must reload or else wont load subsequent times
            return false;
        }
    }

    void HandleREWARDEDVideoADSShowResult()
    {
        
    }

    
    /// <summary>
    /// Makes the same 0, 2 or 3 choice as GetInterstitialAdUnitIndexToShow, but returns directly
    /// without storing the result in a field. In test mode it logs on every call.
    /// </summary>
    int GetRewardedVideoAdsUnitID()
    {
        if (AdvertisingManager.current.GetSHOWREALADS() == true)
        {
            switch (Screen.orientation)
            {
                
                case ScreenOrientation.Portrait:
                    return 2;
                case ScreenOrientation.PortraitUpsideDown:
                    return 2;
                case ScreenOrientation.LandscapeLeft:
                    return 3;
                case ScreenOrientation.LandscapeRight:
                    return 3;
                case ScreenOrientation.AutoRotation:
                    return 2;
                default:
                    return 2;
            }
        }
        else
        {//DEBUG MODE LOAD TEST VIDEO AD
            Debug.Log("MOPUB REWARDEDVIDEO REQUESTED A TEST PLACEMENT ID: 0");
            return 0;
        }
    }

    /// <summary>
    /// Shared by the reward callback and the timed Invoke. It clears the pending flag so a later
    /// close does not revoke the reward, tells AdvertisingManager the reward may be given, resets
    /// its video timer and interstitial request index, and requests the next rewarded video.
    /// </summary>
    void GiveRewardActions()
    {
        isRewardedVideoRewardPending = false;
        AdvertisingManager.current.CanGiveReward(true);
        Debug.Log("Video completed - Offer a reward to the player");
        AdvertisingManager.current.ResetVideoAdsTimer();
        AdvertisingManager.current.ResetInterstitialRequestsIndex();
        RequestRewardedAds(GetRewardedVideoAdsUnitID());
    }
    //END--------------------------REWARDED VIDEO---------------



    #region Unity lifecycle

    private void OnEnable()
    {
        // Handlers are attached to the static MoPubManager events here and detached in OnDisable.
        // Any handler added to one list must be added to the other, or a disabled or destroyed
        // adapter keeps receiving callbacks.
        MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;
        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent += OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent += OnConsentDialogShownEvent;

        MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
        
    }

    private void OnDisable()
    {
        // Mirrors OnEnable one for one.
        MoPubManager.OnSdkInitializedEvent -= OnSdkInitializedEvent;
        MoPubManager.OnConsentStatusChangedEvent -= OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent -= OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent -= OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent -= OnConsentDialogShownEvent;

        MoPubManager.OnAdLoadedEvent -= OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent -= OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent -= OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent -= OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent -= OnAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent -= OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent -= OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;
    }

    #endregion


    #region Helper methods

    /// <summary>
    /// If an ad fails to load or show log an error.
    /// </summary>
    private void AdFailed(string adUnitId, string action, string error)
    {
        // Every caller invokes this only when isReleaseVersion is false, so these errors never
        // appear in release builds.
        var message = "Failed to " + action + " ad unit " + adUnitId;
        if (!string.IsNullOrEmpty(error))
        {
            message += ": " + error;
        }
        Debug.LogError(message);
    }

    #endregion

    #region MoPubManager event handlers

    /// <summary>
    /// SDK has been initialized arg is AdUnitID
    /// </summary>
    /// <param name="adUnitId"></param>
    private void OnSdkInitializedEvent(string adUnitId)
    {
        // On SDK init, the consent stored in PlayerPrefs is applied first. Then a rewarded video
        // is requested and, for non-pro players only, an interstitial.
        if (m_AppController.current.isReleaseVersion == false) Debug.LogWarning("MOPUB   ::::: OnSdkInitializedEvent: " + adUnitId);

        CheckAndSetGDPRConsent();

        isRewardedVideoLoading = false;
        RequestRewardedAds(GetRewardedVideoAdsUnitID());//load a rewarded video on sdk init
        if (MyDataManager.playerData.isProVersion == false)
        {
            LoadIntestitial(GetInterstitialAdUnitIndexToShow());
        }
    }

    /// <summary>
    /// Consent dialog state changed
    /// </summary>
    private void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        Debug.Log("OnConsetStatusChangedEvent: old=" + oldStatus + " new=" + newStatus + " personalInfoOk=" + canCollectPersonalInfo);

        var responseOfPlayerToGDPRConsentASK = false;//default value
        // Only Consented counts as consent. Any other status stores 0, which
        // CheckAndSetGDPRConsent turns into RevokeConsent on the next SDK init.
        if (newStatus == MoPubBase.Consent.Status.Consented)
        {
            responseOfPlayerToGDPRConsentASK = true;
        }

        HasGDPRConsent = responseOfPlayerToGDPRConsentASK;
        PlayerPrefs.SetInt("AppStart_GDPRConsentResponse", responseOfPlayerToGDPRConsentASK ? 1 : 0);
    }

    /// <summary>
    /// Consent dialog loaded, ready for displaying
    /// </summary>
    private void OnConsentDialogLoadedEvent()
    {
        Debug.Log("OnConsentDialogLoadedEvent: dialog loaded");
    }

    private void OnConsentDialogFailedEvent(string err)
    {
        Debug.Log("OnConsentDialogFailedEvent: " + err);
    }

    private void OnConsentDialogShownEvent()
    {
        Debug.Log("OnConsentDialogShownEvent: dialog shown");
    }

    #region Banner

    private void OnAdLoadedEvent(string adUnitId, float height)
    {
        // Set for whichever banner unit loaded; ShowBanner relies on LatestBannerAdUnitIndexLoaded
        // to tell which unit it was.
        isBannerLoaded = true;
        if (m_AppController.current.isReleaseVersion == false) Debug.Log("OnAdLoadedEvent: " + adUnitId + " height: " + height);
    }

    private void OnAdFailedEvent(string adUnitId, string error)
    {
        // Clearing the flag makes the next ShowBanner request the banner again.
        isBannerLoaded = false;
        if (m_AppController.current.isReleaseVersion == false) AdFailed(adUnitId, "load banner", error);
    }

    private void OnAdClickedEvent(string adUnitId)
    {
        Debug.Log("OnAdClickedEvent: " + adUnitId);
    }

    private void OnAdExpandedEvent(string adUnitId)
    {
        Debug.Log("OnAdExpandedEvent: " + adUnitId);
    }

    private void OnAdCollapsedEvent(string adUnitId)
    {
        Debug.Log("OnAdCollapsedEvent: " + adUnitId);
    }

    #endregion

    #region Interstitial

    private void OnInterstitialLoadedEvent(string adUnitId)
    {
        isInterstitialLoaded = true;
        if (m_AppController.current.isReleaseVersion == false) Debug.Log("OnInterstitialLoadedEvent: " + adUnitId);
    }

    private void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        isInterstitialLoaded = false;
        if (m_AppController.current.isReleaseVersion == false) AdFailed(adUnitId, "load interstitial", error);
    }

    private void OnInterstitialShownEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialShownEvent: " + adUnitId);
        // Showing an interstitial restarts the shared video timer, and for non-pro players the
        // next interstitial is requested immediately.
        AdvertisingManager.current.ResetVideoAdsTimer();

        if (MyDataManager.playerData.isProVersion == false)
        {
            LoadIntestitial(GetInterstitialAdUnitIndexToShow());
        }
    }

    private void OnInterstitialClickedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialClickedEvent: " + adUnitId);
    }

    private void OnInterstitialDismissedEvent(string adUnitId)
    {
        isInterstitialLoaded = false;//we should notify that the interstitial is destroyed or is not available any more
        Debug.Log("OnInterstitialDismissedEvent: " + adUnitId);
    }

    private void OnInterstitialExpiredEvent(string adUnitId)
    {
        isInterstitialLoaded = false;//we should notify that the interstitial is destroyed or is not available any more
        if (m_AppController.current.isReleaseVersion == false) Debug.Log("OnInterstitialExpiredEvent: " + adUnitId);
    }

    #endregion

    #region Rewarded Video

    private void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        if (m_AppController.current.isReleaseVersion == false) Debug.Log("OnRewardedVideoLoadedEvent: " + adUnitId);

        // Marks a video available for whichever unit loaded; isVideoAdsReady checks the
        // orientation separately.
        isRewardedVideoAvailable = true;

        var rewards = MoPubAndroid.GetAvailableRewards(adUnitId);

        isRewardedVideoLoading = false;
    }

    private void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
        if (m_AppController.current.isReleaseVersion == false) AdFailed(adUnitId, "load rewarded video", error);
        isRewardedVideoAvailable = false;
        // A load failure also reports no reward to AdvertisingManager. Nothing re-requests here,
        // so the next load waits for ShowREWARDEDVideoAds or isVideoAdsReady.
        AdvertisingManager.current.CanGiveReward(false);
        if (m_AppController.current.isReleaseVersion == false) Debug.LogError("Video failed to show");
        isRewardedVideoLoading = false;
    }

    private void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        if (m_AppController.current.isReleaseVersion == false) Debug.Log("OnRewardedVideoExpiredEvent: " + adUnitId);
        isRewardedVideoAvailable = false;
        isRewardedVideoLoading = false;
    }

    private void OnRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoShownEvent: " + adUnitId);
        // Stays pending until GiveRewardActions runs; OnRewardedVideoClosedEvent reads it.
        isRewardedVideoRewardPending = true;
        isRewardedVideoLoading = false;
    }

    private void OnRewardedVideoClickedEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoClickedEvent: " + adUnitId);
    }

    private void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        if (m_AppController.current.isReleaseVersion == false) AdFailed(adUnitId, "play rewarded video", error);

        isRewardedVideoAvailable = false;
        AdvertisingManager.current.CanGiveReward(false);
        Debug.LogError("Video failed to show");
        isRewardedVideoLoading = false;

    }

    private void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        Debug.Log("OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId + " currency:" + label + " amount:" + amount);
        // This is the same path the timed Invoke in ShowREWARDEDVideoAds uses.
        GiveRewardActions();
    }

    private void OnRewardedVideoClosedEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoClosedEvent: " + adUnitId);
        isRewardedVideoAvailable = false;
        isRewardedVideoLoading = false;
        // Only GiveRewardActions clears the pending flag, so a close that arrives before any
        // reward grant reports no reward, while a close after the grant leaves the reward alone.
        if (isRewardedVideoRewardPending)
        {//closed before the end: no reward
            isRewardedVideoRewardPending = false;
            AdvertisingManager.current.CanGiveReward(false);
        }
    }

    private void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoLeavingApplicationEvent: " + adUnitId);
        // Leaving the app through the ad counts as no reward, and the video is marked unavailable.
        isRewardedVideoAvailable = false;
        AdvertisingManager.current.CanGiveReward(false);
        Debug.LogError("Video failed to show");
    }

    #endregion

    #endregion


}
