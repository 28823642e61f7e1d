/*
 * Controls the ring's warp levels 0, 1 and 2 through a static singleton. Activating a level sets
 * the warp particle colours, the shield, sounds, a speed boost and whether gem hits kill the ring.
 * Update ties particle speed and engine pitch to the live game speed. The gem-kill setting read at
 * Start is the default that activation, deactivation and OnDisable restore. GetRingWarpStatus
 * reports the stored level to PlayerModelManager, which picks its impact threshold from it.
 */
using UnityEngine;

using DG.Tweening;

public class RingWarpSystemManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last instance to wake becomes current.
    /// </summary>
    public static RingWarpSystemManager current;

    [SerializeField] private ParticleSystem RingWarpParticle;
    [SerializeField] private ParticleSystem ShieldParticle;
    [SerializeField] private ParticleSystem RingWarpActivationParticle;



    [SerializeField] private GameObject ShieldContainer;
    [SerializeField] private GameObject ShieldUP;
    [SerializeField] private GameObject ShieldDOWN;
    private Tween ShieldUpTween;
    private Tween ShieldDownTween;
    private Vector3 ShieldUPDefaultPosition;
    private Vector3 ShieldDOWNDefaultPosition;
    private Vector3 ShieldUPDefaultScale;
    private Vector3 ShieldDOWNDefaultScale;

    [SerializeField] private Gradient Warp_1_Gradient;
    [SerializeField] private Gradient Warp_2_Gradient;

    private int currentWarpLevel = 0;

    [SerializeField] private AudioSource Warp_1_ActivationSound;
    [SerializeField] private AudioSource Warp_2_ActivationSound;
    [SerializeField] private AudioSource EngineLoopSound;

    private float PaticleStartSpeed;

    private bool DefaultDoesGemsKillRing = true;
    private bool CanActivateWarp = true;

    private void Awake()
    {
        current = this;

        PaticleStartSpeed = RingWarpParticle.startSpeed;

        ShieldContainer.SetActive(false);
    }

    private void Start()
    {
        ShieldUPDefaultPosition = ShieldUP.transform.localPosition;
        ShieldDOWNDefaultPosition = ShieldDOWN.transform.localPosition;
        ShieldUPDefaultScale = ShieldUP.transform.localScale;
        ShieldDOWNDefaultScale = ShieldDOWN.transform.localScale;
        // Captures the game's gem-kill setting as the default that every warp change returns to.
        DefaultDoesGemsKillRing = GameController.current.DoesGemsKillRing;
        InitRingWarp();
    }

    private void OnDisable()
    {
        GameController.current.DoesGemsKillRing = DefaultDoesGemsKillRing;
    }

    /// <summary>
    /// Particle speed follows game speed: at speed 4, warp 1 gives 1, and warp 2 gives 1.8 with
    /// engine pitch 0.8.
    /// </summary>
    private void Update()
    {
        if (currentWarpLevel == 1)
        {
            RingWarpParticle.startSpeed = GameController.current.currentSpeed * 0.25f;
        }
        else if (currentWarpLevel == 2)
        {
            RingWarpParticle.startSpeed = GameController.current.currentSpeed * 0.45f;
            EngineLoopSound.pitch = GameController.current.currentSpeed * 0.2f;
        }
    }

    /// <summary>
    /// Tries a normal deactivation. If it throws, the catch repeats its gem-kill, sound and
    /// emission resets without the shield toggle. currentWarpLevel is left as it was.
    /// </summary>
    public void InitRingWarp()
    {
        try
        {
            DeactivateRingWarp();
        }
        catch
        {
            if (!m_AppController.current.isReleaseVersion)
                Debug.LogError("InitRingWarp HANDLING EXCP: Ignoring first deactivation - doing manual setup");
            GameController.current.DoesGemsKillRing = DefaultDoesGemsKillRing;
            EngineLoopSound.Stop();
            RingWarpParticle.enableEmission = false;
        }
    }

    void ResetRingWarp()
    {
         
    }

    /// <summary>
    /// Each call first stops the loop sound and restores the default gem-kill setting, so only
    /// level 2 leaves gems harmless. Level 1 adds 0.35 speed unless it follows level 2, level 2
    /// adds 0.5, and level 0 deactivates. The level is stored even for values with no case, for
    /// example 3, which GetRingWarpStatus then reports as 0.
    /// </summary>
    public void ActivateRingWarp(int warpLevel = 0)
    {
        var colorOverLifetime = RingWarpParticle.colorOverLifetime;
        EngineLoopSound.Stop();
        GameController.current.DoesGemsKillRing = DefaultDoesGemsKillRing;
        switch (warpLevel)
        {
            case 1:
                colorOverLifetime.color = Warp_1_Gradient;
                RingWarpParticle.enableEmission = true;
                ShieldToggle(false);
                Warp_1_ActivationSound.Play();
                EngineLoopSound.pitch = Random.Range(0.3f, 0.4f);
                EngineLoopSound.Play();
                mChromaticAberrationController.current.PlayEffect(0.79f, 0.65f, new Vector2(0, 1));
                if (currentWarpLevel != 2)
                {
                    GameController.current.AddSpeed(0.35f);
                }

                break;
            case 2:
                GameController.current.DoesGemsKillRing = false;
                colorOverLifetime.color = Warp_2_Gradient;
                RingWarpParticle.enableEmission = true;
                ShieldToggle(true);
                Warp_2_ActivationSound.Play();
                EngineLoopSound.pitch = Random.Range(0.6f, 0.75f);
                EngineLoopSound.Play();
                mChromaticAberrationController.current.PlayEffect(1.5f, 0.8f, new Vector2(0, 1));
                GameController.current.AddSpeed(0.5f);
                HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactHeavy, false);
                break;
            case 0:
                DeactivateRingWarp();
                break;
        }
        currentWarpLevel = warpLevel;
    }

    public void DeactivateRingWarp()
    {
        GameController.current.DoesGemsKillRing = DefaultDoesGemsKillRing;
        EngineLoopSound.Stop();
        ShieldToggle(false);
        RingWarpParticle.enableEmission = false;
    }

    /// <summary>
    /// Passes the shield on or off to the RingPrefabManager singleton.
    /// </summary>
    private void ShieldToggle(bool Activate)
    {
        if(Activate)
            RingPrefabManager.current.EnableShield();
        else
            RingPrefabManager.current.DisableShield();
    }
    /// <summary>
    /// Only 1 and 2 are reported; any other stored value reads as 0.
    /// </summary>
    public int GetRingWarpStatus()
    {
        if(currentWarpLevel == 1)
        {
            return currentWarpLevel;
        }
        else if (currentWarpLevel == 2)
        {
            return currentWarpLevel;
        }

        return 0;
    }
}
