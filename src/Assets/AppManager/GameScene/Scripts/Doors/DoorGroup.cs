/// <summary>
/// Declares no named members, so every value of it is an unnamed number.
/// </summary>
public enum DoorGroup { }
