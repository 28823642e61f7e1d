/*
 * Declares a tile component whose Start and Update are empty, so attaching it adds no behaviour of
 * its own.
 */
using UnityEngine;

public class WireTile : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
