public enum ContentAvailabilityReason { Unlocked, GenericNotifyUser, ContentIsNewAppContent, RemoteNews }
