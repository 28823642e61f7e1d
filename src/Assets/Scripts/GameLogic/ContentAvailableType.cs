/// <summary>
/// Eight kinds of available content, from avatars and planets to app review requests.
/// </summary>
public enum ContentAvailableType { Avatar, Planet, PlanetLevel, Achievement, GemGiftBox, newAppVersion, newUserRank, appReviewRequest }
