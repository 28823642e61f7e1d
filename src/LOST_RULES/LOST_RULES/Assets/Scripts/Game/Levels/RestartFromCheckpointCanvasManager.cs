/*
 * Runs the continue-from-checkpoint dialog. The dialog offers a restart paid for with a rewarded
 * video or with gems, and a countdown that falls through to game over. ShowMe sets
 * GameController.WaitForCheckPointCanvas, starts the countdown and enables the buttons. Each exit
 * path clears that flag and HideAll stops the coroutine. ContinueToGameOver and
 * RestartFromLastCheckPoint_BTN tell GameController which way to go. The ad path subscribes to
 * NotifyRewardedVideoFinish and unsubscribes on every outcome, which keeps repeated presses from
 * stacking handlers.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/*
This class manages the canvas for the restart button and count down to skip it. It also manages the "get a checkpoint skip" ADS.
*/

public class RestartFromCheckpointCanvasManager : MonoBehaviour
{
    private AppStatesManager mAppStatesManager;

    [SerializeField]
    private Canvas mCanvas;

    [SerializeField]
    private Text Title;

    [SerializeField]
    private TextMeshProUGUI SkipLabel;

    [SerializeField]
    private Text CountDownLabel;

    [SerializeField]
    private Button RestartWithADSButton;

    [SerializeField]
    private Button RestartWithGemsButton;

    [SerializeField]
    private TextMeshProUGUI TMP_GemsToUnlockText;

    [SerializeField]
    private int CountDownDuration = 5;

    [SerializeField]
    private AudioSource CountDownSound;

    [SerializeField]
    private AudioSource CountDownSound_END;

    /// <summary>
    /// The value is recomputed in InitMe from the player rank, so the default of 10 only matters
    /// until Awake.
    /// </summary>
    private int GemsToRestart = 10;

    private Coroutine CountDownCoroutine;

    void Awake()
    {
        this.mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();

        InitMe();
    }

    void InitMe()
    {
        HideAll();

        this.Title.text = MyLocalizedStrings.current.GetLocalizedString("LabelContinueFromCheckpointTitle") + "?";
        this.SkipLabel.text = MyLocalizedStrings.current.GetLocalizedString("labelSkip");

        // The price grows with player rank. For example, rank 3 with a step of 4 gives 12, and a
        // maximum cost of 10 caps it at 10.
        this.GemsToRestart = (PlayerRankingSystemManager.current.GetPlayerRank() * RemoteCommunicationsManager.current.CheckPointGemsStep);

        if (this.GemsToRestart < 0)
        {
            this.GemsToRestart = 0;
        }
        else if (this.GemsToRestart > RemoteCommunicationsManager.current.CheckPointMaxGemCost)
        {
            this.GemsToRestart = RemoteCommunicationsManager.current.CheckPointMaxGemCost;
        }

        // The price is computed once in Awake, so later changes to rank or the remote values don't
        // show until this object is created again.
        this.TMP_GemsToUnlockText.text = GemsToRestart.ToString();
    }

    public void ShowMe()
    {
        // The countdown and GameController both watch this flag, and it stays set until one of the
        // buttons or the timeout clears it.
        GameController.current.WaitForCheckPointCanvas = true;

        this.CountDownLabel.text = this.CountDownDuration.ToString();

        this.CountDownStart();

        this.SetButtons();

        this.mCanvas.enabled = true;
    }

    void CountDownStart()
    {
        this.CountDownCoroutine = StartCoroutine(CountingDown());

    }

    IEnumerator CountingDown()
    {

        int SecondsToSkip = CountDownDuration;

        // With CountDownDuration 5 it shows 5 down to 0, which is six ticks. The end sound plays
        // on 0, and the call to SkipToGameOver_BTN comes one more second later.
        while (SecondsToSkip >= 0)
        {
            // If a restart button already cleared the flag, this stops without sending the player
            // to game over.
            if (!GameController.current.WaitForCheckPointCanvas)
            {
                yield break;
            }

            CountDownLabel.text = SecondsToSkip.ToString();
            if (SecondsToSkip == 0)
            {
                this.CountDownSound_END.pitch = UnityEngine.Random.Range(0.7f, 0.9f);
                this.CountDownSound_END.Play();
            }
            else
            {
                this.CountDownSound.pitch = UnityEngine.Random.Range(0.9f, 1.0f);
                this.CountDownSound.Play();
            }
                

            SecondsToSkip--;
            // Realtime waits keep counting no matter what Time.timeScale is set to.
            yield return new WaitForSecondsRealtime(1);
        }

        if (!GameController.current.WaitForCheckPointCanvas)
        {
            yield break;
        }

        this.SkipToGameOver_BTN();

        yield return null;
    }

