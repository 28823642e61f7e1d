using UnityEngine;

public class simpleRotate : MonoBehaviour {

    Vector3 rotationAxis = new Vector3(0,0,1);
    float speed = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


        // Turns 1 degree per frame backwards around Z, so rotation speed follows frame rate.
        gameObject.transform.Rotate(rotationAxis, speed);
	
	}
}
