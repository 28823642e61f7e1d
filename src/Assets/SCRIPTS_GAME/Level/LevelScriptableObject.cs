using UnityEngine;

/// <summary>
/// Level data asset holding its gem count, music name and start sample, thumbnail and parallax
/// speed factor.
/// </summary>
public class LevelScriptableObject : ScriptableObject
{
	public int MaxGemsInLevel;

	public string MusicName = "noMusicSettedUp_SetHere";
	public string LevelThumb;

	public int MusicStartSample ;

	public float ParallaxSpeedFactor = 1.3f;




}
