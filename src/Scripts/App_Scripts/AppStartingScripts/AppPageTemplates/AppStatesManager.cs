/*
 * Owns the page state machine. Awake builds one instance of each page state, hands each a
 * reference back to this manager, and starts on the splash state. States move forward by calling
 * LoadScene and then SetCurrentState, which records the outgoing state in StatesBreadcrumb and
 * runs the new state's StartState. Back requests come from the Escape key or other callers of
 * GoToBackState. Such a request first closes an open message window or menu. Otherwise it pops the
 * breadcrumb and travels through the current state's own To* method via goToState, so that page's
 * exit steps still run.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppStatesManager : MonoBehaviour
{
    /// <summary>
    /// History of earlier current states, oldest first; its last entry is where back navigation
    /// goes.
    /// </summary>
    public System.Collections.Generic.List<IAppStates> StatesBreadcrumb;

    [SerializeField]
    public IAppStates currentState;

    [HideInInspector]
    public IAppStates backState;

    [HideInInspector]
    public SplashScreenPageState splashScreenPageState;
    [HideInInspector]
    public MainPageState mainPageState;
    [HideInInspector]
    public GamePageState gamePageState;
    [HideInInspector]
    public LevelSelectPageState levelSelectPageState;
    [HideInInspector]
    public ShopPageState shopPageState;
    [HideInInspector]
    public NewContentAvailableState newContentAvailableState;
    [HideInInspector]
    public LanguageSelectState languageSelectState;
    [HideInInspector]
    public AchievementsPageState achievementsPageState;
    [HideInInspector]
    public LeaderboardsPageState leaderboardsPageState;
    [HideInInspector]
    public AppSettingsState appSettingsState;
    [HideInInspector]
    public TutorialSceneState tutorialSceneState;

    /// <summary>
    /// Found by tag in Awake; scene loading, the bottom menu and message windows are all forwarded
    /// to it.
    /// </summary>
    private m_AppController mAppController;

    public AppStatesManager()
    {
    }

    private void Awake()
    {
        mAppController = GameObject.FindGameObjectWithTag("mAppController").GetComponent<m_AppController>();

        splashScreenPageState = new SplashScreenPageState(this);
        mainPageState = new MainPageState(this);
        gamePageState = new GamePageState(this);
        levelSelectPageState = new LevelSelectPageState(this);
        shopPageState = new ShopPageState(this);
        newContentAvailableState = new NewContentAvailableState(this);
        languageSelectState = new LanguageSelectState(this);
        achievementsPageState = new AchievementsPageState(this);
        leaderboardsPageState = new LeaderboardsPageState(this);
        appSettingsState = new AppSettingsState(this);
        tutorialSceneState = new TutorialSceneState(this);

        StatesBreadcrumb = new System.Collections.Generic.List<IAppStates>();

        // currentState is still null here, so the first breadcrumb entry is null when the splash
        // state becomes current.
        SetCurrentState(splashScreenPageState);
    }

    public void SetCurrentState(IAppStates mCurrentState)
    {
        // The outgoing state is not recorded when the same state is re-entered, or when leaving
        // the new-content or language select pages. Back navigation therefore never returns to
        // those two pages.
        if (currentState != mCurrentState && currentState != newContentAvailableState && currentState != languageSelectState)
            StatesBreadcrumb.Add(currentState);

        currentState = mCurrentState;
        currentState.StartState();
    }

    /// <summary>
    /// While true, GoToBackState returns at once, without even closing a message window.
    /// </summary>
    public bool cannotGoToBackState;

    private void Start()
    {

    }

    private void Update()
    {
        currentState.UpdateState();

        // Escape is checked after the current state's update; Unity also reports the Android back
        // button as Escape.
        if (Input.GetKeyUp("escape"))
        {
            GoToBackState();
        }
    }

    public void GoToBackState()
    {
        if (cannotGoToBackState)
            return;

        // Every back request that gets past the lock resets time scale to 1, even one that only
        // closes a window.
        Time.timeScale = 1;

        // Order of handling: an open message window is closed first, then an open general menu
        // steps back. Page navigation happens only when neither is open.
        if (mAppController.isMessageWindowOpen)
        {
            mAppController.CloseMessageWindow();
            return;
        }

        if (GeneralMenuManager.current.isOpen)
        {
            GeneralMenuManager.current.GoBack();
            return;
        }

        IAppStates newStateToGo;
        int arrayCount = StatesBreadcrumb.Count;

        // Back does nothing while the new-content page is current.
        if (currentState == newContentAvailableState)
            return;

        // On the main page, back opens a quit confirmation instead of navigating.
        if (currentState == mainPageState)
        {
            mSoundsManager.current.PlayAppSound("internalBTNBeep");
            OpenQuitMessageAlert();
            return;
        }

        // Falls back to the main page when the history holds at most one entry, for example only
        // the initial null, or when its latest entry is the splash screen.
        if (StatesBreadcrumb == null || arrayCount <= 1 || StatesBreadcrumb[arrayCount - 1] == splashScreenPageState)
        {
            newStateToGo = mainPageState;

            if (currentState != mainPageState)
            {
                arrayCount = StatesBreadcrumb.Count;

                goToState(newStateToGo);

                // goToState leaves through the current state's To* method, so SetCurrentState
                // pushes the page being left; removing that extra entry stops back from bouncing
                // between two pages.
                if (StatesBreadcrumb.Count > arrayCount)
                    StatesBreadcrumb.RemoveAt(StatesBreadcrumb.Count - 1);
            }
            else
            {
                mSoundsManager.current.PlayAppSound("internalBTNBeep");
                Application.Quit();
            }
        }
        else
        {
            newStateToGo = StatesBreadcrumb[arrayCount - 1];

            StatesBreadcrumb.RemoveAt(arrayCount - 1);

            if (currentState != newStateToGo)
            {
                arrayCount = StatesBreadcrumb.Count;

                // Example: history [null, splash, main, levelSelect] while on the game page.
                // levelSelect is popped and entered. The game page is pushed during the move and
                // then removed here, which leaves [null, splash, main].
                goToState(newStateToGo);

                if (StatesBreadcrumb.Count > arrayCount)
                    StatesBreadcrumb.RemoveAt(StatesBreadcrumb.Count - 1);
            }
            else
            {
                // If the popped entry is the page already shown, it stays discarded and back runs
                // again on the shorter history.
                GoToBackState();
            }
        }

        // The history is capped at 30 entries by dropping the oldest one.
        if (StatesBreadcrumb.Count > 30)
            StatesBreadcrumb.RemoveAt(0);
    }

    private void OpenQuitMessageAlert()
    {
        MessageWindowContent mMessage = new MessageWindowContent();

        mMessage.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("QuitAlertTitle");

        // The @appName@ placeholder in the message is replaced with the localized app name.
        mMessage.MessageText = MyLocalizedStrings.current.GetLocalizedString("QuitAlertMessage").Replace("@appName@", MyLocalizedStrings.current.GetLocalizedString("appName"));

        // Each button is a two-element array: the localized label, then the command string sent
        // when it is pressed.
        var cancelButton = new[] { MyLocalizedStrings.current.GetLocalizedString("QuitAlertAnnulla"), "AppQuit_ANNULLA" };
        var confirmButton = new[] { MyLocalizedStrings.current.GetLocalizedString("QuitAlertConfirm"), "AppQuit_CONFIRM" };

        mMessage.ButtonsList.Add(cancelButton);
        mMessage.ButtonsList.Add(confirmButton);

        mAppController.OpenMessageWindow(mMessage);
    }

    /// <summary>
    /// Matches the target by reference against the instances built in Awake. An instance not listed
    /// here is only logged as an error, so any new page state needs a branch here.
    /// </summary>
    public void goToState(IAppStates newAppState)
    {
        if (newAppState == splashScreenPageState)
        {
            currentState.ToSplashScreenState();
        }
        else if (newAppState == mainPageState)
        {
            currentState.ToMainPage();
        }
        else if (newAppState == gamePageState)
        {
            currentState.ToGamePage();
        }
        else if (newAppState == levelSelectPageState)
        {
            currentState.ToLevelSelectPage();
        }
        else if (newAppState == shopPageState)
        {
            currentState.ToShopPage();
        }
        else if (newAppState == newContentAvailableState)
        {
            currentState.ToNewContentAvailableState();
        }
        else if (newAppState == languageSelectState)
        {
            currentState.ToLanguageSelectState();
        }
        else if (newAppState == achievementsPageState)
        {
            currentState.ToAchievementsState();
        }
        else if (newAppState == leaderboardsPageState) currentState.ToLeaderboardsPage();
        else if (newAppState == appSettingsState)
        {
            currentState.ToAppSettingsPage();
        }
        else if (newAppState == tutorialSceneState)
        {
            currentState.ToTutorialPage();
        }
        else
        {
            Debug.LogError("AppStatesManager - goToState: stato non riconosciuto, aggiungere qui!!" + newAppState.ToString());
        }
    }

    public void LoadScene(string sceneToLoad)
    {
        mAppController.LoadScene(sceneToLoad);
    }

    public void SetBottomMenuVisibility(bool visible)
    {
        mAppController.SetBottomMenuVisibility(visible);
    }

    public void OpenMessageWindow(MessageWindowContent myMessage)
    {
        mAppController.OpenMessageWindow(myMessage);
    }

    public void CloseMessageWindow()
    {
        mAppController.CloseMessageWindow();
    }
}
