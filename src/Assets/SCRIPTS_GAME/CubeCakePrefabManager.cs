/*
 * On Start, widens the cake object to 1.01 on x and shows or hides each border according to its
 * Inspector flag.
 */
using UnityEngine;

public class CubeCakePrefabManager : MonoBehaviour
{

	[SerializeField] private GameObject CubeCake;
	[SerializeField] private GameObject leftBorder;
	[SerializeField] private GameObject rightBorder;


	[SerializeField] private bool enableLeftBorder;
	[SerializeField] private bool enableRightBorder;


	// Use this for initialization
	void Start () 
	{
		CubeCake.transform.localScale = new Vector3 (1.01f, 1f, 1f);

		leftBorder.SetActive (enableLeftBorder);
		rightBorder.SetActive (enableRightBorder);
	}
	

}
