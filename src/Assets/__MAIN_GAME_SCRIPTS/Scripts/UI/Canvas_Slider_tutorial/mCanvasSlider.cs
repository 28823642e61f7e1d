/*
 * Runs a tutorial carousel. It computes shared on-screen and off-screen anchor positions from the
 * screen size, which every mCanvasSlide reads for its tweens, and moves between slides by matching
 * currentSlide against each slide's slideNumber. An orientation change, checked every frame,
 * recomputes the anchors and re-lays out the slides after a short delay. It also binds the
 * show-tutorial and difficulty toggles to saved settings and shows the skip button once the
 * tutorial has been completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class mCanvasSlider : MonoBehaviour
{
    /// <summary>
    /// Static reference to the most recently awakened instance.
    /// </summary>
    public static mCanvasSlider current;

    private m_AppController mAppController;

    [SerializeField] private Button nextButton;
    [SerializeField] private Button prevButton;

    [SerializeField] private GameObject skipButton;

    [SerializeField] private Toggle showTutorialToggle;
    [SerializeField] private Text showTutorialToggleLabel;

    [SerializeField] private Toggle DifficultyToggle;
    [SerializeField] private Text DifficultyToggleLabel;

    [SerializeField] private Text CanChangeThisSettingsLaterLabel;

    /// <summary>
    /// Index of the visible slide, compared with mCanvasSlide.slideNumber. It starts at 0, so
    /// slides are expected to be numbered 0 to Count-1.
    /// </summary>
    private int currentSlide;

    [SerializeField] private List<mCanvasSlide> SlideList;

    /// <summary>
    /// Anchors shared by all slides. They stay at zero until SetSlidesPosition first runs, so any
    /// slide placed before then sits at the origin.
    /// </summary>
    public static Vector3 centerPosition;
    public static Vector3 rightPosition;
    public static Vector3 leftPosition;
    public static Vector3 upPosition;
    public static Vector3 downPosition;


    ScreenOrientation currentScreenOrientation;

    void Awake()
    {
        current = this;
        // Needs an object tagged mAppController in the scene, because FindGameObjectWithTag
        // returns null otherwise.
        mAppController = GameObject.FindGameObjectWithTag("mAppController").GetComponent<m_AppController>();
        SetButtonSVisibility();
        currentScreenOrientation = Screen.orientation;
    }

    // Start is called before the first frame update
    void Start()
    {
        //Inizializza tutti gli slider della lista assegnando il primo
        StartCoroutine(initSlides(0.2f));

        //Show Tutorial Toggle Initial value
        showTutorialToggle.isOn = MyDataManager.playerData.ShowTutorial;
        showTutorialToggleLabel.text = MyLocalizedStrings.current.GetLocalizedString("showTutorialToggle");

        //Difficulty Level Check Initial Value
        DifficultyToggle.isOn = isDifficultyLevelEasy();
        DifficultyToggleLabel.text = MyLocalizedStrings.current.GetLocalizedString("labelDifficultyToggle");

        //Get settings from user label text
        CanChangeThisSettingsLaterLabel.text = MyLocalizedStrings.current.GetLocalizedString("labelCanChangeSettingsLater");

    }

    void SetSlidesPosition()
    {
        // Screen sizes are ints, so the halves truncate. For 1080 by 1920: center (540, 960),
        // right (1620, 960), left (-1080, 960), up (540, -1920), down (540, 1920).
        centerPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        rightPosition = new Vector3(1.5f* Screen.width, Screen.height / 2, 0);
        leftPosition = new Vector3(-Screen.width, Screen.height / 2, 0);
        upPosition = new Vector3(Screen.width / 2, -Screen.height, 0);
        downPosition = new Vector3(Screen.width / 2, Screen.height, 0);
    }

    /// <summary>
    /// After the delay, recomputes the anchors, parks every slide off screen and hidden, then
    /// centers and shows only the slide numbered currentSlide. A re-layout therefore keeps the
    /// tutorial on the same page.
    /// </summary>
    IEnumerator initSlides(float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        SetSlidesPosition();

        foreach (mCanvasSlide _slide in SlideList)
        {
            _slide.InitSlide("left");

            if (_slide.slideNumber == currentSlide)
            {
                _slide.SetSlidePosition("center", true);
            }
        }

        SetButtonSVisibility();

        yield return null;

    }

    void Update()
    {
        CheckScreenOrientation();
    }

    void OnScreenOrientationChange(ScreenOrientation newOrientation)
    {
        currentScreenOrientation = newOrientation;
        ResetSlidesPosition();
    }

    /// <summary>
    /// Polled each frame by comparing with the last seen orientation. Each change starts a new 0.5
    /// second re-layout.
    /// </summary>
    void CheckScreenOrientation()
    {
        if (currentScreenOrientation != Screen.orientation)
        {
            currentScreenOrientation = Screen.orientation;            
            ResetSlidesPosition();
        }
    }

    public void ResetSlidesPosition()
    {
        StartCoroutine(initSlides(0.5f));
    }


    /// <summary>
    /// Advances one slide: the next one enters from the right and the current one leaves to the
    /// left, then currentSlide is incremented. On the last slide, for example index 3 of 4, this
    /// completes the tutorial instead. The direction argument does not change either path.
    /// </summary>
    public void SlideNext(string direction = "left")
    {
        if (currentSlide < SlideList.Count-1)
        {
            mSoundsManager.current.PlayAppSound("internalBTNBeep");

            mCanvasSlide _nextSlide = GetSlideBySequenceNumber(currentSlide + 1);
            mCanvasSlide _currentSlide = GetSlideBySequenceNumber(currentSlide);

            _nextSlide.SlideIN("left");
            _currentSlide.SlideOUT("left");

            currentSlide++;

            SetButtonSVisibility();
        } // se currentSlide == SlideList.Count-1 ultima pagina!
        else if (currentSlide == SlideList.Count - 1)
        {
            mSoundsManager.current.PlayAppSound("internalBTNBeep");
            //THIS IS THE LAST SLIDE! START GAME!
            TutorialComplete();
        }
    }

    /// <summary>
    /// Mirror of SlideNext: the previous slide enters from the left and the current one leaves to
    /// the right. Nothing happens on slide 0.
    /// </summary>
    public void SlidePrev(string direction = "left")
    {
        if (currentSlide > 0)
        {
            mSoundsManager.current.PlayAppSound("internalBTNBeep");

            mCanvasSlide _prevSlide = GetSlideBySequenceNumber(currentSlide - 1);
            mCanvasSlide _currentSlide = GetSlideBySequenceNumber(currentSlide);

            _prevSlide.SlideIN("right");
            _currentSlide.SlideOUT("right");

            currentSlide--;

            SetButtonSVisibility();
        }
    }

    /// <summary>
    /// Records that the tutorial has been finished, so later visits show the skip button, then
    /// hands control to m_AppController.
    /// </summary>
    public void TutorialComplete()
    {
        MyDataManager.playerData.ShowSkipButton = true;
        MyDataManager.current.SavePlayerData();

        //Vai al TUTORIAL
        mAppController.TutorialCompleted();
    }

    public void ShowTutorialToggle()
    {
        MyDataManager.playerData.ShowTutorial = showTutorialToggle.isOn;
        MyDataManager.current.SavePlayerData();
    }

    /// <summary>
    /// Toggle on stores difficulty level 2 and off stores 0. isDifficultyLevelEasy reads it back
    /// the same way, so any other level leaves the toggle off.
    /// </summary>
    public void SetDifficultyToggle()
    {
        Debug.Log("SetDifficultyToggle EASY:" + DifficultyToggle.isOn);

        int newDifficultyLevel;

        if (DifficultyToggle.isOn)
        {
            newDifficultyLevel = 2;
        }
        else
        {
            newDifficultyLevel = 0;
        }

        AppSettingsGeneralManager.current.SetDifficultySetUp(newDifficultyLevel, true);
    }

    public bool isDifficultyLevelEasy()
    {

        if (AppSettingsGeneralManager.current.DifficultyLevel == 2)
            return true;

        return false;
    }

    public void TutorialSkip()
    {
        mAppController.BTN_MainMenu("MainPageState");
    }

    /// <summary>
    /// Linear search by slideNumber; returns null if no slide has that number.
    /// </summary>
    mCanvasSlide GetSlideBySequenceNumber(int index)
    {
        foreach (mCanvasSlide slide in SlideList)
        {
            if (slide.slideNumber == index)
                return slide;
        }
        return null;
    }

    /// <summary>
    /// A single-slide list hits the first branch, which keeps next visible so that it can complete
    /// the tutorial.
    /// </summary>
    void SetButtonSVisibility()
    {
        if (currentSlide == 0)
        {
            prevButton.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(true);
        }
        else if (currentSlide == SlideList.Count - 1)
        {
            prevButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);
        }
        else
        {
            prevButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(true);
        }

        if (MyDataManager.playerData.ShowSkipButton)
        {
            skipButton.SetActive(true);            
        }
        else
        {
            skipButton.SetActive(false);
        }
    }

}
