/*
 * Wraps the native plugin's billing, game-service, sharing and local-notification calls in one
 * component that other scripts reach through the static current field. Awake stores the instance
 * and the app state manager. Start schedules game-service sign-in two seconds later, and a
 * successful sign-in schedules an achievement sync and then a leaderboard sync. Results that
 * arrive through callbacks are written to public fields (isProductRequestReady,
 * isRemoteScoreAvailable, remoteAchievementsCount, hasShareSheetFinishedSharing), which callers
 * poll after starting a request. A purchase that finishes while the app is outside the shop page
 * is queued on the shop state, and the app moves to the shop three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class CrossPlatformNativesManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake to this instance, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static CrossPlatformNativesManager current;
    /// <summary>
    /// Looked up in Awake on m_AppController.current's GameObject, so m_AppController.current must
    /// already be set when this Awake runs.
    /// </summary>
    private AppStatesManager mAppStatesManager;

    /// <summary>
    /// RequestBillingProducts clears both flags and OnDidFinishProductsRequest sets them. Callers
    /// wait for isProductRequestReady, then check hasProductRequestError before they read
    /// remoteProductsList.
    /// </summary>
    public bool isProductRequestReady = false;
    public bool hasProductRequestError = false;
    /// <summary>
    /// Replaced only when a request succeeds, so after a failure it still holds the last good list,
    /// or null if no request has succeeded.
    /// </summary>
    public BillingProduct[] remoteProductsList;
    
    /// <summary>
    /// Holds the local user's score from the last finished load, or -1 when the leaderboard had no
    /// score for that user.
    /// </summary>
    public long UserScoreGettedFromGameCenter;
    public bool isRemoteScoreAvailable;
    /// <summary>
    /// -1 means the list has not loaded or the load failed; areRemoteAchievementsLoaded shows when
    /// the load is over, whatever its outcome.
    /// </summary>
    public int remoteAchievementsCount = -1;

    /// <summary>
    /// Kept so that OnLoadScoresFinished can read LocalUserScore from the leaderboard that started
    /// the load.
    /// </summary>
    private Leaderboard _curLeaderboard;
    public bool areRemoteAchievementsLoaded = false;
    public bool hasShareSheetFinishedSharing = false;


    void Awake() { current = this; 
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();   
    }

    void Start() {
        // Invoke finds the method by its name, so renaming InitGameServices means changing this
        // string as well.
        Invoke( "InitGameServices", 2);
    }

    // REGISTER UNREGISTER FOR IN APP PURCHASES ---------------------------- START
    void OnEnable() {
        // Subscribed only while the component is enabled, so a purchase that completes while it is
        // disabled is not handled here.
        Billing.DidFinishProductPurchaseEvent += OnExternalPurchaseEventCheck;
    }

    void OnDisable() {
        Billing.DidFinishProductPurchaseEvent -= OnExternalPurchaseEventCheck;
    }
    // REGISTER UNREGISTER FOR IN APP PURCHASES ---------------------------- END
    // BILLINGS FUNCTIONS ---------- START
    public void RequestBillingProducts() {
        // Both flags are cleared before the request so a poller cannot mistake the result of an
        // earlier request for this one.
        isProductRequestReady = false;
        hasProductRequestError = false;
        // The result reaches OnDidFinishProductsRequest only while RegisterBillingCallBacks is in
        // effect.
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }

    public void RegisterBillingCallBacks() {
        Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishProductsRequest;
    }

    public void UnRegisterBillingCallBacks() {
        Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishProductsRequest;
    }

    private void OnDidFinishProductsRequest (BillingProduct[] _regProductsList, string _error)
	{
		if (_error != null) {
            Debug.LogError("OnDidFinishProductsRequest CheckForProductRequest ERROR! _error:" + _error);
            hasProductRequestError = true;
        } else {
            remoteProductsList = _regProductsList;
            hasProductRequestError = false;
        }
        Debug.Log("OnDidFinishProductsRequest CheckForProductRequest isProductRequestReady = true, hasProductRequestError:" + hasProductRequestError);
        // Set on both the error and success paths, so it means the request finished, not that it
        // succeeded.
        isProductRequestReady = true;
	}

    public void BuyItem(BillingProduct _product) {
        // A product that is already purchased is skipped silently, with no callback and no log.
        if (NPBinding.Billing.IsProductPurchased(_product) ) {
            return;
        }
        NPBinding.Billing.BuyProduct(_product);
        Debug.Log("BuyItem STARTED:" + _product.ProductIdentifier);
    }

    public void RestorePurchases() {
        NPBinding.Billing.RestorePurchases();
    }

    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
	{
		Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error));
		// Lets log transaction information received.
		if (_transactions != null)
		{
			Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));
			foreach (BillingTransaction _iter in _transactions)
			{
				Debug.Log("Product Identifier = " + _iter.ProductIdentifier);
				Debug.Log("Transaction State = " + _iter.TransactionState);
				Debug.Log("Verification State = " + _iter.VerificationState);
				Debug.Log("Transaction Date[UTC] = " + _iter.TransactionDateUTC);
				Debug.Log("Transaction Date[Local] = " + _iter.TransactionDateLocal);
				Debug.Log("Transaction Identifier = " + _iter.TransactionIdentifier);
				Debug.Log("Transaction Receipt = " + _iter.TransactionReceipt);
				Debug.Log("Error = " + _iter.Error);
			}
		}
	}

    private void OnExternalPurchaseEventCheck(BillingTransaction _transaction) {
		// While the shop page is the current state, the transaction is left to that page and not
		// queued here.
		if (mAppStatesManager.currentState == mAppStatesManager.shopPageState) {
            Debug.LogWarning("CROSSPLATFORMNATIVES  PURCHASE DETECTED DOING NOTHING BECOUSE I ALREADY AM IN THE SHOP PAGE!!!");
            return;
        }

        Debug.LogWarning("CROSSPLATFORMNATIVES EXTERNAL PURCHASE DETECTED ADDING TO LIST AND GOING TO SHOP PAGE!!!");


        Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
		Debug.Log("Transaction State = " + _transaction.TransactionState);
		Debug.Log("Verification State = " + _transaction.VerificationState);
		Debug.Log("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
		Debug.Log("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
		Debug.Log("Transaction Identifier = " + _transaction.TransactionIdentifier);
		Debug.Log("Transaction Receipt = " + _transaction.TransactionReceipt);
        
        if (_transaction.Error != null) {
		    Debug.Log("Error = " + _transaction.Error);
        }
        // Each purchase adds one entry and schedules its own GotoShop. Because GotoShop checks the
        // state again, several purchases within the 3 second window still cause only one state
        // change.
        mAppStatesManager.shopPageState.ExternalTransactionsList.Add(_transaction);
        Invoke("GotoShop",3f);
	}

    void GotoShop() {
        if (mAppStatesManager.currentState != mAppStatesManager.shopPageState)
            mAppStatesManager.goToState(mAppStatesManager.shopPageState);
    }

    // BILLINGS FUNCTIONS ---------- END

    // GAMESERVICES FUNCTIONS ---------- START
    private void InitGameServices() {
        // When the service is unavailable, nothing is tried and no retry is scheduled.
        if (isGameServiceAvailable()) {          
            GameServiceAuthenticateUser();
        }
    }

    public bool isGameServiceAvailable() {
        return NPBinding.GameServices.IsAvailable();
    }

    public bool isGameServiceAuthenticated() {
        return NPBinding.GameServices.LocalUser.IsAuthenticated;
    }

    private void GameServiceAuthenticateUser() {
        // A user who is already signed in skips the sync calls as well, because they are scheduled
        // only from this sign-in callback.
        if (!isGameServiceAuthenticated()) {
            NPBinding.GameServices.LocalUser.Authenticate((success, error) => {
                if (success) {
                    Debug.Log("CrossPlatformNativesManager::: Sign-In Successfully");
                    Debug.Log("CrossPlatformNativesManager::: Local User Details : " + NPBinding.GameServices.LocalUser);
                    Debug.LogWarning("CrossPlatformNativesManager::: CALLING: CheckLeadSync");
                    // The delays of 0.3 s and 0.7 s make the achievement sync start before the
                    // leaderboard sync.
                    Invoke("CheckIfAchievemantesAreSyncedWithGameServices",0.3f);
                    Invoke("CheckLeadSync",0.7f);
                    
                } else {
                    Debug.Log("CrossPlatformNativesManager::: Sign-In Failed with error " + error);
                }
            });
        }
    }

    private void GameServicesLogOut() {
        NPBinding.GameServices.LocalUser.SignOut((success, error) => {
                if (success) {
                    Debug.Log("Local user is signed out successfully!");
                } else {
                    Debug.Log("Request to signout local user failed.");
                    Debug.Log(string.Format("Error= {0}.", error));
                }
            });
    }

    public void ShowLeaderboardsUI() {
        // The second check runs right after the sign-in request. If authentication has not
        // completed by then, the method returns without showing anything, and the user has to try
        // again.
        if (!isGameServiceAuthenticated()) {
            InitGameServices();
            if (!isGameServiceAuthenticated()) return;
        }
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(string.Empty, eLeaderboardTimeScope.ALL_TIME, (string _error) => {
            Debug.Log("Leaderboard view dismissed.");
            if (_error != null) {
                Debug.Log(string.Format("Error= {0}.", _error));
            }
        });
    }

    public void ShowAchievementsUI() {       
        if (!isGameServiceAuthenticated()) {
            InitGameServices();
            if (!isGameServiceAuthenticated()) return;
        }
        NPBinding.GameServices.ShowAchievementsUI((string _error) => {
            Debug.Log("Achievements view dismissed.");
            if (!string.IsNullOrEmpty(_error)) {
                Debug.Log(string.Format("Error= {0}.", _error));
            }
        });
    }

    private void CheckLeadSync() {
        Debug.LogWarning("CrossPlatformNativesManager::: CALLING: ArcadeScoreManager.current.CheckGameServiceSyncWithLeaderboards()");
        ArcadeScoreManager.current.CheckGameServiceSyncWithLeaderboards();
    }

    private Leaderboard CreateLeaderboardWithGlobalID(string _leaderboardGID) {
        Leaderboard _leaderboard = NPBinding.GameServices.CreateLeaderboardWithGlobalID(_leaderboardGID);
            // Max number of entries to fetch.
        _leaderboard.MaxResults = 30;
        return _leaderboard;
    }

    public long GetLeaderboardScore(string LeadID) {
        Debug.LogWarning("CrossPlatformNativesManager::: CALLING: GetLeaderboardScore");
        isRemoteScoreAvailable = false;
        // The leaderboard is stored in the field so its callback reads from it. A second call made
        // before the first callback replaces it.
        _curLeaderboard = NPBinding.GameServices.CreateLeaderboardWithGlobalID(LeadID);
        _curLeaderboard.MaxResults = 30;
        _curLeaderboard.UserScope = eLeaderboardUserScope.GLOBAL;
        _curLeaderboard.LoadTopScores(OnLoadScoresFinished);
        // The score comes back through OnLoadScoresFinished. If that has not run yet, this returns
        // the value left by an earlier load, which is 0 before any load.
        return UserScoreGettedFromGameCenter;
    }

    void OnLoadScoresFinished(Score[] scores, Score localUserInfo, string error) {
        UserScoreGettedFromGameCenter = -1;
        isRemoteScoreAvailable = true;
        // The score is read from the stored leaderboard, not from the localUserInfo argument. With
        // no local entry the result stays -1, and isRemoteScoreAvailable is still set, even on
        // error.
        if (_curLeaderboard != null && _curLeaderboard.LocalUserScore != null ) {
            UserScoreGettedFromGameCenter = _curLeaderboard.LocalUserScore.Value;
        } else {
            UserScoreGettedFromGameCenter = -1;
        }
        
        isRemoteScoreAvailable = true;
        Debug.Log("USER SCORE LOADED FROM GAME CENTER!! score:" + UserScoreGettedFromGameCenter);
        if (error != null) {
            Debug.Log("USER SCORE LOADED FROM GAME CENTER!! score is NULL error:" + error);
        }
    }

    public void SendScoreToLeaderboard(string GLOBAL_LEADERBOARD_ID, long SCORE_TO_REPORT) {
        // When game services are switched off in the app controller, the score is dropped and not
        // kept for later.
        if (m_AppController.current.AreGameServicesEnabled == false) return;
        NPBinding.GameServices.ReportScoreWithGlobalID(GLOBAL_LEADERBOARD_ID, SCORE_TO_REPORT, (success, error) => {
            if (success) {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} finished successfully.", GLOBAL_LEADERBOARD_ID));
                Debug.Log(string.Format("New score= {0}.", SCORE_TO_REPORT));
            } else {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} failed.", GLOBAL_LEADERBOARD_ID));
                Debug.Log(string.Format("Error= {0}.", error));
            }
        });
    }


    private void CheckIfAchievemantesAreSyncedWithGameServices() {
        AchievementsManager.current.CheckAndSyncAchievementsInGameServices();
    }

    public void UnlockAchievement(string GLOBAL_ACHIEVEMNT_ID, double PROGRESS_PERCENTAGE) {
        // The same switch gates achievements. PROGRESS_PERCENTAGE is passed to the service
        // unchanged.
        if (m_AppController.current.AreGameServicesEnabled == false) return;
        NPBinding.GameServices.ReportProgressWithGlobalID(GLOBAL_ACHIEVEMNT_ID, PROGRESS_PERCENTAGE, (success, error) => {
            if (success) {
                Debug.Log(string.Format("Request to report progress of achievement with GID= {0} finished successfully.", GLOBAL_ACHIEVEMNT_ID));
                Debug.Log(string.Format("Percentage completed= {0}.", PROGRESS_PERCENTAGE.ToString()));
            } else {
                Debug.Log(string.Format("Request to report progress of achievement with GID= {0} failed.", GLOBAL_ACHIEVEMNT_ID));
                Debug.Log(string.Format("Error= {0}.", error));
            }
        });
    }

    public int GetTotalAchievementsOnGameService() {
        // Reset before the load. The return value is -1 unless the callback ran before the return.
        // For example, a list of 12 sets the count to 12, while a null list leaves -1; both cases
        // set the loaded flag.
        remoteAchievementsCount = -1;
        areRemoteAchievementsLoaded = false;
        
        NPBinding.GameServices.LoadAchievements((_achievements, _error) => {
            if (_achievements == null) {
                areRemoteAchievementsLoaded = true;
                Debug.Log("Couldn't load achievement list with error = " + _error);
            } else {
                remoteAchievementsCount = _achievements.Length;
                areRemoteAchievementsLoaded = true;
            }
        });
        return remoteAchievementsCount;
    }
    // GAMESERVICES FUNCTIONS  ---------- END

    // SHARING FUNCTIONS  ---------- START
    public void RateMyApp_BTN() {
        NPBinding.Utility.RateMyApp.AskForReviewNow();
    }

    public void ShareTextMessageUsingShareSheet() {
        // Reset here and set in FinishedSharing whatever the result, so it signals that the sheet
        // closed, not that anything was shared.
        hasShareSheetFinishedSharing = false;
        
        // Create share instance
        ShareSheet _shareView = new ShareSheet();
        // Set text
        _shareView.Text = "Hey Come and Play Asterings!!!!!";
        
        // set point to display SharingSheet in iPad
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        
        // Share text
        NPBinding.Sharing.ShowView(_shareView, FinishedSharing);
    }

    public void ShareURLUsingShareSheet() {
        hasShareSheetFinishedSharing = false;
        // Create share instance
        ShareSheet _shareView = new ShareSheet();
        // Set text
        _shareView.Text = "Hey Come and Play Asterings!!!!!";
        _shareView.URL = "http://www.playgame.example";
        // set point to display SharingSheet in iPad
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        
        // Share text
        NPBinding.Sharing.ShowView(_shareView, FinishedSharing);
    }

    public void ShareScreenShotUsingShareSheet(int textToShow = 1) {
        hasShareSheetFinishedSharing = false;
        // Create share instance
        ShareSheet _shareView = new ShareSheet();
        // Set text
        switch(textToShow) {
            case 1:
                _shareView.Text = MyLocalizedStrings.current.GetLocalizedString("ShareBTNText_1");
                break;
            case 2:
                _shareView.Text = MyLocalizedStrings.current.GetLocalizedString("ShareBTNText_2");
                break;
            case 3:
                _shareView.Text = MyLocalizedStrings.current.GetLocalizedString("ShareBTNText_3");
                break;
            default:
                _shareView.Text = MyLocalizedStrings.current.GetLocalizedString("ShareBTNText_1");
                break;
        }
        
        _shareView.URL = "http://www.playgame.example";

        // Add screenshot
        _shareView.AttachScreenShot();

        // set point to display SharingSheet in iPad
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        
        // Share text
        NPBinding.Sharing.ShowView(_shareView, FinishedSharing);
        // Recorded as soon as the sheet is shown, before the user shares or cancels.
        InternalAnalyticsManager.current.SharedSomething(textToShow);
    }
    // SHARING FUNCTIONS  ---------- END

    private void FinishedSharing(eShareResult result) {
        hasShareSheetFinishedSharing = true;
        Debug.Log("CROSS PLATFORM NATIVES SHARING FINISHED! result:" + result);
    }


    // LOCAL NOTIFICATIONS ---------- START
    public void RegisterForNotifications() {
        // Only alerts are registered, so no other notification type is requested.
        NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert);
    }

    public void SetNotification(string Title, string Body, long _fireAfterSec, eNotificationRepeatInterval _repeatInterval, string internalIndexTag) {
            IDictionary _userInfo =  new Dictionary<string, string>();
            // The title is also stored in the notification's user info under the key "data".
            _userInfo["data"] = Title;

            // Create iOS specific properties instance.
            CrossPlatformNotification.iOSSpecificProperties _iOSProperties       =  new CrossPlatformNotification.iOSSpecificProperties();
            _iOSProperties.HasAction        = true;
            _iOSProperties.AlertAction      = "alert action";

            // Create Android specific properties instance.
            CrossPlatformNotification.AndroidSpecificProperties _androidProperties   = new CrossPlatformNotification.AndroidSpecificProperties();
            _androidProperties.ContentTitle                 = Title; 
            _androidProperties.TickerText                   = Body;
            _androidProperties.LargeIcon                    = "AsteringsNotificationsIcon.png";
            // internalIndexTag becomes the Android notification tag.
            _androidProperties.Tag                          = internalIndexTag; 
            
            // Create platform independent notification instance
            CrossPlatformNotification _notification  = new CrossPlatformNotification();
            _notification.AlertBody         = Body;
            // The fire date is the device's local time plus the delay, so 3600 fires one hour
            // after this call. Each call schedules a new notification until
            // ClearAllLocalNotifications cancels them all.
            _notification.FireDate          = System.DateTime.Now.AddSeconds(_fireAfterSec);
            _notification.RepeatInterval    = _repeatInterval;
            _notification.UserInfo          = _userInfo;
            _notification.iOSProperties     = _iOSProperties;
            _notification.AndroidProperties = _androidProperties;

            // Schedule notification
            NPBinding.NotificationService.ScheduleLocalNotification(_notification);
    }

    public void ClearAllLocalNotifications() {
        NPBinding.NotificationService.CancelAllLocalNotification();
    }
    // LOCAL NOTIFICATIONS ---------- END
}
