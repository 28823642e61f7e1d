/*
 * Passes physics events from one space-lift part to its SpaceLiftPrefabManager. Leaving a start
 * trigger or entering an end trigger is passed on only for the collider named AvatarVolumeTrigger
 * and only when isStart or isEnd is set; every collision is passed on unfiltered.
 */
using UnityEngine;

public class SpaceLiftTrigger : MonoBehaviour{

    [SerializeField] private SpaceLiftPrefabManager mSpaceLiftPrefabManager;

    public bool isStart = false;
    public bool isEnd = false;
    public bool isLine = false;


    void OnTriggerEnter(Collider other){

        if (isEnd == true && other.name == "AvatarVolumeTrigger"){
            mSpaceLiftPrefabManager.TriggerEntered(other);
        }
    }

    void OnTriggerExit(Collider other){

        if (isStart == true && other.name == "AvatarVolumeTrigger"){
            mSpaceLiftPrefabManager.TriggerExited(other);
        }
    }

    void OnCollisionEnter(Collision collision){
        mSpaceLiftPrefabManager.CollisionEntered(collision);
    }
}
