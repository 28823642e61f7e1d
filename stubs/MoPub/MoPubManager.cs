// Stand-in for the MoPub SDK (MoPubManager): the SDK's callback events, raised by MoPubAndroid.
using System;

/// <summary>
/// Only the events that have a raise method below ever fire in this stub, so handlers for failure,
/// click, expand, collapse, expiry, failed playback, leaving the app and consent-dialog failure
/// never run, while the real SDK raises them from its native callbacks.
/// </summary>
public class MoPubManager
{
    public static event Action<string> OnSdkInitializedEvent;
    public static event Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
    public static event Action OnConsentDialogLoadedEvent;
    public static event Action<string> OnConsentDialogFailedEvent;
    public static event Action OnConsentDialogShownEvent;

    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnAdClickedEvent;
    public static event Action<string> OnAdExpandedEvent;
    public static event Action<string> OnAdCollapsedEvent;

    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialClickedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnInterstitialExpiredEvent;

    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

    internal static void SdkInitialized(string adUnitId) => OnSdkInitializedEvent?.Invoke(adUnitId);
    internal static void ConsentStatusChanged(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollect) => OnConsentStatusChangedEvent?.Invoke(oldStatus, newStatus, canCollect);
    internal static void ConsentDialogLoaded() => OnConsentDialogLoadedEvent?.Invoke();
    internal static void ConsentDialogShown() => OnConsentDialogShownEvent?.Invoke();
    internal static void AdLoaded(string adUnitId, float height) => OnAdLoadedEvent?.Invoke(adUnitId, height);
    internal static void InterstitialLoaded(string adUnitId) => OnInterstitialLoadedEvent?.Invoke(adUnitId);
    internal static void InterstitialShown(string adUnitId) => OnInterstitialShownEvent?.Invoke(adUnitId);
    internal static void InterstitialDismissed(string adUnitId) => OnInterstitialDismissedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoLoaded(string adUnitId) => OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoShown(string adUnitId) => OnRewardedVideoShownEvent?.Invoke(adUnitId);
    internal static void RewardedVideoReceivedReward(string adUnitId, string label, float amount) => OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, label, amount);
    internal static void RewardedVideoClosed(string adUnitId) => OnRewardedVideoClosedEvent?.Invoke(adUnitId);
}
