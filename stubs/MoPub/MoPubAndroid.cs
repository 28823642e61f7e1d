// Stand-in for the MoPub SDK (MoPubAndroid): the SDK initializes and requested ads load on the next frame, as over the network; shown ads raise shown / reward / closed events; what is shown is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ads need no network or user here: a banner loads with a fixed height of 50 and shows at once,
/// interstitials and rewarded videos open and close inside the Show call even if never requested,
/// each reward has an empty label and zero amount, and GetAvailableRewards is always empty, while
/// the real SDK plays ads it has loaded and waits for the user to close them.
/// </summary>
public class MoPubAndroid : MoPubBase
{
    public static class PartnerApi
    {
        public static void GrantConsent() => SetConsent(Consent.Status.Consented);
        public static void RevokeConsent() => SetConsent(Consent.Status.Denied);
    }

    public static bool IsSdkInitialized { get; private set; }

    static Consent.Status consent;
    static readonly HashSet<string> bannersShown = new HashSet<string>();
    static Action nextFrame;

    static MoPubAndroid()
    {
        EngineHost.AfterLateUpdate += () =>
        {
            var pending = nextFrame;
            nextFrame = null;
            try { pending?.Invoke(); }
            catch (Exception e) { Life.LogException(e); }
        };
    }

    static void SetConsent(Consent.Status status)
    {
        if (status == consent) return;
        var old = consent;
        consent = status;
        MoPubManager.ConsentStatusChanged(old, status, status == Consent.Status.Consented);
    }

    public static void InitializeSdk(SdkConfiguration sdkConfiguration)
    {
        string adUnitId = sdkConfiguration?.AdUnitId;
        nextFrame += () =>
        {
            IsSdkInitialized = true;
            MoPubManager.SdkInitialized(adUnitId);
        };
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) { }
    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) { }
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { }

    public static void LoadConsentDialog() => MoPubManager.ConsentDialogLoaded();

    public static void ShowConsentDialog()
    {
        EngineHost.Log("MoPub: show consent dialog");
        MoPubManager.ConsentDialogShown();
    }

    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        MoPubManager.AdLoaded(adUnitId, 50f);
        ShowBanner(adUnitId, true);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        if (shouldShow && bannersShown.Add(adUnitId)) EngineHost.Log("MoPub: show banner " + adUnitId);
        if (!shouldShow && bannersShown.Remove(adUnitId)) EngineHost.Log("MoPub: hide banner " + adUnitId);
    }

    public static void DestroyBanner(string adUnitId) => ShowBanner(adUnitId, false);

    public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
    {
        nextFrame += () => MoPubManager.InterstitialLoaded(adUnitId);
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        EngineHost.Log("MoPub: show interstitial " + adUnitId);
        MoPubManager.InterstitialShown(adUnitId);
        MoPubManager.InterstitialDismissed(adUnitId);
    }

    public static void RequestRewardedVideo(string adUnitId)
    {
        nextFrame += () => MoPubManager.RewardedVideoLoaded(adUnitId);
    }

    public static List<Reward> GetAvailableRewards(string adUnitId) => new List<Reward>();

    public static void ShowRewardedVideo(string adUnitId)
    {
        EngineHost.Log("MoPub: show rewarded " + adUnitId);
        MoPubManager.RewardedVideoShown(adUnitId);
        MoPubManager.RewardedVideoReceivedReward(adUnitId, "", 0f);
        MoPubManager.RewardedVideoClosed(adUnitId);
    }
}
