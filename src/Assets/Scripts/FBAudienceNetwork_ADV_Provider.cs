/*
 * Wraps Audience Network interstitial and bottom-banner ads behind load and show calls for the
 * game's advertising code. InitMe must run first, because it builds both placement IDs that
 * LoadInterstitial and BottomBannerInit pass to the SDK. Each load disposes any previous ad
 * object, records the current screen orientation and registers callbacks that set a loaded flag.
 * The show methods display an ad only when that flag is set and the orientation still matches;
 * otherwise they start a fresh load and return false, so callers can simply try again later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using AudienceNetwork;


public class FBAudienceNetwork_ADV_Provider : MonoBehaviour
{
    //InterstitialVariables::
    private string InterstitialID = string.Empty;
    private InterstitialAd interstitialAd;
    /// <summary>
    /// Prepended to the interstitial placement ID unless InitMe finds real ads enabled and empties
    /// it.
    /// </summary>
    private string InterstitialDebugPrefix = "CAROUSEL_IMG_SQUARE_APP_INSTALL#";
    private bool isInterstitialLoaded;
    /// <summary>
    /// Orientation at the start of the last interstitial load; an ad loaded under another
    /// orientation is not shown.
    /// </summary>
    private ScreenOrientation initedOrientation_Interstitial;

    //BannerBottomVariables:
    private string BottomBannerID = string.Empty;
    private string BottomBannerDebugPrefix = "IMG_16_9_LINK#";
    private AdView adView;
    /// <summary>
    /// Set to CUSTOM when the view is created and to BOTTOM once shown; nothing in this class reads
    /// it.
    /// </summary>
    private AdPosition currentAdViewPosition;
    private bool isAdBannerLoaded;
    private ScreenOrientation initedOrientation_BottomBanner;


    /// <summary>
    /// Once the prefixes are emptied, a later call with real ads off does not restore them.
    /// </summary>
    public void InitMe() {
        if (AdvertisingManager.current.GetSHOWREALADS()) {
            InterstitialDebugPrefix = string.Empty;
            BottomBannerDebugPrefix = string.Empty;
        }
        InterstitialID = InterstitialDebugPrefix + "YOUR_APP_ID_YOUR_INTERSTITIAL_PLACEMENT_ID";
        BottomBannerID = BottomBannerDebugPrefix + "YOUR_APP_ID_YOUR_BANNER_PLACEMENT_ID";

    }

    public void LoadInterstitial()
    {
        // Captured before the request, so the show check compares against the orientation the ad
        // was requested in.
        initedOrientation_Interstitial = Screen.orientation;
        Debug.Log("Loading interstitial ad...");
        if (this.interstitialAd != null)
        {
            // Disposing first keeps only one live interstitial registered on this GameObject.
            this.interstitialAd.Dispose();
        }
        //load interstital::
        this.interstitialAd = new InterstitialAd(InterstitialID);
        // Register for ad events
        this.interstitialAd.Register(this.gameObject);
        // Set delegates to get notified on changes or when the user interacts with the ad.
        this.interstitialAd.InterstitialAdDidLoad = delegate ()
        {
            Debug.Log("Interstitial ad loaded.");
            // The failure callback leaves this flag unchanged, so a failed load does not mark
            // anything as ready.
            isInterstitialLoaded = true;
            Debug.Log("Ad loaded. Click show to present!");
        };
        this.interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
        {
            Debug.Log("Interstitial ad failed to load with error: " + error);
            Debug.Log("Interstitial ad failed to load. Check console for details.");
        };
        this.interstitialAd.InterstitialAdWillLogImpression = delegate ()
        {
            Debug.Log("Interstitial ad logged impression.");
        };
        this.interstitialAd.InterstitialAdDidClick = delegate ()
        {
            Debug.Log("Interstitial ad clicked.");
        };

        // Initiate a request to load an ad.
        this.interstitialAd.LoadAd();
    }

    public bool ShowInterstitial()
    {
        if (isInterstitialLoaded&& initedOrientation_Interstitial==Screen.orientation){
            Debug.Log("Ad loaded. interstitialAd.Show()");
            this.interstitialAd.Show();
            // Cleared so the same ad is not shown twice; the next ShowInterstitial call then
            // triggers a new load.
            isInterstitialLoaded = false;
            return true;
        } else {
            Debug.Log("Ad not loaded. Click load to request an ad.");
            LoadInterstitial();
            return false;
        }

    }

    public void BottomBannerInit() {
        initedOrientation_BottomBanner = Screen.orientation;
        if (this.adView != null)
        {
            this.adView.Dispose();
        }
        // Create a banner ad view with a unique placement ID.
        // Use different ID for each ad placement in your app.
        this.adView = new AdView(BottomBannerID, AdSize.BANNER_HEIGHT_50);
        // Register for ad events
        this.adView.Register(this.gameObject);
        this.currentAdViewPosition = AdPosition.CUSTOM;
        // Set delegates to get notified on changes or when the user interacts with the ad.
        this.adView.AdViewDidLoad = delegate ()
        {
            Debug.Log("Ad view loaded.");
            this.isAdBannerLoaded = true;
        };
        this.adView.AdViewDidFailWithError = delegate (string error)
        {
            if (null != error) { Debug.Log("Ad view failed to load with error: " + error); }
            // Clearing the flag makes the next ShowBottomBanner rebuild the view instead of
            // showing a failed one.
            this.isAdBannerLoaded = false;
        };
        this.adView.AdViewWillLogImpression = delegate ()
        {
            Debug.Log("Ad view logged impression.");
        };
        this.adView.AdViewDidClick = delegate ()
        {
            Debug.Log("Ad view clicked.");
        };

        // Initiate a request to load an ad.
        this.adView.LoadAd();
    }

    public bool ShowBottomBanner()
    {
        // Example: a banner loaded in portrait with the device now in landscape fails this test,
        // so a new view is requested and false is returned.
        if ((this.adView!=null)&&(this.isAdBannerLoaded)&& initedOrientation_BottomBanner==Screen.orientation)
        {
            this.adView.Show(AdPosition.BOTTOM);
            this.currentAdViewPosition = AdPosition.BOTTOM;
            return true;
        }
        else {
            this.BottomBannerInit();
            return false;
        }
    }

    
    public void HideBottomBanner()
    {
        if (this.adView != null) 
        {
            // The reference is kept after disposal; the cleared flag makes the next
            // ShowBottomBanner go through BottomBannerInit, which replaces it.
            this.adView.Dispose();
            isAdBannerLoaded = false;
        }
    }

    /// <summary>
    /// Releases both SDK ad objects when this component is destroyed, whether or not they finished
    /// loading.
    /// </summary>
    private void OnDestroy()
    {
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }
        Debug.Log("InterstitialAdTest was destroyed!");

        // Dispose of banner ad when the scene is destroyed
        if (this.adView != null)
        {
            this.adView.Dispose();
        }
        Debug.Log("AdViewTest was destroyed!");
    }
}
