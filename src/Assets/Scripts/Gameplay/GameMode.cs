/// <summary>
/// Has no named members, so no value of this mode carries a name.
/// </summary>
public enum GameMode { }
