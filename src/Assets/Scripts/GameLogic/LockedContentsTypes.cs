/// <summary>
/// Three kinds of lockable content, Avatar, Planet and Level, numbered 0 to 2.
/// </summary>
public enum LockedContentsTypes { Avatar, Planet, Level }
