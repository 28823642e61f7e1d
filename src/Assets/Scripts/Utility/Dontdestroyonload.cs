/*
 * Flags its GameObject in Awake so it survives scene loads.
 */
using UnityEngine;

public class Dontdestroyonload : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }
}
