/// <summary>
/// Two device orientations, with Vertical (0) as the default and Horizontal (1).
/// </summary>
public enum InternalDeviceOrientation { Vertical, Horizontal }
