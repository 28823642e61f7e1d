/*
 * Keeps a pool of floating text items. Start waits 0.2 s, then destroys whatever is under
 * ItemsContainer and fills the list with ten fresh prefab instances. PlaceContextualItem takes the
 * first item flagged available, or creates one more when all are busy. The pool therefore grows
 * with demand and never shrinks, and items return themselves when their animation ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InGameContextualInfoManager : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; if more than one instance wakes, the last one to do so wins.
    /// </summary>
    public static InGameContextualInfoManager current;

    [SerializeField]
    private GameObject CtxItemPrefab1;
    public Transform LevelContainer;
    public Transform ItemsContainer;

    private List<InGameContextualItemPrefabManager> ItemsList;

    private int startSize = 10;

    private bool canGrow = true;

    private void Awake()
    {
        current = this;
    }

    // Use this for initialization
    void Start()
    {
        InitMe();
    }

    private void InitMe()
    {
        Invoke("DelayedInit", 0.2f);
    }

    private void DelayedInit()
    {
        DeleteElements();

        // ItemsList exists only after this runs, 0.2 s after Start.
        ItemsList = new List<InGameContextualItemPrefabManager>();
        for (int a = 0; a < startSize; a++)
        {
            AddItemToList();
        }
    }

    private void DeleteElements()
    {
        // Destroy takes effect at the end of the frame, so destroying children here does not
        // disturb the loop over the transform.
        foreach (Transform child in ItemsContainer)
        {
            Destroy(child.gameObject);
        }
    }

    private InGameContextualItemPrefabManager AddItemToList()
    {
        var item = Instantiate(CtxItemPrefab1, ItemsContainer);
        var ItemScr = item.GetComponent<InGameContextualItemPrefabManager>();
        ItemScr.InitInList(this);
        ItemsList.Add(ItemScr);

        return ItemScr;
    }

    public void PlaceContextualItem(InGameContextualItemType type, string text, Vector3 position, Transform parent = null, int textsizeIndex = 0)
    {
        var item = GetAvailableItem();

        item.SetAndStartItem(type, text, position, parent, textsizeIndex);
    }

    private InGameContextualItemPrefabManager GetAvailableItem()
    {
        foreach (InGameContextualItemPrefabManager item in ItemsList)
        {
            if (item.isAvailable)
            {
                return item;
            }
        }

        return AddItemToList();
    }

}
