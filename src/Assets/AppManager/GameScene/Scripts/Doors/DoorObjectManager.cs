/*
 * Moves an object between two local positions with DOTween. At Start, the current local position
 * becomes one end and that position plus the three offsets becomes the other, and isOpen says
 * which end counts as open. OpenDoor and CloseDoor snap the object to the opposite end and, after
 * startDelay, tween it to the target. The tween runs once or moves back and forth forever,
 * depending on AnimateOnce.
 */
using UnityEngine;
using DG.Tweening;

public class DoorObjectManager : MonoBehaviour
{
    //COMPONENTI
    private DoorGroup Group;  
    
    [SerializeField]
    private bool isOpen = false;
    private enum DoorType {
        Sliding,
        Rotating,
        Electric
    }
    public float maxXOffsetPosition;
    public float maxYOffsetPosition;
    public float maxZOffsetPosition;
    public float startDelay;
    public float duration = 1.0f;

    public bool AnimateOnce = true;
    [SerializeField]
    private Ease movementEase = Ease.InOutCubic;

    private Tween verticalTween;
    private Tween horizontalTween;

    [SerializeField]
	private GameObject ObjToMove;
    private Vector3 ClosePosition;
    private Vector3 OpenPosition;
    private Vector3 StartPosition;
    private Vector3 EndPosition;

    private void Start() {
        InitMe();
    }

    private void InitMe() {
        if (ObjToMove == null) {
            // With nothing assigned, the door moves its own GameObject.
            ObjToMove = gameObject;
        }
        StartPosition = ObjToMove.transform.localPosition;
        EndPosition = StartPosition + new Vector3(maxXOffsetPosition, maxYOffsetPosition, maxZOffsetPosition);

        // For example, with the start at (0,0,0) and offsets (0,3,0), isOpen false makes closed
        // (0,0,0) and open (0,3,0), while isOpen true swaps the two.
        if (isOpen) {
            OpenPosition = StartPosition;
            ClosePosition = EndPosition;
        } else {
            ClosePosition = StartPosition;
            OpenPosition = EndPosition;
        }
        SetUpDoor();
    }

    void SetUpDoor() {
    }

    public void OpenDoor() {
        Debug.Log("opening Door:" + gameObject.name);
        // Snapping to the other end first means every call replays the full motion, even when the
        // door is already at its target.
        ObjToMove.transform.localPosition = ClosePosition;
        EndPosition = OpenPosition;
        StartMovement();
    }

    public void CloseDoor() {
        Debug.Log("closing Door:" + gameObject.name);
        ObjToMove.transform.localPosition = OpenPosition;
        EndPosition = ClosePosition;
        StartMovement();
    }

    public void StartMovement(){
        // Each call schedules its own run after startDelay, so repeated calls within the delay
        // each start the tween again.
        Invoke("StartMovementActions", startDelay);
    }

    void StartMovementActions(){
        // The previous tween is killed so that two tweens never pull the same transform at once.
        horizontalTween.Kill();
        if (!AnimateOnce) {
            // A loop count of -1 with Yoyo moves the object back and forth until StopMovement or
            // OnDisable kills the tween.
            horizontalTween = ObjToMove.transform.DOLocalMove(EndPosition, duration, false).SetEase(movementEase).SetLoops(-1, LoopType.Yoyo);
        } else {
            horizontalTween = ObjToMove.transform.DOLocalMove(EndPosition, duration, false).SetEase(movementEase).OnComplete(AnimationCompleted);
        }
    }

    void AnimationCompleted()
    {
        StopMovement();
    }

    public void StopMovement() {
        verticalTween.Kill();
        horizontalTween.Kill();
    }

    /// <summary>
    /// Disabling kills the tweens, so the door stops partway, and enabling it again does not resume
    /// the motion.
    /// </summary>
    void OnDisable() {
        verticalTween.Kill();
        horizontalTween.Kill();
    }
}
