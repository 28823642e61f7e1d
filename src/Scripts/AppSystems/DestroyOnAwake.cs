/*
 * Removes its own GameObject immediately when it wakes, so the object does not remain in the
 * loaded scene.
 */
using UnityEngine;

public class DestroyOnAwake : MonoBehaviour{
    
    void Awake()
    {
        DestroyImmediate(gameObject);
    }
}
