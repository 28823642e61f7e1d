/// <summary>
/// Three dynamic quality levels, with High as the default value 0.
/// </summary>
public enum DynamicQualityLevel { High, Normal, Low }
