/*
 * Runs the level-completed window. ShowMe fills the gem, time and score texts from CurrentScore
 * and compares each with LevelRecord, then starts ShowResults. ShowResults reveals the earned
 * stars one by one with sound and haptics, then enables the canvas and punches the panel scale.
 * CurrentScore must be assigned before ShowMe is called, while LevelRecord may be null when the
 * level has no earlier record. The double-gems button subscribes GiveDoubleGemsReward to the
 * advertising manager's rewarded-video event. A positive result runs DoubleGemsAnimation, which
 * credits the collected gems to the saved player resources once more and counts the gem text up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections;


public class LevelCompletedCanvasManager : MonoBehaviour {
    [SerializeField] private Canvas mCanvas;

    [SerializeField] private Text LevelNameText;
    [SerializeField] private Text LevelCompletedText;

    [SerializeField] private Text gemsLabelText;
    [SerializeField] private Text gemsValueText;
    [SerializeField] private Text gemsGAPText;

    [SerializeField] private Text timeLabelText;
    [SerializeField] private Text timeValueText;
    [SerializeField] private Text timeGAPText;

    [SerializeField] private Text scoreLabelText;
    [SerializeField] private Text scoreBonusLabelText;

    [SerializeField] private Text scoreValueText;
    [SerializeField] private Text scoreGAPText;

    [SerializeField] private Text BTNHomeText;
    [SerializeField] private Text BTNRetryText;
    [SerializeField] private Text BTNNextText;

    [SerializeField] private GameObject CanvasPanel_GO;
    private Vector3 InitialWindowLocalScale;

    [SerializeField] private GameObject StarsBackGround_GO;
    [SerializeField] private GameObject Star01_GO;
    [SerializeField] private GameObject Star02_GO;
    [SerializeField] private GameObject Star03_GO;

    [SerializeField] private AudioSource StarSound;
    [SerializeField] private AudioSource CanvasOpenSound;

    [SerializeField] private AudioSource newRecordSound;

    [SerializeField] private Color negativeGapColor;
    [SerializeField] private Color positiveGapColor;
    [SerializeField] private Color neutralGapColor;

    /// <summary>
    /// Earlier best result compared against CurrentScore; null means no record, which zeroes the
    /// gem and time gaps and marks the score as first-time.
    /// </summary>
    public ActualScore LevelRecord;//da considerare come FINAL SCORE
    public ActualScore CurrentScore;

    [SerializeField] private Button DuobleGemsWithAD_Button;
    [SerializeField] private GameObject DuobleGemsWithAD_Button_Highlight;

    private string difficultyBonusText = string.Empty;

    void Awake() {
        // InitMe starts with HideAll, so the canvas and stars stay off until ShowResults turns
        // them on.
        InitMe();
        //Salvo le dimensioni della canvasPanel perche' in certi frangenti le azzero per animazioni..
        InitialWindowLocalScale = CanvasPanel_GO.transform.localScale;
    }

    private void InitMe() {
        HideAll();

        LevelCompletedText.text = MyLocalizedStrings.current.GetLocalizedString("labelCompleted");

        gemsLabelText.text = MyLocalizedStrings.current.GetLocalizedString("labelGems");

        timeLabelText.text = MyLocalizedStrings.current.GetLocalizedString("labelLevelTime");

        scoreLabelText.text = MyLocalizedStrings.current.GetLocalizedString("labelScore");

        BTNHomeText.text = MyLocalizedStrings.current.GetLocalizedString("inGameBTNHome");
        BTNRetryText.text = MyLocalizedStrings.current.GetLocalizedString("inGameBTNRetry");
        BTNNextText.text = MyLocalizedStrings.current.GetLocalizedString("inGameBTNNext");
    }

    public void ShowMe()
    {
        difficultyBonusText = string.Empty;
        // Difficulty level 0 gets a green " +20%" suffix on the bonus label; any other level gets
        // a red " +0%".
        if (CurrentScore.DifficultyLevel == 0) {
            scoreBonusLabelText.color = new Color(0, 1, 0);
            difficultyBonusText = " +20%";
        }
        else {
            scoreBonusLabelText.color = new Color(1, 0, 0);
            difficultyBonusText = " +0%";
        }
        scoreBonusLabelText.text = MyLocalizedStrings.current.GetLocalizedString("difficultyBonusLabel") + difficultyBonusText;
        gemsValueText.color = new Color(1,1,1,1);
        // The level number is shown one-based and uppercased, so CurrentLevelNumber 4 shows the
        // localized level label followed by 5.
        LevelNameText.text = (MyLocalizedStrings.current.GetLocalizedString("labelLivello") + " " + (GameController.current.CurrentLevelNumber + 1).ToString()).ToUpper();

        string sign = string.Empty;

        gemsValueText.text = CurrentScore.gemsCollected.ToString();
        var gemsGap = LevelRecord != null ? CurrentScore.gemsCollected - LevelRecord.gemsCollected : 0;
        // Only positive gaps get an explicit plus; a negative int already prints its own minus, so
        // 12 gems against a record of 15 shows "-3" in the negative colour.
        if (gemsGap > 0)
        {
            sign = "+";
            gemsGAPText.color = positiveGapColor;
        }
        else if (gemsGap == 0)
        {
            sign = string.Empty;
            gemsGAPText.color = neutralGapColor;
        }
        else
        {
            sign = string.Empty;
            gemsGAPText.color = negativeGapColor;
        }
        gemsGAPText.text = sign + gemsGap.ToString();

        // Time is shown as minutes:seconds:milliseconds, e.g. 83.456 s gives "01:23:456"; the
        // hours component is not part of the string.
        timeValueText.text = CurrentScore.levelTime.Minutes.ToString("00") + ":" + CurrentScore.levelTime.Seconds.ToString("00") + ":" + CurrentScore.levelTime.Milliseconds.ToString("000");
        // A time comparison needs a record from a run at 100 percent or more; with no record, or a
        // lower percentage, the gap is zero and shown as neutral.
        var timeGap = (LevelRecord != null && LevelRecord.percentComplete >= 100f ) ? CurrentScore.levelTime.Subtract(LevelRecord.levelTime) : TimeSpan.Zero;
        // For time, longer is worse: a positive gap (slower than the record) takes the negative
        // colour and a plus, while a faster run gets a minus and the positive colour.
        if (timeGap.TotalMilliseconds > 0)
        {
            sign = "+";
            timeGAPText.color = negativeGapColor;
        }
        else if (timeGap.TotalMilliseconds == 0)
        {
            sign = string.Empty;
            timeGAPText.color = neutralGapColor;
        }
        else
        {
            sign = "-";
            timeGAPText.color = positiveGapColor;
        }
        // Duration gives the absolute value, so the sign comes only from the prefix; a run 2.5 s
        // slower than the record shows "+00:02:500".
        timeGAPText.text = sign + timeGap.Duration().Minutes.ToString("00") + ":" + timeGap.Duration().Seconds.ToString("00") + ":" + timeGap.Duration().Milliseconds.ToString("000");

        scoreValueText.text = CurrentScore.score.ToString();
        int gapScore = 0;
        // With no record the gap stays 0, but isFirstTimeLevelScore makes it show "+0" in the
        // positive colour, whereas exactly matching an existing record shows "+0" in the neutral
        // colour.
        bool isFirstTimeLevelScore = false;
        if (LevelRecord != null)
        {
            gapScore = CurrentScore.score - LevelRecord.score;
        }
        else
        {
            isFirstTimeLevelScore = true;
            gapScore = 0;
        }
        if (gapScore > 0)
        {
            sign = "+";
            scoreGAPText.color = positiveGapColor;
        }
        else if (gapScore == 0)
        {
            if (!isFirstTimeLevelScore)
            {
                sign = "+";
                scoreGAPText.color = neutralGapColor;
            }
            else
            {
                sign = "+";
                scoreGAPText.color = positiveGapColor;
            }
        }
        else
        {
            sign = string.Empty;
            scoreGAPText.color = negativeGapColor;
        }
        scoreGAPText.text = sign + gapScore.ToString();

        // Everything above only fills texts while the canvas is still disabled; the window itself
        // appears at the end of this coroutine.
        StartCoroutine(ShowResults());
    }

    /// <summary>
    /// The first star is always shown; the second and third appear only when levelStars reaches 2
    /// and 3. Each star step is a 0.3 s gap and then 0.15 s before its sound, so three stars take
    /// about 1.05 s, followed by a 0.5 s pause before the window. Each star uses a higher pitch
    /// range (0.7-0.8, 0.8-1, 1.1-1.2).
    /// </summary>
    IEnumerator ShowResults()
    {
        StarsBackGround_GO.SetActive(true);

        Star01_GO.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        StarSound.pitch = UnityEngine.Random.Range(0.7f, 0.8f);
        StarSound.Play();
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactMedium);

        yield return new WaitForSeconds(0.3f);
        if (CurrentScore.levelStars >= 2)
        {
            Star02_GO.SetActive(true);
            yield return new WaitForSeconds(0.15f);
            // Stopping first cuts the previous star's sound before the clip restarts at the new
            // pitch.
            StarSound.Stop();
            StarSound.pitch = UnityEngine.Random.Range(0.8f, 1f);
            StarSound.Play();
            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactMedium);
        }

        yield return new WaitForSeconds(0.3f);
        if (CurrentScore.levelStars >= 3) {
            Star03_GO.SetActive(true);
            yield return new WaitForSeconds(0.15f);
            StarSound.Stop();
            StarSound.pitch = UnityEngine.Random.Range(1.1f, 1.2f);
            StarSound.Play();
            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactMedium);
        }

        yield return new WaitForSeconds(0.5f);

        //Controllo disponibilita' Advertsing per il Doppio gems
        if ( AdvertisingManager.current.isVideoAdsReady() )
        {
            DuobleGemsWithAD_Button.interactable = true;
            DuobleGemsWithAD_Button_Highlight.SetActive(true);
        }
        else
        {
            DuobleGemsWithAD_Button.interactable = false;
            DuobleGemsWithAD_Button_Highlight.SetActive(false);
            // With no video ready the button stays disabled for this window and a fresh rewarded
            // ad request is forced.
            AdvertisingManager.current.ForceRewardedAdsRequest();
        }        

        //Mostro il resto
        mCanvas.enabled = true;

        mSoundsManager.current.PlayAppSound("Coin1");

        //Effetto animazione
        CanvasPanel_GO.transform.localScale = InitialWindowLocalScale;
        // Resetting to the scale saved in Awake makes the punch start from the normal size;
        // DOPunchScale then shakes by 0.12 per axis for 0.6 s with 3 vibrations and settles back
        // to that size.
        CanvasPanel_GO.transform.DOPunchScale(new Vector3(0.12f, 0.12f, 0.12f), 0.6f, 3, 1f);
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Success);

        yield return null;
    }

    public void HideAll()
    {
        mCanvas.enabled = false;
        StarsBackGround_GO.SetActive(false);
        Star01_GO.SetActive(false);
        Star02_GO.SetActive(false);
        Star03_GO.SetActive(false);
    }

    //Doppio gems con Advertising!!
    public void DoubleGemsWithAD_BTN()
    {
        // The finish callback is subscribed before the video is requested, so it is in place when
        // the ad reports. Disabling the button stops a second tap from adding another subscription
        // or starting a second ad.
        AdvertisingManager.NotifyRewardedVideoFinish += GiveDoubleGemsReward;
        DuobleGemsWithAD_Button.interactable = false;
        DuobleGemsWithAD_Button_Highlight.SetActive(false);
        StartCoroutine(DoubleGemsWithAD_BTN_Actions());
        // The analytics event is sent on every press, before it is known whether an ad is shown.
        InternalAnalyticsManager.current.DoubleGemsWithRewardedADS();
    }

    private IEnumerator DoubleGemsWithAD_BTN_Actions() 
    {
        // If the request is refused, the subscription is undone and the button restored so the
        // player can try again; no reward callback follows in that case.
        if (AdvertisingManager.current.RequestRewardedVideoAD())
        {
            Debug.Log("DoubleGemsWithAD_BTN_Actions: Video REWARDED ADS Available!! Playing");
        }
        else
        {
            AdvertisingManager.NotifyRewardedVideoFinish -= GiveDoubleGemsReward;
            DuobleGemsWithAD_Button.interactable = true;
            DuobleGemsWithAD_Button_Highlight.SetActive(true);
            Debug.Log("DoubleGemsWithAD_BTN_Actions: ADVERTISING NOT INITIALIZED or ready.....tell user to try again later..!!!");
        }

        yield return null;
    }

    //Rinviato dal Advertising manager - che mi dice se l'utente ha visto fino alla fine il filmato
    private void GiveDoubleGemsReward(bool canGive)
    {
        // A true result grants the gems through DoubleGemsAnimation; a false one re-enables the
        // button for another attempt.
        if (canGive)
        {
            Debug.Log("DoubleGemsWithAD_BTN_Actions: OK REWARD USER GIVE GEMS NOW!!!");            
            StartCoroutine(DoubleGemsAnimation());            
        }
        else
        {
            DuobleGemsWithAD_Button.interactable = true;
            DuobleGemsWithAD_Button_Highlight.SetActive(true);
            Debug.Log("DoubleGemsWithAD_BTN_Actions: Video probably skipped or Generig ERROR NO REWARD!!!");
        }
        // Unsubscribing in both branches makes each subscription handle exactly one video result.
        AdvertisingManager.NotifyRewardedVideoFinish -= GiveDoubleGemsReward;
    }

    IEnumerator DoubleGemsAnimation()
    {
        // The gems are credited and saved before any animation runs, so the reward is stored even
        // if the count-up is interrupted.
        MyDataManager.playerResources.gems += CurrentScore.gemsCollected;
        MyDataManager.current.SavePlayerResources();

        gemsValueText.color = new Color(1f, 0f, 1f);
        gemsValueText.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 1f, 10, 1f);

        // The text counts from gemsCollected up to twice that in 10 equal steps over 1 s, with a
        // Click sound each step; e.g. 20 gems shows 22, 24, ... 40.
        int gemsToAdd = CurrentScore.gemsCollected;
        float currentGems = CurrentScore.gemsCollected;
        float FinalValue = currentGems + gemsToAdd;

        float timeforGemsAnimation = 1f;        
        int steps = 10;

        float intervaForGemsStep = timeforGemsAnimation / gemsToAdd;
        float gemsToAddStep = gemsToAdd / (float)(steps);

        Debug.Log("gemsToAddStep:" + gemsToAddStep.ToString());

        for (int i = 0; i < steps; i++)
        {
            currentGems += gemsToAddStep;
            Debug.Log("currentGems:" + currentGems.ToString() );
            gemsValueText.text = currentGems.ToString("F0");
            mSoundsManager.current.PlayAppSound("Click");
            yield return new WaitForSeconds(timeforGemsAnimation / steps);
        }

        // Writing FinalValue last replaces any float rounding left by the stepped additions.
        gemsValueText.text = FinalValue.ToString("F0");

        yield return null;
    }

    public void BTN_Share()
    {
        CrossPlatformNativesManager.current.ShareScreenShotUsingShareSheet(2);
    }

}//end class
