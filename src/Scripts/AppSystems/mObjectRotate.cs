/*
 * Rotates its object by speed degrees about rotationAxis every frame, so the turn rate follows
 * frame rate; the default of -1 turns one degree per frame in the negative direction.
 */
using UnityEngine;

public class mObjectRotate : MonoBehaviour
{
    [SerializeField] private Vector3 rotationAxis;
    [SerializeField] private float speed = -1;

    void Start()
    {
        
    }

    void Update()
    {
        gameObject.transform.Rotate(rotationAxis, speed);
    }
}
