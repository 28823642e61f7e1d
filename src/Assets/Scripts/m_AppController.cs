/*
 * Central app controller, reached through the static current. Awake records the screen orientation
 * and polls it every 1.2 seconds, raising the static NotifyScreenOrientationChanged event only
 * when it changes. Start runs InitApp, which initialises data and localization, optionally applies
 * an orientation, waits 1.5 seconds, initialises settings and then opens the language select,
 * tutorial or main page state. Navigation goes through BTN_MainMenu, which matches a state name
 * against the type names of AppStatesManager's states. It ignores requests while isMainMenuLocked
 * is set, a lock cleared 0.3 seconds later. Message window commands are forwarded to the current
 * state before the window is closed.
 */
using BasicTools.ButtonInspector;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class m_AppController : MonoBehaviour {
    public static m_AppController current;

    /// <summary>
    /// When true, Awake turns off the Unity logger, silencing every Debug.Log after it, including
    /// those in Start.
    /// </summary>
    public bool isReleaseVersion;
    public bool AreGameServicesEnabled;
    public bool CANSetAdvertisingForRelease;
    public bool MakeRealShopTransactions;

    [SerializeField]
    private bool AutoSetDefaultOrientation;
    public bool ShowCheckPointCanvas;

    public bool ShowTutorialAtFirstRun;

    [SerializeField]
    private BottomMenuManager myBottomMenu;
    [SerializeField]
    private AppStatesManager myAppStatesManager;
    [SerializeField]
    private MessageWindow myMessageWindow;

    /// <summary>
    /// Last orientation seen by the polling check; compared with Screen.orientation on each check.
    /// </summary>
    private ScreenOrientation currentScreenOrientation;
    /// <summary>
    /// Set by navigation buttons and cleared by UnlockMaiMenu 0.3 seconds later; while it is set,
    /// BTN_MainMenu does nothing.
    /// </summary>
    private bool isMainMenuLocked;

    /// <summary>
    /// True after OpenMessageWindow, false after CloseMessageWindow.
    /// </summary>
    public bool isMessageWindowOpen;


    private void Awake()
    {
        current = this;
        Screen.fullScreen = false;

        // tiene traccia dell'orientamento dello schermo e lo notifica solo se è cambiato

        currentScreenOrientation = Screen.orientation;
        // InvokeRepeating calls the method by name, so renaming RepeatigCheckScreenOrientation
        // stops the check without a compile error.
        InvokeRepeating("RepeatigCheckScreenOrientation", 0f, 1.2f);

        if (isReleaseVersion)
            Debug.unityLogger.logEnabled = false;
    }


    private void Start()
    {
        StartCoroutine(InitApp());

        Debug.Log("appName: " + MyLocalizedStrings.current.GetLocalizedString("appName"));
        Debug.Log("appLanguage: " + MyLocalizedStrings.current.selectedLanguage);

    }

    private IEnumerator InitApp()
    {
        // Data is initialised before localization, and both before playerData is read below.
        MyDataManager.current.InitMe();
        MyLocalizedStrings.current.InitMe();

        if(AutoSetDefaultOrientation)
        {
            // A null appLanguage marks a first run: the default from TabletOrPhoneDetector is used
            // instead of the stored orientation.
            if (MyDataManager.playerData.appLanguage == null)
                AppSettingsGeneralManager.current.SetDeviceOrientation(TabletOrPhoneDetector.GetDefaultOrientationForCurrentDevice(), false);
            else
                AppSettingsGeneralManager.current.SetDeviceOrientation(MyDataManager.playerData.DeviceOrientation, false);
        }

        // attende che le preferenze siano caricate
        yield return new WaitForSeconds(1.5f);

        // Settings are initialised after the wait, and again below once a first-run default
        // orientation has been stored.
        AppSettingsGeneralManager.current.initAppSettings();

        // se manca la chiave di lingua scelta dall'utente va in language select
        if (MyDataManager.playerData.appLanguage == null)
        {

            // The language select state is flagged as a first run before navigation reaches it.
            myAppStatesManager.languageSelectState.isFirstRun = true;

            if(AutoSetDefaultOrientation)
            {
                // The default orientation is stored in playerData, and settings are initialised
                // again with it.
                MyDataManager.playerData.DeviceOrientation = TabletOrPhoneDetector.GetDefaultOrientationForCurrentDevice();
                AppSettingsGeneralManager.current.initAppSettings();
            }

            // The string must equal the state's type name for BTN_MainMenu to match it.
            BTN_MainMenu("LanguageSelectState");

            yield return true;
        }
        else
        // se l'utente non ha disabilitato il tutorial carica la pagina del tutorial appena finiti
        if (MyDataManager.playerData.ShowTutorial)
        {

            BTN_MainMenu("TutorialSceneState");
            yield return true;
        }
        else
        // carica la pagina principale dell'app
        {
            BTN_MainMenu("MainPageState");

            yield return true;
        }

        yield return true;
    }

    public void IsFirstRun()
    {
    }

    /// <summary>
    /// Coroutine form of the same check as RepeatigCheckScreenOrientation, polling every second in
    /// an endless loop until it is stopped.
    /// </summary>
    IEnumerator CheckScreenOrientation()
    {
        while (true)
        {
            if (currentScreenOrientation != Screen.orientation)
            {
                currentScreenOrientation = Screen.orientation;
                // The event is null when it has no subscribers; because it is static, subscribers
                // stay until they remove themselves.
                if (NotifyScreenOrientationChanged != null)
                {
                    NotifyScreenOrientationChanged(currentScreenOrientation);
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }

    private void RepeatigCheckScreenOrientation()
    {
        if (currentScreenOrientation != Screen.orientation)
        {
            currentScreenOrientation = Screen.orientation;
            if (NotifyScreenOrientationChanged != null)
            {
                NotifyScreenOrientationChanged(currentScreenOrientation);
            }
        }
    }

    public float GetBottomMenuHeight()
    {
        return myBottomMenu.GetBottomMenuHeight();
    }

    /// <summary>
    /// Highlights the matching bottom menu button, then hands loading to m_SceneManager with its
    /// fading loader.
    /// </summary>
    public void LoadScene(string sceneToload)
    {
        // anima il pulsante usando il bottom menu controller
        myBottomMenu.SetSelectedButton(sceneToload);

        m_SceneManager.current.LoadScene(sceneToload);

        
    }

    //invalida le cache che hanno bisogno di sapere che sono stati sbloccati nuovi contenuti
    public void InvalidateAppCaches()
    {
        Debug.Log("InvalidateAppCaches - No caches defined...");

        // Marks the notifications cache stale; LockedContentManager calls this after each unlock.
        LocalNotificationsManager.current.isNotificationCacheValid = false;
    }

    /// <summary>
    /// NAVIGAZIONE APP
    /// mostra il bottom menu
    /// </summary>
    /// <param name="visible"></param>
    public void SetBottomMenuVisibility(bool visible)
    {
        myBottomMenu.ToggleBottomMenu(visible);
        // The menu is localised again each time its visibility is set.
        myBottomMenu.LocalizeMenu();
    }

    public void TutorialCompleted()
    {
        myAppStatesManager.goToState(myAppStatesManager.mainPageState);
    }

    public void OpenSettingsScene()
    {
        myAppStatesManager.goToState(myAppStatesManager.appSettingsState);
    }

    public void BTN_OpenGeneralMenu()
    {
        // Locks navigation before opening the general menu; a name-based Invoke clears the lock
        // 0.3 seconds later.
        isMainMenuLocked = true;
        GeneralMenuManager.current.OpenGeneralMenu();
        Invoke("UnlockMaiMenu", 0.3f);
    }

    public void BTN_RewardedChest()
    {
        // Only sets the 0.3-second navigation lock.
        isMainMenuLocked = true;
        Invoke("UnlockMaiMenu", 0.3f);
    }

    public void BTN_MainMenu(string stateToLoad)
    {
        // GetType().ToString() gives the state's class name, so "MainPageState" matches only if
        // mainPageState's class has that name. A second call within 0.3 seconds finds the lock set
        // and does nothing.
        if (stateToLoad == myAppStatesManager.splashScreenPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.splashScreenPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.mainPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.mainPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.gamePageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.gamePageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.levelSelectPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.levelSelectPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.shopPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.shopPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.newContentAvailableState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.newContentAvailableState);
            Invoke("UnlockMaiMenu", 0.3f);
        }

        else if (stateToLoad == myAppStatesManager.languageSelectState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.languageSelectState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.achievementsPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.achievementsPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.leaderboardsPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.leaderboardsPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }

        else if (stateToLoad == myAppStatesManager.appSettingsState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.appSettingsState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.tutorialSceneState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.tutorialSceneState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (!isMainMenuLocked)
        {
            // Reached only when the name matches no state and the lock is clear; an unknown name
            // sent while locked is ignored without a log.
            Debug.Log("mAppController BTN_MainMenu WARNING: the state requested: " + stateToLoad + " is NOT in list...add it here");
        }
    }


    /// <summary>
    /// Called only through Invoke by name; the string "UnlockMaiMenu" must match exactly.
    /// </summary>
    private void UnlockMaiMenu()
    {
        isMainMenuLocked = false;
    }

    public void ShowLeaderboardsUI()
    {
        isMainMenuLocked = true;
        CrossPlatformNativesManager.current.ShowLeaderboardsUI();
        Invoke("UnlockMaiMenu", 0.3f);
    }

    public void OpenMessageWindow(MessageWindowContent myMessage)
    {
        // The window's GameObject is activated before its OpenMessageWindow runs.
        myMessageWindow.gameObject.SetActive(true);
        myMessageWindow.OpenMessageWindow(myMessage);
        isMessageWindowOpen = true;
    }

    public void CloseMessageWindow()
    {
        myMessageWindow.CloseMessageWindow();
        isMessageWindowOpen = false;
    }

    public void ExecCommand(string myCommand)
    {
        // The command runs in the current state first, and only then is the window closed.
        myAppStatesManager.currentState.ExecCommand(myCommand);
        CloseMessageWindow();
    }


    public delegate void OrientationChanged(ScreenOrientation newOrientation);
    /// <summary>
    /// Static, so handlers are shared across instances; it is raised with the new orientation only
    /// when that differs from the last one seen.
    /// </summary>
    public static event OrientationChanged NotifyScreenOrientationChanged;
}
