/// <summary>
/// Five in-game item kinds: a gems value and four power-up variants.
/// </summary>
public enum InGameContextualItemType { GemsValue, PwrUP, PwrUp_2x, PwrUp_3x, PwrUp_CollectAllVolume }
