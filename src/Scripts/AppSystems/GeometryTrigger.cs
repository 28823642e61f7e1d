/*
 * Shows or hides either this object's MeshRenderer or an assigned GameObject while an object
 * tagged VisibilityTrigger overlaps it, and can start and stop a MovingObjectsScript along with
 * it.
 */
using UnityEngine;

public class GeometryTrigger : MonoBehaviour{
    
    /// <summary>
    /// When false, only the MeshRenderer on this object is toggled and GameobjectToShowHide is left
    /// alone.
    /// </summary>
    public bool useGameObject = false;
    [SerializeField] private GameObject GameobjectToShowHide;

    [SerializeField] private bool ActivateMovingObject = false;
    [SerializeField] private MovingObjectsScript mMovingObjectsScript;

    /// <summary>
    /// Records trigger overlap so that the delayed start-up hide turns into a show if a trigger
    /// entered first.
    /// </summary>
    private bool shouldBeVisible = false;

    void Start()
    {
        // Hiding waits 0.034 seconds after Start, which leaves time for OnTriggerEnter to set
        // shouldBeVisible first.
        Invoke("HideGeometry", 0.034f);
    }

    void ShowGeometry(){

        if (useGameObject == false){
            gameObject.GetComponent<MeshRenderer>().enabled = true;
        }else{
            GameobjectToShowHide.SetActive(true);
        }


        if (ActivateMovingObject == true){
            mMovingObjectsScript.StartMovement();
        }
    }

    void HideGeometry(){

        if (shouldBeVisible){
            ShowGeometry();
            return;
        }


        if (useGameObject == false){
            gameObject.GetComponent<MeshRenderer>().enabled = false;
        }else{
            GameobjectToShowHide.SetActive(false);
        }


        if (ActivateMovingObject == true){
            mMovingObjectsScript.StopMovement();
        }
        
    }

    void OnTriggerEnter(Collider other){
        
        if (other.CompareTag("VisibilityTrigger")){
            shouldBeVisible = true;
            ShowGeometry();
        }
    }

    void OnTriggerExit(Collider other){

        if (other.CompareTag("VisibilityTrigger")){
            shouldBeVisible = false;
            HideGeometry();
        }
    }
}
