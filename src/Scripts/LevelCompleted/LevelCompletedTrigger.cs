/*
 * Forwards the first trigger entry by a collider named AvatarVolumeTrigger to the prefab manager;
 * hasTriggered blocks any later entries.
 */
using UnityEngine;

public class LevelCompletedTrigger : MonoBehaviour {

    [SerializeField] private LevelCompletedPrefabManager mLevelCompletedPrefabManager;
    private bool hasTriggered = false;

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "AvatarVolumeTrigger" && !hasTriggered)
        {
            mLevelCompletedPrefabManager.AvatarEnteredTrigger();
            hasTriggered = true;
        }        
    }
    
}//end class