    void CountdownStop()
    {
        if (this.CountDownCoroutine != null)
        {
            StopCoroutine(this.CountDownCoroutine);
            this.CountDownCoroutine = null;
        }
    }

    void CountdownReset()
    {
        
    }

    public void HideAll()
    {
        this.CountdownStop();

        this.mCanvas.enabled = false;
    }


    void SetButtons()
    {
        // The ad button is enabled only when a video is ready, and the gem button only when the
        // player has enough gems. Both are checked again each time the dialog is shown.
        if (AdvertisingManager.current.isVideoAdsReady())
        {
            this.RestartWithADSButton.interactable = true;
        }
        else
        {
            this.RestartWithADSButton.interactable = false;
        }

        if (MyDataManager.playerResources.gems >= this.GemsToRestart)
        {
            this.RestartWithGemsButton.interactable = true;
        }
        else
        {
            this.RestartWithGemsButton.interactable = false;
        }
    }

    public void SkipToGameOver_BTN()
    {
        // Time.timeScale is set back to 1 before leaving the dialog, and each exit path does the
        // same.
        Time.timeScale = 1;

        this.HideAll();

        GameController.current.WaitForCheckPointCanvas = false;

        GameController.current.ContinueToGameOver = true;

    }

    public void RestartWithADS_BTN()
    {
        AdvertisingManager.NotifyRewardedVideoFinish += CanRestartWithAds;
        // The button is disabled straight away so a second press can't subscribe the handler
        // twice.
        this.RestartWithADSButton.interactable = false;

        StartCoroutine(RestartWithADS_Actions());
    }

    private IEnumerator RestartWithADS_Actions()
    {
        if (AdvertisingManager.current.RequestRewardedVideoAD())
        {
            Debug.Log("RestartWithADS_Actions: Video REWARDED ADS Available!! Playing");

            // The dialog hides while the video plays. CanRestartWithAds then either restarts the
            // level or shows the dialog again.
            this.HideAll();
        }
        else
        {
            // No video started, so the handler is removed here and the buttons are evaluated
            // again.
            AdvertisingManager.NotifyRewardedVideoFinish -= CanRestartWithAds;
            this.SetButtons();

            Debug.Log("RestartWithADS_Actions: ADVERTISING NOT INITIALIZED or ready.....tell user to try again later..!!!");
        }

        yield return null;

    }

    void CanRestartWithAds(bool canGive)
    {
        if (canGive)
        {
            Debug.Log("CanRestartWithAds: OK RESTART FROM CHECKPOINT NOW!!!");

            InternalAnalyticsManager.current.SendCheckpointRestartEvent(mAppStatesManager.gamePageState.SelectedGamePlanetIndex, mAppStatesManager.gamePageState.ActualLevelNumber, mAppStatesManager.gamePageState.LastCheckPointIndex, true);

            Time.timeScale = 1;

            this.HideAll();

            GameController.current.WaitForCheckPointCanvas = false;

            GameController.current.ContinueToGameOver = false;
            GameController.current.RestartFromLastCheckPoint_BTN();
        }
        else
        {
            
            // ShowMe starts a new full countdown and sets the buttons again.
            this.ShowMe();

            Debug.Log("CanRestartWithAds: Video probably skipped or Generig ERROR NO REWARD!!!");
        }

        // The handler is removed on both outcomes so a later video can't trigger a restart.
        AdvertisingManager.NotifyRewardedVideoFinish -= CanRestartWithAds;
    }

    public void RestartWithGems_BTN()
    {
        InternalAnalyticsManager.current.SendCheckpointRestartEvent(mAppStatesManager.gamePageState.SelectedGamePlanetIndex, mAppStatesManager.gamePageState.ActualLevelNumber, mAppStatesManager.gamePageState.LastCheckPointIndex, false);

        // Gems are deducted and saved before the restart begins.
        MyDataManager.playerResources.gems -= this.GemsToRestart;
        MyDataManager.current.SavePlayerResources();

        Time.timeScale = 1;

        this.HideAll();

        GameController.current.WaitForCheckPointCanvas = false;

        GameController.current.ContinueToGameOver = false;
        GameController.current.RestartFromLastCheckPoint_BTN();

    }


}
