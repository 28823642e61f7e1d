using UnityEngine;

/*
- English: This class is the responsible for check player-collider point events. When the player
triggers this collider, it will call the event function for changing the current spawn point
*/


public class CheckColliderManager : MonoBehaviour
{
    [SerializeField]
    private CheckPointPrefabManager mCheckPointPrefabManager;

    [SerializeField]
    private Transform RespwanTransform;

    private void OnTriggerEnter(Collider other)
    {
        // Only the player's volume, identified by its object name, moves the respawn point. Other
        // colliders are ignored.
        if (other.name == "AvatarVolumeTrigger")
        {
            mCheckPointPrefabManager.OnCheckColliderTriggered(RespwanTransform);
        }
    }
}
