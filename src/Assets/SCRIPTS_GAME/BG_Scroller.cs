/*
 * Scrolls the object left without end. The offset wraps at the object's x scale, so the position
 * returns to its start after each tile width.
 */
using UnityEngine;

public class BG_Scroller : MonoBehaviour
{
	public float scrollSpeed;
	public float tileSizeZ;

	private Vector3 startPosition;

	float incrementPosition;

	// Use this for initialization
	void Start () 
	{
		startPosition = transform.position;
		// Overwrites any value set in the Inspector, so the tile width always comes from the x
		// scale.
		tileSizeZ = gameObject.transform.localScale.x;

	}
	
	// Update is called once per frame
	void Update () 
	{
		// For example, with speed 2 and tile size 10, after 6 s the offset is 12 % 10 = 2.
		incrementPosition = (incrementPosition + scrollSpeed * Time.deltaTime) % tileSizeZ;
		transform.position = startPosition + Vector3.left * incrementPosition;
	}

	public void ResetBG()
	{
		transform.position = startPosition;

		incrementPosition = 0f;
		// Zeroing the speed keeps it at the start position until scrollSpeed is set again.
		scrollSpeed = 0f;

	}
}
