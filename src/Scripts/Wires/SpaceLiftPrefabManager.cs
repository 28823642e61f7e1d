/*
 * Runs one space-lift segment between a start object and an end object. On Awake it finds the
 * GameController and stretches a line mesh between the two ends. SpaceLiftTrigger parts report
 * when the avatar leaves the start, which starts the ride through GameController, and when it
 * enters the end. They also report collisions, which destroy the lift. Lifts chain through
 * nextSpaceLift: only a lift with no successor stops the ride at its end, and destroying a lift
 * hides every later lift in the chain too.
 */
using UnityEngine;

public class SpaceLiftPrefabManager : MonoBehaviour{


    [SerializeField] private SpaceLiftPrefabManager nextSpaceLift;

    /// <summary>
    /// Set by StartLift and cleared by StopLift; while it is set, StartLift ignores repeat calls,
    /// and the preceding lift's StopLift reads it to avoid ending a ride this lift is still
    /// carrying.
    /// </summary>
    bool isActive = false;

    [SerializeField] private GameObject GeometryContainer;
    [SerializeField] private GameObject StartObj;
    [SerializeField] private GameObject LineObj;
    [SerializeField] private GameObject EndObj;

    [SerializeField] private AudioSource LiftAudio;

    [SerializeField] private float speed = 1f;
    [SerializeField] private float endSpeed = 1f;

    GameController mGameController;


    void Awake(){
        InitMe();
    }

    void InitMe(){

        // StartLift and StopLift use this reference without a null check, so a GameController must
        // exist in the scene at Awake.
        mGameController = GameObject.FindObjectOfType<GameController>();

        DrawSpaceLift();
    }


   void StartLift(){

        if (isActive){
            return;
        }

        isActive = true;
        
        mGameController.StartSpaceLift(StartObj, EndObj, speed, endSpeed);

        LiftAudio.pitch = Random.Range(0.7f, 1.1f);
        LiftAudio.Play();
    }

    void StopLift(){

        if (nextSpaceLift != null && nextSpaceLift.isActive){
            return;
        }

        isActive = false;
        
        mGameController.EndSpaceLift(endSpeed);
    }

    void DrawSpaceLift(){

        Vector3 Start = StartObj.transform.position;
        Vector3 End = EndObj.transform.position;

        
        LineObj.transform.position = (Start + End) * 0.5f;

        // Distance is measured in the x-y plane only, so depth is ignored: ends at (0,0) and (3,4)
        // give a line length of 5.
        float mDistance = Mathf.Sqrt(Mathf.Pow(End.x - Start.x, 2) + Mathf.Pow(End.y - Start.y, 2));

        Vector3 NewScale = new Vector3(mDistance, 0.05f, 1);

        LineObj.transform.localScale = NewScale;

        // Pointing local x from Start toward End lines up the x-scaled line with both ends.
        LineObj.transform.right = (End - Start).normalized;


        if (nextSpaceLift != null){
            EndObj.GetComponent<Renderer>().enabled = false;
        }
    }

    public void TriggerEntered(Collider other){

        // An end hit while the lift is not running means the avatar never rode it, so this lift
        // and all later lifts are hidden.
        if (isActive == false){
            //End Trigger
            DestroySpaceLift();
            return;
        }
        
        Debug.Log("SpaceLift: TriggerEntered Ending Lift");


        // A chained lift does not stop the ride here; it only hides its geometry and leaves the
        // ride to the next lift.
        if (nextSpaceLift == null){
            StopLift();
        }
        
        HideGeometry();
    }

    public void TriggerExited(Collider other){

        Debug.Log("SpaceLift: TriggerExited Starting Lift");

        StartLift();
    }

    public void CollisionEntered(Collision collision){

        Debug.Log("SpaceLift: CollisionEntered Destroing Lift, if is not active...");
        
        // The lift is destroyed whether or not it is running; DestroySpaceLift stops it first if
        // it is active.
        DestroySpaceLift();
    }

    void DestroySpaceLift(){

        if (isActive == true){
            StopLift();
        }

        if (nextSpaceLift != null){
            // Each next lift runs DestroySpaceLift in turn, so the hide spreads down the whole
            // chain.
            nextSpaceLift.PrevLiftHasBeenDestroyed();
        }

        HideGeometry();

        return;
    }

    void HideGeometry(){
        GeometryContainer.SetActive(false);
    }

    public void PrevLiftHasBeenDestroyed(){
        DestroySpaceLift();
    }
}
