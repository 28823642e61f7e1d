// Stand-in for the Collecting Effect package (global namespace): the particle effect of items flying to the counter; nothing is drawn here.
using UnityEngine;

public class CollectingEffectController : MonoBehaviour
{
    public float _emissionRate;

    public void CollectItem(int count) { }
}
