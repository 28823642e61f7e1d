/*
 * On Awake, sets the target canvas's CanvasScaler match to XGenCanvasScreenMatch for the
 * iPhoneXgeneration category and leaves it untouched for Default.
 * DeviceAdaptationSystemManager.current must already be set when this Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;


public class mDA_CanvasAdaptive : MonoBehaviour
{
    public Canvas CanvasToModify;
    public float XGenCanvasScreenMatch = 0f;

    // Use this for initialization
    void Awake()
    {
        AdaptCanvas();
    }

    void AdaptCanvas()
    {
        switch (DeviceAdaptationSystemManager.current.currentCategory)
        {
            case InternalDeviceCategory.Default:
                break;
            case InternalDeviceCategory.iPhoneXgeneration:
                CanvasToModify.GetComponent<CanvasScaler>().matchWidthOrHeight = XGenCanvasScreenMatch;
                break;

        }
    }
    
}
