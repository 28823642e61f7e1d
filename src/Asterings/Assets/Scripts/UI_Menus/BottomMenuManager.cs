/*
 * Bottom navigation bar with four buttons, localized labels and a tap sound. SetSelectedButton
 * highlights the button for a scene name by swapping in a copied ColorBlock, and ToggleBottomMenu
 * shows or hides the bar after a short delay. The object deactivates itself in Awake, so it stays
 * hidden until something activates it, such as ToggleBottomMenu(true).
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomMenuManager : MonoBehaviour
{


    [SerializeField]
    Button BTN_Shop;
    [SerializeField]
    Text BTN_ShopLabel;
    [SerializeField]
    Button BTN_Leaderboards;
    [SerializeField]
    Text BTN_LeaderboardsLabel;
    [SerializeField]
    Button BTN_Social;
    [SerializeField]
    Text BTN_SocialLabel;
    [SerializeField]
    Button BTN_Settings;
    [SerializeField]
    Text BTN_SettingsLabel;
    [SerializeField]
    AudioSource TapSound;


    [SerializeField]
    RectTransform MenuBackgroundPanel;

    static float rr = 236f/255f;
    /// <summary>
    /// gg has no initializer and is therefore 0, so the selected color is (236/255, 0, 140/255, 1).
    /// </summary>
    static float gg;
    static float bb = 140f / 255f;
    static float aa = 255f/255f;

    Color selectedButtonColor = new Color(rr, gg, bb, aa);

    ColorBlock selectedColorBlock;
    ColorBlock defaultColorBlock;


    bool bottomMenuVisibility;




    // Use this for initialization
    void Awake()
    {
        // Both blocks start from the shop button's colors, so every button takes the shop button's
        // style when reset; only the normal and highlighted colors differ in the selected block.
        defaultColorBlock = BTN_Shop.colors;
        selectedColorBlock = defaultColorBlock;
        selectedColorBlock.normalColor = selectedButtonColor;
        selectedColorBlock.highlightedColor = selectedButtonColor;
        // With the object inactive from here on, Unity defers Start, and with it LocalizeMenu,
        // until the bar is first activated.
        this.gameObject.SetActive(false);


    }

    void Start()
    {

        LocalizeMenu();

    }

    public void LocalizeMenu()
    {

        BTN_ShopLabel.text = MyLocalizedStrings.current.GetLocalizedString("menuShop");
        BTN_LeaderboardsLabel.text = MyLocalizedStrings.current.GetLocalizedString("menuLeaderboard");
        BTN_SocialLabel.text = MyLocalizedStrings.current.GetLocalizedString("menuSocial");
        BTN_SettingsLabel.text = MyLocalizedStrings.current.GetLocalizedString("menuSettings");

    }





    /// <summary>
    /// Resets all four buttons, then highlights one. Any name other than the three handled,
    /// including one for the social button, leaves every button at the default. The tap sound gets
    /// a random pitch between 0.7 and 1.15 and is skipped when its object is inactive.
    /// </summary>
    public void SetSelectedButton(string selectedButton)
    {
        TapSound.pitch = Random.Range(0.7f, 1.15f);
        if(TapSound.gameObject.activeSelf)
            TapSound.Play();

        BTN_Shop.colors = defaultColorBlock;
        BTN_Leaderboards.colors = defaultColorBlock;
        BTN_Social.colors = defaultColorBlock;
        BTN_Settings.colors = defaultColorBlock;

        switch (selectedButton)
        {
            case "ShopScene": BTN_Shop.colors = selectedColorBlock; break;
            case "LeaderboardsScene": BTN_Leaderboards.colors = selectedColorBlock; break;
            case "AppSettings": BTN_Settings.colors = selectedColorBlock; break;
        }
    }

    /// <summary>
    /// Cancels any pending toggle before scheduling a new one 0.3 seconds later, so after rapid
    /// calls only the last requested visibility is applied.
    /// </summary>
    public void ToggleBottomMenu(bool visible)
    {

        CancelInvoke("InternalToggleMenu");

        bottomMenuVisibility = visible;
        Invoke("InternalToggleMenu", 0.3f);



    }

    void InternalToggleMenu()
    {

        this.gameObject.SetActive(bottomMenuVisibility);

    }


    public float GetBottomMenuHeight()
    {



        Debug.Log("Screen.dpi: " + Screen.dpi);
        Debug.Log("LossyScale: " + MenuBackgroundPanel.lossyScale);

        float bottomMenuHeight = 0;


        // World-space height is the rect height times the accumulated vertical scale; for example,
        // 160 units at lossy scale 0.5 gives 80.
        bottomMenuHeight = MenuBackgroundPanel.rect.height * MenuBackgroundPanel.lossyScale.y;

        return bottomMenuHeight;


    }
}
