/*
 * Drives the player's ring. It builds the selected avatar inside the ring object, places the body
 * at the start or at a checkpoint, and switches its Rigidbody between kinematic and physics-driven
 * states for start, freeze, level completion and the space lift. OnCollisionEnter sorts each hit
 * into harmless bumps, gem hits that may explode the gem, and fatal impacts that start the
 * KillRing coroutine. Its thresholds depend on the warp level from RingWarpSystemManager and on
 * GameController.current.DoesGemsKillRing. The killingRing flag keeps a kill from starting twice,
 * and InitRing clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening; 

public class PlayerModelManager : MonoBehaviour
{

    private AppStatesManager mAppStatesManager;

    public AvatarScriptableObject mAvatarScriptableObject;

    [SerializeField] private RingExplosionController mRingExplosionController;
    [SerializeField] private ParticleSystem mSparks;
    [SerializeField] private ParticleSystem mRingEngine;

    [SerializeField] private ParticleSystem mWireStepExplosionParticle;
    [SerializeField] private AudioSource WireStepExplosionAudio;

    [SerializeField] private ParticleSystem ElectricSFXParticle;
    [SerializeField] private ParticleSystem SpaceLiftParticle;

    [SerializeField] private GameObject RingObject;
    public GameObject SelectedAvatarPrefab;
    [SerializeField] private Transform StartPosition;
    [SerializeField] private bool isInvincibleDebug;
    [SerializeField] private AudioSource mBuzzAudio;
    [SerializeField] private AudioSource mElectricSFXAudio;
    [SerializeField] private float BigGemsDestroyImpactFactor = 1.3f;
    [SerializeField] private float WireGemsDestroyImpactFactor = 0.9f;
    /// <summary>
    /// Multiplier on both gem-destroy thresholds. OnCollisionEnter resets it to 1 on each gem hit
    /// and lowers it to 0.35 when gems do not kill the ring, so 1.3 becomes 0.455 and 0.9 becomes
    /// 0.315.
    /// </summary>
    private float GmesStrenghtReductionFactor = 1;


    /// <summary>
    /// Minimum collision speed that kills the ring at warp 0. The two fields below replace it at
    /// warp levels 1 and 2, so with the defaults a hit must exceed 0.5, 0.6 or 0.7.
    /// </summary>
    public float ImpactRelativeSpeed = 0.5f;
    public float ImpactRelativeSpeed_warp1 = 0.6f;
    public float ImpactRelativeSpeed_warp2 = 0.7f;


    private Tween RingStartTween;
    private Vector3 RingStartScale;
    private Tween RingStartPositionTween;
    private Vector3 RingStartDefaultLocalPosition;

    //ring Entrance SFX
    [SerializeField] private AudioSource RingAppearSound;
    [SerializeField] private ParticleSystem RingAppearParticle;
    [SerializeField] private ParticleSystem RingAppearSUBParticle;


    private int RingWarp = 0; //0 normal, 1 warp 1, 2 warp 2

    //ring rigid body
    private RingColliderSwitcher mRingColliderSwitcher;
    private float ImpactMagnitude;
    private Vector3 collisionPosition;
    private Rigidbody RingRigidBody;


    /// <summary>
    /// KillRing restores this time scale before its 0.03 s wait, so that wait runs at this scale.
    /// </summary>
    private float ORG_TIMESCALEBeforeHit = 1f;

    /// <summary>
    /// Reads the warp level from the RingWarpSystemManager singleton, caches it in RingWarp and
    /// returns the matching kill threshold. Any level other than 1 or 2 falls back to
    /// ImpactRelativeSpeed.
    /// </summary>
    private float GetImpactRelativeSpeedToTest()
    {
        RingWarp = RingWarpSystemManager.current.GetRingWarpStatus();
        if (RingWarp == 1)
        {
            return ImpactRelativeSpeed_warp1;
        }
        else if (RingWarp == 2)
        {
            return ImpactRelativeSpeed_warp2;
        }

        return ImpactRelativeSpeed;
    }


    /// <summary>
    /// Caches components here so that InitRing, called from Start, can use them. The ring's
    /// starting scale and local position are captured before anything rescales or moves it.
    /// </summary>
    private void Awake()
    {
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
        mRingColliderSwitcher = GetComponent<RingColliderSwitcher>();
        // GetComponentInParent searches the ring object and then its parents, so the Rigidbody may
        // sit on either.
        RingRigidBody = RingObject.GetComponentInParent<Rigidbody>();

        RingStartScale = RingObject.transform.localScale; 
        RingStartDefaultLocalPosition = RingObject.transform.localPosition;
    }

    private void Start()
    {
        InitRing();
        StopSparks();
        StopSpaceLiftParticle();
    }

    private void Update()
    {
        // While lifting, the body is pinned each frame to the lift line at its current x. Physics
        // is off then, because StartSpaceLift made the body kinematic.
        if (isInSpaceLift && !GameController.current.isGameOver)
        {
            Debug.Log("TEST isInSpaceLift!!");
            transform.position = new Vector3(transform.position.x, CalculateRingY(SpaceLiftStart.transform.position, SpaceLiftEnd.transform.position), transform.position.z);
        }
    }

    /// <summary>
    /// Resets the ring for a new attempt. It clears the kill flags and rebuilds the avatar. It
    /// moves the body to the start point or, with FromCheckPoint, to the start x and z at the saved
    /// checkpoint height. The body stays kinematic until StartRing.
    /// </summary>
    public void InitRing(bool FromCheckPoint = false)
    {
        // The ring object stays hidden while it is moved and rebuilt, and
        // DelayedRingObjectActivation shows it again 0.03 s later.
        RingObject.SetActive(false);

        GameController.current.StartedKillingRing = false;

        ElectricSFXParticle.gameObject.SetActive(false);
        killingRing = false;

        SetAvatar();
        if (!FromCheckPoint)
        {
            transform.position = new Vector3(StartPosition.position.x, StartPosition.position.y, StartPosition.position.z);
        }
        else
        {
            Vector3 CheckpointRespawnPos = new Vector3(StartPosition.position.x, mAppStatesManager.gamePageState.CheckPointRespawnY, StartPosition.position.z);
            transform.position = CheckpointRespawnPos;
        }

        RingRigidBody.isKinematic = true;

        mRingExplosionController.HideExplosion();
        // Invoke finds the method by its name string, so renaming DelayedRingObjectActivation
        // breaks this call without a compile error.
        Invoke("DelayedRingObjectActivation", .03f);
    }

    private void DelayedRingObjectActivation()
    {
        RingObject.SetActive(true);
    }

    private void SetRightRingScale()
    {
        RingObject.transform.localScale = RingStartScale;
    }

    /// <summary>
    /// Replaces any previous avatar instance with the prefab for the saved avatar index, placed at
    /// the ring's origin at 0.66 scale. It then copies that avatar's engine gradient into the
    /// engine particle colours.
    /// </summary>
    private void SetAvatar()
    {

        if (SelectedAvatarPrefab != null)
        {
            Destroy(SelectedAvatarPrefab);
        }

        SelectedAvatarPrefab = Instantiate(mAvatarsList.current.GetAvatarPrefabByID(mAppStatesManager.gamePageState.SelectedAvatarIndex), RingObject.transform);
        SelectedAvatarPrefab.transform.localPosition = new Vector3(0, 0, 0);
        SelectedAvatarPrefab.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
        mAvatarScriptableObject = mAvatarsList.current.GetAvatarScriptableObjectByID(mAppStatesManager.gamePageState.SelectedAvatarIndex);

        var colorOverLifetime = mRingEngine.colorOverLifetime;
        colorOverLifetime.color = mAvatarScriptableObject.EngineGradient;


        SelectedAvatarPrefab.layer = 9;
        // Iterating a Transform yields only its direct children, so deeper descendants keep their
        // own layer.
        foreach (Transform trans in SelectedAvatarPrefab.transform)
        {
            trans.gameObject.layer = 9;
        }
    }

    /// <summary>
    /// Hands the body to physics with gravity and turns on engine emission. It also ends any space
    /// lift state, so Update stops pinning the height.
    /// </summary>
    public void StartRing()
    {
        RingRigidBody.isKinematic = false;
        RingRigidBody.useGravity = true;
        EngineON();
        isInSpaceLift = false;
    }

    bool hasBumped = false;
    bool killingRing = false;
    private Tween CameraShake;
    private Vector3 CollisionRelativeVelocity = new Vector3(0, 0, 0);
    /// <summary>
    /// Death sequence. It flags the kill in GameController, shakes the camera and plays an
    /// aberration effect scaled by the stored impact (magnitude 2 gives strength 4.74). After 0.03
    /// s it plays the explosion at the stored contact point, freezes the body, calls GameOver and
    /// hides the ring.
    /// </summary>
    IEnumerator KillRing()
    {
        GameController.current.StartedKillingRing = true;
        Time.timeScale = ORG_TIMESCALEBeforeHit;
        // Any running shake is killed first, so the 0.8 s death shake does not stack with the
        // short bump shake from OnCollisionEnter.
        CameraShake.Kill();
        CameraShake = Camera.main.gameObject.transform.DOShakePosition(0.8f, 0.3f, 10, 90, false, true).OnComplete(ResetCameraPosition);
        mChromaticAberrationController.current.PlayEffect(ImpactMagnitude * 2.37f, 0.47f, new Vector2(CollisionRelativeVelocity.x, CollisionRelativeVelocity.y));
        yield return new WaitForSeconds(0.03f);
        mRingExplosionController.PlayExplosion(ImpactMagnitude, collisionPosition);
        RingRigidBody.isKinematic = true;
        GameController.current.GameOver();
        RingObject.SetActive(false);
    }

    void ResetCameraPosition()
    {
    }

    private void OnCollisionStay(Collision collision)
    {
    }
    /// <summary>
    /// Sorts a hit in stages. Bumps only give feedback. Otherwise a contact whose normal points
    /// mostly along negative x counts as head-on and kills at once, unless it is a gem and gems do
    /// not kill. Hits that are not killed go through the gem-destroy check and then the speed
    /// threshold from GetImpactRelativeSpeedToTest.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        // Reset for each collision, so an earlier bump does not exempt this one from the kill
        // checks.
        hasBumped = false;

        CollisionRelativeVelocity = collision.relativeVelocity;

        // The sparks end at the last contact point of the collision.
        foreach (ContactPoint contact in collision.contacts)
        {
            mSparks.transform.position = contact.point;
        }

        // Feedback plays for every moving hit except the jelly collider, including hits that go on
        // to kill the ring.
        if (collision.relativeVelocity.magnitude > 0 && collision.collider.name != "JumpingJellyCollider")
        {
            mBuzzAudio.Play();
            PlaySparks();
            mChromaticAberrationController.current.PlayEffect(collision.relativeVelocity.magnitude * 0.7f, 0.47f, new Vector2(CollisionRelativeVelocity.x, CollisionRelativeVelocity.y));
            CameraShake = Camera.main.gameObject.transform.DOShakePosition(0.11f, 0.06f, 1, 90, false, true);
        }
        // The BorderCube tag, layer 14 or the collider named JumpingJellyCollider count as bumps:
        // heavy haptics and no kill checks below.
        if (collision.collider.CompareTag("BorderCube") || collision.gameObject.layer == 14 || collision.collider.name == "JumpingJellyCollider")
        {
            hasBumped = true;
            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactHeavy, true);
        }

        // isInvincibleDebug skips all kill logic, and an active killingRing keeps a second
        // KillRing from starting.
        if (!isInvincibleDebug && !hasBumped && !killingRing)
        {
            foreach (ContactPoint contact in collision.contacts)
            {
                // -0.7 is roughly cos 45 degrees, so this contact's normal lies within about 45
                // degrees of negative x.
                if (contact.normal.x <= -0.7)
                {
                    killingRing = true;
                    ImpactMagnitude = collision.relativeVelocity.magnitude;
                    collisionPosition = contact.point;
                    // The wire, start and end tags are read on the contact's other collider, while
                    // GemBIG is read on collision.collider.
                    if (contact.otherCollider.CompareTag("GemWire") || contact.otherCollider.CompareTag("GemStart") || contact.otherCollider.CompareTag("GemEnd") || collision.collider.CompareTag("GemBIG"))
                    {
                        if (collision.collider.CompareTag("GemBIG"))
                        {
                            // Here the gem breaks only when gems kill and the impact beats its
                            // threshold. If gems kill, the ring dies either way, for example a big
                            // gem hit at 1.5 breaks the gem and kills the ring, while one at 1.0
                            // only kills the ring.
                            if (GameController.current.DoesGemsKillRing && ImpactMagnitude > BigGemsDestroyImpactFactor)
                            {
                                collision.collider.gameObject.GetComponent<BombCollisionTrigger>().ExplodeGem();
                                StartCoroutine(PlayWireExplosion(contact.point));
                            }
                        }
                        else
                        {
                            if (GameController.current.DoesGemsKillRing && ImpactMagnitude > WireGemsDestroyImpactFactor)
                            {
                                collision.collider.gameObject.GetComponent<WireStepCollider>().ExplodeWireElement(collision.collider.name);
                                StartCoroutine(PlayWireExplosion(contact.point));
                            }
                        }
                        // When gems do not kill, the flag is cleared and the loop goes on to later
                        // contacts and the checks below.
                        if (GameController.current.DoesGemsKillRing == false)
                        {
                            killingRing = false;
                        }
                        else
                        {
                            StartCoroutine(KillRing());
                            return;
                        }
                    }
                    else
                    {
                        StartCoroutine(KillRing());
                        return;
                    }
                }
            }

            // Path for hits that were not head-on: the first contact stands for the whole
            // collision.
            ImpactMagnitude = collision.relativeVelocity.magnitude;
            collisionPosition = collision.contacts[0].point;
            bool isHitGem = false;
            if (collision.collider.CompareTag("GemWire") || collision.collider.CompareTag("GemStart") || collision.collider.CompareTag("GemEnd") || collision.collider.CompareTag("GemBIG"))
            {
                isHitGem = true;
                // Gems break more easily when they cannot kill. With DoesGemsKillRing false the
                // thresholds drop to 35 percent, so a wire gem hit at 0.4 breaks because 0.4 >
                // 0.315, while at factor 1 it needs more than 0.9.
                GmesStrenghtReductionFactor = 1;
                

                if (GameController.current.DoesGemsKillRing == false)
                {
                    GmesStrenghtReductionFactor = 0.35f;
                    killingRing = false;
                    HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactMedium, true);
                }
                if (collision.collider.CompareTag("GemBIG"))
                {
                    if (ImpactMagnitude > BigGemsDestroyImpactFactor * GmesStrenghtReductionFactor)
                    {
                        collision.collider.gameObject.GetComponent<BombCollisionTrigger>().ExplodeGem();
                        StartCoroutine(PlayWireExplosion(collision.contacts[0].point));
                    }
                }
                else
                {
                    if (ImpactMagnitude > WireGemsDestroyImpactFactor * GmesStrenghtReductionFactor)
                    {
                        collision.collider.gameObject.GetComponent<WireStepCollider>().ExplodeWireElement(collision.collider.name);
                        StartCoroutine(PlayWireExplosion(collision.contacts[0].point));
                    } 
                }
            }

            // Speed test against the warp threshold. At warp 1, a hit of 0.65 exceeds 0.6 and
            // kills, unless it was a gem while gem kills are off. Below the threshold only medium
            // haptics play.
            if (Mathf.Abs(collision.relativeVelocity.magnitude) > GetImpactRelativeSpeedToTest())
            {
                killingRing = true;
                if (isHitGem && GameController.current.DoesGemsKillRing == false)
                {
                    killingRing = false;
                }
                if (killingRing)
                {
                    StartCoroutine(KillRing());
                }

            }
            else
            {
                HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactMedium, true);
            }
        }
    }


    private Tween TempAvatarTween;
    private Tween TempAvatarTweenScale;
    private Vector3 AvatarTargetEndPosition;
    /// <summary>
    /// Freezes physics, turns off the engine and bounces the body to the target over 1.1 s. The
    /// target position is copied now, so later moves of AvatarTarget do not change the destination.
    /// </summary>
    public void EnterLevelCompletedArea(Transform AvatarTarget)
    {
        if (!m_AppController.current.isReleaseVersion)
            Debug.Log("EnterLevelCompletedArea AvatarTarget:"+ AvatarTarget.position.x.ToString());
        AvatarTargetEndPosition = new Vector3(AvatarTarget.transform.position.x, AvatarTarget.transform.position.y, AvatarTarget.transform.position.z);


        RingRigidBody.isKinematic = true;

        TempAvatarTween = gameObject.transform.DOMove(AvatarTargetEndPosition, 1.1f).SetEase(Ease.OutBounce);
        // The end callback fires at 1 s, before the 1.1 s tween finishes. It kills the tween and
        // snaps the body onto the target, so the final position does not depend on the bounce
        // easing.
        Invoke("OnEnterLevelCompletedAnimationEnd", 1);

        EngineOFF();
    }

    private void OnEnterLevelCompletedAnimationEnd()
    {
        TempAvatarTween.Kill();

        if (!m_AppController.current.isReleaseVersion)
            Debug.Log("EnterLevelCompletedArea OnEnterLevelCompletedAnimationEnd AvatarTargetEndPosition:" + AvatarTargetEndPosition.x.ToString());

        transform.position = AvatarTargetEndPosition;
    }

    /// <summary>
    /// After a 0.2 s pause, shrinks the ring to 0.35 scale over 0.21 s and hides it 0.17 s into
    /// that tween. SetRightRingScale restores RingStartScale.
    /// </summary>
    private IEnumerator EnterLevelCompletedAreaActions()
    {
        yield return new WaitForSeconds(0.2f);

        TempAvatarTweenScale = RingObject.transform.DOScale(new Vector3(0.35f, 0.35f, 0.35f), 0.21f).SetEase(Ease.InBounce);
        yield return new WaitForSeconds(0.17f);
        RingObject.SetActive(false);

        yield return null;
    }

    /// <summary>
    /// Plays the wire explosion 0.01 s after the gem's explode call. Each call moves and replays
    /// the one shared particle system, with a pitch between 0.8 and 1 for each play.
    /// </summary>
    private IEnumerator PlayWireExplosion(Vector3 position)
    {
        yield return new WaitForSeconds(0.01f);

        mWireStepExplosionParticle.transform.position = position;
        mWireStepExplosionParticle.Play();
        WireStepExplosionAudio.pitch = Random.Range(0.8f, 1f);
        WireStepExplosionAudio.Play();

        yield return null;
    }





    /// <summary>
    /// Stops and clears old sparks before replaying, so each hit starts a fresh burst at the
    /// position set in OnCollisionEnter.
    /// </summary>
    private void PlaySparks()
    {
        StopSparks();
        mSparks.Clear();
        mSparks.enableEmission = true;
        mSparks.Play();
    }

    private void StopSparks()
    {
        mSparks.enableEmission = false;
    }

    /// <summary>
    /// Emits one engine particle on demand, whatever the emission flag that EngineON and EngineOFF
    /// toggle.
    /// </summary>
    public void PlayEngineParticles()
    {
        mRingEngine.Emit(1);
    }

    private void EngineON()
    {
        mRingEngine.enableEmission = true;
    }

    private void EngineOFF()
    {
        mRingEngine.enableEmission = false;
    }



    /// <summary>
    /// Holds the ring in place with physics and gravity off and plays the electric effect at a
    /// pitch between 0.7 and 1.1. UnFreezeRing reverses both.
    /// </summary>
    public void FreezeRing()
    {
        RingRigidBody.isKinematic = true;
        RingRigidBody.useGravity = false;
        ElectricSFXParticle.gameObject.SetActive(true);
        ElectricSFXParticle.Play();
        mElectricSFXAudio.pitch = Random.Range(0.7f, 1.1f);
        mElectricSFXAudio.Play();
    }

    public void UnFreezeRing()
    {
        RingRigidBody.isKinematic = false;
        RingRigidBody.useGravity = true;
        ElectricSFXParticle.gameObject.SetActive(false);
        ElectricSFXParticle.Stop();
    }

    /// <summary>
    /// Halves the current velocity rather than zeroing it, for example (4, -2, 0) becomes (2, -1,
    /// 0).
    /// </summary>
    public void StopRigidBodyVelocity()
    {
        RingRigidBody.velocity = RingRigidBody.velocity / 2;
    }


















    /// <summary>
    /// Lift line endpoints. They are kept so Update and the tilt step can recompute the target
    /// height and angle from the endpoints' current positions.
    /// </summary>
    private GameObject SpaceLiftStart;
    private GameObject SpaceLiftEnd;
    private bool isInSpaceLift = false;
    private float SpaceLiftlineSlope;
    private float SpaceLiftSpeed;

    /// <summary>
    /// Stores the endpoints and the speed to resume, freezes physics and sets the level speed to 0
    /// while StartSpaceLiftActions eases the ring onto the line. Calling it again while already
    /// lifting uses the short ease.
    /// </summary>
    public void StartSpaceLift(GameObject mSpaceLiftStart, GameObject mSpaceLiftEnd, float speed)
    {
        SpaceLiftStart = mSpaceLiftStart;
        SpaceLiftEnd = mSpaceLiftEnd;
        SpaceLiftSpeed = speed;

        RingRigidBody.isKinematic = true;
        RingRigidBody.useGravity = false;
        GameController.current.SetLevelSpeed(0);
        StartCoroutine(StartSpaceLiftActions(mSpaceLiftStart, mSpaceLiftEnd));
    }

    /// <summary>
    /// Eases the height toward the line in 11 steps (i from 0 to 10, progress 0 to 1). A first
    /// entry spreads 0.35 s as 0.035 s intervals, a repeat entry 0.1 s as 0.01 s intervals.
    /// isInSpaceLift is set before the loop, so Update also pins the height while this runs. Tilt
    /// is applied after each wait; then the lift particle starts and the level speed becomes
    /// SpaceLiftSpeed.
    /// </summary>
    IEnumerator StartSpaceLiftActions(GameObject mSpaceLiftStart, GameObject mSpaceLiftEnd)
    {
        int steps = 10;
        float animTime = 0;

        if (isInSpaceLift == false)
        {
            animTime = 0.35f;
        }
        else
        {
            animTime = 0.1f;
        }
        float interval = animTime / steps;
        isInSpaceLift = true;
        float progress = 0;
        for (float i = 0; i <= steps; i++)
        {
            progress = i / steps;
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, Mathf.Lerp(gameObject.transform.position.y, CalculateRingY(SpaceLiftStart.transform.position, SpaceLiftEnd.transform.position), progress), gameObject.transform.position.z);
            animTime -= interval;
            yield return new WaitForSeconds(interval);
            SpaceLiftRingAngleActions();
        }
        StartSpaceLiftParticle();
        GameController.current.SetLevelSpeed(SpaceLiftSpeed);
        yield return null;
    }
    private void SpaceLiftRingAngleActions() { 
        gameObject.transform.localEulerAngles = new Vector3(CalculateRingAngle(SpaceLiftStart.transform.position, SpaceLiftEnd.transform.position), gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
    }

    /// <summary>
    /// Restores physics and gravity, stops Update's pinning and stops the lift particle after 0.2
    /// s. StopSpaceLiftParticle deactivates it 1.1 s later, so particles already emitted can
    /// finish.
    /// </summary>
    public void EndSpaceLift()
    {
        RingRigidBody.isKinematic = false;
        RingRigidBody.useGravity = true;
        isInSpaceLift = false;
        Invoke("StopSpaceLiftParticle", .2f);
    }

    /// <summary>
    /// Takes the line through start and end in the x-y plane, y = slope * x + b, at the body's x.
    /// For example, start (0, 0) and end (10, 5) give slope 0.5 and y 2 at x 4. Start and end must
    /// differ in x. The slope is also kept in SpaceLiftlineSlope.
    /// </summary>
    private float CalculateRingY(Vector3 start, Vector3 end)
    {
        SpaceLiftlineSlope = (end.y - start.y) / (end.x - start.x);
        float b = start.y - SpaceLiftlineSlope * start.x;
        return SpaceLiftlineSlope * gameObject.transform.position.x + b;
    }

    /// <summary>
    /// Tilt of the same line in degrees, atan(slope). Slope 0.5 gives about 26.6 and slope 1 gives
    /// 45. SpaceLiftRingAngleActions writes it to the local x rotation.
    /// </summary>
    private float CalculateRingAngle(Vector3 start, Vector3 end)
    {
        float lineSlope = (end.y - start.y) / (end.x - start.x);
        float b = start.y - lineSlope * start.x;
        return Mathf.Atan(lineSlope) * Mathf.Rad2Deg;
    }

    private void StartSpaceLiftParticle()
    {
        SpaceLiftParticle.gameObject.SetActive(true);
        SpaceLiftParticle.enableEmission = true;
        SpaceLiftParticle.Play();
    }

    private void StopSpaceLiftParticle()
    {
        SpaceLiftParticle.enableEmission = false;
        Invoke("DisableSpaceLiftParticle", 1.1f);
    }
    private void DisableSpaceLiftParticle()
    {
        SpaceLiftParticle.gameObject.SetActive(false);
    }

}
