/*
 * Counts app launches in PlayerPrefs. Once the count reaches LaunchesToStartSendingNotifications,
 * each launch or resume replaces all scheduled local notifications. Messages come from consecutive
 * localized keys, are rotated by the launch count so a different one comes first each time, and
 * are spaced at Fibonacci-day intervals.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationsManager : MonoBehaviour
{
	public static LocalNotificationsManager current;

	private int AppLaunches;
	
	private List<string> LocalNotificationsList;

	public bool isNotificationCacheValid = false;
	[SerializeField] private int LaunchesToStartSendingNotifications = 3;

	private string LocalNotificationsPrefix = "LocalNot_";

	private void Awake()
	{
		current = this;
	}

	private void Start()
	{
		LoadData();

		// Runs one second after the count is loaded. OnApplicationPause checks IsInvoking, so a
		// resume inside that window doesn't count the launch twice.
		Invoke("CheckAndSetNotifications", 1.0f);
	}

	void CheckAndSetNotifications()
	{
		Debug.Log("LocalNotificationsManager - CheckAndSetNotifications() CALLED- AppLaunches:" + AppLaunches.ToString() +
		          "LaunchesToStartSendingNotifications:" + LaunchesToStartSendingNotifications.ToString());

		if (AppLaunches < LaunchesToStartSendingNotifications)
		{
			AppLaunches++;
			SaveData();
		} else if (AppLaunches >= LaunchesToStartSendingNotifications)
		{
			AppLaunches++;
			// Past 1000 the counter drops back to the threshold, so sending continues and the
			// rotation offset stays bounded.
			if (AppLaunches > 1000)
			{
				AppLaunches = LaunchesToStartSendingNotifications;
			}
			SetNotifications();
			SaveData();

		}
	}

	private void OnApplicationPause(bool pause)
	{
		if (!pause && !IsInvoking("CheckAndSetNotifications"))
		{
			CheckAndSetNotifications();
		}
	}

	void LoadData()
	{
		AppLaunches = PlayerPrefs.GetInt(LocalNotificationsPrefix + "AppLaunches", AppLaunches);
	}

	void SaveData()
	{
		PlayerPrefs.SetInt(LocalNotificationsPrefix + "AppLaunches", AppLaunches);
	}

	void SetNotifications()
	{
		Debug.Log("LocalNotificationsManager - SetNotifications() CALLED-SENDING NOTIFICATIONS!! AppLaunches:" + AppLaunches.ToString());

		//first clean up previous notifications.
		CrossPlatformNativesManager.current.RegisterForNotifications();
		CrossPlatformNativesManager.current.ClearAllLocalNotifications();

		if (!isNotificationCacheValid)
		{
			GetNotificationsList();
		}

		int index =0 ;
		for (int i = 0; i < LocalNotificationsList.Count; i++)
		{
			// Rotates the start of the list by the launch count: with 4 messages and AppLaunches
			// 5, slot 0 gets message 1, slot 1 gets message 2, and so on. An empty list skips the
			// loop, so there is no modulo by zero.
			index = (i + AppLaunches) % LocalNotificationsList.Count;
			string[] SplitSubNotifications =LocalNotificationsList[index].Split('@');
			if (SplitSubNotifications.Length <= 1)
			{
				//no sub notifications, single one
				CrossPlatformNativesManager.current.SetNotification(Application.productName, LocalNotificationsList[index],
					GetNotificationInterval(i),VoxelBusters.NativePlugins.eNotificationRepeatInterval.YEAR,i.ToString());
			}
			else
			{
				//sub notifications, delayed with the same concept of delay multiplication
				long delay = GetNotificationInterval(i);
				// Parts separated by '@' share slot i's interval, each later part pushed 7 further
				// in the same unit, with ids such as "2_0" and "2_1".
				for (int j = 0; j < SplitSubNotifications.Length; j++)
				{
					CrossPlatformNativesManager.current.SetNotification(Application.productName, SplitSubNotifications[j],
						delay + j * 7,VoxelBusters.NativePlugins.eNotificationRepeatInterval.YEAR,i.ToString() +"_"+ j.ToString());
				}
			}

		}
	}

	private long GetNotificationInterval(int index)
	{
		long OneDay = 60L * 60L * 24L;
		// FibonacciValue returns 1, 2, 3, 5, 8 for index 0 to 4, so the slots fire after 1, 2, 3,
		// 5 and 8 days.
		return OneDay * (FibonacciValue(index)); 
	}

	private int FibonacciValue(int index)
	{
		int a = 0, b = 1, c, i;
		for (i = 0; i < index + 2; i++)
		{
			c = a;
			a = b;
			b = c + b;
		}
    
		return a;
	}

	private void GetNotificationsList()
	{
		LocalNotificationsList = new List<string>();
		bool ReadedAll = false;
		string ReadedNotification = string.Empty;
		int iterator = 0;

		while (!ReadedAll)
		{
			// Reads LocalNotification_0, _1 and so on until a lookup returns an empty string, so a
			// gap in the numbering ends the list.
			ReadedNotification = MyLocalizedStrings.current.GetLocalizedString("LocalNotification_" + iterator.ToString());
			if (ReadedNotification == string.Empty)
			{
				ReadedAll = true;
				break;
			}
			LocalNotificationsList.Add(ReadedNotification);
			iterator++;
		}
		isNotificationCacheValid = true;
	}
	
}
