/*
 * Drives one power-up pickup through its life. It is hidden on Awake, then shown and armed when a
 * VisibilityTrigger enters. After that it is either collected when the avatar's volume trigger
 * exits it, or exploded on any physical collision. Both outcomes disable the collider and clear
 * isActive first, so only one of them can run; they then play sound and particles, and a coroutine
 * deactivates the GameObject. While active, Update animates the visible model with either a
 * continuous spin or a looping tween started once.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PowerUpsPrefabManager : MonoBehaviour
{
    //What kind of powerup it is
    [SerializeField]
    private PowerUpsTypes PUpType;

    /// <summary>
    /// valueA, valueB and label are passed to ArcadePowerUpsManager.PowerUpCollected on collection.
    /// </summary>
    [SerializeField]
    private float valueA;

    [SerializeField]
    private float valueB;

    [SerializeField]
    private string label;

    [SerializeField] private GameObject GeometryContainer;
    [SerializeField] private Collider PowerUpCollider;
    
    [SerializeField] private AudioClip collectSound;
    [SerializeField] private AudioClip explodeSound;
    [SerializeField] private AudioSource PowerUpSoundSource;
    [SerializeField] private ParticleSystem explodeParticle;                    
    [SerializeField] private ParticleSystem collectParticle;

    /// <summary>
    /// Set by ActivatePUp and cleared by DeactivatePUp together with the collider. It gates
    /// rotation and makes collect and explode run at most once per activation.
    /// </summary>
    private bool isActive;
    

    //The different models that are inside, only one of them is activated based on its category
    [SerializeField] private GameObject SpeedUP_3_GO;
    /// <summary>
    /// InitMe activates the model matching PUpType; StarsDivide and unlisted types get none.
    /// </summary>
    [SerializeField] private GameObject SpeedUP_2_GO;
    [SerializeField] private GameObject SpeedDown_3_GO;
    [SerializeField] private GameObject SpeedDown_2_GO;
    [SerializeField] private GameObject JumpUp_3_GO;
    [SerializeField] private GameObject JumpDown_3_GO;
    [SerializeField] private GameObject GemsMultiplier_GO;
    [SerializeField] private GameObject VolumeCollect_GO;
    [SerializeField] private GameObject CyanCollect_GO;
    [SerializeField] private ParticleSystem PUPsBack_Particle;
    [SerializeField] private GameObject BubbleQuad;

    private Tween CollectAnim;
    private Tween PUpAnim;

    /// <summary>
    /// Used only when OneTimeAnim is false: the model turns -50 degrees per second about this axis,
    /// which InitMe sets per type.
    /// </summary>
    Vector3 rotationAxis = new Vector3(0, 1, 0);
    private float speed = -50f;

    /// <summary>
    /// Starts fully hidden; nothing shows until a VisibilityTrigger enters and InitMe runs.
    /// </summary>
    void Awake()
    {
        GeometryContainer.SetActive(false);
        PUPsBack_Particle.gameObject.SetActive(false);
        BubbleQuad.SetActive(false);
        HideGeometry();
    }

    void Start()
    {
    }

    void Update()
    {
        if (isActive)
        {
            RotateGeometry();
        }
    }


    /// <summary>
    /// Arms the pickup and picks its model and animation mode. It runs on every VisibilityTrigger
    /// entry, so the collider is re-enabled each time. Freeze_1 uses the continuous spin; the other
    /// listed types use the one-time tween.
    /// </summary>
    private void InitMe()
    {
        ActivatePUp();
        collectParticle.Stop();
        explodeParticle.Stop();
        PUPsBack_Particle.gameObject.SetActive(true);
        BubbleQuad.SetActive(true);
        switch (PUpType)
        {
            case PowerUpsTypes.JumpDown_3:
                JumpDown_3_GO.SetActive(true);
                rotationAxis = new Vector3(0f, 0f, 0f);
                OneTimeAnim = true;
                break;
            case PowerUpsTypes.JumpUP_3:
                JumpUp_3_GO.SetActive(true);
                rotationAxis = new Vector3(1f, 0f, 0f);
                OneTimeAnim = true;
                break;
            case PowerUpsTypes.SpeedDown_3:
                SpeedDown_3_GO.SetActive(true);
                rotationAxis = new Vector3(1f, 0f, 0f);
                OneTimeAnim = true;
                break;
            case PowerUpsTypes.SpeedUp_3:
                SpeedUP_3_GO.SetActive(true);
                rotationAxis = new Vector3(1f, 0f, 0f);
                OneTimeAnim = true;
                break;
            case PowerUpsTypes.StarsDivide:
                break;
            case PowerUpsTypes.StarsMultiply:
                GemsMultiplier_GO.SetActive(true);
                rotationAxis = new Vector3(1f, 0f, 0f);
                OneTimeAnim = true;
                break;
            case PowerUpsTypes.CollectAllVolume:
                VolumeCollect_GO.SetActive(true);
                rotationAxis = new Vector3(1f, 0f, 0f);
                OneTimeAnim = true;
                break;
            case PowerUpsTypes.Freeze_1:
                CyanCollect_GO.SetActive(true);                
                rotationAxis = new Vector3(0f, 1f, 0f);
                OneTimeAnim = false;
                break;

            default:
               break;
        }
    }

    /// <summary>
    /// The effect is applied before the collider is disabled. Pitch varies randomly between 0.7 and
    /// 1.1 on each pickup.
    /// </summary>
    private void CollectMe()
    {
        if (isActive)
        {
            
            ArcadePowerUpsManager.current.PowerUpCollected(PUpType, valueA, valueB,label);
            PowerUpSoundSource.clip = collectSound;
            PowerUpSoundSource.pitch = Random.Range(0.7f, 1.1f);
            PowerUpSoundSource.Play();
            collectParticle.Play();
            DeactivatePUp();
            StartCoroutine(CollectMeActions());
        }
        
    }

    IEnumerator CollectMeActions()
    {
        ContextualInfoShow();
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Success, false);
        if (PUpType == PowerUpsTypes.CollectAllVolume)
        {
            BubbleQuad.SetActive(false);
            // CollectAllVolume blows the model up to 19 x 23 x 19 and fires the chromatic
            // aberration effect. After 0.1 s it shrinks to 0.5 over 0.3 s, so the object is gone
            // about 0.55 s after collection.
            GeometryContainer.transform.localScale = new Vector3(19f, 23f, 19f);
            mChromaticAberrationController.current.PlayEffect(1.7f,0.6f,new Vector2(0f,1f));
            yield return new WaitForSeconds(0.1f);            
            CollectAnim = GeometryContainer.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.3f);
            yield return new WaitForSeconds(0.3f);
            CollectAnim.Kill();
            GeometryContainer.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            HideGeometry();
            yield return new WaitForSeconds(0.15f);
            gameObject.SetActive(false);
        }
        else
        {            
            BubbleQuad.SetActive(false);
            GeometryContainer.transform.localScale =  new Vector3(1.4f, 1.4f, 1.4f);
            // The punch would run 0.5 s but is killed at 0.4 s. The scale is then forced to 0.8 so
            // no partial punch offset remains.
            CollectAnim = GeometryContainer.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f, 4, 0.5f);
            yield return new WaitForSeconds(0.4f);
            CollectAnim.Kill();
            GeometryContainer.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            HideGeometry();
            yield return new WaitForSeconds(0.15f);
            gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Only StarsMultiply shows a floating "x2" label at the model's position; every other type
    /// shows nothing.
    /// </summary>
    void ContextualInfoShow()
    {
        switch (PUpType)
        {
            case PowerUpsTypes.JumpDown_3:
                break;
            case PowerUpsTypes.JumpUP_3:
                break;
            case PowerUpsTypes.SpeedDown_3:
                break;
            case PowerUpsTypes.SpeedUp_3:
                break;
            case PowerUpsTypes.StarsDivide:
                break;
            case PowerUpsTypes.StarsMultiply:
                InGameContextualInfoManager.current.PlaceContextualItem(InGameContextualItemType.PwrUp_2x,
                    "x2", GeometryContainer.transform.position,null, 2);
                break;
            case PowerUpsTypes.CollectAllVolume:
                break;
            case PowerUpsTypes.Freeze_1:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the model at once, leaving only the explosion particles and sound for the 0.9 s before
    /// ExplodeMeActions deactivates the object.
    /// </summary>
    private void ExplodeMe()
    {
        if (isActive)
        {
            BubbleQuad.SetActive(false);
            PowerUpSoundSource.clip=explodeSound;
            PowerUpSoundSource.pitch=Random.Range(0.7f,1.1f);
            PowerUpSoundSource.Play();
            explodeParticle.Play();
            HideGeometry();
            DeactivatePUp();
            StartCoroutine(ExplodeMeActions());
        }
    }

    IEnumerator ExplodeMeActions()
    {
        yield return new WaitForSeconds(0.9f);
        gameObject.SetActive(false);
        yield return null;
    }

    private void ActivatePUp()
    {
        PowerUpCollider.enabled = true;
        isActive = true;
    }
    private void DeactivatePUp()
    {
        PowerUpCollider.enabled = false;
        isActive = false;
    }



    /// <summary>
    /// Entering a VisibilityTrigger arms and shows the pickup. Exiting one only hides the
    /// container, leaving the collider and isActive as they were.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("VisibilityTrigger"))
        {      
            InitMe();

            GeometryContainer.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Collection happens on exit from the avatar's volume trigger, not on entry.
        if (other.CompareTag("AvatarVolumeTrigger"))
        {
            CollectMe();
        }

        if (other.CompareTag("VisibilityTrigger"))
        {
           GeometryContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Any solid collision triggers an explosion, whatever the other object is; ExplodeMe does
    /// nothing once the pickup is inactive.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        ExplodeMe();
    }


    bool OneTimeAnim;
    
    bool OneTimeCalled;
    /// <summary>
    /// For one-time types the tween is created on the first active frame, and OneTimeCalled blocks
    /// any further ones. The Yoyo loops swing back and forth indefinitely. StarsMultiply and
    /// CollectAllVolume get no tween, so their model stays still.
    /// </summary>
    void RotateGeometry()
    {
        if (OneTimeAnim==false)
        {
            GeometryContainer.transform.Rotate(rotationAxis, speed * Time.deltaTime);
        }
        else
        {

            if (OneTimeCalled == false)
            {
                switch (PUpType)
                {
                    case PowerUpsTypes.JumpDown_3:
                        PUpAnim = GeometryContainer.transform.DORotate(new Vector3(0f, 60f, 0f), 0.6f)
                            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCirc);
                        break;
                    case PowerUpsTypes.JumpUP_3:
                        PUpAnim = GeometryContainer.transform.DORotate(new Vector3(0f, 60f, 0f), 0.6f)
                            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCirc);
                        break;
                    case PowerUpsTypes.SpeedDown_3:
                        PUpAnim = GeometryContainer.transform.DORotate(new Vector3(90f, 0f, 0f), 1.6f)
                            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCirc);
                        break;
                    case PowerUpsTypes.SpeedUp_3:
                        rotationAxis = new Vector3(1f, 0f, 0f);
                        PUpAnim = GeometryContainer.transform.DORotate(new Vector3(60f, 0f, 0f), 1.2f)
                            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutElastic);
                        break;
                    case PowerUpsTypes.StarsDivide:
                        break;
                    case PowerUpsTypes.StarsMultiply:
                        break;
                    case PowerUpsTypes.CollectAllVolume:
                        break;
                    case PowerUpsTypes.Freeze_1:

                        rotationAxis = new Vector3(0f, 1f, 0f);
                        PUpAnim = GeometryContainer.transform.DORotate(new Vector3(90f, 0f, 0f), 0.3f)
                            .SetLoops(-1, LoopType.Incremental).SetEase(Ease.InOutCirc);
                        break;

                    default:
                        break;
                }

                OneTimeCalled = true;
            }
           
            
        }
    }

    /// <summary>
    /// Turns off every direct child of GeometryContainer, but not the container itself, plus the
    /// background particle.
    /// </summary>
    void HideGeometry()
    {
        foreach (Transform childModel in GeometryContainer.transform)
        {
            childModel.gameObject.SetActive(false);
        }
        PUPsBack_Particle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops a collect or explode coroutine if the object is disabled mid-sequence, including by
    /// its own final SetActive(false).
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }

}
