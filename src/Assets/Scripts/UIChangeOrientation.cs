/// <summary>
/// Orientation choice for the UI, with Auto as the default value 0.
/// </summary>
public enum UIChangeOrientation { Auto, Portrait, Landscape }
