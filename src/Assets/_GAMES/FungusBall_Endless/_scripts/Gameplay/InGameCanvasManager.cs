/*
 * Drives the in-game HUD: a star counter, a level timer, a speed bar and a level-progress bar, all
 * shown and hidden through the CanvasGroup alpha. Stars are added by raising StarsToAdd. Update
 * notices the pending count and runs AddStars, which moves it into CollectedStars in steps, with a
 * punch and a sound on each step. While play runs, the speed bar maps GameController's speed onto
 * thresholds set by InitSpeedSlider, colours itself and picks the ring warp level. HideCanvas
 * zeroes both star counts and stops all coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Text;

public class InGameCanvasManager : MonoBehaviour
{

    [SerializeField]
    private Text StarsCollectedText;
    [SerializeField]
    private Text TimerLabelText;
    [SerializeField]
    private Text TimerValueText;

    [SerializeField]
    private TMPro.TextMeshProUGUI TMP_StarsCollectedText;
    [SerializeField]
    private TMPro.TextMeshProUGUI TMP_TimerLabelText;
    [SerializeField]
    private TMPro.TextMeshProUGUI TMP_TimerValueText;

    [SerializeField]
    private Slider SpeedSlider;

    [SerializeField]
    private Slider LevelCompletedSlider;

    [SerializeField]
    private AudioSource mCollectSound;

    public TimeSpan TimerValue;

    public int CollectedStars = 0;
    public int StarsToAdd;

    private Tween starsTween;

    public float RingDefaultSpeed;
    public float RingMaxSpeed;
    public float Warp1_Speed;
    public float Warp2_Speed;

    private float NormalizedDefaultSpeedOffset;     // in [0 , 1] interval
    private float NormalizedHighSpeedOffeset;       // in [0 , 1] interval
    private float NormalizedHyperSpeedOffeset;      // in [0 , 1] interval

    [SerializeField]
    private Image SliderFillImage;
    [SerializeField]
    private Color LowSpeedColor;
    [SerializeField]
    private Color MidSpeedColor;
    [SerializeField]
    private Color HighSpeedColor;
    [SerializeField]
    private Color HyperSpeedColor;

    private float RingCurrentSpeed;
    

    private CanvasGroup mCanvasGroup;

    private bool isAddingStars;

    private StringBuilder timerStringBuilder;

    private string timerValueString = string.Empty;

    /// <summary>
    /// -10 matches no band, so after InitSpeedSlider the first frame in a warp band always sets
    /// that band's colour and activates its warp.
    /// </summary>
    private int LastStatus = -10;

    // Use this for initialization
    void Awake()
    {
        mCanvasGroup = GetComponent<CanvasGroup>();
        HideCanvas();
        timerStringBuilder = new StringBuilder("00:00:000");
    }

    // Update is called once per frame
    void Update()
    {
        // isAddingStars stops a second AddStars from starting while one is still draining
        // StarsToAdd.
        if (StarsToAdd > 0 && !isAddingStars)
        {
            StartCoroutine(AddStars());
        }

        // The bars keep updating during play and after a level is completed, but freeze on a game
        // over that is not a completion.
        if (!GameController.current.isGameOver || GameController.current.isLevelCompleted)
        {
            UpDateSpeedSlider();
            UpdateLevelCompletedSlider();
        }
    }

    public void InitCanvas()
    {
        HideCanvas();
        // HideCanvas can stop AddStars mid-run and leave this flag set; it is cleared here so that
        // new stars can animate again.
        isAddingStars = false;
        CollectedStars = 0;
        StarsCollectedText.text = CollectedStars.ToString();
        TMP_StarsCollectedText.text = CollectedStars.ToString();

        
        TMP_TimerLabelText.text = MyLocalizedStrings.current.GetLocalizedString("labelLevelTime");
        TMP_TimerValueText.text = "00:00:000";
        LevelCompletedSlider.value = 0;

        SpeedSlider.value = 0;
    }

    public void RefreshLabels()
    {
        StarsCollectedText.text = CollectedStars.ToString();
        TMP_StarsCollectedText.text = CollectedStars.ToString();
        UpdateTimer();
    }


    public void UpdateTimer()
    {
        timerValueString = TimerValue.ToString();       // equals to "00:00:00.3019048"

        // TimeSpan.ToString() gives hh:mm:ss followed by a seven-digit fraction when there is one,
        // so only the fractional form passes this check. Substring(3, 9) keeps minutes, seconds
        // and milliseconds, so "00:01:23.4560000" becomes "01:23.456". A whole-second value has no
        // fraction and leaves the label unchanged.
        if (timerValueString.Length > 11)
        {
            TMP_TimerValueText.text = timerValueString.Substring(3, 9);       // MAX 9char from index [3] // ruled out the first '00:' // ruled out the last lasts 1/6th of a period [10,11][12];
        }
    }

    public void InitSpeedSlider()
    {
        LastStatus = -10;
        // Thresholds are fractions of RingMaxSpeed, the same scale the slider uses. For example,
        // default 10, warp1 20, warp2 30 and max 40 give 0.20, 0.50 and 0.75.
        NormalizedDefaultSpeedOffset = RingDefaultSpeed / RingMaxSpeed - 0.05f;     // -0.05 for smooth passage set the slider to low
        NormalizedHighSpeedOffeset = 0.51f;
        NormalizedHyperSpeedOffeset = 0.7f;

        NormalizedHighSpeedOffeset = Warp1_Speed / RingMaxSpeed;
        NormalizedHyperSpeedOffeset = Warp2_Speed / RingMaxSpeed;

        SliderFillImage.color = LowSpeedColor;
    }

    private void UpDateSpeedSlider()
    {
        RingCurrentSpeed = (GameController.current.currentSpeed / RingMaxSpeed);

        // The hyper threshold is tested before the high one, so 0.8 against 0.5 and 0.75 counts as
        // warp 2. The low and middle bands set their colour and warp 0 on every frame; the two
        // warp bands act only when the band changes.
        if (RingCurrentSpeed <= NormalizedDefaultSpeedOffset)
        {
            LastStatus = -1;
            SliderFillImage.color = LowSpeedColor;
            RingWarpSystemManager.current.ActivateRingWarp(0);
        }

        else if (RingCurrentSpeed >= NormalizedHyperSpeedOffeset)    // Warp2
        {
            if (LastStatus != 2)
            {
                SliderFillImage.color = HyperSpeedColor;
                RingWarpSystemManager.current.ActivateRingWarp(2);
            }
            LastStatus = 2;
        }

        else if (RingCurrentSpeed >= NormalizedHighSpeedOffeset)    // Warp1
        {
            if (LastStatus != 1)
            {
                SliderFillImage.color = HighSpeedColor;
                RingWarpSystemManager.current.ActivateRingWarp(1);
            }
            LastStatus = 1;
        }

        else
        {
            LastStatus = 0;
            SliderFillImage.color = MidSpeedColor;
            RingWarpSystemManager.current.ActivateRingWarp(0);
        }

        SpeedSlider.value = RingCurrentSpeed;
    }

    

    private void UpdateLevelCompletedSlider()
    {
        // Divided by 100 to match the slider, so 50% sets the value to 0.5.
        LevelCompletedSlider.value = GameController.current.LevelPercentCompleted() / 100f;
    }

    

    IEnumerator AddStars()
    {
        float timeToWait = 0.1f;
        isAddingStars = true;

        int starsToAddStep = 1;
        while (StarsToAdd > 0)
        {
            // The step grows with the backlog: over 200 it is 100, 21–200 it is 10, 5–20 it is 2,
            // and under 5 it is 1. Every step lands in a band whose step still fits, so the count
            // reaches exactly 0. For example, 250 goes to 150, then falls by 10 to 20, by 2 to 4,
            // and then by 1.
            if (StarsToAdd >= 5 && StarsToAdd <= 20)
            {
                starsToAddStep = 2;
                timeToWait = 0.001f;
            }
                
            else if (StarsToAdd < 5)
            {
                starsToAddStep = 1;
                timeToWait = 0.01f;
            }
                
             else if (StarsToAdd > 200)
            {
                starsToAddStep = 100;
                timeToWait = 0.0001f;
            }
            else
            {
                starsToAddStep = 10;
                timeToWait = 0.0001f;
            }

            // The previous punch is killed and the scale reset so that overlapping punches do not
            // add up.
            starsTween.Kill();
            TMP_StarsCollectedText.transform.localScale = new Vector3(1, 1, 1);    // smooth punch scale effect
            starsTween = TMP_StarsCollectedText.transform.DOPunchScale(new Vector3(0.05f, 0.05f, 0.05f), 0.3f, 10, 1);
            CollectedStars+= starsToAddStep;
            StarsToAdd -= starsToAddStep;
            TMP_StarsCollectedText.text = CollectedStars.ToString();
            mCollectSound.pitch = UnityEngine.Random.Range(0.8f, 1.15f);
            mCollectSound.Play();
            // WaitForSeconds never resumes before the next frame, so these tiny waits give about
            // one step per frame.
            yield return new WaitForSeconds(timeToWait);
        }
        isAddingStars = false;
        yield return null;
    }

    public int GetCollectedStars()
    {
        // Includes stars still waiting to be animated, so the total is already correct during the
        // animation.
        if(StarsToAdd > 0)
        {
            return (CollectedStars + StarsToAdd);
        }
        return CollectedStars;
    }

    public void RemoveAllCollectedGems()
    {
        StartCoroutine(RemoveAllCollectedGems_Actions());
    }

    IEnumerator RemoveAllCollectedGems_Actions()
    {
            
        float AnimationTime = 0.5f;
        float Steps = 5;
        float stepInterval = AnimationTime / Steps;
        // Removes about a fifth of the stars every 0.1 s. With 23 stars, Step is 4.6 and is
        // truncated to 4, giving 19, 15, 11, 7, 3 and then 0 after the clamp. Below 5 stars the
        // step is raised to 1.
        float Step = CollectedStars / Steps;
        if(Step < 1)
        {
            Step = 1;
        }

        while (CollectedStars > 0)
        {
            CollectedStars -= (int) Step;
            if(CollectedStars < 0)
            {
                CollectedStars = 0;
            }
            TMP_StarsCollectedText.text = CollectedStars.ToString();
            mCollectSound.pitch = UnityEngine.Random.Range(0.85f, 1.4f);
            mCollectSound.Play();
            yield return new WaitForSeconds(stepInterval);
        }

        yield return null;
    }

    private void HideCanvas()
    {
        StarsToAdd = 0;
        CollectedStars = 0;
        StopAllCoroutines();
        mCanvasGroup.alpha = 0;
    }

    public void ShowCanvas()
    {
        mCanvasGroup.alpha = 1;
    }

}
