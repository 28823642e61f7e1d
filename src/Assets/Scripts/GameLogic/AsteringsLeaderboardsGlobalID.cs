/// <summary>
/// One named leaderboard identifier, whose only member has the value 0.
/// </summary>
public enum AsteringsLeaderboardsGlobalID { LeadAsteringsChampion }
