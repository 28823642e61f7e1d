/*
 * Drives one slot of a horizontal snapping scroller that shows either an avatar or a planet: it
 * crops its picture from a shared render texture by SlotIndex, shows a lock overlay and the
 * localized name. The generator fills the public fields and calls InitMe, which runs again on
 * Unlock or on a refresh. Start subscribes to the scroller's page-change event, and each change
 * selects the slot whose SlotIndex matches the new page and deselects the others. Selection
 * reveals the name, the price of a locked avatar, and for planets an animated completion fill; the
 * two buttons forward to the unlock window or to level select.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class UIScrollingItemSlot : MonoBehaviour
{
    public AvatarRenderTextureManagerAbstract mAvatarRenderTextureManager;

    [SerializeField] Text ObjectNameLabel;
    [SerializeField] Text ObjectPriceLabel;
    /// <summary>
    /// True only while this slot is a locked avatar, so SelectMe and DeselectMe toggle the price
    /// label just in that case.
    /// </summary>
    bool ShowPrice = false;

    public HorizontalScrollSnap myScrollSnapComponent;

    public string ObjectName;
    public string ObjectNameID;

    [SerializeField] RawImage mRawImage;
    [SerializeField] Image LockedImage;
    [SerializeField] GameObject AvatarHighLight;
    [SerializeField] Image PlanetLevelSelectImage;

    public UIScrollingItemSlotType ItemType;

    public int SlotIndex;
    private int SelectedIndex;
    public int ScrollerPage;

    bool isSelected;

    public bool showComingSoonHere;
    [SerializeField] Text ComingSoonText;

    public bool isLocked = true;
    public float FillPercentage;
    [SerializeField] Image CompletitionImageFill;
    Coroutine CompletitionAnimation;

    // Start is called before the first frame update
    void Start()
    {
        // Needs myScrollSnapComponent set beforehand; the generator assigns it right after
        // instantiation, before Start runs.
        myScrollSnapComponent.OnSelectionPageChangedEvent.AddListener(OnSelectionChanged);
    }

    private void OnDisable()
    {
    }

    public void InitMe()
    {
        // Each call first hides the price and highlight, so a repeated InitMe after Unlock starts
        // from a clean state and shows them again only if the slot is still a locked avatar.
        if (ObjectPriceLabel)
        {
            ObjectPriceLabel.gameObject.SetActive(false);
            ShowPrice = false;
        }

        if (AvatarHighLight)
        {
            AvatarHighLight.SetActive(false);
        }

        mRawImage.uvRect = mAvatarRenderTextureManager.GetRectFromAvatarSlot(SlotIndex);

        if (isLocked)
        {
            LockedImage.gameObject.SetActive(true);
        }
        else//!isLocked = item is unlocked
        {
            LockedImage.gameObject.SetActive(false);
        }

        switch (ItemType)
        {
            case UIScrollingItemSlotType.Avatar:
                // Applies the scroller's current page after 0.2 seconds instead of waiting for a
                // page change, so the avatar gets its selected or deselected look from the start.
                Invoke("DelayedCheck", .2f);
                if (isLocked == true)
                {
                    ShowPrice = true;
                    ObjectPriceLabel.gameObject.SetActive(true);
                    // The "n0" format adds group separators and no decimals, e.g. 12500 becomes
                    // "12,500" under an English culture.
                    ObjectPriceLabel.text = string.Format("{0:n0}", UnlockWithGemsManager.current.AvatarPriceToUnlock(SlotIndex));

                    // The highlight appears only when the player's gems cover the price.
                    if (UnlockWithGemsManager.current.AvatarPriceToUnlock(SlotIndex) <= MyDataManager.playerResources.gems)
                    {
                        AvatarHighLight.SetActive(true);
                    }
                }
                    
                break;

            case UIScrollingItemSlotType.Planet:
                if (!isLocked)
                {
                    // A locked planet keeps whatever FillPercentage it had; the value is fetched
                    // only once the planet is unlocked.
                    FillPercentage = ArcadeScoreManager.current.GetPlanetCompletitionPercentage(SlotIndex);
                    PlanetLevelSelectImage.gameObject.SetActive(true);
                }
                else
                {
                    PlanetLevelSelectImage.gameObject.SetActive(false);
                }
                break;

            default:
                break;
        }

        ObjectNameLabel.text = MyLocalizedStrings.current.GetLocalizedString(ObjectName);
        
        if (showComingSoonHere == true)
        {
            ComingSoonText.text = MyLocalizedStrings.current.GetLocalizedString("labelComingSoon");
            ComingSoonText.gameObject.SetActive(true);
        }
        else
        {
            ComingSoonText.gameObject.SetActive(false);
        }
    }

    void DelayedCheck()
    {
        OnSelectionChanged(myScrollSnapComponent.CurrentPage);
    }

    public void Unlock()
    {
        isLocked = false;
        // Re-runs the whole setup so the lock overlay, price and planet fill reflect the new
        // state.
        InitMe();
    }

    void OnSelectionChanged(int index)
    {
        SelectedIndex = index;
        CheckSelection(index);
    }

    void CheckSelection(int index)
    {
        // The page number is compared directly with SlotIndex, which the generator assigns in
        // child order.
        if (index == SlotIndex)
        {
            SelectMe();
        }
        else
        {
            DeselectMe();
        }
    }

    public void SelectMe()
    {
        ObjectNameLabel.gameObject.SetActive(true);
        isSelected = true;

        // Each selection restarts the planet fill from zero; deselection hides it.
        UpdateCompletition();

        if (ShowPrice == true && ObjectPriceLabel)
        {
            ObjectPriceLabel.gameObject.SetActive(true);
        }
    }

    public void DeselectMe()
    {
        ObjectNameLabel.gameObject.SetActive(false);
        isSelected = false;

        UpdateCompletition();

        if (ShowPrice == true && ObjectPriceLabel)
        {
            ObjectPriceLabel.gameObject.SetActive(false);
        }
    }

    private void UpdateCompletition()
    {
        switch (ItemType)
        {
            case UIScrollingItemSlotType.Avatar:
                break;

            case UIScrollingItemSlotType.Planet:
                if (isSelected)
                {
                    CompletitionImageFill.gameObject.SetActive(true);
                    // Stops an earlier run first so two coroutines never add to the same fill at
                    // once.
                    if (CompletitionAnimation != null)
                        StopCoroutine(CompletitionAnimation);
                    CompletitionImageFill.fillAmount = 0;
                    CompletitionAnimation = StartCoroutine(UpdateCompletitionAnimation());
                }
                else
                {
                    CompletitionImageFill.gameObject.SetActive(false);
                }
                break;

            default:
                break;
        }
    }

    IEnumerator UpdateCompletitionAnimation()
    {
        // Ten steps 0.04 seconds apart fill the bar over about 0.4 seconds; e.g. FillPercentage
        // 0.65 adds 0.065 per step.
        int steps = 10;
        float stepToAdd = FillPercentage / steps;

        for (int i = 0; i < steps; i++)
        {
            CompletitionImageFill.fillAmount = CompletitionImageFill.fillAmount + stepToAdd;


            // The clamp keeps float rounding from pushing the sum past the target before the last
            // step.
            if (CompletitionImageFill.fillAmount > FillPercentage)
            {
                CompletitionImageFill.fillAmount = FillPercentage;
            }

            yield return new WaitForSeconds(.04f);
        }

        // Sets the exact target after the loop, removing any leftover rounding error.
        CompletitionImageFill.fillAmount = FillPercentage;
        yield return null;
    }


    public void UnlockImage_BTN()
    {
        Debug.Log("UnlockImage_BTN type:" + ItemType.ToString() + " slotIndex:" + SlotIndex.ToString());

        switch (ItemType)
        {
            case UIScrollingItemSlotType.Avatar:
                // Avatars pass SlotIndex as the last argument with the ring context, planets pass
                // it as the first with the planet context, and the unused positions get -1.
                UnlockWithGemsManager.current.OpenUnlockWindow(-1, -1, UnlockWithGemsContext.UnlockRing, SlotIndex);
                break;

            case UIScrollingItemSlotType.Planet:
                UnlockWithGemsManager.current.OpenUnlockWindow(SlotIndex, -1, UnlockWithGemsContext.UnlockPlanet, -1);
                break;

            default:
                break;
        }
    }

    public void PlanetLevelSelect_BTN()
    {
        Debug.Log("PlanetLevelSelect_BTN type:" + ItemType.ToString() + " slotIndex:" + SlotIndex.ToString());

        switch (ItemType)
        {
            case UIScrollingItemSlotType.Avatar:           
                break;

            case UIScrollingItemSlotType.Planet:
                MainGameSceneController.current.PlanetLevelSelect_BTN();
                break;

            default:
                break;
        }
    }
}
