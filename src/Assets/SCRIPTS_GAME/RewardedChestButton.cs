/*
 * Runs the rewarded-ad gift chest button. The chest is offered once per remotely configured
 * interval and only while a video ad is ready. The time the chest was last taken is stored in
 * PlayerPrefs as a DateTime binary string. isRewardedChestAvailable reloads that time and the
 * interval, then sets canBeTaken and the highlight; it runs in Awake through LoadData and on every
 * enable. RewardedAdsChest_BTN opens a message window that matches canBeTaken. PlayRewardedAds
 * subscribes to AdvertisingManager's static finish event and requests the ad. GiveRewardedChest
 * hands out gems when the ad reports success and always unsubscribes itself.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class RewardedChestButton : MonoBehaviour
{
	public static RewardedChestButton current;

	[SerializeField] private Button myButton;
	[SerializeField] private GameObject HighLight_GO;
	
	private AppStatesManager mAppStatesManager;
	
	private string RewardedChestButtonStringIDPrefix = "RewardedChestButtonStringIDPrefix_";

	private TimeSpan RewardedChestInterval;
	private DateTime LastTimeChestWasTaken;
	private bool canBeTaken; 

	private int RewardedChestIntervalMinutes = 60;

	// Use this for initialization
	void Awake()
	{
		current = this;
		// Only a starting value; LoadData replaces it right away with the remote interval.
		RewardedChestInterval = new TimeSpan(0, RewardedChestIntervalMinutes,0);
		LoadData();
	}

	void Start()
	{
		// Start runs after Awake, so AppStatesManager is available only once Start has run.
		mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager> ();
	}

	private void OnEnable()
	{
		isRewardedChestAvailable ();
	}

	public bool isRewardedChestAvailable()
	{
		LoadData ();
		Debug.LogWarning("RewardedChestInterval.TotalSeconds:"+RewardedChestInterval.TotalSeconds);
		// With a 60-minute interval and the chest taken 45 minutes ago, 2700 s is not more than
		// 3600 s, so the chest is unavailable.
		if (DateTime.UtcNow.Subtract (LastTimeChestWasTaken).TotalSeconds > RewardedChestInterval.TotalSeconds) {

			Debug.LogWarning ("isRewardedChestAvailable AVAILABLE time elapsed:" + DateTime.UtcNow.Subtract (LastTimeChestWasTaken).TotalSeconds);
			// The interval alone is not enough. A video ad must also be ready, or the chest stays
			// unavailable.
			if (AdvertisingManager.current.isVideoAdsReady ()) {
				canBeTaken = true;
				HighlightButtonToggle (true);
				return true;
			} else {
				canBeTaken = false;
				HighlightButtonToggle (false);
				return false;
			}


				
		} else {
			Debug.LogWarning ("isRewardedChestAvailable NOT AVAILABLE time elapsed:" + DateTime.UtcNow.Subtract (LastTimeChestWasTaken).TotalSeconds);
			canBeTaken = false;
			HighlightButtonToggle (false);
			return false;

		}
	}

	void LoadData()
	{
		// When nothing is stored, the default is two days ago, so the chest counts as not taken
		// recently on first run.
		TimeSpan fakeTimeLastWasTaken = new TimeSpan (2, 0, 0, 0);
		DateTime fakeDate = DateTime.UtcNow.Subtract(fakeTimeLastWasTaken);
		long binaryTime = Convert.ToInt64(PlayerPrefs.GetString(RewardedChestButtonStringIDPrefix+"LastTimeChestWasTaken", fakeDate.ToBinary().ToString()));
		LastTimeChestWasTaken  = DateTime.FromBinary(binaryTime);

		// The interval comes from RemoteCommunicationsManager each time, so a remote change takes
		// effect on the next check.
		RewardedChestIntervalMinutes = RemoteCommunicationsManager.current.ADSRewardedChestButton_IntervalMinutes; 
		RewardedChestInterval = new TimeSpan(0, RewardedChestIntervalMinutes,0);
	}

	void SaveLatestTimeWasTaken()
	{
		PlayerPrefs.SetString (RewardedChestButtonStringIDPrefix + "LastTimeChestWasTaken", LastTimeChestWasTaken.ToBinary ().ToString ());
	}

	public void RemoteSettingsUpdate(int intervalMinutes)
	{
		RewardedChestIntervalMinutes = RemoteCommunicationsManager.current.ADSRewardedChestButton_IntervalMinutes; 
		// isRewardedChestAvailable calls LoadData, which rebuilds the interval TimeSpan from the
		// remote value.
		isRewardedChestAvailable ();
		Debug.Log ("RewardedChestButton RemoteSettingsUpdate intervalMinutes:" + intervalMinutes);

	}


	public void RewardedAdsChest_BTN()
	{
		if (canBeTaken) {
			ShowWindow ("canShowAds");
		} else {
			ShowWindow ("AdsNotAvilable");
		}

	}


	public void PlayRewardedAds()
	{
		// The subscription has to be in place before the ad is requested, so the finish callback
		// reaches GiveRewardedChest.
		AdvertisingManager.NotifyRewardedVideoFinish += this.GiveRewardedChest;
		StartCoroutine (RewardedAdsChest_BTN_Actions ());
		InternalAnalyticsManager.current.AskForRewardedADSGiftChest ();

	}

	private IEnumerator RewardedAdsChest_BTN_Actions()
	{
		if (AdvertisingManager.current.RequestRewardedVideoAD()) {
			Debug.Log ("RewardedAdsChest_BTN_Actions: Video REWARDED ADS Available!! Playing");
			// The time is stamped as soon as the ad request succeeds, before the reward callback,
			// which starts the interval right away.
			LastTimeChestWasTaken = DateTime.UtcNow;
			SaveLatestTimeWasTaken();
			isRewardedChestAvailable ();

		} else {
			// When the request fails, the handler is removed and the button re-enabled after 5 s.
			AdvertisingManager.NotifyRewardedVideoFinish -= this.GiveRewardedChest;
			Invoke ("ActivateButton", 5.0f);
			Debug.Log ("RewardedAdsChest_BTN_Actions: ADVERTISING NOT INITIALIZED or ready.....tell user to try again later..!!!");
		}
		yield return null;

	}

	private void ActivateButton()
	{
		myButton.interactable = true;
	}


	private void HighlightButtonToggle(bool toggle)
	{
		HighLight_GO.SetActive (toggle);
	}
		

	private void GiveRewardedChest(bool canGive)
	{

		if(canGive)
		{
			Debug.Log ("RewardedAdsChest_BTN_Actions: OK REWARD USER GIVE GEMS NOW!!!");
			// Random.Range with ints excludes its upper bound, so the first factor is rank+1 to
			// rank+3 and the second is DailyGiftGemsStep/2 (integer division) plus 1 to 16. With
			// rank 2 and step 20, the result is 3..5 times 11..26, so 33 to 130 gems.
			int gemsValue = (UnityEngine.Random.Range(PlayerRankingSystemManager.current.GetPlayerRank()+1,PlayerRankingSystemManager.current.GetPlayerRank()+4))  * ((GiftsManager.current.DailyGiftGemsStep /2  ) + UnityEngine.Random.Range(1,17)); 
			GiftsManager.current.GiveStaticGift(gemsValue,string.Empty);	
			mAppStatesManager.currentState.ToMainPage();

		}
		else
		{
			// When the ad reports no reward, the button is re-enabled after 15 s.
			Invoke ("ActivateButton", 15.0f);
			Debug.Log ("RewardedAdsChest_BTN_Actions: Video probably skipped or Generig ERROR NO REWARD!!!");
		}

		// Unsubscribing after every result means one request gives at most one reward.
		AdvertisingManager.NotifyRewardedVideoFinish -= this.GiveRewardedChest;

	}

	private void ShowWindow(string Action)
	{

		// Each button is a two-element array holding a localized label and an action string for
		// the message window.
		MessageWindowContent mWc = new MessageWindowContent ();

		string[] aButtonAndAction = new string[2];
		string[] btnChiudi = new string[2];

		Debug.Log ("SettingsSceneController BTN_SettingsScene called Action: " + Action);

		switch (Action) 
		{
		case "canShowAds":

			mWc.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("labelRewardedChest");
			mWc.MessageText  =MyLocalizedStrings.current.GetLocalizedString("RewardedChestInstructions");

			btnChiudi [0] = MyLocalizedStrings.current.GetLocalizedString("labelChiudi");
			btnChiudi [1] = "RewardedChest_Close";
			mWc.ButtonsList.Add (btnChiudi);

			aButtonAndAction [0] = MyLocalizedStrings.current.GetLocalizedString("labelShowVideoADS");
			aButtonAndAction [1] = "RewardedChest_ShowADS";
			mWc.ButtonsList.Add (aButtonAndAction);
			break;

		case "AdsNotAvilable":
			mWc.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("labelRewardedChest");
			mWc.MessageText  =MyLocalizedStrings.current.GetLocalizedString("RewardedChestNotAvailable");

			btnChiudi [0] = MyLocalizedStrings.current.GetLocalizedString("labelChiudi");
			btnChiudi [1] = "RewardedChest_Close";
			mWc.ButtonsList.Add (btnChiudi);
			break;
		}
		m_AppController.current.OpenMessageWindow (mWc);
	}

}
