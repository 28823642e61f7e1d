/*
 * Keeps one pair of top and bottom colliders enabled to match the pitch of RingOfFireObject,
 * checked each physics step while the game is not over. The pitch falls into one of five ranges,
 * each owning one pair. A pair is only switched in when its top collider is off, so a steady angle
 * causes no work. A separate list of pair indices is disabled on a physics step through
 * RemoveCollidersInList once removeColliders is set.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class RingColliderSwitcher : MonoBehaviour
{
    [SerializeField] private GameObject RingOfFireObject;

    private float mAvatarRotation;


    [SerializeField] private Collider Collider_0_top;
    [SerializeField] private Collider Collider_0_bottom;
    [SerializeField] private Collider Collider_15_top;
    [SerializeField] private Collider Collider_15_bottom;
    [SerializeField] private Collider Collider_30_top;
    [SerializeField] private Collider Collider_30_bottom;
    [SerializeField] private Collider Collider_15B_top;
    [SerializeField] private Collider Collider_15B_bottom;
    [SerializeField] private Collider Collider_30B_top;
    [SerializeField] private Collider Collider_30B_bottom;


    /// <summary>
    /// removeColliders is the flag that makes FixedUpdate call RemoveCollidersInList for
    /// collidersToRemoveList.
    /// </summary>
    private int collidersToRemove = -1;
    private bool removeColliders = false;
    private List<int> collidersToRemoveList;

    // Start is called before the first frame update
    void Start()
    {
        // The list is created in Start, which Unity runs before this object's first FixedUpdate,
        // so RemoveCollidersInList finds it.
        collidersToRemoveList = new List<int>();
        DisableAllColliders();
    }

    void FixedUpdate()
    {
        // Switching stops once the game is over, but queued removals still run.
        if(GameController.current.isGameOver == false)
        {
            UpdateSwitcher();
        }
        if (removeColliders)
        {
            RemoveCollidersInList();
        }
    }

    /// <summary>
    /// Returns to the level pair and drops a pending removal request, leaving the queued indices in
    /// the list.
    /// </summary>
    public void InitSwitcher()
    {
        DisableAllColliders();
        removeColliders = false;
        Collider_0_top.enabled = true;
        Collider_0_bottom.enabled = true;
    }

    private void UpdateSwitcher()
    {
        // localEulerAngles reports x as 0 to 360. Values above 90 are shifted down by 360, so 350
        // becomes -10 while 20 stays 20.
        mAvatarRotation = RingOfFireObject.transform.localEulerAngles.x;
        if (mAvatarRotation > -1 && mAvatarRotation <= 90) ;
        else
        {
            mAvatarRotation -= 360;
        }
        // Ranges: (-10, 10) uses the 0 pair, (-25, -10] the 15 pair, -25 and below the 30 pair,
        // (10, 25) the 15B pair, and 25 and above the 30B pair. Exactly 10 falls to the final else
        // and gets the 0 pair. For example, 340 becomes -20 and selects the 15 pair.
        if (mAvatarRotation < 10 && mAvatarRotation > -10)
        {
            if (Collider_0_top.enabled == false)
            {
                DisableAllColliders();
                Collider_0_top.enabled = true;
                Collider_0_bottom.enabled = true;
            }
        }
        else if(mAvatarRotation <= -10 && mAvatarRotation > -25)
        {
            if (Collider_15_top.enabled == false)
            {
                DisableAllColliders();
                Collider_15_top.enabled = true;
                Collider_15_bottom.enabled = true;
            }
        }
        else if (mAvatarRotation <= -25)
        {
            if (Collider_30_top.enabled == false)
            {
                DisableAllColliders();
                Collider_30_top.enabled = true;
                Collider_30_bottom.enabled = true;
            }
        }



        else if (mAvatarRotation > 10 && mAvatarRotation < 25)
        {
            if (Collider_15B_top.enabled == false)
            {
                DisableAllColliders();
                Collider_15B_top.enabled = true;
                Collider_15B_bottom.enabled = true;
            }
        }
        else if (mAvatarRotation >= 25)
        {
            if (Collider_30B_top.enabled == false)
            {
                DisableAllColliders();
                Collider_30B_top.enabled = true;
                Collider_30B_bottom.enabled = true;
            }
        }
        else
        {
            if (Collider_0_top.enabled == false)
            {
                DisableAllColliders();
                Collider_0_top.enabled = true;
                Collider_0_bottom.enabled = true;
            }
        }
    }

    /// <summary>
    /// Disables every queued pair, then empties the list and clears the flag, so each request runs
    /// once.
    /// </summary>
    private void RemoveCollidersInList()
    {
        foreach (int collider in collidersToRemoveList)
        {
            DisableCollidersByIndex(collider);
        }

        collidersToRemoveList.Clear();
        removeColliders = false;
    }

    /// <summary>
    /// Index 0, 15 and 30 select the plain pairs, and -15 and -30 select the B pairs. Any other
    /// value is ignored.
    /// </summary>
    private void DisableCollidersByIndex(int indexToRemove)
    {
        switch (indexToRemove)
        {
            case 0:
                Collider_0_top.enabled = false;
                Collider_0_bottom.enabled = false;
                break;
            case 15:
                Collider_15_top.enabled = false;
                Collider_15_bottom.enabled = false;
                break;
            case 30:
                Collider_30_top.enabled = false;
                Collider_30_bottom.enabled = false;
                break;
            case -15:
                Collider_15B_top.enabled = false;
                Collider_15B_bottom.enabled = false;
                break;
            case -30:
                Collider_30B_top.enabled = false;
                Collider_30B_bottom.enabled = false;
                break;
            default:
                break;
        }
    }
    private void DisableAllColliders()
    {
        Collider_0_top.enabled = false;
        Collider_0_bottom.enabled = false;
        Collider_15_top.enabled = false;
        Collider_15_bottom.enabled = false;
        Collider_30_top.enabled = false;
        Collider_30_bottom.enabled = false;
        Collider_15B_top.enabled = false;
        Collider_15B_bottom.enabled = false;
        Collider_30B_top.enabled = false;
        Collider_30B_bottom.enabled = false;
    }

    void OnApplicationQuit()
    {
        StopAllCoroutines();
    }
}
