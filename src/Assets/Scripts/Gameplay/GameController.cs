/*
 * Runs one play session of a level: it resets the camera, scrollers, score, timer and music, then
 * loads the level's settings asset and clips from the planet's asset bundle and asks LevelsManager
 * for the level. Play begins only after OnLevelReady has prepared the ring and ready canvas and
 * StartGame has copied the avatar's physics values into gravity, tap force and speed. While
 * isGameOver is false, Update eases currentSpeed toward levelSpeed, and SetLevelSpeed pushes it to
 * the tunnel, ground and background scrollers. GameOver and LevelCompleted both build the session
 * score, pause scrolling and hand off to coroutines that drive camera tweens, time scale and the
 * end canvases. Checkpoint values are stored in the shared game page state so that a restart
 * through InitLevel can resume from the saved distance, time and gems.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// When false, PlaceRecordLineObject returns at once, so no record marker is placed when the
    /// level is prepared or after a failed attempt that set a new record.
    /// </summary>
    [SerializeField]
    private bool showRecordLines = true;

    /// <summary>
    /// Assigned in Awake, so the most recently awoken controller is the one other scripts reach
    /// through this reference.
    /// </summary>
    public static GameController current;
    private AppStatesManager mAppStatesManager;
    /// <summary>
    /// Set by SetDifficultyLevel on every InitLevel: true when the global difficulty is 0 and false
    /// for any other value.
    /// </summary>
    public bool DoesGemsKillRing;

    [SerializeField]
    private mLevelsManager LevelsManager;

    [SerializeField]
    private LevelTimerManager mLevelTimerManager;

    [SerializeField]
    private AudioSource mMusic;

    /// <summary>
    /// Sample offset read from the level asset; PlayLevelMusic seeks the level music to it before
    /// playing, so the track does not have to start at its first sample.
    /// </summary>
    private int MusicTimeSamples;

    [SerializeField]
    private AudioSource mReadyMusic;

    [SerializeField]
    private AudioSource mGameStartSound;

    [SerializeField]
    private AudioSource mLevelCompletedSound;

    [SerializeField]
    private AudioSource mLevelCompletedMenuSound;

    [SerializeField]
    private AudioSource mSpeedTriggerSound;

    [SerializeField]
    private PlayerModelManager mPlayerModelManager;

    [SerializeField]
    private FlappyRingController mFlappyRingController;

    [SerializeField]
    private GameObject RingContainer;

    [SerializeField]
    private ParticleSystem StarsCollectParticle;

    [SerializeField]
    private GameObject Background;

    [SerializeField]
    private GameObject Foreground;

    [SerializeField]
    private GameObject LevelContainer;

    [SerializeField]
    private GameObject TransitionCanvasObject;

    [SerializeField]
    private GameObject GameOverCanvas;

    [SerializeField]
    private GameOverCanvasManager mGameOverCanvasManager;

    [SerializeField]
    private GameObject MainControlCanvas;

    [SerializeField]
    private GameReadyCanvasManager mGameReadyCanvasManager;

    [SerializeField]
    private InGameCanvasManager mInGameCanvasManager;

    [SerializeField]
    private LevelCompletedCanvasManager mLevelCompletedCanvasManager;

    [SerializeField]
    private RestartFromCheckpointCanvasManager mRestartFromCheckpointCanvasManager;

    public GameObject AvatarStartObject;

    public GameObject LevelCompletedTriggerObject;

    [SerializeField]
    private GameObject RecordLineLastPlayedObjectContainer;

    [SerializeField]
    private GameObject RecordLineObjectContainer;

    public Transform MainCameraDefaultPosition;

    [SerializeField]
    private TunnelTile mTunnelTile;

    [SerializeField]
    private ParallaxGroundManager mParallaxGroundManager;

    [SerializeField]
    private BG_Scroller mBGScroller_A;

    [SerializeField]
    private BG_Scroller mBGScroller_B;

    [SerializeField]
    private GameObject CubeBoxTop;

    [SerializeField]
    private GameObject CubeBoxBottom;

    /// <summary>
    /// Speed currently applied to the scrollers. LevelSpeedStabilizer moves it toward levelSpeed
    /// every frame and clamps it to the avatar's MaxSpeed.
    /// </summary>
    public float currentSpeed;
    /// <summary>
    /// Sums AddSpeed calls made between frames. LevelSpeedStabilizer adds the total into
    /// currentSpeed once and clears it, and StartGame zeroes it.
    /// </summary>
    private float speedToAdd;
    public bool isLevelCompleted;
    /// <summary>
    /// While true, SetLevelSpeed ignores every call, so the scrollers keep the 0 that FreezeRing
    /// applied until UnFreezeRing clears the flag.
    /// </summary>
    public bool isRingFrozen;

    /// <summary>
    /// Chooses whether GameOverActions enables the game over canvas right away or
    /// GameOverCanvasShowDelay seconds after the camera starts returning.
    /// </summary>
    [SerializeField]
    private bool delayedGameOverCanvas;

    /// <summary>
    /// Rebuilt on each InitLevel and filled by SetSessionScore. levelRecord holds the stored best
    /// for this planet and level and may be null. lastPlayedScore is created once in Awake, and
    /// only its percent is updated on game over.
    /// </summary>
    private ActualScore actualSessionScore;
    private ActualScore levelRecord;
    private ActualScore lastPlayedScore;
    public int CurrentLevelNumber;
    private bool isHighScore;
    /// <summary>
    /// Read from the level asset. SetSessionScore uses it to pick the star rating and passes it to
    /// the score formula.
    /// </summary>
    private int MaxGemsInLevel;

    private GameMode currentGameMode;

    /// <summary>
    /// Default target speed only; StartGame replaces it with the avatar's Speed, and warp exit
    /// restores it from org_levelSpeed.
    /// </summary>
    public float levelSpeed = 2.5f;
    public float speedFriction = 0.3f;

	/// <summary>
	/// StartGame overwrites this with the avatar's gravity and writes it to Physics.gravity; jelly
	/// halves it and warp scales it by 1.2.
	/// </summary>
	public Vector3 levelGravity = new Vector3(0, -3.81f, 0);

    /// <summary>
    /// Starts true, so Update and UpdateTimer do nothing until StartGame clears it. GameOver and
    /// LevelCompletedActions set it again.
    /// </summary>
    public bool isGameOver = true;

    /// <summary>
    /// While true, LevelCompleted returns immediately, so a level completion cannot start the
    /// completed flow on top of a game over.
    /// </summary>
    public bool StartedKillingRing;

    [SerializeField]
    private float GameOverCanvasShowDelay = 3f;

    /// <summary>
    /// Reset to 1 by InitLevel and multiplied by CollectStarsMultiplier. SetSessionScore then
    /// overwrites it with the star count on completion, or with 1 on failure, before the score is
    /// computed.
    /// </summary>
    private int starsMultiplier = 1;

    private bool ShowUnlockNextLevelButton;

    /// <summary>
    /// The running camera tweens are kept so each new zoom or move can Kill the previous one first;
    /// otherwise two tweens would drive the same ortho size or position at once.
    /// </summary>
    private Tween CameraZoomOnGameOver;
    private Tween CameraPositionOnGameOver;


    /// <summary>
    /// GameOverActions polls this after showing the checkpoint canvas and waits until it becomes
    /// false.
    /// </summary>
    public bool WaitForCheckPointCanvas;

    public bool isRingInSpaceLift;
    /// <summary>
    /// Values saved by RingInJelly and put back by RingOutJelly.
    /// </summary>
    private Vector3 prev_levelGravity;
    private Vector3 prev_TapForce;
    private float prev_MaxVerticalSpeed;

    private bool isRingInJelly;

    /// <summary>
    /// Values saved by EnterWarpMode and put back by ExitWarpMode. They are kept apart from the
    /// jelly snapshot so neither mode overwrites the other's saved values.
    /// </summary>
    private Vector3 org_levelGravity;
    private Vector3 org_TapForce;
    private float org_levelSpeed;
    private float org_MaxVerticalSpeed;


    private bool isRingInWarpMode;

    /// <summary>
    /// Computed in Awake from the pro flag and handed to the game over canvas.
    /// </summary>
    private bool ShowNoADSBTN = true;

    /// <summary>
    /// Read after the checkpoint canvas closes: false ends GameOverActions with time scale 1 and no
    /// game over canvas.
    /// </summary>
    public bool ContinueToGameOver = true;

    /// <summary>
    /// Dead band around levelSpeed. With levelSpeed 2.5, any speed from 2.49 to 2.51 is snapped to
    /// 2.5 instead of being nudged by friction.
    /// </summary>
    private float speedApproximationOffset = 0.01f;

    /// <summary>
    /// Set only by RestartFromLastCheckPoint_BTN; cleared by GameOver, LevelCompleted and
    /// ResetCheckPointData. PrepareLevelToStart, StartGame and RestartLevelActions read it to
    /// choose the checkpoint path.
    /// </summary>
    private bool MustStartLevelFromCheckPoint;


    /// <summary>
    /// Time scale saved when a hit pause starts, so HitPauseTestCycle can restore it.
    /// </summary>
    private float ORG_TIMESCALEBeforeHit = 1f;

    private bool IsINHitPause;

    /// <summary>
    /// Runs before Start, so current and the app state manager are ready before InitLevel uses
    /// them.
    /// </summary>
    void Awake()
    {
        current = this;
        // Depends on the app controller singleton already existing with an AppStatesManager on it.
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
        currentGameMode = mAppStatesManager.gamePageState.ActualGameMode;
        lastPlayedScore = new ActualScore();
        lastPlayedScore.percentComplete = 0;
        lastPlayedScore.gameMode = currentGameMode;
        lastPlayedScore.DifficultyLevel = AppSettingsGeneralManager.current.DifficultyLevel;
        lastPlayedScore.distance = 0;
        // The no-ads button is offered only when the player does not have the pro version.
        ShowNoADSBTN = !MyDataManager.playerData.isProVersion;
    }

    void Start()
    {
        CurrentLevelNumber = mAppStatesManager.gamePageState.ActualLevelNumber;
        // The color lookup texture and both cube box materials are all chosen by the selected
        // planet index.
        Camera.main.GetComponent<AmplifyColorEffect>().LutTexture = mPlanetsList.current.getLUTTextureByID(mAppStatesManager.gamePageState.SelectedGamePlanetIndex);
        CubeBoxTop.GetComponent<Renderer>().material = mPlanetsList.current.GetCubeBoxMaterialByID(mAppStatesManager.gamePageState.SelectedGamePlanetIndex);
        CubeBoxBottom.GetComponent<Renderer>().material = mPlanetsList.current.GetCubeBoxMaterialByID(mAppStatesManager.gamePageState.SelectedGamePlanetIndex);
        // InitLevel ends by requesting the level; play is set up later, when OnLevelReady is
        // called.
        InitLevel();

		// Refreshes the timer label every 0.101 scaled seconds, starting at once, while Update
		// keeps TimerValue current every frame.
		InvokeRepeating("UpdateTimer", .0f, .101f);
    }

    private void UpdateTimer()
    {
		if (!isGameOver)
        {
			mInGameCanvasManager.UpdateTimer();
        }
    }

    void Update()
    {
        if (!isGameOver)
        {
            // Speed is stabilized only during play, so the speed of 0 set by PauseGame is not
            // pushed back up after game over or completion.
            mInGameCanvasManager.TimerValue = mLevelTimerManager.GetTime();
            LevelSpeedStabilizer();
        }
    }

    private void FixedUpdate()
    {
    }

    /// <summary>
    /// Prepares a fresh attempt. Start, RestartLevelActions and PlayNextLevelActions all call it,
    /// so it must undo everything a previous attempt changed.
    /// </summary>
    private void InitLevel()
    {
        SetDifficultyLevel();
        
        Background.SetActive(AppSettingsGeneralManager.current.ActivateBackGroundObject);

        
        
        // Kills any running camera tween and returns the camera to ortho size 4 and local x 0 over
        // 0.25 s; the parent is reset to the origin, undoing the x of -1 that GameOverActions
        // tweens it to.
        CameraZoomOnGameOver.Kill();
        CameraZoomOnGameOver = Camera.main.DOOrthoSize(4, .25f);
        CameraPositionOnGameOver.Kill();
        CameraPositionOnGameOver = Camera.main.gameObject.transform.DOLocalMoveX(0, .25f);
        Camera.main.gameObject.transform.parent.transform.position = new Vector3(0, 0, 0);

        mBGScroller_A.ResetBG();
        mBGScroller_B.ResetBG();

        // A new score object is created so results from the previous attempt do not carry into
        // this one.
        actualSessionScore = new ActualScore();
        actualSessionScore.PlanetName = mPlanetsList.current.GetPlanetNameByID(mAppStatesManager.gamePageState.SelectedGamePlanetIndex);
        actualSessionScore.LevelNumber = CurrentLevelNumber;
        actualSessionScore.levelTime = new TimeSpan();
        actualSessionScore.gemsCollected = 0;
        actualSessionScore.percentComplete = 0;
        actualSessionScore.score = 0;
        actualSessionScore.gameMode = currentGameMode;
        actualSessionScore.DifficultyLevel = AppSettingsGeneralManager.current.DifficultyLevel;
        actualSessionScore.distance = 0;
        starsMultiplier = 1;

        isHighScore = false;
        isLevelCompleted = false;

        // May be null when no record exists; PlaceRecordLineObject and the canvases receive it as
        // it is.
        levelRecord = ArcadeScoreManager.current.GetHighScore(actualSessionScore.PlanetName, actualSessionScore.LevelNumber);

        TransitionCanvasClose();
        // Stops scrolling and pauses music while the level loads. If isRingFrozen is still true,
        // SetLevelSpeed ignores the 0.
        PauseGame();
        GameOverCanvas.GetComponent<Canvas>().enabled =  false;
        MainControlCanvas.SetActive(false);
        NewRecordCanvasManager.current.HideAll();
        mLevelCompletedCanvasManager.HideAll();
        mLevelCompletedCanvasManager.LevelRecord = levelRecord;

        //set camera to default position
        Camera.main.transform.position = MainCameraDefaultPosition.position;

        mLevelTimerManager.ResetTimer();

        mInGameCanvasManager.InitCanvas();
        mInGameCanvasManager.TimerValue = mLevelTimerManager.GetTime();
        mInGameCanvasManager.UpdateTimer();

        // The asset name is built from the level number, so level 3 loads
        // "Level_3_ScriptableObject". It uses gamePageState.ActualLevelNumber, which
        // PlayNextLevelActions keeps equal to CurrentLevelNumber.
        LevelScriptableObject mLevelScriptableObject = mAppStatesManager.levelSelectPageState.PlanetLevelsAssetBundle.LoadAsset<LevelScriptableObject>("Level_" + mAppStatesManager.gamePageState.ActualLevelNumber + "_ScriptableObject");

        // The music clip is named by the level asset and loaded from the same bundle.
        AudioClip mAudioClip = mAppStatesManager.levelSelectPageState.PlanetLevelsAssetBundle.LoadAsset<AudioClip>(mLevelScriptableObject.MusicName);

        MusicTimeSamples = mLevelScriptableObject.MusicStartSample;
        mMusic.clip = mAudioClip;
        MaxGemsInLevel = mLevelScriptableObject.MaxGemsInLevel;

        // The ready-screen loop is loaded by a fixed clip name and plays at half volume.
        AudioClip mReadyAudioClip = mAppStatesManager.levelSelectPageState.PlanetLevelsAssetBundle.LoadAsset<AudioClip>("IntroLoop");
        mReadyMusic.clip = mReadyAudioClip;
        mReadyMusic.volume = .5f;

        // Level indexes are zero-based. With 10 levels on the planet, level 9 gives 10 > 9, so no
        // unlock button is offered for a next level.
        if ((CurrentLevelNumber + 1) > (mPlanetsList.current.GetNumberOfLevelsXPlanetID(mAppStatesManager.gamePageState.SelectedGamePlanetIndex)-1))
        {
            ShowUnlockNextLevelButton = false;
        }
        else
        {
            // The content ID is built from the planet index and the next level index; the button
            // is shown only while that level is still locked.
            int[] IDArray = new int[2];
            IDArray[0] = mAppStatesManager.gamePageState.SelectedGamePlanetIndex;
            IDArray[1] = mAppStatesManager.gamePageState.ActualLevelNumber + 1;
            string ContentID = ArcadeLockedContentsManager.current.BuildContentStringID(IDArray, ContentAvailableType.PlanetLevel);
            ShowUnlockNextLevelButton = !ArcadeLockedContentsManager.current.isUnlocked(ContentID);
        }

        AdvertisingManager.current.requestBanner();

        // Tunnel distance restarts at 0 so distance, checkpoint distance and score all count from
        // the level start.
        mTunnelTile.LevelDistanceDone = 0;
        mTunnelTile.Reset();
        mParallaxGroundManager.Reset();
        mParallaxGroundManager.speedReductionFactor = mLevelScriptableObject.ParallaxSpeedFactor;

        // Once the level is built, OnLevelReady is expected to continue the setup.
        LevelsManager.RequestLevel(CurrentLevelNumber);
    }

    private void SetDifficultyLevel()
    {
        // Difficulty 0 is treated as easy, where gems kill the ring.
        if (AppSettingsGeneralManager.current.DifficultyLevel == 0)//easy
            DoesGemsKillRing = true;
        else//hard
            DoesGemsKillRing = false;
    }

    /// <summary>
    /// Entry point once the requested level exists; the setup runs as a coroutine so it can wait a
    /// frame before revealing the screen.
    /// </summary>
    public void OnLevelReady()
    {
        StartCoroutine(PrepareLevelToStart());
    }

    private IEnumerator PrepareLevelToStart()
    {
        // The checkpoint flag tells the player model whether to prepare the ring for a checkpoint
        // start.
        if(MustStartLevelFromCheckPoint)
        {
            mPlayerModelManager.InitRing(true);
        }
        else
        {
            mPlayerModelManager.InitRing(false);
        }

        mFlappyRingController.InitMe(mPlayerModelManager.mAvatarScriptableObject);
        mGameReadyCanvasManager.recordScore = levelRecord;
        // The ready canvas receives the one-based level number, for example index 0 as level 1.
        mGameReadyCanvasManager.InitGameReadyCanvas(CurrentLevelNumber + 1);

        // When a tip is shown, the ready canvas stays hidden; ManualShowGameReadyCanvas can show
        // it afterwards.
        if (BasicTipsCanvasManager.current.ShouldShowTip(mAppStatesManager.gamePageState.SelectedGamePlanetIndex, CurrentLevelNumber, MustStartLevelFromCheckPoint))
        {
            mGameReadyCanvasManager.HideCanvas();
        }
        else
        {
            mGameReadyCanvasManager.ShowCanvas();
        }

        // Record lines are placed only now because PlaceRecordLineObject parents them under the
        // current level object.
        PlaceRecordLineObject();
        PlaceRecordLineLastPlayed();

        mReadyMusic.Play();

        // Waiting until the end of the frame lets this frame's setup finish under the opaque
        // transition overlay before it fades out.
        yield return new WaitForEndOfFrame();


        TransitionCanvasOpen();

        DynamicQualitySystemManager.current.ResetAverageAndRestart();


        // Moving the level to the checkpoint position happens only on the checkpoint path; a
        // normal start stays at distance 0.
        if (MustStartLevelFromCheckPoint)
        {
            StartLevelFromCheckPoint();
        }
    }

    public void ManualShowGameReadyCanvas()
    {
        mGameReadyCanvasManager.ShowCanvas();
    }

    /// <summary>
    /// Restores the tunnel, ground, timer and gem count from the saved checkpoint values. Ring
    /// speed is not restored here; StartGame does that.
    /// </summary>
    private void StartLevelFromCheckPoint()
    {
        mTunnelTile.GoToDistanceDone(mAppStatesManager.gamePageState.CheckPointLevelDistanceDone);
        mParallaxGroundManager.RestartFromCheckPointInit(mAppStatesManager.gamePageState.CheckPointLevelDistanceDone);
        mLevelTimerManager.SetCheckpointTimeStart(mAppStatesManager.gamePageState.CheckPointTime);
        mInGameCanvasManager.CollectedStars = mAppStatesManager.gamePageState.gemsAtCheckpoint;
        mInGameCanvasManager.RefreshLabels();
        
    }

    /// <summary>
    /// Starts play. The avatar values must be loaded before SetLevelSpeed, so the checkpoint
    /// multiplier applies to the avatar's speed and not to the default.
    /// </summary>
    public void StartGame()
    {
        isGameOver = false;
        // Restores normal time in case slow motion from GameOverActions or warp mode is still
        // active.
        Time.timeScale = 1;
        speedToAdd = 0;

        GameOverCanvas.GetComponent<Canvas>().enabled = false;
        MainControlCanvas.SetActive(true);


        mFlappyRingController.ResetPointer();
        mInGameCanvasManager.ShowCanvas();
        // The level music is stopped and restarted 0.3 scaled seconds later from MusicTimeSamples
        // through PlayLevelMusic.
        mMusic.Stop();
        Invoke("PlayLevelMusic", .3f);

        mPlayerModelManager.StartRing();

        // The avatar asset replaces the default speed, friction, gravity, tap force, vertical
        // limit and impact speeds.
        levelSpeed = mPlayerModelManager.mAvatarScriptableObject.Speed;
        speedFriction = mPlayerModelManager.mAvatarScriptableObject.SpeedFriction;
        levelGravity = new Vector3(0, mPlayerModelManager.mAvatarScriptableObject.Gravity, 0);
        mFlappyRingController.TapForce = new Vector3(0, mPlayerModelManager.mAvatarScriptableObject.TapForce, 0);
        mFlappyRingController.MaxVerticalSpeed = mPlayerModelManager.mAvatarScriptableObject.MaxVerticalSpeed;
        mPlayerModelManager.ImpactRelativeSpeed = mPlayerModelManager.mAvatarScriptableObject.ImpactRelativeSpeed;
        mPlayerModelManager.ImpactRelativeSpeed_warp1 = mPlayerModelManager.mAvatarScriptableObject.ImpactRelativeSpeed_Warp1;
        mPlayerModelManager.ImpactRelativeSpeed_warp2 = mPlayerModelManager.mAvatarScriptableObject.ImpactRelativeSpeed_Warp2;

        // Physics.gravity is global, so every rigidbody in the scene uses the avatar's gravity.
        Physics.gravity = levelGravity;

        isRingInJelly = false;
        isRingInSpaceLift = false;

        
        mInGameCanvasManager.RingDefaultSpeed = mPlayerModelManager.mAvatarScriptableObject.Speed;
        mInGameCanvasManager.RingMaxSpeed = mPlayerModelManager.mAvatarScriptableObject.MaxSpeed;
        mInGameCanvasManager.Warp1_Speed = mPlayerModelManager.mAvatarScriptableObject.Warp1Speed;
        mInGameCanvasManager.Warp2_Speed = mPlayerModelManager.mAvatarScriptableObject.Warp2Speed;
        mInGameCanvasManager.InitSpeedSlider();



        // A checkpoint start uses either the avatar speed times the saved multiplier (3 × 1.5 =
        // 4.5) or the exact speed saved at the checkpoint. levelSpeed itself is unchanged, so the
        // stabilizer then eases the speed back toward it.
        if (MustStartLevelFromCheckPoint)
        {
            if (mAppStatesManager.gamePageState.useCheckPointLevelSpeedMultiplier)
                SetLevelSpeed(levelSpeed * mAppStatesManager.gamePageState.CheckPointLevelSpeedMultiplier);
            else
                SetLevelSpeed(mAppStatesManager.gamePageState.CheckPointRingSpeed);
        }
        else
        {
            SetLevelSpeed(levelSpeed);
        }


        mReadyMusic.Stop();
        mGameStartSound.Play();
        // The timer starts last, after speed, physics and sounds are set.
        mLevelTimerManager.StartTimer();
    }

    /// <summary>
    /// Invoked from StartGame; seeks to the level's start sample before playing.
    /// </summary>
    private void PlayLevelMusic()
    {
        mMusic.timeSamples = MusicTimeSamples;
        mMusic.Play();
    }

    //function to change the other objs speed (IN/OUT Rate)
    public void SetLevelSpeed(float newSpeed)
    {
        // Background layers scroll at a third of the speed: a speed of 3 gives 1. While the ring
        // is frozen, calls are ignored entirely, including calls that set the speed to 0.
        if (!isRingFrozen)
        {
            currentSpeed = newSpeed;
            mTunnelTile.speed = currentSpeed;
            mParallaxGroundManager.speed = currentSpeed;
            mBGScroller_A.scrollSpeed = currentSpeed / 3;
            mBGScroller_B.scrollSpeed = currentSpeed / 3;
        }
    }


    /// <summary>
    /// The score is built first, while the ring is still where it failed, because the percentage is
    /// read from its position.
    /// </summary>
    public void GameOver()
    {
        MustStartLevelFromCheckPoint = false;
        SetSessionScore();
        if (isRingInWarpMode)
            ExitWarpMode();

        // Only the percentage of the failed attempt is kept in lastPlayedScore.
        lastPlayedScore.percentComplete = actualSessionScore.percentComplete;

        

        // isHighScore stays true until the next InitLevel and is passed to the game over canvas.
        if(ArcadeScoreManager.current.IsHighScore(actualSessionScore))
        {
            isHighScore = true;
            NewRecordCanvasManager.current.ShowNewRecordAnimations();
        }
        

        // At 100 percent no line is placed; below 100 with a new record, a record line is placed
        // at the new percentage; otherwise PlaceRecordLineLastPlayed is called without resetting
        // the percentage.
        if (actualSessionScore.percentComplete >= 100)
        {
        }
        else if (actualSessionScore.percentComplete < 100 && isHighScore)
        {
            PlaceRecordLineObject(actualSessionScore);
        }
        else
        {
            PlaceRecordLineLastPlayed(false);
        }



        // isGameOver is set before PauseGame so the next Update does not stabilize the speed back
        // up from 0.
        isGameOver = true;
        PauseGame();
        RingWarpSystemManager.current.DeactivateRingWarp();
        MainControlCanvas.SetActive(false);
        StartCoroutine(GameOverActions());
        mLevelTimerManager.StopTimer();
    }

    /// <summary>
    /// Moves the camera parent to x -1 and zooms to size 3, then slows time. It may show the
    /// checkpoint canvas before showing the game over canvas and returning the camera.
    /// </summary>
    IEnumerator GameOverActions()
    {
        CameraPositionOnGameOver.Kill();
        CameraPositionOnGameOver = Camera.main.gameObject.transform.parent.transform.DOLocalMoveX(-1, .25f);
        CameraZoomOnGameOver.Kill();
        CameraZoomOnGameOver = Camera.main.DOOrthoSize(3, .5f);
        AchievementsManager.current.UpdateParam(AchievementsParams.Achievement_TotalDeaths, 1);

        if(AppSettingsGeneralManager.current.HapticFeedback)
        {
            Handheld.Vibrate();
        }

        // WaitForSeconds uses scaled time: after the scale drops to 0.25, the next 0.21 s wait
        // lasts about 0.84 real seconds.
        yield return new WaitForSeconds(.3f);
        Time.timeScale = .25f;


        yield return new WaitForSeconds(.21f);

        if (mAppStatesManager.gamePageState.CanStartFromCheckpoint && m_AppController.current.ShowCheckPointCanvas)
        {
            //restart from checkpoint
            WaitForCheckPointCanvas = true;
            
            mRestartFromCheckpointCanvasManager.ShowMe();

            // Time is nearly frozen while the checkpoint canvas is shown. Each 0.05 s poll then
            // takes about 1.5 real seconds, since 0.05 / 0.033 ≈ 1.5.
            Time.timeScale = .033f;

            while (WaitForCheckPointCanvas)
            {
                yield return new WaitForSeconds(.05f);
            }
            // When ContinueToGameOver is false, normal time is restored and the coroutine ends
            // without showing the game over canvas.
            if(!ContinueToGameOver)
            {
                Time.timeScale = 1f;

                yield break;
            }


            
            Time.timeScale = .25f;
        }

        // The game over canvas receives the completion percentage, the record flag and which
        // buttons to offer.
        mInGameCanvasManager.RemoveAllCollectedGems();

        mGameOverCanvasManager.CompletedValue = LevelPercentCompleted();
        mGameOverCanvasManager.isHighScore = isHighScore;
        mGameOverCanvasManager.showUnlockNextLevelButton = ShowUnlockNextLevelButton;
        mGameOverCanvasManager.ShowNoADSBTN = ShowNoADSBTN;

        if (!delayedGameOverCanvas)
        {
            mGameOverCanvasManager.InitCanvas();
            GameOverCanvas.GetComponent<Canvas>().enabled=true;           
        }
        
        // Time returns to normal, and the camera moves back to x 0 and size 4 over 1.5 s.
        Time.timeScale = 1f;
        CameraPositionOnGameOver = Camera.main.gameObject.transform.parent.transform.DOLocalMoveX(0, 1.5f);
        CameraZoomOnGameOver = Camera.main.DOOrthoSize(4, 1.5f);

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Failure);
        

        // The delay uses scaled time, which is 1 by this point, so the default is 3 real seconds.
        if (delayedGameOverCanvas)
        {
            yield return new WaitForSeconds(GameOverCanvasShowDelay);
            mGameOverCanvasManager.InitCanvas();
            GameOverCanvas.GetComponent<Canvas>().enabled=true;
        }

        yield return null;
    }

    /// <summary>
    /// Leaves time scale and isGameOver unchanged; callers set isGameOver so the stabilizer does
    /// not undo the 0 speed.
    /// </summary>
    private void PauseGame()
    {
        SetLevelSpeed(0);
        mMusic.Pause();
    }

    //*************************************************

    // Action called when the ring is completed the level
    public void LevelCompleted(Transform AvatarTarget)
    {
        // Refuses completion once the ring is being killed, so the game over and completed flows
        // do not both run.
        if (StartedKillingRing)
        {
            Debug.LogError("CONFLICT WITH GAMEOVER CANVAS INTERCEPTED AND SOLVED!!!...RETURNING GameController");
            return;
        }

        MustStartLevelFromCheckPoint = false;
        mLevelTimerManager.StopTimer();
        // Passing true forces 100 percent and a star rating instead of reading the ring position.
        SetSessionScore(true);

        // Refreshes the label with the final stopped time at once, instead of waiting for the next
        // UpdateTimer tick.
        mInGameCanvasManager.TimerValue = mLevelTimerManager.GetTime();
        mInGameCanvasManager.UpdateTimer();

        if (isRingInWarpMode)
            ExitWarpMode();

        if (ArcadeScoreManager.current.IsHighScore(actualSessionScore))
        {
            isHighScore = true;
            NewRecordCanvasManager.current.ShowNewRecordAnimations();
        }

        // Completing the planet's last level checks the achievement named after the planet.
        if ((CurrentLevelNumber + 1) > (mPlanetsList.current.GetNumberOfLevelsXPlanetID(mAppStatesManager.gamePageState.SelectedGamePlanetIndex) - 1))
        {
            string PlanetStringName = mPlanetsList.current.GetPlanetStringNameFromStringID(mPlanetsList.current.GetPlanetStringCodeByID(mAppStatesManager.gamePageState.SelectedGamePlanetIndex));
            AchievementsManager.current.CheckAndGainStaticAchievement(PlanetStringName);
        }
        
        MainControlCanvas.SetActive(false);
        // Hands the ring to the player model, which moves it into the completed area toward
        // AvatarTarget.
        mPlayerModelManager.EnterLevelCompletedArea(AvatarTarget);

        // Analytics receive the one-based level number.
        InternalAnalyticsManager.current.LevelCompletedEvent(mAppStatesManager.gamePageState.SelectedGamePlanetIndex, CurrentLevelNumber + 1);

        StartCoroutine(LevelCompletedActions());
    }


    /// <summary>
    /// Unlocks the next level, stops play and shows the completed canvas after 0.5 s. It then adds
    /// the collected gems to the saved player resources.
    /// </summary>
    IEnumerator LevelCompletedActions()
    {
        mLevelCompletedSound.Play();


        // The content to unlock is identified by planet index and next level index, the same pair
        // InitLevel checks for the unlock button.
        int[] IDArrayToUnlock = new int[2];
        IDArrayToUnlock[0] = mAppStatesManager.gamePageState.SelectedGamePlanetIndex;
        IDArrayToUnlock[1] = CurrentLevelNumber + 1;
        ArcadeLockedContentsManager.current.UnlockContent(IDArrayToUnlock, ContentAvailableType.PlanetLevel);


        // These flags are set here rather than in LevelCompleted, so Update keeps running until
        // this coroutine starts.
        isLevelCompleted = true;
        isGameOver = true;
        PauseGame();
        RingWarpSystemManager.current.DeactivateRingWarp();

        yield return new WaitForSeconds(.5f);

        mLevelCompletedCanvasManager.CurrentScore = actualSessionScore;
        mLevelCompletedCanvasManager.ShowMe();


        // Gems are added to the persistent total and saved right away, then counted toward the
        // gems achievement.
        MyDataManager.playerResources.gems += actualSessionScore.gemsCollected;
        MyDataManager.current.SavePlayerResources();

        AchievementsManager.current.UpdateParam(AchievementsParams.Achievement_TotalGems, actualSessionScore.gemsCollected);

        yield return null;
    }

    /// <summary>
    /// The parameter shadows the isLevelCompleted field. Stars depend on gems collected against
    /// MaxGemsInLevel; with 25 gems in the level: 25 or more gives 3, fewer than 8 (25 × 0.32)
    /// gives 1, and 8 to 24 gives 2. If MaxGemsInLevel is 0, any count gives 3 stars.
    /// </summary>
    void SetSessionScore(bool isLevelCompleted = false)
    {
        actualSessionScore.levelTime = mLevelTimerManager.GetTime();
        actualSessionScore.distance = mTunnelTile.GetLevelDistanceDone();

        if (isLevelCompleted)
            actualSessionScore.percentComplete = 100;
        else
            actualSessionScore.percentComplete = LevelPercentCompleted();

        actualSessionScore.gemsCollected = mInGameCanvasManager.GetCollectedStars();
        int gemsCollected = actualSessionScore.gemsCollected;

        if (actualSessionScore.gemsCollected >= MaxGemsInLevel)
        {
            actualSessionScore.levelStars = 3;
        }
        else if (actualSessionScore.gemsCollected < MaxGemsInLevel * .32)
        {
            actualSessionScore.levelStars = 1;
        }
        else
        {
            actualSessionScore.levelStars = 2;
        }


        // A failed attempt always ends with 0 stars and a multiplier of 1, whatever gems and
        // multipliers were collected.
        if (!isLevelCompleted)
        {
            actualSessionScore.levelStars = 0;
            starsMultiplier = 1;
        }
        else
        {
            starsMultiplier = actualSessionScore.levelStars;
        }

        actualSessionScore.score = AsteringsScoreManagerInterface.current.GetScore(actualSessionScore.levelTime, gemsCollected, starsMultiplier, actualSessionScore.percentComplete, actualSessionScore.distance, MaxGemsInLevel);

        // On difficulty 0 the score gains 20 percent, truncated to an int: 1234 becomes 1234 + 246
        // = 1480.
        if (actualSessionScore.DifficultyLevel == 0)
        {
            actualSessionScore.score += (int)(actualSessionScore.score * .2);
        }
    }

    /// <summary>
    /// The haptic feedback plays at once; the restart runs as a coroutine so it can wait for ads.
    /// </summary>
    public void RestartLevel_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        StartCoroutine(RestartLevelActions());
    }

    IEnumerator RestartLevelActions()
    {
        // This wait uses scaled time and lasts 0.15 s only when the time scale is 1.
        yield return new WaitForSeconds(.15f);
        GameOverCanvas.GetComponent<Canvas>().enabled=false;
        MainControlCanvas.SetActive(false);

        NewRecordCanvasManager.current.HideAll();
        mLevelCompletedCanvasManager.HideAll();

        // A full restart clears checkpoint data, may show an ad and may leave for the new-contents
        // page. A checkpoint restart skips all of this and goes straight to InitLevel with
        // MustStartLevelFromCheckPoint still set.
        if (!MustStartLevelFromCheckPoint)
        {
            ResetCheckPointData();

            // A video ad is tried first; an interstitial is tried only if no video was requested.
            // Each adds a short wait.
            if (AdvertisingManager.current.requestInGameVideoADS())
            {
                yield return new WaitForSeconds(.3f);
            }
            else
            {
                if (AdvertisingManager.current.ShowInterstitialADS())
                {
                    yield return new WaitForSeconds(1);
                }
            }

            // When new contents exist, the app goes to that page with the game page as the state
            // to return to, and InitLevel is skipped.
            if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
            {
                NewContentsAvailableGeneralManager.current.StateToGo = mAppStatesManager.gamePageState;
                mAppStatesManager.currentState.ToNewContentAvailableState();
                yield break;
            }
        }

        InitLevel();

        yield return null;
    }

    public void GoHome_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        mAppStatesManager.currentState.ToMainPage();
    }

    public void GoBack_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        mAppStatesManager.GoToBackState();
    }

    public void UnlockLevel_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        // Opens the gem unlock window for the level after the current one.
        UnlockWithGemsManager.current.OpenUnlockWindow(mAppStatesManager.levelSelectPageState.planetIndex, CurrentLevelNumber + 1, UnlockWithGemsContext.InGamePage);
    }

    public void NoADS_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        mAppStatesManager.currentState.ToShopPage();
    }

    /// <summary>
    /// Checkpoint data is cleared before the next level, so a checkpoint from this level cannot be
    /// used there.
    /// </summary>
    public void PlayNextLevel_BTN()
    {
        ResetCheckPointData();
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        StartCoroutine(PlayNextLevelActions());
    }

    IEnumerator PlayNextLevelActions()
    {
        if (AdvertisingManager.current.requestInGameVideoADS())
        {
            yield return new WaitForSeconds(.3f);
        }
        else
        {
            if (AdvertisingManager.current.ShowInterstitialADS())
            {
                yield return new WaitForSeconds(1);
            }
        }

        // With 10 levels, advancing from index 9 gives 10 > 9, so the app returns to the main page
        // instead of loading a level.
        CurrentLevelNumber++;

        if (CurrentLevelNumber > (mPlanetsList.current.GetNumberOfLevelsXPlanetID(mAppStatesManager.gamePageState.SelectedGamePlanetIndex) - 1))
        {
            mAppStatesManager.currentState.ToMainPage();
            yield break;
        }

        // Written back so InitLevel builds the asset name for the new level.
        mAppStatesManager.gamePageState.ActualLevelNumber = CurrentLevelNumber;
        Debug.Log("PlayNextLevel_BTN - CurrentLevel: " + CurrentLevelNumber);

        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = mAppStatesManager.gamePageState;
            mAppStatesManager.currentState.ToNewContentAvailableState();
            yield break;
        }

        InitLevel();

        yield return null;
    }

    //*************************************************

    private void TransitionCanvasOpen()
    {
        // Fades the overlay out over 0.17 s and deactivates it when the fade completes.
        TransitionCanvasObject.GetComponent<CanvasGroup>().DOFade(.0f, 0.17f).OnComplete(() => TransitionCanvasObject.SetActive(false));
    }

    private void TransitionCanvasClose()
    {
        // Shows the overlay fully opaque at once, covering the reset that InitLevel does next.
        TransitionCanvasObject.GetComponent<CanvasGroup>().alpha = 1;
        TransitionCanvasObject.SetActive(true);
    }

    /// <summary>
    /// Negative values slow the ring down. The total is applied on the next Update, and only during
    /// play.
    /// </summary>
    public void AddSpeed(float mSpeedToAdd)
    {
        speedToAdd += mSpeedToAdd;
    }

    /// <summary>
    /// Example with levelSpeed 2.5, friction 0.3 and a boost to 3.0: at 60 fps each frame removes
    /// about 0.005, so reaching 2.51 takes about 1.6 s. Inside the dead band the value snaps to
    /// levelSpeed.
    /// </summary>
    private void LevelSpeedStabilizer()
    {
        if (!isGameOver)
        {
            currentSpeed += speedToAdd;

            speedToAdd = 0;

            // The clamp is applied before friction, so any boost is capped at the avatar's
            // MaxSpeed.
            if (currentSpeed > mPlayerModelManager.mAvatarScriptableObject.MaxSpeed)
                currentSpeed = mPlayerModelManager.mAvatarScriptableObject.MaxSpeed;

            if (currentSpeed > levelSpeed + speedApproximationOffset)
            {
                currentSpeed -= speedFriction * Time.deltaTime;
                SetLevelSpeed(currentSpeed);
            }
            else if (currentSpeed < levelSpeed - speedApproximationOffset)
            {
                currentSpeed += speedFriction * Time.deltaTime;
                SetLevelSpeed(currentSpeed);
            }
            else if (currentSpeed != levelSpeed)
            {
                // The snap changes only currentSpeed; the scrollers keep the last value sent to
                // them, which is within 0.01.
                currentSpeed = levelSpeed;
            }
        }
    }

    /// <summary>
    /// World x distance from the avatar start marker to the completion trigger.
    /// </summary>
    private float LevelLenght()
    {
        return LevelCompletedTriggerObject.transform.position.x - AvatarStartObject.transform.position.x;
    }
    /// <summary>
    /// Defaults to the stored record. With a start x of 0, a level length of 200 and a record of 40
    /// percent, the line is placed at x 80.
    /// </summary>
    private void PlaceRecordLineObject(ActualScore TempRecord = null)
    {
        if(! showRecordLines)
        {
            return;
        }

        if (TempRecord == null)
            TempRecord = levelRecord;


        // No line is placed without a record or when the record is a completed level at 100
        // percent.
        if (TempRecord != null && TempRecord.percentComplete < 100)
        {
            float RecordX = AvatarStartObject.transform.localPosition.x + LevelLenght() * TempRecord.percentComplete / 100;
            Vector3 newPos = new Vector3(RecordX, RecordLineObjectContainer.transform.localPosition.y, RecordLineObjectContainer.transform.localPosition.z);

            // A copy of the container is made under the current level object, so the line scrolls
            // with the level.
            GameObject GO = Instantiate(RecordLineObjectContainer, LevelsManager.GetLevelActualObjectTransform());
            GO.transform.localPosition = newPos;

            // The line starts flat and grows to Y scale 8 over 0.7 s with a bounce ease.
            GO.transform.localScale = new Vector3(.12f, 0, 1);
            GO.transform.DOScaleY(8, .7f).SetEase(Ease.InOutBounce);
        }
    }

    private void PlaceRecordLineLastPlayed(bool resetPercent = true)
    {
    }

    /// <summary>
    /// Measured from the ring container's world x, so the value shrinks as the ring moves toward
    /// the trigger.
    /// </summary>
    private float LevelDistanceRemaining()
    {
        return LevelCompletedTriggerObject.transform.position.x - RingContainer.transform.position.x;
    }

    /// <summary>
    /// With a length of 200 and 50 remaining, the result is 100 - 25 = 75. It goes above 100 past
    /// the trigger and below 0 behind the start.
    /// </summary>
    public float LevelPercentCompleted()
    {
        return (100 - ((LevelDistanceRemaining() / LevelLenght()) * 100));
    }

    /// <summary>
    /// Collected gems are queued in StarsToAdd for the canvas to count up.
    /// </summary>
    public void CollectStars(int StarsToCollect)
    {
        mInGameCanvasManager.StarsToAdd += StarsToCollect;
        PlayStarCollectParticle();
    }

    public void PlaySpeedSound_Debug()
    {
        mSpeedTriggerSound.Play();
    }

    /// <summary>
    /// Multiplies both queued and collected gems: with 10 collected, 2 queued and a factor of 2,
    /// StarsToAdd becomes 24 - 10 = 14, so the total reaches 24.
    /// </summary>
    public void CollectStarsMultiplier(int mFactor)
    {
        starsMultiplier *= mFactor;
        mInGameCanvasManager.StarsToAdd = ((mInGameCanvasManager.StarsToAdd + mInGameCanvasManager.CollectedStars) * mFactor) - mInGameCanvasManager.CollectedStars;
    }

    public void AddForceToRing(Vector3 ForceVector, ForceMode mForceMode)
    {
        mFlappyRingController.AddForce(ForceVector, mForceMode);
    }

    /// <summary>
    /// Stopping first lets the particle restart even while it is still playing.
    /// </summary>
    public void PlayStarCollectParticle()
    {
        StarsCollectParticle.Stop();
        StarsCollectParticle.Play();
    }

    private void StopStarsCollectParticle()
    {
        StarsCollectParticle.Stop();
    }

    /// <summary>
    /// By default, slows the ring by 0.15; ignored after game over.
    /// </summary>
    public void ExecIceSnowParticleCollisionAction(float speedToAdd = -.15f)
    {
        if (!isGameOver)
        {
            mSoundsManager.current.PlayAppSound("IceClick");
            AddSpeed(speedToAdd);
        }
    }

    public void FreezeRing(float timeToFreeze = 1)
    {
        Camera.main.gameObject.transform.DOShakePosition(.4f,.35f,10,90);
        // The speed must be set to 0 before the flag is raised, because SetLevelSpeed ignores
        // calls while the ring is frozen.
        SetLevelSpeed(0);
        isRingFrozen = true;
        mPlayerModelManager.FreezeRing();
        // The unfreeze is scheduled in scaled seconds. While frozen, the stabilizer keeps raising
        // currentSpeed but cannot apply it, so the scrollers take the raised value on the first
        // call after UnFreezeRing.
        Invoke("UnFreezeRing", timeToFreeze);
    }

    /// <summary>
    /// Clears the flag only; the stabilizer applies the speed again on the next frame.
    /// </summary>
    private void UnFreezeRing()
    {
        isRingFrozen = false;
        mPlayerModelManager.UnFreezeRing();
    }

    /// <summary>
    /// The player model moves the ring between the two points at the given speed; isRingInSpaceLift
    /// marks the lift as active.
    /// </summary>
    public void StartSpaceLift(GameObject StartPoint, GameObject endPoint, float speed, float endSpeed)
    {
        mPlayerModelManager.StartSpaceLift(StartPoint, endPoint, speed);
        isRingInSpaceLift = true;
    }

    /// <summary>
    /// Restores scrolling at the given end speed; this is ignored if the ring is frozen.
    /// </summary>
    public void EndSpaceLift(float endSpeed)
    {
        mPlayerModelManager.EndSpaceLift();
        SetLevelSpeed(endSpeed);

        isRingInSpaceLift = false;
    }

    public void JumpingJellyContact(float strenght = .1f)
    {
    }

    /// <summary>
    /// Guarded so repeated entry does not halve the values again. With gravity -3.81, jelly gives
    /// -1.905, and tap force and vertical limit are halved too.
    /// </summary>
    public void RingInJelly()
    {
        if (!isRingInJelly)
        {
            // Leaving warp first restores the normal values before they are saved, so RingOutJelly
            // does not bring the warp values back.
            if (isRingInWarpMode)
            {
                ExitWarpMode();
            }

            prev_levelGravity = levelGravity;
            prev_TapForce = mFlappyRingController.TapForce;
            prev_MaxVerticalSpeed = mFlappyRingController.MaxVerticalSpeed;

            levelGravity = levelGravity / 2f;
            mFlappyRingController.TapForce = mFlappyRingController.TapForce / 2f;
            mFlappyRingController.MaxVerticalSpeed = mFlappyRingController.MaxVerticalSpeed / 2f;
            Physics.gravity = levelGravity;

            isRingInJelly = true;

            mPlayerModelManager.StopRigidBodyVelocity();
        }
    }

    /// <summary>
    /// Expects a prior RingInJelly, since only that method sets the values restored here.
    /// </summary>
    public void RingOutJelly()
    {
        levelGravity = prev_levelGravity;
        mFlappyRingController.TapForce = prev_TapForce;
        mFlappyRingController.MaxVerticalSpeed = prev_MaxVerticalSpeed;
        Physics.gravity = levelGravity;

        isRingInJelly = false;
    }

    /// <summary>
    /// Saves the normal values, then scales gravity, tap force and vertical limit by 1.2 (-3.81
    /// becomes -4.572) and raises ring rotation from 100 to 130.
    /// </summary>
    private void EnterWarpMode()
    {
        org_levelGravity = levelGravity;
        org_TapForce = mFlappyRingController.TapForce;
        org_MaxVerticalSpeed = mFlappyRingController.MaxVerticalSpeed;
        org_levelSpeed = levelSpeed;

        levelGravity = levelGravity * 1.2f;
        mFlappyRingController.TapForce = mFlappyRingController.TapForce * 1.2f;
        mFlappyRingController.MaxVerticalSpeed = mFlappyRingController.MaxVerticalSpeed * 1.2f;
        Physics.gravity = levelGravity;

        mFlappyRingController.RingRotationMultiplier = 130f;


        // Warp also slows the whole game to 0.85 time scale; ExitWarpMode restores 1.
        Time.timeScale = .85f;

        isRingInWarpMode = true;
    }

    /// <summary>
    /// Restores levelSpeed too, so any change made during warp is discarded.
    /// </summary>
    private void ExitWarpMode()
    {
        levelSpeed = org_levelSpeed;

        levelGravity = org_levelGravity;
        mFlappyRingController.TapForce = org_TapForce;
        mFlappyRingController.MaxVerticalSpeed = org_MaxVerticalSpeed;
        Physics.gravity = levelGravity;

        mFlappyRingController.RingRotationMultiplier = 100f;

        Time.timeScale = 1f;

        isRingInWarpMode = false;
    }

    /// <summary>
    /// A brief zoom to size 4.15 and back, reusing the same tween slot as the game over zoom so
    /// they cannot run at once.
    /// </summary>
    public void SmallCameraZoom()
    {
        StartCoroutine(SmallCameraZoomActions(.2f));
    }

    /// <summary>
    /// Zooms back to 4 only if play is still running, so it does not override the game over zoom.
    /// </summary>
    IEnumerator SmallCameraZoomActions(float duration)
    {
        CameraZoomOnGameOver.Kill();
        CameraZoomOnGameOver = Camera.main.DOOrthoSize(4.15f, duration).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(duration);
        if (!isGameOver)
            CameraZoomOnGameOver = Camera.main.DOOrthoSize(4, duration);
        yield return null;
    }


    // ********** CHECK POINT METHODS - BEGIN **********

    public void SetCheckPoint(int checkPointIndex, bool useCheckPointLevelSpeedMultiplier, float CheckPointLevelSpeedMultiplier, Transform CheckpointRespawnTransform)
    {
        // Stored in the shared game page state, so the values survive InitLevel and feed
        // StartLevelFromCheckPoint and StartGame on a checkpoint restart.
        mAppStatesManager.gamePageState.CanStartFromCheckpoint = true;
        mAppStatesManager.gamePageState.LastCheckPointIndex = checkPointIndex;
        mAppStatesManager.gamePageState.CheckPointRespawnY = CheckpointRespawnTransform.position.y;
        mAppStatesManager.gamePageState.CheckPointTime = mLevelTimerManager.GetTime();
        mAppStatesManager.gamePageState.gemsAtCheckpoint = mInGameCanvasManager.GetCollectedStars();
        mAppStatesManager.gamePageState.useCheckPointLevelSpeedMultiplier = useCheckPointLevelSpeedMultiplier;
        mAppStatesManager.gamePageState.CheckPointLevelSpeedMultiplier = CheckPointLevelSpeedMultiplier;
        mAppStatesManager.gamePageState.CheckPointRingSpeed = currentSpeed;
        mAppStatesManager.gamePageState.CheckPointLevelDistanceDone = mTunnelTile.GetLevelDistanceDone();

    }

    /// <summary>
    /// Distance and time are left as they are; CanStartFromCheckpoint being false is what blocks
    /// their use.
    /// </summary>
    public void ResetCheckPointData()
    {
        MustStartLevelFromCheckPoint = false;

        mAppStatesManager.gamePageState.CanStartFromCheckpoint = false;
        mAppStatesManager.gamePageState.gemsAtCheckpoint = 0;
        mAppStatesManager.gamePageState.CheckPointRingSpeed = 0;
        mAppStatesManager.gamePageState.LastCheckPointIndex = -1;
    }

    public void RestartFromLastCheckPoint_BTN()
    {
        // The flag must be set before RestartLevel_BTN so RestartLevelActions skips the ads and
        // the checkpoint reset.
        MustStartLevelFromCheckPoint = true;

        RestartLevel_BTN();
    }

    // ********** CHECK POINT METHODS - END **********


    public void HitPauseTest()
    {
        // Only the first call of an overlapping series saves the time scale, so a nested call does
        // not save 0.1 as the value to restore. Each call still starts its own cycle.
        if (!IsINHitPause)
        {
            IsINHitPause = true;
            ORG_TIMESCALEBeforeHit = Time.timeScale;
        }
        StartCoroutine(HitPauseTestCycle());
    }

    /// <summary>
    /// A realtime wait is needed because a scaled wait at 0.1 would last ten times longer.
    /// </summary>
    IEnumerator HitPauseTestCycle()
    {
        Time.timeScale = .1f;
        yield return new WaitForSecondsRealtime(1.05f);
        Time.timeScale = ORG_TIMESCALEBeforeHit;
        IsINHitPause = false;
    }
    /// <summary>
    /// Clears checkpoint data, stops all coroutines and pending invokes, and restores normal time
    /// so slow motion does not carry over after the controller is disabled.
    /// </summary>
    private void OnDisable()
    {
        ResetCheckPointData();
        StopAllCoroutines();
        CancelInvoke();
        Time.timeScale = 1f;
    }
}
