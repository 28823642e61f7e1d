/*
 * Drives the main menu page where the player picks an avatar (ring slider) and a planet (planet
 * slider) and then starts a level or opens level select. On start, one frame later, it loads the
 * saved slot choices, hooks the two sliders' page events, snaps both sliders to the saved slots
 * and fills the gems and score labels. The page handlers keep SelectedRingSlot and
 * SelectedPlanetSlot current. Both buttons first run the lock check, which may pull a slot back to
 * an unlocked one; only then are the choices written to the shared AppStatesManager state, saved,
 * and the app moved to the next state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

public class MainGameSceneController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last instance that woke, so other scripts can reach this page without a
    /// reference.
    /// </summary>
    public static MainGameSceneController current;

    AppStatesManager mAppStatesManager;

    [SerializeField] private HorizontalScrollSnap mRingHorizontalScrollSnap;
    [SerializeField] private HorizontalScrollSnap mPlanetHorizontalScrollSnap;

    [SerializeField] private AvatarRenderTextureManagerAbstract mAvatarTextureManager;
    [SerializeField] private AvatarRenderTextureManagerAbstract mPlanetTextureManager;

    [SerializeField] private AudioSource AvatarPageChangeSound;

    /// <summary>
    /// -1 until LoadData copies the saved slot in; afterwards it holds the last page the ring
    /// slider reported.
    /// </summary>
    private int SelectedRingSlot = -1;
    private int SelectedPlanetSlot = -1;

    [SerializeField] private Text GemsText, ScoreText;

    private void Awake()
    {
        current = this;
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange, false);
        StartCoroutine(InitMainGamePage());

        
    }

    IEnumerator InitMainGamePage()
    {
        // Waits one frame so the data manager and sliders are ready before the saved slots are
        // read.
        yield return new WaitForEndOfFrame();

        // Must run before SetSelectionSliders, which starts the sliders on the slots loaded here.
        LoadData();

        mRingHorizontalScrollSnap.OnSelectionPageChangedEvent.AddListener(OnAvatarPageSelectEvent);
        mPlanetHorizontalScrollSnap.OnSelectionPageChangedEvent.AddListener(OnPlanetPageSelectEvent);

        SetSelectionSliders();

        mAppStatesManager.gamePageState.SelectedAvatarIndex = mRingHorizontalScrollSnap._currentPage;
        // Placeholders shown until UpdateResourceValues fills in the real numbers at the end of
        // the next frame.
        GemsText.text = "0";
        ScoreText.text = "0";
        StartCoroutine(UpdateResourceValues());
        yield return null;
    }

    IEnumerator UpdateResourceValues()
    {
        yield return new WaitForEndOfFrame();
        // "n0" adds group separators and drops decimals, so 12345 gems show as "12,345" under an
        // en-US culture.
        GemsText.text = string.Format("{0:n0}",MyDataManager.playerResources.gems);
        ScoreText.text = string.Format("{0:n0}", GetScore());
        yield return null;
    }
    private int GetScore()
    {
        return ArcadeScoreManager.current.GetTotalScore();
    }

    private void SetSelectionSliders()
    {
        // Switching the object off and on with RestartOnEnable set makes the scroll snap
        // reinitialise and jump to StartingScreen, which is how a slot change gets pushed back
        // into the slider.
        mRingHorizontalScrollSnap.StartingScreen = SelectedRingSlot;
        mRingHorizontalScrollSnap.RestartOnEnable = true;
        mRingHorizontalScrollSnap.gameObject.SetActive(false);
        mRingHorizontalScrollSnap.gameObject.SetActive(true);

        mPlanetHorizontalScrollSnap.StartingScreen = SelectedPlanetSlot;
        mPlanetHorizontalScrollSnap.RestartOnEnable = true;
        mPlanetHorizontalScrollSnap.gameObject.SetActive(false);
        mPlanetHorizontalScrollSnap.gameObject.SetActive(true);
    }

    public void OnAvatarPageSelectEvent(int page)
    {
        SelectedRingSlot = page;
        mAvatarTextureManager.OnAvatarSelected(page);
        mAppStatesManager.gamePageState.SelectedAvatarIndex = page;
        // Pitch varies randomly between 0.9 and 1.1 so repeated page flips do not sound identical.
        AvatarPageChangeSound.pitch = Random.Range(0.9f, 1.1f);
        AvatarPageChangeSound.Play();
        mSoundsManager.current.PlayAppSound("internalBTNBeep");
    }

    public void OnPlanetPageSelectEvent(int page)
    {
        SelectedPlanetSlot = page;
        // The planet slider shares the avatar preview manager type, so the planet preview is
        // driven through OnAvatarSelected too.
        mPlanetTextureManager.OnAvatarSelected(page);
        AvatarPageChangeSound.pitch = Random.Range(0.9f, 1.1f);
        AvatarPageChangeSound.Play();
        mSoundsManager.current.PlayAppSound("internalBTNBeep");
    }

    public void PlayGame_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange, false);
        
        // The check can lower the selected slots; when it does, the sliders are snapped back to
        // them and nothing is started.
        if (!isSelectionLocked())
        {
            mAppStatesManager.gamePageState.SelectedAvatarIndex = mRingHorizontalScrollSnap._currentPage;
            mAppStatesManager.levelSelectPageState.planetIndex = mPlanetHorizontalScrollSnap._currentPage;
            SaveData();
            Debug.Log("Play Game Request BUTTON pressed!!!!! PLAYING!!!");

            PlayLastUnlockedLevelOfSelectedPlanet();
        }
        else
        {
            SetSelectionSliders();
        }
    }

    private void PlayLastUnlockedLevelOfSelectedPlanet()
    {
        // Scans every level of the chosen planet and keeps the highest index that is unlocked. If
        // levels 0, 1 and 2 of five are unlocked, level 2 is played. If none are unlocked, level 0
        // is played.
        int numLvlsXPlanet = mPlanetsList.current.GetNumberOfLevelsXPlanetID(mAppStatesManager.levelSelectPageState.planetIndex);
        int lastUnlockedLvl = 0;
        int[] ContentID = new int[2];
        for (int i = 0; i < numLvlsXPlanet; i++)
        {
            ContentID[0] = mAppStatesManager.levelSelectPageState.planetIndex;
            ContentID[1] = i;

            if (ArcadeLockedContentsManager.current.isUnlocked(ArcadeLockedContentsManager.current.BuildContentStringID(ContentID, ContentAvailableType.PlanetLevel)))
            {
                lastUnlockedLvl = i;
            }
        }

        mAppStatesManager.gamePageState.SelectedGamePlanetIndex = mAppStatesManager.levelSelectPageState.planetIndex;
        mAppStatesManager.gamePageState.ActualLevelNumber = lastUnlockedLvl;
        m_AppController.current.BTN_MainMenu("GamePageState");
    }

    public void PlanetLevelSelect_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange, false);
        
        if (!isSelectionLocked())
        {
            mAppStatesManager.gamePageState.SelectedAvatarIndex = mRingHorizontalScrollSnap._currentPage;
            mAppStatesManager.levelSelectPageState.planetIndex = mPlanetHorizontalScrollSnap._currentPage;
            SaveData();
            Debug.Log("Play Game Request BUTTON pressed!!!!! PLAYING!!!");
            m_AppController.current.BTN_MainMenu("LevelSelectPageState");
        }
        else
        {
            SetSelectionSliders();
        }
    }

    /// <summary>
    /// Walks each selection down one slot at a time until the content ID is unlocked. ContentID[1]
    /// stays 0 for both lookups. Returns true when either slot had to move, e.g. a saved avatar
    /// slot 4 with only 0–2 unlocked steps to 2 and reports locked.
    /// </summary>
    private bool isSelectionLocked()
    {
        bool retVal = false;

        int[] ContentID = new int[2];
        ContentID[0] = SelectedRingSlot;

        while (!ArcadeLockedContentsManager.current.isUnlocked(ArcadeLockedContentsManager.current.BuildContentStringID(ContentID, ContentAvailableType.Avatar)))
        {
            SelectedRingSlot--;
            ContentID[0] = SelectedRingSlot;
            retVal = true;
        }

        ContentID[0] = SelectedPlanetSlot;
        while (!ArcadeLockedContentsManager.current.isUnlocked(ArcadeLockedContentsManager.current.BuildContentStringID(ContentID, ContentAvailableType.Planet)))
        {
            SelectedPlanetSlot--;
            ContentID[0] = SelectedPlanetSlot;
            retVal = true;
        }

        if (retVal)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void LoadData()
    {
        MyDataManager.current.LoadPlayerData();

        SelectedRingSlot = MyDataManager.playerData.AvatarSlotSelected;
        SelectedPlanetSlot = MyDataManager.playerData.PlanetSlotSelected;
    }

    private void SaveData()
    {
        MyDataManager.playerData.AvatarSlotSelected = SelectedRingSlot;
        MyDataManager.playerData.PlanetSlotSelected = SelectedPlanetSlot;
        MyDataManager.current.SavePlayerData();
    }

    /// <summary>
    /// RemoveAllListeners clears every runtime listener on both slider events, not only the two
    /// added in InitMainGamePage.
    /// </summary>
    private void OnDisable()
    {
        mRingHorizontalScrollSnap.OnSelectionPageChangedEvent.RemoveAllListeners();
        mPlanetHorizontalScrollSnap.OnSelectionPageChangedEvent.RemoveAllListeners();
    }
}
