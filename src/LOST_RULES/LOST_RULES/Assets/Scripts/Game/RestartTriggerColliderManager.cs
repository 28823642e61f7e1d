using UnityEngine;

/*
- English: This class manages the colllider(stands behind the checkpoint colliders) responsible for calling the restart events

-
- Italiano: Questa classe gestisce il collider(sta dietroa quello del checkpoint) responsabile di chiamare gli eventi del restart
*/

public class RestartTriggerColliderManager : MonoBehaviour
{
    [SerializeField]
    private CheckPointPrefabManager mCheckPointPrefabManager;

    private void OnTriggerEnter(Collider other)
    {
        // Only the player's volume triggers this. The handler deactivates the
        // RestartTriggerCollider object, so repeat entries depend on that object.
        if (other.name == "AvatarVolumeTrigger")
        {
            mCheckPointPrefabManager.OnRestartTriggerColliderEnter();
        }
    }


}
