using UnityEngine;

[System.Serializable]
public class BasicTipObject : object
{
    public Sprite Icon;
	public string Text = string.Empty;
}
