// Stand-in for Facebook Audience Network (AudienceNetwork): interstitials and banners load at once; showing one prints it and logs an impression.
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);
    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);

    public enum AdSize { BANNER_HEIGHT_50 }
    public enum AdPosition { CUSTOM, BOTTOM }

    public class InterstitialAd
    {
        readonly string placementId;
        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        public FBInterstitialAdBridgeCallback InterstitialAdWillLogImpression;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClick;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void Register(GameObject gameObject) { }

        /// <summary>
        /// Fires the load callback at once and never the error callback, unlike the real SDK, which
        /// loads over the network and can fail.
        /// </summary>
        public void LoadAd() => InterstitialAdDidLoad?.Invoke();

        public bool Show()
        {
            EngineHost.Log("AudienceNetwork: show interstitial " + placementId);
            InterstitialAdWillLogImpression?.Invoke();
            return true;
        }

        public void Dispose() { }
    }

    public class AdView
    {
        readonly string placementId;
        bool shown;
        public FBAdViewBridgeCallback AdViewDidLoad;
        public FBAdViewBridgeErrorCallback AdViewDidFailWithError;
        public FBAdViewBridgeCallback AdViewWillLogImpression;
        public FBAdViewBridgeCallback AdViewDidClick;

        public AdView(string placementId, AdSize size) { this.placementId = placementId; }

        public void Register(GameObject gameObject) { }

        public void LoadAd() => AdViewDidLoad?.Invoke();

        /// <summary>
        /// Always returns true and ignores the position, even if no ad was loaded.
        /// </summary>
        public bool Show(AdPosition position)
        {
            if (!shown) EngineHost.Log("AudienceNetwork: show banner " + placementId);
            shown = true;
            AdViewWillLogImpression?.Invoke();
            return true;
        }

        public void Dispose()
        {
            if (shown) EngineHost.Log("AudienceNetwork: hide banner " + placementId);
            shown = false;
        }
    }
}
