/// <summary>
/// Five contexts from which an unlock paid with gems can start.
/// </summary>
public enum UnlockWithGemsContext { LevelSelectPage, InGamePage, UnlockRing, UnlockRingFromNewContentsAvailable, UnlockPlanet }
