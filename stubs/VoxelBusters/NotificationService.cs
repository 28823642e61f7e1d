// Stand-in for VoxelBusters Native Plugins local notifications (VoxelBusters.NativePlugins): scheduled notifications are recorded and printed.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum NotificationType { Alert }

    public enum eNotificationRepeatInterval { NONE, YEAR }

    public class CrossPlatformNotification
    {
        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
            public string Tag { get; set; }
        }

        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public IDictionary UserInfo { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }
    }

    public class NotificationService
    {
        static readonly List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();

        /// <summary>
        /// Does nothing in this stub; the plugin registers these notification types with the
        /// device.
        /// </summary>
        public void RegisterNotificationTypes(NotificationType types) { }

        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            scheduled.Add(notification);
            EngineHost.Log("Notification scheduled: " + notification.FireDate.ToString("yyyy-MM-dd HH:mm:ss") + " " + notification.AlertBody);
            return "notification-" + scheduled.Count;
        }

        /// <summary>
        /// Only clears the local record here; the plugin cancels the scheduled notifications on the
        /// device.
        /// </summary>
        public void CancelAllLocalNotification()
        {
            EngineHost.Log("Notifications cancelled: " + scheduled.Count);
            scheduled.Clear();
        }
    }
}
