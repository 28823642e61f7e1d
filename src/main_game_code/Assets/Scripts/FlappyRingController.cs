/*
 * Moves the ring each frame from held input. Pressing Space, or a call to PointerDown, sets a held
 * flag. While it stays set, the ring adds game speed through GameController and pushes the
 * rigidbody upward until its vertical velocity reaches MaxVerticalSpeed. The first held frame of
 * each press gets the instant acceleration, and later frames get the continuous one. Unless
 * GameController reports the ring frozen or in the space lift, the rigidbody is tilted by its
 * vertical velocity and the ring model spins with the current speed. InitMe must run before input
 * matters, or the accelerations stay zero.
 */
using UnityEngine;
using System;

public class FlappyRingController : MonoBehaviour
{
 
  
    [SerializeField]
    private AudioSource mTapAudio; //ring bounce

    [SerializeField]
    private Rigidbody RingRigidBody;

    [SerializeField]
    private Rigidbody RingRotatingRigidBody;

  

    [SerializeField]
    private GameObject RingObject;

   

    [SerializeField]
    private PlayerModelManager mPlayerModelManager;

    /// <summary>
    /// Set only by InitMe, which copies its tuning numbers into the fields below.
    /// </summary>
    private AvatarScriptableObject mAvatarScriptableObject;

    private bool isPointerDown;
    /// <summary>
    /// Starts true so the first held frame gets TapInstantAcceleration, and PointerDown re-arms it
    /// on every press.
    /// </summary>
    private bool isFirstTapTouch = true;


    public Vector3 TapForce;
    public float MaxVerticalSpeed = 2.5f;


    void Start()
    {
        

    }
    float maxSpeed;
    public float RingRotationMultiplier = 100f;

    /// <summary>
    /// This is a fixed per-frame factor, not Time.deltaTime: a TapContinuosAcceleration of 5 adds
    /// 0.08 speed on each held frame.
    /// </summary>
    float speedMultipplier = 0.016f;

    float TapInstantAcceleration; // applied when you tap the screen
    float TapContinuosAcceleration; // applied every frame while the finger is held on the screen


    public void InitMe(AvatarScriptableObject internalAvatarScriptableObject)
    {

        mAvatarScriptableObject = internalAvatarScriptableObject;
        TapForce = new Vector3(0f, mAvatarScriptableObject.TapForce, 0f);
        MaxVerticalSpeed = mAvatarScriptableObject.MaxVerticalSpeed;
        maxSpeed = mAvatarScriptableObject.MaxSpeed;
        TapInstantAcceleration = mAvatarScriptableObject.TapInstantAcceleration;
        TapContinuosAcceleration = mAvatarScriptableObject.TapContinuosAcceleration;
    }



    Quaternion rbRotate = new Quaternion();

    void Update()
    {
        CheckKeyBoardInput();

        if (!GameController.current.isRingFrozen && !GameController.current.isRingInSpaceLift)
        {
            // Rebuilt every frame from velocity. Pitch is velocity.y times 6, so rising at 2.5
            // tilts 15 degrees, and yaw stays at -85.
            rbRotate.eulerAngles = new Vector3(RingRigidBody.velocity.y * 6, -85, 0);
            RingRigidBody.rotation = rbRotate;

            // Z keeps its previous angle plus speed × multiplier × deltaTime. At speed 3, a
            // multiplier of 100 and 60 fps, that adds 5 degrees a frame.
            RingObject.transform.localEulerAngles = new Vector3(0, 18 , RingObject.transform.localEulerAngles.z + GameController.current.currentSpeed * RingRotationMultiplier * Time.deltaTime);
        }
        if (isPointerDown)
        {
            if (isFirstTapTouch)
            {
                GameController.current.AddSpeed(TapInstantAcceleration * speedMultipplier);
                isFirstTapTouch = false;
            }
            else
                GameController.current.AddSpeed(TapContinuosAcceleration * speedMultipplier);


            // The cap is checked before pushing, so the last push can carry velocity past
            // MaxVerticalSpeed by one frame's increment.
            if (RingRigidBody.velocity.y < MaxVerticalSpeed)
            {
                // VelocityChange scaled by deltaTime adds TapForce's worth of velocity per held
                // second, ignoring mass.
                RingRigidBody.AddForce(TapForce * Time.deltaTime, ForceMode.VelocityChange);
                mPlayerModelManager.PlayEngineParticles();
            }

        }
    }


    void CheckKeyBoardInput()
    {

        // GetKeyDown and GetKeyUp are each true for one frame, so Space mirrors a pointer press
        // and release.
        if (Input.GetKeyDown(KeyCode.Space))
        {
           
            PointerDown();
        }
        else if (Input.GetKeyUp(KeyCode.Space))
        {
            PointerUp();
        }
    }


    /// <summary>
    /// Lets other code push the ring with any force mode. Unlike tap forces, it has no vertical
    /// cap.
    /// </summary>
    public void AddForce(Vector3 ForceVector, ForceMode mForceMode)
    {
        RingRigidBody.AddForce(ForceVector, mForceMode);
    }


    public void TapStart_Event()
    {
    }


    public void PointerDown()
    {
        // Random pitch between 0.7 and 1.2 so repeated taps don't sound identical.
        mTapAudio.pitch = UnityEngine.Random.Range(0.7f, 1.2f);
        mTapAudio.Play();
        isPointerDown = true;

        isFirstTapTouch = true;
    }

    public void PointerUp()
    {
        ResetPointer();
    }
    /// <summary>
    /// Clears only the held flag. isFirstTapTouch is left alone because PointerDown re-arms it.
    /// </summary>
    public void ResetPointer()
    {
        isPointerDown = false;

        

    }



}
