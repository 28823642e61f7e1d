// Stand-in for Amplify Color (global namespace): the camera's color-grading effect; its LUT texture is data.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    public Texture LutTexture;
}
