/*
 * Holds itself in a static field set in Awake and shows or hides the ring shield object, which
 * Start hides first.
 */
using UnityEngine;

public class RingPrefabManager : MonoBehaviour
{
    public static RingPrefabManager current;

    [SerializeField] GameObject RingShieldGeometry;

    private void Awake()
    {
        current = this;   
    }

    // Start is called before the first frame update
    void Start()
    {
        DisableShield();
    }

    public void EnableShield()
    {
        RingShieldGeometry.SetActive(true);
    }

    public void DisableShield()
    {
        if(RingShieldGeometry)
        {
            RingShieldGeometry.SetActive(false);
        }       
    }
}
