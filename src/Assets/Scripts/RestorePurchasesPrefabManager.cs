/*
 * Restore-purchases panel. InitMe must run first, because it stores the shop controller that
 * Restore_BTN forwards to, and it gives the title and the button the same localized label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RestorePurchasesPrefabManager : MonoBehaviour {

    ShopPageController mShopPageController;


    [SerializeField]
    TextMeshProUGUI PanelTitle;
    [SerializeField]
    TextMeshProUGUI ButtonLabel;





    public void InitMe(ShopPageController mmShopPageController)
    {
        mShopPageController = mmShopPageController;
        PanelTitle.text = MyLocalizedStrings.current.GetLocalizedString("shopLabelRestorePurchases");
        ButtonLabel.text = MyLocalizedStrings.current.GetLocalizedString("shopLabelRestorePurchases");
    }

    public void Restore_BTN()
    {
        mShopPageController.RestorePurchases();
    }


}
