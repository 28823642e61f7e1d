/// <summary>
/// Lists why content is offered; ContentIsNewAppContent shares Unlocked's value, so the two compare
/// equal.
/// </summary>
public enum ContentAvailabilityReason { Unlocked, GenericNotifyUser, RemoteNews, ContentIsNewAppContent = Unlocked }
