/*
 * Serializable pair of an icon and a localization key for one tip.
 */
using UnityEngine;

[System.Serializable]
public class BasicTipObject
{
    public Sprite Icon;
	public string Text = string.Empty;
}
