/// <summary>
/// Two kinds of scrolling item slot, Avatar (0) and Planet (1).
/// </summary>
public enum UIScrollingItemSlotType { Avatar, Planet }
