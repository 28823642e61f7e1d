/*
 * One pooled floating label. InitInList links it to its pool manager and parks it, hidden, under
 * ItemsContainer. SetAndStartItem marks it busy, moves it under LevelContainer with a colour for
 * its type, and places and sizes the text. It then raises the geometry 0.4 units while fading the
 * text over 0.8 s. When the rise completes, ResetItem kills both tweens, hides and clears the
 * item, reparents it and flags it available.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InGameContextualItemPrefabManager : MonoBehaviour
{
    [SerializeField]
    private GameObject GeometryContainer;
    [SerializeField]
    private TMPro.TextMeshPro itemText;

    [SerializeField]
    private Color DefaultTextColor;
    [SerializeField]
    private Color PUP2xTextColor;
    [SerializeField]
    private Color PUP3xTextColor;

    private InGameContextualInfoManager mInGameContextualInfoManager;

    private Tween ItemTween;
    private Tween AlphaTween;

    public bool isAvailable = true;

    

    public void InitInList(InGameContextualInfoManager manager)
    {
        mInGameContextualInfoManager = manager;
        ResetItem();
    }

    public void SetAndStartItem(InGameContextualItemType type, string text, Vector3 position, Transform parent = null, int textsizeIndex = 0)
    {
        isAvailable = false;

        // All power-up types share the 2x colour. A type not listed here keeps its current parent
        // (ItemsContainer after a reset) and the colour from its last use.
        switch (type)
        {
            case InGameContextualItemType.GemsValue:
                gameObject.transform.parent = mInGameContextualInfoManager.LevelContainer;
                itemText.color = DefaultTextColor;
                break;
            case InGameContextualItemType.PwrUP:
            case InGameContextualItemType.PwrUp_2x:
            case InGameContextualItemType.PwrUp_3x:
                gameObject.transform.parent = mInGameContextualInfoManager.LevelContainer;
                itemText.color = PUP2xTextColor;
                break;
            case InGameContextualItemType.PwrUp_CollectAllVolume:
                gameObject.transform.parent = mInGameContextualInfoManager.LevelContainer;
                itemText.color = PUP2xTextColor;
                break;
            default:
                break;
        }

        // The position is in world space and is applied after reparenting.
        gameObject.transform.position = position;
        itemText.text = text;
        // Indexes 0, 1 and 2 select 1.95, 2.1 and 2.35; any other index keeps the previous font
        // size.
        if(textsizeIndex == 0)
        {
            itemText.fontSize = 1.95f;
        }
        else if (textsizeIndex == 1)
        {
            itemText.fontSize = 2.1f;
        }
        else if (textsizeIndex == 2)
        {
            itemText.fontSize = 2.35f;

        }
        GeometryContainer.SetActive(true);

        
        ItemTween = GeometryContainer.transform.DOLocalMove(new Vector3(0, 0.4f, 0), 0.8f, false).SetEase(Ease.OutCubic).OnComplete(() => { ResetItem(); });
        // Fades to zero alpha over the same 0.8 s as the rise. InCubic keeps the text mostly
        // visible while the OutCubic rise covers most of its distance.
        AlphaTween = itemText.DOColor(new Color(itemText.color.r, itemText.color.g, itemText.color.b, 0), 0.8f).SetEase(Ease.InCubic);
    }

    private void ResetItem()
    {
        isAvailable = true;
        ItemTween.Kill();
        AlphaTween.Kill();
        // Zeroing the local position undoes the rise, so the next use starts from the item's own
        // position.
        GeometryContainer.transform.localPosition = new Vector3(0, 0, 0);
        GeometryContainer.SetActive(false);
        itemText.text = string.Empty;
        gameObject.transform.parent = mInGameContextualInfoManager.ItemsContainer;
    }

}
