/*
 * Builds the scroller content for one item type. Awake clears the container, asks the subclass's
 * GetObjectsList to fill the name and string-ID lists, and creates one UIScrollingItemSlot per
 * name with its index, type, scroller and render-texture manager. Each slot's lock state comes
 * from ArcadeLockedContentsManager, and the last slot is marked coming soon. The scroll snap
 * component is then turned off and on so it restarts over the new children. UpdateScrollingItems
 * later re-runs each slot's InitMe.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

public abstract class UIScrollingItemsGeneratorAbstract : MonoBehaviour
{
    HorizontalScrollSnap mHorizontalScrollSnap;

    [SerializeField] GameObject scrollingContentsContainer;
    [SerializeField] AvatarRenderTextureManagerAbstract mAvatarRenderTextureManagerAbstract;
    [SerializeField] GameObject UIScrollingSlotPrefab;

    [SerializeField] protected UIScrollingItemSlotType GeneratorType;
    protected List<string> ObjectsNamesList;
    protected List<string> ObjectsStringIDList;

    void Awake()
    {
        mHorizontalScrollSnap = GetComponent<HorizontalScrollSnap>();

        mHorizontalScrollSnap.gameObject.SetActive(false);

        InitMe();
    }

    protected List<GameObject> ScrollingItemsList;

    private void RemoveScrollingItems()
    {
        // Walks backwards and destroys immediately, so each child is gone before the next index is
        // read and the container is empty before new slots are added.
        for (int Index = scrollingContentsContainer.transform.childCount - 1; Index >= 0; Index--)
        {
            DestroyImmediate(scrollingContentsContainer.transform.GetChild(Index).gameObject);
        }
    }

    /// <summary>
    /// Must fill ObjectsNamesList and ObjectsStringIDList; they are read in parallel by index, so
    /// the ID list needs at least as many entries.
    /// </summary>
    public abstract void GetObjectsList();

    public void UpdateScrollingItems()
    {
        foreach (GameObject slotObj in ScrollingItemsList)
        {
            UIScrollingItemSlot slot = slotObj.GetComponent<UIScrollingItemSlot>();
            slot.InitMe();
        }
    }

    private void InitMe()
    {
        RemoveScrollingItems();
        GetObjectsList();
        GenerateScrollingItems();

        mHorizontalScrollSnap.gameObject.SetActive(false);
        mHorizontalScrollSnap.RestartOnEnable = true;
        mHorizontalScrollSnap.gameObject.SetActive(true);
    }

    private void GenerateScrollingItems()
    {
        ScrollingItemsList = new List<GameObject>();
        // The list index becomes SlotIndex, which the slot compares with the scroller page.
        for (int Index = 0; Index < ObjectsNamesList.Count; Index++)
        {
            GameObject SlotObj = Instantiate(UIScrollingSlotPrefab, scrollingContentsContainer.transform);
            ScrollingItemsList.Add(SlotObj);

            UIScrollingItemSlot scrollingSlot = SlotObj.GetComponent<UIScrollingItemSlot>();

            scrollingSlot.ObjectName = ObjectsNamesList[Index];
            scrollingSlot.ObjectNameID = ObjectsStringIDList[Index];

            scrollingSlot.SlotIndex = Index;
            scrollingSlot.myScrollSnapComponent = mHorizontalScrollSnap;
            scrollingSlot.ItemType = GeneratorType;
            scrollingSlot.mAvatarRenderTextureManager = mAvatarRenderTextureManagerAbstract;

            string ContentAvailableTypeString = null;

            //over engineering for scability
            if (scrollingSlot.ItemType == UIScrollingItemSlotType.Avatar)
            {               
                // The lock key is the content type, then "@", then the index, e.g. the type
                // followed by "@2" for the third avatar; other types leave the key null.
                ContentAvailableTypeString = ContentAvailableType.Avatar + "@" + Index.ToString();
            }
            else
            if (scrollingSlot.ItemType == UIScrollingItemSlotType.Planet)
            {
                ContentAvailableTypeString = ContentAvailableType.Planet + "@" + Index.ToString();
            }
            else
            {
                Debug.LogError("GenerateScrollingItems - Type not implemented, Unable to check if it is Unlocked: " + scrollingSlot.ItemType);
            }

            scrollingSlot.isLocked = !ArcadeLockedContentsManager.current.isUnlocked(ContentAvailableTypeString);

            if (Index == ObjectsNamesList.Count - 1)
            {
                scrollingSlot.showComingSoonHere = true;
            }

            scrollingSlot.InitMe();
        }
    }
}
