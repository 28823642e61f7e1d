/*
 * Scales the main camera's render resolution at runtime to match measured frame times. Three
 * render textures, sized as fractions of the screen, are built up front. A coroutine checks the
 * running average frame time against the target at intervals and steps the quality level down or
 * up. LateUpdate feeds that average. Each level change swaps the camera and RawImage onto that
 * level's texture, then restarts the averaging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DynamicQualitySystemManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the last instance that ran Awake.
    /// </summary>
    public static DynamicQualitySystemManager current;
    [SerializeField] private RenderTexture GameTexture;
    private RenderTexture GameTextureHigh, GameTextureStandard, GameTextureLow;
    [SerializeField] private Camera MainGameCamera;
    [SerializeField] private RawImage ImageToShowTexture;
    private int TextureWidth, TextureHeight;
    /// <summary>
    /// App quality setup captured at Awake, so it can be restored when quality rises again at High
    /// or when this component is disabled.
    /// </summary>
    private QualitySetUp appQualitySetUp;
    [SerializeField] private Text averageFPS;

    private float AverageExpectedFrameTime;
    private float actualFrameTime;
    private float averageFrameTime;
    private int totalFrames;
    private float worstFrameTimeInInterval;

    private float
        msToleranceBeforeLowerQuality = 5f,
        msToleranceBeforeHigherQuality = 5f,
        percentToleranceBeforeLowerQuality = 0.15f,
        percentToleranceBeforeHigherQuality = 0.05f;


    private int ExpectedReferenceFPS;

    private bool calculateAverage;
    /// <summary>
    /// Hysteresis counter for raising quality. A drop subtracts 3 and each fast check adds 1. From
    /// 0, a drop leaves it at -3, so three fast checks bring it back to 0 and the fourth fast check
    /// raises quality.
    /// </summary>
    private int CanGoUpIndex;

    private float
        ResizeResolutionLow = 0.4f,
        ResizeResolutionStandard = 0.55f,
        ResizeResolutionHigh = 0.8f,
        ResizeResolutionUltra = 1;

    private float ActualResolutionMultiplier;

    private float DynamicCheckInterval = 1;

    private DynamicQualityLevel RequestedQualityLevel, ActualQualityLevel;

    private ScreenOrientation currentScreenOrientation;

    /// <summary>
    /// AppSettingsGeneralManager.current must already be set when this Awake runs.
    /// </summary>
    private void Awake()
    {
        current = this;
        appQualitySetUp = AppSettingsGeneralManager.current.currentQualitySetup;
        InitMe();
    }

    private void Start()
    {
    }

    private void InitMe()
    {
        currentScreenOrientation = Screen.orientation;
        // Only a starting value; SetQualityLevel overwrites it with a per-level target.
        ExpectedReferenceFPS = Application.targetFrameRate;
        CanGoUpIndex = 0;
        switch (AppSettingsGeneralManager.current.currentQualitySetup)
        {
            case QualitySetUp.HighQuality:
                ActualResolutionMultiplier = ResizeResolutionUltra;
                RequestedQualityLevel = DynamicQualityLevel.High;
                ActualQualityLevel = RequestedQualityLevel;
                break;
            case QualitySetUp.BatterySaveQuality:
                ActualResolutionMultiplier = ResizeResolutionStandard;
                RequestedQualityLevel = DynamicQualityLevel.Normal;
                ActualQualityLevel = RequestedQualityLevel;
                break;
            case QualitySetUp.LowestQuality:
                ActualResolutionMultiplier = ResizeResolutionLow;
                RequestedQualityLevel = DynamicQualityLevel.Low;
                ActualQualityLevel = RequestedQualityLevel;
                break;
            default:
                // Fallback for setups not listed above.
                ActualResolutionMultiplier = .5f;
                RequestedQualityLevel = DynamicQualityLevel.Normal;
                ActualQualityLevel = RequestedQualityLevel;
                break;
        }
        // Textures are built before SetTexture assigns them, and the check coroutine starts last,
        // so its first check already has a texture in place.
        GenerateGameTextures();
        SetTexture();
        StartCoroutine(DecideAndSetResolutionCycle());
    }

    void GenerateGameTextures()
    {
        // All three textures are created together, so checking the high one stands for all of
        // them. Destroying them first frees the old GPU textures when this runs again after a
        // rotation.
        if (GameTextureHigh != null)
        {
            Destroy(GameTextureHigh);
            Destroy(GameTextureStandard);
            Destroy(GameTextureLow);
        }
        // For example, a 1920x1080 screen gives 1536x864 here, 1056x594 at the standard factor and
        // 768x432 at the low factor.
        var width = (int)(Screen.width * ResizeResolutionHigh);
        var height = (int)(Screen.height * ResizeResolutionHigh);
        GameTextureHigh = new RenderTexture(width, height, 16);
        GameTextureHigh.Create();

        width = (int)(Screen.width * ResizeResolutionStandard);
        height = (int)(Screen.height * ResizeResolutionStandard);
        GameTextureStandard = new RenderTexture(width, height, 16);
        GameTextureStandard.Create();

        width = (int)(Screen.width * ResizeResolutionLow);
        height = (int)(Screen.height * ResizeResolutionLow);
        GameTextureLow = new RenderTexture(width, height, 16);
        GameTextureLow.Create();
    }

    /// <summary>
    /// Points the camera and the on-screen RawImage at the texture for ActualQualityLevel and sets
    /// the multiplier to that level's factor, replacing the value chosen in InitMe.
    /// </summary>
    void SetTexture()
    {
        // The camera must already have a target texture the first time this runs.
        MainGameCamera.targetTexture.Release();
        switch (ActualQualityLevel)
        {
            case DynamicQualityLevel.High:
                ActualResolutionMultiplier = ResizeResolutionHigh;
                MainGameCamera.targetTexture = GameTextureHigh;
                ImageToShowTexture.texture = GameTextureHigh;
                break;
            case DynamicQualityLevel.Normal:
                ActualResolutionMultiplier = ResizeResolutionStandard;
                MainGameCamera.targetTexture = GameTextureStandard;
                ImageToShowTexture.texture = GameTextureStandard;
                break;
            case DynamicQualityLevel.Low:
                ActualResolutionMultiplier = ResizeResolutionLow;
                MainGameCamera.targetTexture = GameTextureLow;
                ImageToShowTexture.texture = GameTextureLow;
                break;
            default:
                break;
        }
    }

    public void ButtoLowRes()
    {
        TextureWidth = Screen.width / 4;
        TextureHeight = Screen.height / 4;
        SetTexture();
    }

    public void ButtonHighRes()
    {
        TextureWidth = Screen.width / 2;
        TextureHeight = Screen.height / 2;
        SetTexture();
    }

    public void ButtonCheckResolution()
    {
        DecideAndSetResolution();
    }

    /// <summary>
    /// Runs for the component's lifetime. The wait reads DynamicCheckInterval on every pass, so a
    /// change made by SetQualityLevel applies from the next wait.
    /// </summary>
    IEnumerator DecideAndSetResolutionCycle()
    {
        while (true)
        {
            // After a rotation, width and height swap, so the textures are rebuilt to fit the new
            // screen shape.
            if (currentScreenOrientation != Screen.orientation)
            {
                currentScreenOrientation = Screen.orientation;
                GenerateGameTextures();
                SetTexture();
            }
            DecideAndSetResolution();
            yield return new WaitForSeconds(DynamicCheckInterval);
        }
    }

    void LateUpdate()
    {
        if (calculateAverage)
        {
            // Dividing by timeScale gives real time per frame, unaffected by slow motion or
            // speed-up.
            actualFrameTime = Time.deltaTime / Time.timeScale;
            totalFrames++;
            // Incremental mean: avg += (x - avg) / n. On the first frame n is 1, so the seeded
            // average is fully replaced by that frame's time.
            averageFrameTime += (actualFrameTime - averageFrameTime) / totalFrames;
            if (worstFrameTimeInInterval < actualFrameTime)
                worstFrameTimeInInterval = actualFrameTime;
        }
    }

    /// <summary>
    /// With a 60 FPS target (0.01667 s), quality drops when the average passes 0.01917 s (about 52
    /// FPS), and counts toward rising when it is below 0.0175 s (about 57 FPS). Averages between
    /// the two thresholds leave everything unchanged.
    /// </summary>
    private void DecideAndSetResolution()
    {
        //if difference between actual and expecteframe time is greater than x percent, shrink texture resolution
        if (averageFrameTime > (AverageExpectedFrameTime + (AverageExpectedFrameTime * percentToleranceBeforeLowerQuality)))
        {
            UpdateQuality(true);
            CanGoUpIndex -= 3;
        }
        else if (averageFrameTime < (AverageExpectedFrameTime + (AverageExpectedFrameTime * percentToleranceBeforeHigherQuality)))
        {
            //if actual quality doesn't meet requested quality, raise it
            if (ActualQualityLevel != RequestedQualityLevel && CanGoUpIndex >= 0)
            {
                UpdateQuality(false);
                CanGoUpIndex = 0;
            }
            else
            {
                CanGoUpIndex++;
            }
        }
    }

    /// <summary>
    /// Steps one level from ActualQualityLevel. Raising at High restores the captured app setup
    /// instead of changing level. Lowering at Low switches the app setup to LowestQuality.
    /// </summary>
    private void UpdateQuality(bool lower)
    {
        switch (ActualQualityLevel)
        {
            case DynamicQualityLevel.High:
                if (lower) SetQualityLevel(DynamicQualityLevel.Normal);
                else
                {
                    if (AppSettingsGeneralManager.current.currentQualitySetup != appQualitySetUp)
                        AppSettingsGeneralManager.current.SetQualitySetUp(appQualitySetUp);
                }

                break;
            case DynamicQualityLevel.Normal:
                if (lower) SetQualityLevel(DynamicQualityLevel.Low);
                else SetQualityLevel(DynamicQualityLevel.High);
                break;
            case DynamicQualityLevel.Low:
                if (lower) AppSettingsGeneralManager.current.SetQualitySetUp(QualitySetUp.LowestQuality);
                else SetQualityLevel(DynamicQualityLevel.Normal);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each level brings its own target FPS and check interval. Lower levels accept a lower frame
    /// rate and wait longer between checks.
    /// </summary>
    private void SetQualityLevel(DynamicQualityLevel newQualityLevel)
    {
        switch (newQualityLevel)
        {
            case DynamicQualityLevel.High:
                ActualQualityLevel = DynamicQualityLevel.High;
                ExpectedReferenceFPS = 60;
                DynamicCheckInterval = 2;
                break;
            case DynamicQualityLevel.Normal:
                ActualQualityLevel = DynamicQualityLevel.Normal;
                ExpectedReferenceFPS = 50;
                DynamicCheckInterval = 2.5f;
                break;
            case DynamicQualityLevel.Low:
                ActualQualityLevel = DynamicQualityLevel.Low;
                ExpectedReferenceFPS = 30;
                DynamicCheckInterval = 4;
                break;
            default:
                ActualQualityLevel = DynamicQualityLevel.Normal;
                ExpectedReferenceFPS = 50;
                DynamicCheckInterval = 2;
                break;
        }
        SetTexture();
        // Restarting the average matters because frames rendered at the old resolution would
        // otherwise skew the next decision.
        StopCalculation();
        StartCalculation();
    }

    void StartCalculation()
    {
        AverageExpectedFrameTime = 1 / (float)ExpectedReferenceFPS;
        actualFrameTime = 1;
        // Seeding with the target keeps the first check neutral if no frame has been counted yet.
        averageFrameTime = AverageExpectedFrameTime;
        totalFrames = 0;
        calculateAverage = true;
        worstFrameTimeInInterval = 0;
    }

    void StopCalculation()
    {
        calculateAverage = false;
    }

    public void ResetAverageAndRestart()
    {
        // Invoke looks the method up by its name string, so renaming StartCalculation breaks this
        // call without any compile error.
        Invoke("StartCalculation", 0.5f);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        // Restores the app setup captured in Awake, undoing any change UpdateQuality made.
        AppSettingsGeneralManager.current.SetQualitySetUp(appQualitySetUp);
    }
}
