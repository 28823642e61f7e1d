/*
 * Instantiates a set of prefabs as scene objects placed in slots, and maps slot numbers to cells
 * of a 4x4 grid. Awake waits 0.2 s, then InitMe asks the subclass to fill AvatarsList with
 * prefabs. It then creates each one under AvatarContainer at the matching position transform and
 * sets isInitialized. Subclasses check that flag before animating the list. GetRectFromAvatarSlot
 * turns a slot number into a normalized quarter-by-quarter Rect.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public abstract class AvatarRenderTextureManagerAbstract : MonoBehaviour
{
    /// <summary>
    /// Holds prefabs right after GetAvatarsList, then the spawned instances once InitMe has run;
    /// the list index is the slot ID.
    /// </summary>
    protected List<GameObject> AvatarsList;

    [SerializeField]
    private List<Transform> AvatarPositionsTransform;

    [SerializeField]
    private GameObject AvatarContainer;

    /// <summary>
    /// Becomes true only at the end of InitMe; before that AvatarsList may still hold prefabs or be
    /// null.
    /// </summary>
    protected bool isInitialized = false;
    // Use this for initialization
    void Awake()
    {
        // Invoke looks the method up by name, so renaming InitMe stops initialization without any
        // compile error.
        Invoke("InitMe", 0.2f);
    }

    void InitMe()
    {
        GetAvatarsList();
        for (int i = 0; i < AvatarsList.Count; i++)
        {
            GameObject avatar = Instantiate(AvatarsList[i], AvatarContainer.transform);
            avatar.transform.localPosition = AvatarPositionsTransform[i].localPosition;
            // Replacing the prefab with its instance makes GetAvatarBySlotID and the subclasses'
            // tweens act on the object in the scene.
            AvatarsList[i] = avatar;
        }
        isInitialized = true;
    }

    public abstract void GetAvatarsList();

    public virtual void OnAvatarSelected(int slotID = -5)
    {
        Debug.Log("AvatarRenderTextureManager Avatar page Selected: " + slotID.ToString());
    }

    /// <summary>
    /// Before InitMe this returns a prefab or fails on a null list; an index outside the list
    /// throws.
    /// </summary>
    public GameObject GetAvatarBySlotID(int slotID)
    {
        return AvatarsList[slotID];
    }

    /// <summary>
    /// Slots fill each row from right to left, starting at the top row: slot 5 gives x = 2 * 0.25 =
    /// 0.5 and y = 2 * 0.25 = 0.5. Any number outside 0–15 falls back to slot 0's cell at (0.75,
    /// 0.75).
    /// </summary>
    public Rect GetRectFromAvatarSlot(int Slot)
    {
        float width = 1f / 4f;
        float height = 1f / 4f;

        Rect resultRect;
        switch (Slot)
        {
            case 0:
                resultRect = new Rect(3 * width, 3 * height, width, height);
                break;
            case 1:
                resultRect = new Rect(2 * width, 3 * height, width, height);
                break;
            case 2:
                resultRect = new Rect(1 * width, 3 * height, width, height);
                break;
            case 3:
                resultRect = new Rect(0 * width, 3 * height, width, height);
                break;
            case 4:
                resultRect = new Rect(3 * width, 2 * height, width, height);
                break;
            case 5:
                resultRect = new Rect(2 * width, 2 * height, width, height);
                break;
            case 6:
                resultRect = new Rect(1 * width, 2 * height, width, height);
                break;
            case 7:
                resultRect = new Rect(0 * width, 2 * height, width, height);
                break;
            case 8:
                resultRect = new Rect(3 * width, 1 * height, width, height);
                break;
            case 9:
                resultRect = new Rect(2 * width, 1 * height, width, height);
                break;
            case 10:
                resultRect = new Rect(1 * width, 1 * height, width, height);
                break;
            case 11:
                resultRect = new Rect(0 * width, 1 * height, width, height);
                break;
            case 12:
                resultRect = new Rect(3 * width, 0 * height, width, height);
                break;
            case 13:
                resultRect = new Rect(2 * width, 0 * height, width, height);
                break;
            case 14:
                resultRect = new Rect(1 * width, 0 * height, width, height);
                break;
            case 15:
                resultRect = new Rect(0 * width, 0 * height, width, height);
                break;
            default:
                resultRect = new Rect(3 * width, 3 * height, width, height);
                break;
        }

        return resultRect;
    }
}
