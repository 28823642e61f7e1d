/*
 * An empty Unity component with only a public parameterless constructor.
 */
using UnityEngine;

public class AdMob_ADV_Provider : MonoBehaviour
{
    public AdMob_ADV_Provider() { }
}
