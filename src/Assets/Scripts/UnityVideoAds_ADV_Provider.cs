/*
 * Wraps the Unity Ads SDK for plain and rewarded video: Init starts the SDK, the Show methods play
 * an ad when one is ready, and the result callbacks report back to AdvertisingManager.current.
 * When an ad is not ready and the SDK never initialized, the Show methods call Init again but
 * still return false, so callers must retry later.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityVideoAds_ADV_Provider : MonoBehaviour
{
    string gameId = "YOUR_UNITY_ADS_GAME_ID";

    public void Init()
    {
        if(Advertisement.isSupported == true)
        {
            //true = testmode
            Advertisement.Initialize(gameId, !AdvertisingManager.current.GetSHOWREALADS());
        }
    }

    public bool isVideoAdsReady()
    {
        return Advertisement.IsReady();
    }

    public bool ShowVideoAds()
    {
        ShowOptions options = new ShowOptions();
        // The callback fires only if Show is actually called below.
        options.resultCallback = HandleVideoADSShowResult;

        if (Advertisement.IsReady())
        {
            Advertisement.Show(options);
            return true;
        }
        else
        { //ADVERTISEMENT NOT READY, lets try and see if the original settings disabled the plugin
            if (!Advertisement.isInitialized)
            { //plugin still has settup disabled
                // Retries initialization but still reports false, since nothing is shown on this
                // call.
                Init();
                return false;
            }
            else
            {
                return false;
            }
        }
    }

    private void HandleVideoADSShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - notify analitics..?");
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - notify analitics..?");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show - notify analitics..?");
        }
        // Runs for every result, including skipped and failed, so the video timer always restarts.
        AdvertisingManager.current.ResetVideoAdsTimer();
    }



    public bool ShowREWARDEDVideoAds()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleREWARDEDVideoADSShowResult;

        // Uses the "rewardedVideo" placement for both the readiness check and the show, while
        // ShowVideoAds uses the default placement.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", options);
            return true;
        }
        else
        { //ADVERTISEMENT NOT READY, lets try and see if the original settings disabled the plugin
            if (!Advertisement.isInitialized)
            { //plugin still has settup disabled
                Init();
                return false;
            }
            else
            {
                return false;
            }
        }
    }

    private void HandleREWARDEDVideoADSShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // Only a finished video grants the reward and restarts the video timer; skipped and
            // failed both report false and leave the timer alone.
            AdvertisingManager.current.CanGiveReward(true);
            Debug.Log("Video completed - Offer a reward to the player");
            AdvertisingManager.current.ResetVideoAdsTimer();
        }
        else if (result == ShowResult.Skipped)
        {//no reward for player
            AdvertisingManager.current.CanGiveReward(false);
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)
        {
            AdvertisingManager.current.CanGiveReward(false);
            Debug.LogError("Video failed to show");
        }
    }
}
