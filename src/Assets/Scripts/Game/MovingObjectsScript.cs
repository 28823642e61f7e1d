/*
 * Moves an object between its start position and a fixed offset from it using a DOTween local-move
 * tween. Start fixes both end points, so StartMovement must come after Start. After an optional
 * delay, the object either bounces back and forth forever or moves once and then deactivates this
 * object.
 */
using DG.Tweening;
using UnityEngine;

public class MovingObjectsScript : MonoBehaviour
{
	public float maxXOffsetPosition;
	public float maxYOffsetPosition;
	public float maxZOffsetPosition;

	public float startDelay;

	public bool AnimateOnce;

	public float duration = 1f;
	Tween verticalTween;
	Tween horizontalTween;

	[SerializeField]
	private GameObject ObjToMove;

	private Vector3 StartPosition;

	private Vector3 EndPosition;

    [SerializeField]
    private Ease movementEase = Ease.InOutCubic;

    public bool AddRandomDeltas;
    public float deltaXmin;
    public float deltaXmax;

    public float deltaYmin;
    public float deltaYmax;

    public float deltaZmin;
    public float deltaZmax;


    // Use this for initialization
    void Start()
	{
		verticalTween.ForceInit();
		horizontalTween.ForceInit();

		if (!this.ObjToMove)
		{
			ObjToMove = this.gameObject;
		}

        if(AddRandomDeltas)
        {
            float delta_x = Random.Range(this.deltaXmin, this.deltaXmax);
            float delta_y = Random.Range(this.deltaYmin, this.deltaYmax);
            float delta_z = Random.Range(this.deltaZmin, this.deltaZmax);

            // The random shift is applied before StartPosition is read, so both end points include
            // it.
            ObjToMove.transform.localPosition = new Vector3(this.ObjToMove.transform.localPosition.x + delta_x, this.ObjToMove.transform.localPosition.y + delta_y, this.ObjToMove.transform.localPosition.z + delta_z);
        }

		StartPosition = ObjToMove.transform.localPosition;
		// Example: start (0,1,0) with offsets (2,0,0) gives an end point of (2,1,0).
		EndPosition = StartPosition + new Vector3(maxXOffsetPosition, maxYOffsetPosition, maxZOffsetPosition);
	}



	public void StartMovement()
	{
		// Invoke looks the method up by its name, so renaming StartMovementActions stops the
		// movement silently.
		Invoke("StartMovementActions", startDelay);
	}

	void StartMovementActions()
	{

		if (!AnimateOnce)
		{
			// A loop count of -1 with Yoyo repeats forever, running end to start and back again.
			horizontalTween = ObjToMove.transform.DOLocalMove(EndPosition, duration, false)
			.SetEase(movementEase)
			.SetLoops(-1, LoopType.Yoyo);
		}
		else
		{
			horizontalTween = ObjToMove.transform.DOLocalMove(EndPosition, duration, false)
			.SetEase(movementEase).OnComplete(AnimationCompleted);
			
		}
	}

	void AnimationCompleted()
	{
		StopMovement();
		// Deactivating this object also runs OnDisable, which kills the tweens again.
		this.gameObject.SetActive(false);
	}

	public void StopMovement()
	{
		verticalTween.Kill();
		horizontalTween.Kill();

	}

	void OnDisable()
	{
		verticalTween.Kill();
		horizontalTween.Kill();
	}
}
