/*
 * Runs a singleton popup that prices and carries out gem purchases of a level, a ring or a planet.
 * OpenUnlockWindow reads the gem balance, fills the localized texts for the context, sets
 * UnlockPrice and shows the window; Unlock is enabled only if the player can afford it. Unlock_BTN
 * runs Unlock_Actions, which animates the counter, deducts and saves gems, unlocks content, then
 * closes the popup and changes page by context. Level pricing state is stored in ObscuredPrefs;
 * UpdateFromRemoteSettings replaces its step, cap and multiplier.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UnlockWithGemsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static UnlockWithGemsManager current;

    [SerializeField]
    AppStatesManager mAppStatesManager;

    [SerializeField]
    Canvas MainCanvas;

    [SerializeField]
    GameObject WindowPanel;

    [SerializeField]
    TextMeshProUGUI TitleText_TMP;

    [SerializeField]
    TextMeshProUGUI DescriptionText_TMP;

    [SerializeField]
    TextMeshProUGUI UnlockButton_UnlockLabel_TMP;

    [SerializeField]
    TextMeshProUGUI ShopBTNLabel_TMP;

    [SerializeField]
    TextMeshProUGUI CloseBTNLabel_TMP;


    [SerializeField]
    TextMeshProUGUI GemsToUnlock;

    [SerializeField]
    Text TotalGems;

    [SerializeField]
    Button UnlockButton;

    [SerializeField]
    GameObject HighLightUnlockButton_GO;


    [SerializeField]
    Button CloseButton;

    [SerializeField]
    Button ShopButton;

    [SerializeField]
    Image imageLocker;

    /// <summary>
    /// Prefix shared by the four ObscuredPrefs keys in LoadData and SaveData.
    /// </summary>
    string UnlockWithGemsPrefix = "UnlockWithGems_";

    [SerializeField]
    int LevelsToUnlockAPlanet = 3;

    /// <summary>
    /// Display copy of the balance: Unlock_Actions lowers it for the animation, while the stored
    /// balance is reduced separately.
    /// </summary>
    int UserGems = 0;
    /// <summary>
    /// Number of levels bought with gems; it is the exponent of the level price.
    /// </summary>
    int LevelsUnlockedWithGems = 0;
    int UnlockPrice = 0;
    /// <summary>
    /// These values apply only until LoadData finds saved keys; Awake loads them straight away.
    /// </summary>
    int MaxUnlockedMultiplier = 256;
    int GemsStep = 200;
    int GemsStepMultiplier = 3;



    [SerializeField]
    int AvatarUnlockGemsStep = 12800;

    [SerializeField]
    int LevelsToUnlockARing = 5;


    [SerializeField]
    int PlanetUnlockGemsStep = 16200;


    /// <summary>
    /// OpenUnlockWindow sets the context and index fields and Unlock_Actions reads them later, so
    /// nothing may reopen the window between opening it and pressing Unlock.
    /// </summary>
    UnlockWithGemsContext CalledContext;
    int PlanetIndex = 0;
    int LevelToUnlockIndex = 0;

    int AvatarIndexToUnlock = 0;
    int PlanetIndexToUnlock = 0;

    Tween WindowTween;

    Vector3 InitialWindowScale;
    // Use this for initialization
    void Awake()
    {
        current = this;
        // Stores the panel's scale before any punch tween, so ShowWindow can restore it.
        InitialWindowScale = WindowPanel.transform.localScale;
        HideWindow();
        LoadData();
    }

    private void Update()
    {
        // Hides the canvas directly, without the close sound.
        if (Input.GetKeyUp("escape"))
        {
            HideWindow();
        }
    }

    public void OpenUnlockWindow(int planetIndex, int levelToUnlockIndex, UnlockWithGemsContext context, int avatarIndex = -1)
    {
        // Read again on every open, so the affordability check uses the current balance.
        UserGems = MyDataManager.playerResources.gems;
        TotalGems.text = string.Format("{0:n0}", UserGems);

        DescriptionText_TMP.gameObject.SetActive(false);
        string Description = string.Empty;

        CalledContext = context;
        // Re-enables the buttons that Unlock_BTN or GoToShop_BTN disabled.
        EnableButtons();

        ShopBTNLabel_TMP.text = MyLocalizedStrings.current.GetLocalizedString("menuShop");
        CloseBTNLabel_TMP.text = MyLocalizedStrings.current.GetLocalizedString("labelChiudi");

        switch (context)
        {

            case UnlockWithGemsContext.LevelSelectPage:
            case UnlockWithGemsContext.InGamePage:

                PlanetIndex = planetIndex;
                LevelToUnlockIndex = levelToUnlockIndex;
                TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("labelUnlockLevel").ToUpper();
                Description = MyLocalizedStrings.current.GetLocalizedString("UnlockInstructionsLevel");
                Description = Description.Replace("@", (LevelToUnlockIndex + 1).ToString());

                DescriptionText_TMP.text = Description;
                DescriptionText_TMP.gameObject.SetActive(true);
                UnlockButton_UnlockLabel_TMP.text = MyLocalizedStrings.current.GetLocalizedString("UnlockLevelButton");
                ShopBTNLabel_TMP.text = MyLocalizedStrings.current.GetLocalizedString("menuShop");
                CloseBTNLabel_TMP.text = MyLocalizedStrings.current.GetLocalizedString("labelChiudi");
                imageLocker.gameObject.SetActive(false);
                UnlockButton.gameObject.SetActive(true);
                // Example with defaults: step 200 and multiplier 3 give 200 gems for the first
                // level and 1,800 after two levels (3^2 = 9). After six levels, 729 exceeds the
                // 256 cap, so the price is 51,200.
                int currentUnlockMultiplier = (int)Mathf.Pow(GemsStepMultiplier, LevelsUnlockedWithGems);
                Debug.LogWarning("currentUnlockMultiplier:" + currentUnlockMultiplier.ToString()
                    + " GemsStepMultiplier:" + GemsStepMultiplier.ToString()
                                        + " LevelsUnlockedWithGems:" + LevelsUnlockedWithGems.ToString());
                if (currentUnlockMultiplier > MaxUnlockedMultiplier)
                {
                    currentUnlockMultiplier = MaxUnlockedMultiplier;
                }

                UnlockPrice = GemsStep * currentUnlockMultiplier;



                GemsToUnlock.text = string.Format("{0:n0}", UnlockPrice);
                ShowWindow();

                break;
            case UnlockWithGemsContext.UnlockRing:
            case UnlockWithGemsContext.UnlockRingFromNewContentsAvailable:

                AvatarIndexToUnlock = avatarIndex;
                TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("unlockAvatarWindowLabel");
                Description = MyLocalizedStrings.current.GetLocalizedString("UnlockInstructionsRing");
                Description = Description.Replace("@1", LevelsToUnlockARing.ToString());
                // The ring description names the planet at avatarIndex - 1.
                Description = Description.Replace("@2", MyLocalizedStrings.current.GetLocalizedString(mPlanetsList.current.GetPlanetNameByID(avatarIndex - 1)));

                DescriptionText_TMP.text = Description;
                DescriptionText_TMP.gameObject.SetActive(true);
                imageLocker.gameObject.SetActive(false);
                // With the default step, avatar 1 costs 12,800, avatar 2 costs 38,400 and avatar 3
                // costs 115,200.
                UnlockPrice = AvatarPriceToUnlock(avatarIndex);
                GemsToUnlock.text = string.Format("{0:n0}", UnlockPrice);
                UnlockButton.gameObject.SetActive(true);
                UnlockButton_UnlockLabel_TMP.text = MyLocalizedStrings.current.GetLocalizedString("LabelFUELUP");
                ShowWindow();
                break;
            case UnlockWithGemsContext.UnlockPlanet:

                PlanetIndexToUnlock = planetIndex;
                TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("KeepPlayingLabel").ToUpper();
                Description = MyLocalizedStrings.current.GetLocalizedString("UnlockInstructionsPlanet");
                Description = Description.Replace("@1", LevelsToUnlockAPlanet.ToString());
                Description = Description.Replace("@2", MyLocalizedStrings.current.GetLocalizedString(mPlanetsList.current.GetPlanetNameByID(planetIndex - 1)));

                DescriptionText_TMP.text = Description;
                DescriptionText_TMP.gameObject.SetActive(true);
                imageLocker.gameObject.SetActive(false);
                // Planet prices grow linearly: planet 2 costs 32,400 with the default step.
                UnlockPrice = planetIndex * PlanetUnlockGemsStep;
                GemsToUnlock.text = string.Format("{0:n0}", UnlockPrice);
                UnlockButton_UnlockLabel_TMP.text = MyLocalizedStrings.current.GetLocalizedString("UnlockLevelButton");
                UnlockButton.gameObject.SetActive(true);
                ShowWindow();

                break;
        }

        // Runs for every context; a context not handled above leaves UnlockPrice at its previous
        // value and never calls ShowWindow.
        if (UnlockPrice <= UserGems)
        {
            UnlockButton.interactable = true;
            HighLightUnlockButton_GO.SetActive(true);
        }
        else
        {
            UnlockButton.interactable = false;
            HighLightUnlockButton_GO.SetActive(false);
        }

    }

    public void UpdateFromRemoteSettings(int newGemsStep, int newMaxMultiplier, int newGemsStepMultiplier)
    {
        // Loading first keeps the saved LevelsUnlockedWithGems, because SaveData rewrites all four
        // keys.
        LoadData();

        GemsStep = newGemsStep;
        MaxUnlockedMultiplier = newMaxMultiplier;
        GemsStepMultiplier = newGemsStepMultiplier;
        SaveData();
    }

    public int AvatarPriceToUnlock(int mAvatarIndex)
    {
        // Each avatar costs three times the one before it, computed as a float power and truncated
        // to int.
        return AvatarUnlockGemsStep * (int)Mathf.Pow(3f, mAvatarIndex - 1);

    }

    public void Unlock_BTN()
    {
        DisableButtons();
        StartCoroutine(Unlock_Actions());
    }

    /// <summary>
    /// Twenty steps of 0.05 s each make one second. Each step removes the truncated UnlockPrice /
    /// 20 from the display only: 200 gems remove 10 per step.
    /// </summary>
    IEnumerator Unlock_Actions()
    {
        float timeforGemsAnimation = 1f;
        int steps = 20;
        float intervaForGemsStep = timeforGemsAnimation / UnlockPrice;

        float gemsToRemoveStep = (float)(UnlockPrice) / (float)steps;

        for (int i = 0; i < steps; i++)
        {
            UserGems -= (int)gemsToRemoveStep;
            TotalGems.text = string.Format("{0:n0}", UserGems);
            mSoundsManager.current.PlayAppSound("Click");
            yield return new WaitForSeconds(timeforGemsAnimation / steps);
        }

        // The stored balance changes only here, after the animation, and by the full UnlockPrice
        // whatever the display showed.
        MyDataManager.playerResources.gems -= UnlockPrice;
        MyDataManager.current.SavePlayerResources();

        switch (CalledContext)
        {
            case UnlockWithGemsContext.LevelSelectPage:
                int[] IndexesToUnlock = new int[2];
                IndexesToUnlock[0] = PlanetIndex;
                IndexesToUnlock[1] = LevelToUnlockIndex;
                ArcadeLockedContentsManager.current.UnlockContent(IndexesToUnlock, ContentAvailableType.PlanetLevel, false);
                // Analytics gets the count before the increment, so the first purchase reports 0;
                // saving right after makes the next price use the new count.
                InternalAnalyticsManager.current.UnlockLevelWithGemsIndex(LevelsUnlockedWithGems, PlanetIndex, LevelToUnlockIndex);
                LevelsUnlockedWithGems++;
                SaveData();
                break;
            case UnlockWithGemsContext.InGamePage:
                IndexesToUnlock = new int[2];
                IndexesToUnlock[0] = PlanetIndex;
                IndexesToUnlock[1] = LevelToUnlockIndex;
                ArcadeLockedContentsManager.current.UnlockContent(IndexesToUnlock, ContentAvailableType.PlanetLevel, false);
                InternalAnalyticsManager.current.UnlockLevelWithGemsIndex(LevelsUnlockedWithGems, PlanetIndex, LevelToUnlockIndex);
                LevelsUnlockedWithGems++;
                SaveData();

                break;


            case UnlockWithGemsContext.UnlockRing:
            case UnlockWithGemsContext.UnlockRingFromNewContentsAvailable:
                IndexesToUnlock = new int[1];
                IndexesToUnlock[0] = AvatarIndexToUnlock;


                ArcadeLockedContentsManager.current.UnlockContent(IndexesToUnlock, ContentAvailableType.Avatar, false);
                InternalAnalyticsManager.current.UnlockAvatarWithGems(AvatarIndexToUnlock);
                break;
            case UnlockWithGemsContext.UnlockPlanet:

                IndexesToUnlock = new int[1];
                IndexesToUnlock[0] = PlanetIndexToUnlock;

                // Buying a planet also unlocks its first level, index 0, as a separate PlanetLevel
                // unlock.
                ArcadeLockedContentsManager.current.UnlockContent(IndexesToUnlock, ContentAvailableType.Planet, false);

                IndexesToUnlock = new int[2];
                IndexesToUnlock[0] = PlanetIndexToUnlock;
                IndexesToUnlock[1] = 0;
                ArcadeLockedContentsManager.current.UnlockContent(IndexesToUnlock, ContentAvailableType.PlanetLevel, false);
                InternalAnalyticsManager.current.UnlockPlanetWithGems(PlanetIndexToUnlock);
                break;
        }
        yield return new WaitForSeconds(1f);

        // CloseWindow only plays a sound and hides the canvas; the buttons stay disabled until the
        // next OpenUnlockWindow.
        CloseWindow();

        switch (CalledContext)
        {
            case UnlockWithGemsContext.LevelSelectPage:
                mAppStatesManager.currentState.ToLevelSelectPage();
                break;
            case UnlockWithGemsContext.InGamePage:
                // The planet and level are set on gamePageState before the page switch, so the
                // game page opens the level just bought.
                mAppStatesManager.gamePageState.SelectedGamePlanetIndex = PlanetIndex;
                mAppStatesManager.gamePageState.ActualLevelNumber = LevelToUnlockIndex;
                mAppStatesManager.currentState.ToGamePage();
                break;
            case UnlockWithGemsContext.UnlockRing:
                MyDataManager.playerData.AvatarSlotSelected = AvatarIndexToUnlock;
                MyDataManager.current.SavePlayerData();
                mAppStatesManager.currentState.ToMainPage();
                break;
            case UnlockWithGemsContext.UnlockRingFromNewContentsAvailable:

                MyDataManager.playerData.AvatarSlotSelected = AvatarIndexToUnlock;
                MyDataManager.current.SavePlayerData();
                // This path also removes the last entry from the new-contents list, and it opens
                // the game page with the avatar instead of the main page.
                NewContentsAvailableGeneralManager.current.RemoveLastContentFromList();
                mAppStatesManager.gamePageState.SelectedAvatarIndex = AvatarIndexToUnlock;
                mAppStatesManager.currentState.ToGamePage();

                break;
            case UnlockWithGemsContext.UnlockPlanet:
                MyDataManager.playerData.PlanetSlotSelected = PlanetIndexToUnlock;
                MyDataManager.current.SavePlayerData();

                mAppStatesManager.currentState.ToMainPage();

                break;
        }




        yield return null;
    }

    public void Close_BTN()
    {
        CloseWindow();
    }


    public void GoToShop_BTN()
    {
        DisableButtons();
        // The buttons disabled here are enabled again only by the next OpenUnlockWindow.
        m_AppController.current.BTN_MainMenu("ShopPageState");
        CloseWindow();
    }

    private void EnableButtons()
    {
        UnlockButton.interactable = true;
        CloseButton.interactable = true;
        ShopButton.interactable = true;
    }
    private void DisableButtons()
    {
        UnlockButton.interactable = false;
        CloseButton.interactable = false;
        ShopButton.interactable = false;
    }

    private void ShowWindow()
    {
        MainCanvas.gameObject.SetActive(true);
        mSoundsManager.current.PlayAppSound("internalBTNBeep");
        // Restoring the scale first keeps an unfinished punch from the previous open from adding
        // to this one.
        WindowPanel.transform.localScale = InitialWindowScale;
        WindowTween = WindowPanel.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.4f, 3, 1f);
    }

    private void CloseWindow()
    {
        mSoundsManager.current.PlayAppSound("POP1");
        HideWindow();
    }

    private void HideWindow()
    {
        // Only hides the canvas, which is why Awake calls this rather than CloseWindow: no sound
        // plays at startup.
        MainCanvas.gameObject.SetActive(false);
    }

    void LoadData()
    {
        // Each read falls back to the field's current value, so the defaults above apply when
        // nothing has been saved.
        MaxUnlockedMultiplier = ObscuredPrefs.GetInt(UnlockWithGemsPrefix + "MaxUnlockedMultiplier", MaxUnlockedMultiplier);
        GemsStep = ObscuredPrefs.GetInt(UnlockWithGemsPrefix + "GemsStep", GemsStep);
        GemsStepMultiplier = ObscuredPrefs.GetInt(UnlockWithGemsPrefix + "GemsStepMultiplier", GemsStepMultiplier);
        LevelsUnlockedWithGems = ObscuredPrefs.GetInt(UnlockWithGemsPrefix + "LevelsUnlockedWithGems", LevelsUnlockedWithGems);
    }

    void SaveData()
    {
        ObscuredPrefs.SetInt(UnlockWithGemsPrefix + "MaxUnlockedMultiplier", MaxUnlockedMultiplier);
        ObscuredPrefs.SetInt(UnlockWithGemsPrefix + "GemsStep", GemsStep);
        ObscuredPrefs.SetInt(UnlockWithGemsPrefix + "GemsStepMultiplier", GemsStepMultiplier);
        ObscuredPrefs.SetInt(UnlockWithGemsPrefix + "LevelsUnlockedWithGems", LevelsUnlockedWithGems);
    }
}
