/*
 * Fills one achievement row from its public fields, which the caller sets before calling InitItem.
 * Locked rows show the lock image, the how-to text and the gem prize; unlocked rows show the icon
 * and reason and hide the prize and its gem image. Only the TextMeshPro fields are written.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AchievementItemPrefabManager : MonoBehaviour
{
    public Texture AchIcon;
    [SerializeField]
    private Texture LockedImage;
    public int PrizeGems;
    public bool isLocked;
    [SerializeField]
    private RawImage IconSlot;
    [SerializeField]
    private Text AchTitleText;
    [SerializeField]
    private TextMeshProUGUI AchTitleText_TM;
    [SerializeField]
    private Text AchHowToText;
    [SerializeField]
    private TextMeshProUGUI AchHowToText_TM;
    [SerializeField]
    private Text PrizeGemsText;
    [SerializeField]
    private TextMeshProUGUI PrizeGemsText_TM;
    [SerializeField]
    private GameObject GemsImageContainer;

    public string AchTitle = string.Empty;
    public string AchHowTo = string.Empty;
    public string AchReason = string.Empty;

    /// <summary>
    /// Both branches set the title, icon and second text and toggle the prize elements, so calling
    /// this again after changing isLocked updates the row.
    /// </summary>
    public void InitItem()
    {
        if (isLocked)
        {
            AchTitleText_TM.text = AchTitle; IconSlot.texture = LockedImage;
            AchHowToText_TM.text = AchHowTo; AchHowToText_TM.gameObject.SetActive(true);
            PrizeGemsText_TM.text = PrizeGems.ToString();PrizeGemsText_TM.gameObject.SetActive(true);GemsImageContainer.SetActive(true);                    
        }
        else
        {
            AchTitleText_TM.text = AchTitle; IconSlot.texture = AchIcon;
            AchHowToText_TM.text = AchReason; AchHowToText_TM.gameObject.SetActive(true);
            PrizeGemsText_TM.gameObject.SetActive(false);
            GemsImageContainer.SetActive(false);
        }
    }
}
