/*
 * Sends gameplay and economy events to Unity Analytics and, when EnableGameAnalytics is true, also
 * to GameAnalytics. The instance sets a static current reference in Awake, so other code can call
 * it from anywhere. GameAnalytics is initialized in Start, and only when that flag is on. Level
 * methods turn the planet index into a planet code through mPlanetsList and report progression
 * under that code. Most other methods build a dictionary of parameters and send one Unity
 * Analytics custom event. SharedSomething also keeps a persistent share counter in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class InternalAnalyticsManager : MonoBehaviour
{
	public static InternalAnalyticsManager current;

	public bool EnableGameAnalytics = true;

	// Use this for initialization
	void Awake () 
	{
		current = this;
	}

	void Start()
	{
		if(EnableGameAnalytics)
		{
			GameAnalytics.Initialize ();
		}
	}
	


    public void LevelCompletedEvent(int planetIndex, int LevelIndex)
    {	
		string  planetCode = mPlanetsList.current.GetPlanetStringCodeByID (planetIndex);
		// For a planet code P and level 3, the Unity event name is P_Level_3.
		string eventString = planetCode + "_Level_" + LevelIndex.ToString ();
		Analytics.CustomEvent (eventString);

		if (EnableGameAnalytics) 
		{
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, planetCode, LevelIndex.ToString ());
		}

    }

	public void LevelFailedEvent(int planetIndex, int LevelIndex, float completed)
	{	
		string  planetCode = mPlanetsList.current.GetPlanetStringCodeByID (planetIndex);
		string eventString = planetCode + "_Level_" + LevelIndex.ToString ();
		if (EnableGameAnalytics)
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, planetCode, LevelIndex.ToString(), (int)completed);
	}    

	public void UnlockLevelWithGemsIndex(int index, int planetID, int levelID)
	{
		string eventName = "UnlockedLevelWithGemsIndex";
		Dictionary<string, object> eventValues = new Dictionary<string, object>();
		eventValues.Add ("GemsMultiplierIndex", index);
		eventValues.Add ("planet", planetID );
		eventValues.Add ("level", levelID );	
		Analytics.CustomEvent (eventName,eventValues);
	}

	public void UnlockPlanetWithGems(int planetID)
	{
		string eventName = "UnlockPlanetWithGems";
		Dictionary<string, object> eventValues = new Dictionary<string, object>();
		eventValues.Add ("planetID", planetID);	
		Analytics.CustomEvent (eventName,eventValues);
	}

	public void UnlockAvatarWithGems(int avatarID)
	{
		string eventName = "UnlockAvatarWithGems";
		Dictionary<string, object> eventValues = new Dictionary<string, object>();
		eventValues.Add ("avatarID", avatarID);	
		Analytics.CustomEvent (eventName,eventValues);
	}

	public void DoubleGemsWithRewardedADS()
	{
		Analytics.CustomEvent ("DoubleGemsWithRewardedADS");
	}

	public void AskForRewardedADSGiftChest()
	{
		Analytics.CustomEvent ("AskForRewardedADSGiftChest");
	}

	public void SharedSomething(int shareContext = 0)
	{
		// The value stored before the increment is what gets sent, so the first share reports 0.
		int sharedIndex = PlayerPrefs.GetInt ("internalAnalytics_SharedIndex",0);

		string eventName = "Share_MenuOpened";
		Dictionary<string, object> eventValues = new Dictionary<string, object>();
		eventValues.Add ("SharedIndex", sharedIndex);	
		eventValues.Add ("ShareContext", shareContext);	
		Analytics.CustomEvent (eventName,eventValues);

		// The counter is saved after the event is sent and carries over between sessions.
		sharedIndex ++;

		PlayerPrefs.SetInt ("internalAnalytics_SharedIndex", sharedIndex);


	}

	/// <summary>
	/// Sends the event under the caller's name with one integer parameter named value, which
	/// defaults to 0.
	/// </summary>
	public void SendGenericCustomEvent(string EventName,int value = 0)
	{
		string eventName = EventName;
		Dictionary<string, object> eventValues = new Dictionary<string, object>();
		eventValues.Add ("value", value);			
		Analytics.CustomEvent (eventName,eventValues);
	}

	public void SendTransactionEvent(string productId, decimal price, string currency,string receipt,string signature)
	{

		Debug.Log ("InternalAnalyticsManager SendTransactionEvent productId:"+productId + " price:"+price+" currency:"+currency +" receipt:"+receipt +" signature:"+signature);
		// Passes the receipt and signature through to Analytics.Transaction unchanged.
		Analytics.Transaction(productId, price, currency,
			receipt, signature);
	}

    public void SendCheckpointRestartEvent(int PlanetIndex, int levelIndex, int checkpointIndex, bool withRewardedVideo)
    {
		// Planet 1, level 4, checkpoint 2 gives 1_4_2.
		string CheckPointCoordinates = PlanetIndex.ToString()+"_"+levelIndex.ToString()+"_"+checkpointIndex.ToString();

        string eventName = "CheckpointRestartEvent_new";
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("PlanetIndex", PlanetIndex);
        eventValues.Add("levelIndex", levelIndex);
        eventValues.Add("CheckpointIndex", checkpointIndex);
        eventValues.Add("withRewardedVideo", withRewardedVideo);
		eventValues.Add("CheckPointCoordinates", CheckPointCoordinates);
        Analytics.CustomEvent(eventName, eventValues);

		if (EnableGameAnalytics) {
			// With the same values and a rewarded video, the design event is
			// RestartFromCheckpoint:1:4:2:True, because a bool is formatted as True or False.
			GameAnalytics.NewDesignEvent ("RestartFromCheckpoint:" + PlanetIndex + ":" + levelIndex + ":" +checkpointIndex +":"+ withRewardedVideo);
		}

    }

	public void SendExceptionEvent(string EventName,string Exception)
	{
		string eventName = EventName;
		Dictionary<string, object> eventValues = new Dictionary<string, object>();
		eventValues.Add ("Exception", Exception);			
		Analytics.CustomEvent (eventName,eventValues);
	}

		
}
