/*
 * Drives one checkpoint in a level: photo-cell materials, a line that scales in or out, a sound
 * and the restart triggers. Awake reads the saved last checkpoint index. When it matches this
 * checkpoint, the check colliders are switched off and Start shows the line and turns on the
 * restart triggers. A check trigger passes the respawn transform to OnCheckColliderTriggered,
 * which records the checkpoint with GameController the first time. The restart trigger calls
 * OnRestartTriggerColliderEnter, which removes the line, turns the cells off and switches itself
 * off.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class CheckPointPrefabManager : MonoBehaviour
{

    private AppStatesManager mAppStatesManager;

    [SerializeField]
    private int Level_CheckPointIndex;

    [SerializeField]
    private GameObject CheckPointContainer;

    [SerializeField]
    private GameObject GeometryContainer;

    [SerializeField]
    private GameObject CheckPointLine;
    private Tween CheckPointLineTween;
    private Vector3 CheckpointLineDefaultScale;

    [SerializeField]
    private GameObject QuadUP_ON;
    [SerializeField]
    private GameObject QuadDOWN_ON;
    [SerializeField]
    private GameObject QuadUP_OFF;
    [SerializeField]
    private GameObject QuadDOWN_OFF;

    [SerializeField]
    private GameObject CheckCollidersContainer;

    [SerializeField]
    private GameObject RestartTriggerCollider;

    [SerializeField]
    private GameObject RestartColorVolumeTrigger;

    [SerializeField]
    private AudioSource TakeCheckPointSound;

    [SerializeField]
    private bool useCheckPointLevelSpeedMultiplier = true;

    [SerializeField]
    private float CheckPointLevelSpeedMultiplier = 0.25f;


    private bool isStartingFromThisCheckPoint;

    private bool hasBeenTaken;


    [SerializeField]
    private GameObject PhotoCellUP;
    [SerializeField]
    private GameObject PhotoCellDOWN;

    [SerializeField]
    private Material PhotoCell_ON;

    [SerializeField]
    private Material PhotoCell_OFF;

    void Awake()
    {
       this.mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();

        
        this.RestartTriggerCollider.SetActive(false);
        this.RestartColorVolumeTrigger.SetActive(false);


        this.QuadUPDOWNToggle(false);

        

        // This is true when the level is restarting from this checkpoint, so it can't be taken a
        // second time.
        if (this.mAppStatesManager.gamePageState.LastCheckPointIndex == this.Level_CheckPointIndex)
        {
            this.isStartingFromThisCheckPoint = true;

            this.DisableCheckColliders();
        }

        this.CheckPointLineTween.ForceInit();

        // The scale is saved before the line is hidden, because both line animations scale
        // relative to it.
        this.CheckpointLineDefaultScale = this.CheckPointLine.transform.localScale;

        this.CheckPointLine.SetActive(false);


        
    }

    // Use this for initialization
    void Start()
    {
        if (this.isStartingFromThisCheckPoint)
        {
            this.CheckPointLine.SetActive(true);

            this.QuadUPDOWNToggle(true);

            this.RestartTriggerCollider.SetActive(true);
            this.RestartColorVolumeTrigger.SetActive(true);
        }

        


    }



    public void OnCheckColliderTriggered(Transform RespawnTransform)
    {
        // The first entry on a checkpoint not used as the restart point records it. After that,
        // hasBeenTaken blocks any further recording.
        if (!this.isStartingFromThisCheckPoint && !this.hasBeenTaken)
        {
            this.hasBeenTaken = true;
            this.SetCheckPoint(RespawnTransform);
        }
        else if (!this.hasBeenTaken)
        {
            // This is reached only when the level started from this checkpoint and it was never
            // taken here.
            this.AnimateLineOUT();
        }

        // Haptic feedback fires on every entry, whichever branch ran.
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Warning, false);

    }

    public void OnRestartTriggerColliderEnter()
    {
        this.AnimateLineOUT();
        this.QuadUPDOWNToggle(false);
        // Switching the trigger off makes this method run once per activation.
        this.RestartTriggerCollider.SetActive(false);

        

        this.TakeCheckPointSound.pitch = UnityEngine.Random.Range(0.95f, 1.25f);
        this.TakeCheckPointSound.Play();

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Warning, false);
    }





    private void SetCheckPoint(Transform RespawnTransform)
    {

        this.QuadUPDOWNToggle(true);

        // Called by name, so the line appears 0.05 s after the cells light up.
        Invoke("AnimateLineIN", 0.05f);

        GameController.current.SetCheckPoint(this.Level_CheckPointIndex, this.useCheckPointLevelSpeedMultiplier, this.CheckPointLevelSpeedMultiplier, RespawnTransform);

        this.TakeCheckPointSound.pitch = UnityEngine.Random.Range(0.75f, 1.1f);
        this.TakeCheckPointSound.Play();
    }


    void AnimateLineIN()
    {
        this.CheckPointLine.SetActive(true);
        // The Y scale is set to zero so the line grows vertically to its saved scale over 0.2 s.
        this.CheckPointLine.transform.localScale = new Vector3(this.CheckpointLineDefaultScale.x, 0, this.CheckpointLineDefaultScale.z);

        this.CheckPointLineTween = this.CheckPointLine.transform.DOScale(this.CheckpointLineDefaultScale, 0.2f).SetEase(Ease.InQuint);

        
    }

    void AnimateLineOUT()
    {
        this.CheckPointLine.SetActive(true);
        // The line collapses to zero height and 0.2 width over 0.35 s but stays active.
        this.CheckPointLineTween = this.CheckPointLine.transform.DOScale(new Vector3(0.2f, 0, this.CheckpointLineDefaultScale.z), 0.35f).SetEase(Ease.OutQuint);

        
        
    }

    void ResetCheckPoint()
    {
    }

    /// <summary>
    /// Only the photo-cell renderers change. The QuadUP and QuadDOWN objects are left as they are.
    /// </summary>
    void QuadUPDOWNToggle(bool ON)
    {
        if (ON)
        {
            this.PhotoCellUP.GetComponent<Renderer>().material = this.PhotoCell_ON;
            this.PhotoCellDOWN.GetComponent<Renderer>().material = this.PhotoCell_ON;
        }
        else
        {
            this.PhotoCellUP.GetComponent<Renderer>().material = this.PhotoCell_OFF;
            this.PhotoCellDOWN.GetComponent<Renderer>().material = this.PhotoCell_OFF;
        }
    }

    void DisableCheckColliders()
    {
        this.CheckCollidersContainer.SetActive(false);
    }

}
