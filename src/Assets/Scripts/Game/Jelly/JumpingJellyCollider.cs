/*
 * Passes collisions on to the linked JumpingJelly, and shows its geometry on entering and hides it
 * on leaving any trigger named exactly VisibilityTrigger.
 */
using UnityEngine;

public class JumpingJellyCollider : MonoBehaviour
{

    [SerializeField]
    private JumpingJelly mJumpingJelly;

    private void OnCollisionEnter(Collision collision)
    {
        mJumpingJelly.OnCollision(collision);
    }

    void OnTriggerEnter(Collider other)
    {
        if( other.name == "VisibilityTrigger")
        {
            mJumpingJelly.ShowGeometry();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == "VisibilityTrigger")
        {
            mJumpingJelly.HideGeometry();
        }
    }


}
