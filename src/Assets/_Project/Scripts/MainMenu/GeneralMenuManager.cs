/*
 * Drives the general menu overlay: a canvas shown or hidden as a whole, plus Credits, Contact Us
 * and Privacy sub-panels. Awake publishes the instance in current and hides everything. GoBack
 * unwinds one level at a time, closing the first open sub-panel it finds before closing the menu
 * itself. Most buttons hand off to other managers through their current instances and close the
 * menu. The share button closes the menu, waits for the native share sheet, then reopens it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GeneralMenuManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static GeneralMenuManager current;

    /// <summary>
    /// Reflects only the canvas; sub-panel state is tracked in the separate flags.
    /// </summary>
    public bool isOpen = false;

    [SerializeField]
    Canvas GeneralCanvas;
    [SerializeField]
    GameObject MainPanel;

    [SerializeField]
    GameObject CreditsPanel;
    /// <summary>
    /// Each panel's flag is kept with its GameObject so GoBack can decide what to close without
    /// querying active state.
    /// </summary>
    bool isCreditsPanelOpen = false;

    [SerializeField]
    GameObject ContactUsPanel;
    bool isContactUsPanelOpen = false;

    [SerializeField]
    GameObject PrivacyPanel;
    bool isPrivacyPanelOpen = false;

    [SerializeField]
    Button MeowButton;
    [SerializeField]
    AudioSource MeowSound;

    void Awake()
    {
        current = this;
        Init();
    }

    void Init()
    {
        // Runs from Awake, so the menu starts hidden before any Start method runs.
        HideGeneralMenu();
    }

    public void OpenGeneralMenu()
    {
        GeneralCanvas.gameObject.SetActive(true);
        isOpen = true;
    }

    public void CloseGeneralMenu()
    {
        GeneralCanvas.gameObject.SetActive(false);
        isOpen = false;
    }

    void HideGeneralMenu()
    {
        GeneralCanvas.gameObject.SetActive(false);
        CloseCreditsPanel();
        CloseContactUsPanel();
        isOpen = false;
    }

    public void GoBack()
    {
        // Checks run in this fixed order. If several panels are open, Credits closes first, then
        // Contact Us, then Privacy; only a press with none open closes the canvas.
        if (isCreditsPanelOpen)
        {
            CloseCreditsPanel();
        }
        else if (isContactUsPanelOpen)
        {
            CloseContactUsPanel();
        }
        else if (isPrivacyPanelOpen)
        {
            ClosePrivacyPanel();
        }
        else
        {
            CloseGeneralMenu();
        }
    }

    void OpenCreditsPanel()
    {
        isCreditsPanelOpen = true;
        CreditsPanel.gameObject.SetActive(true);
    }

    void CloseCreditsPanel()
    {
        CreditsPanel.gameObject.SetActive(false);
        isCreditsPanelOpen = false;
    }

    void OpenContactUsPanel()
    {
        isContactUsPanelOpen = true;
        ContactUsPanel.gameObject.SetActive(true);
    }

    void CloseContactUsPanel()
    {
        ContactUsPanel.gameObject.SetActive(false);
        isContactUsPanelOpen = false;
    }

    void OpenPrivacyPanel()
    {
        isPrivacyPanelOpen = true;
        PrivacyPanel.gameObject.SetActive(true);
    }

    void ClosePrivacyPanel()
    {
        PrivacyPanel.gameObject.SetActive(false);
        isPrivacyPanelOpen = false;
    }


    public void Close_BTN()
    {
        GoBack();
    }

    public void BTN_Settings()
    {
        m_AppController.current.BTN_MainMenu("AppSettingsState");
        CloseGeneralMenu();
    }

    public void BTN_Share()
    {
        // Closing before the coroutine's end-of-frame wait means the last frame rendered before
        // the share call no longer shows the menu.
        CloseGeneralMenu();
        StartCoroutine(ShareSheetActions());
    }

    IEnumerator ShareSheetActions()
    {
        yield return new WaitForEndOfFrame();
        CrossPlatformNativesManager.current.ShareScreenShotUsingShareSheet(1);
        // Polls every frame until the share sheet reports it has finished; until then the menu
        // stays closed.
        while (CrossPlatformNativesManager.current.hasShareSheetFinishedSharing == false)
        {
            yield return new WaitForEndOfFrame();
        }
        OpenGeneralMenu();
        yield return null;
    }

    public void BTN_Rate()
    {
        CrossPlatformNativesManager.current.RateMyApp_BTN();
    }

    public void BTN_ContactUS()
    {
        OpenContactUsPanel();
    }

    public void OpenLink_BTN(string linkCode)
    {
        string mLink = string.Empty;

        switch (linkCode)
        {
            case "mail":
                mLink = "mailto:help@studio.example";
                break;

            case "website":
                mLink = "http://www.game-site.example";
                break;

            case "facebook":
                mLink = "https://www.facebook.com/examplegame";
                break;

            case "privacy":
                mLink = "http://www.studio.example/legal/privacypolicy.php";
                break;

            // Unknown codes fall back to the website link.
            default:
                mLink = "http://www.game-site.example";
                break;
        }

        Application.OpenURL(mLink);
    }
    public void BTN_PrivacyPanel()
    {
        OpenPrivacyPanel();
    }

    public void OpenGDPRDialog()
    {
        // Register delegates handling consent dialog load
        MoPubManager.OnConsentDialogLoadedEvent += ShowConsentDialog;
        // Request to load consent dialog
        MoPubAndroid.LoadConsentDialog();
    }

    /// <summary>
    /// Unsubscribes itself after showing. Each OpenGDPRDialog call shows the dialog at most once,
    /// and handlers do not pile up across calls.
    /// </summary>
    void ShowConsentDialog()
    {
        // Show consent dialog if loaded
        MoPubAndroid.ShowConsentDialog();   
        // Unregister delegate
        MoPubManager.OnConsentDialogLoadedEvent -= ShowConsentDialog;
    }

    public void BTN_Shop()
    {
        m_AppController.current.BTN_MainMenu("ShopPageState");
        CloseGeneralMenu();
    }

    public void BTN_Achievements()
    {
        m_AppController.current.BTN_MainMenu("AchievementsPageState");
        CloseGeneralMenu();
    }

    public void BTN_Leaderboards()
    {
        m_AppController.current.ShowLeaderboardsUI();
        CloseGeneralMenu();
    }

    public void BTN_Tutorial()
    {
        m_AppController.current.BTN_MainMenu("TutorialSceneState");
        CloseGeneralMenu();
    }

    public void BTN_Credits()
    {
        OpenCreditsPanel();
    }

    public void BTN_Meow()
    {
        // Disabled for a 2-second cooldown; the Invoke below re-enables it through
        // EnableMeowButton.
        MeowButton.interactable = false;

        AchievementsManager.current.UpdateParam(AchievementsParams.Achievement_TotalMeows, 1);

        // A random pitch between 0.5 and 1.3 varies each meow.
        MeowSound.pitch = Random.Range(0.5f, 1.3f);
        MeowSound.Play();

        Invoke("EnableMeowButton", 2f);

        // Analytics
        InternalAnalyticsManager.current.SendGenericCustomEvent("MeowBtnPressed", 0);
    }

    void EnableMeowButton()
    {
        MeowButton.interactable = true;
        // After the cooldown, if new contents are available, the menu closes and the app goes to
        // the main page state.
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable() == true)
        {
            CloseGeneralMenu();
            m_AppController.current.BTN_MainMenu("MainPageState");
        }
    }
}
