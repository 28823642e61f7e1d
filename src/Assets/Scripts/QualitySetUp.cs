/// <summary>
/// Three quality settings, ordered from HighQuality (0) down to LowestQuality (2).
/// </summary>
public enum QualitySetUp { HighQuality, BatterySaveQuality, LowestQuality }
