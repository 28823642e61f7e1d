/*
 * Shifts or stretches a UI object to clear the top safe area on iPhoneXgeneration devices in
 * Vertical orientation, and restores it otherwise. InitMe captures the object's original offsets
 * and local position, then adapts or resets right away. After that the component follows
 * NotifyInternalOrientationChanged, adapting on Vertical and resetting on Horizontal. InitOnEnable
 * chooses whether capture happens once at Start or on every enable; in the second case, disabling
 * also restores the original transform. On Default devices, both adapting and resetting leave the
 * object unchanged.
 */
using UnityEngine;

public class mDA_TopSafeAreaAdative : MonoBehaviour
{

    [SerializeField]
    bool InitOnEnable = false;
    [SerializeField]
    GameObject ObjectToAdjust;

    [SerializeField]
    bool AdjustHeight;
    /// <summary>
    /// Captured in InitMe; adapting and resetting both work from these originals, so repeated
    /// adaptation does not accumulate offsets.
    /// </summary>
    float orgHeight;
    Vector2 orgOffsetMin;
    Vector2 orgOffsetMax;

    [SerializeField]
    bool AdjustYposition;
    float orgYposition;
    Vector3 orgLocalPosition;

    [SerializeField]
    bool SetFixedYDelta;
    [SerializeField]
    float FixedYDelta = 0f;

    [SerializeField]
    bool ForceRefreshCanvases;

    RectTransform objRect;



    // Use this for initialization
    void Start()
    {
        if (!InitOnEnable)
            InitMe();    
    }

    void InitMe()
    {
        objRect = ObjectToAdjust.GetComponent<RectTransform>();
        
        orgHeight = objRect.rect.height;
        orgOffsetMin = objRect.offsetMin;
        orgOffsetMax = objRect.offsetMax;

        orgLocalPosition = new Vector3(ObjectToAdjust.transform.localPosition.x, ObjectToAdjust.transform.localPosition.y, ObjectToAdjust.transform.localPosition.z);
        orgYposition = objRect.rect.y;

        if (DeviceAdaptationSystemManager.current.mInternalDeviceOrientation == InternalDeviceOrientation.Vertical)
        {
            AdaptObject();
        }
        else
        {
            ResetToOriginalTransform();
        }
    }

    private void OnEnable()
    {
        if (InitOnEnable)
            InitMe();            

        // Subscribed in OnEnable and removed in OnDisable, so an inactive object ignores
        // orientation changes.
        DeviceAdaptationSystemManager.NotifyInternalOrientationChanged += InternalOrientationChanged;
    }

    private void OnDisable()
    {
        if (InitOnEnable)
            ResetToOriginalTransform();

        DeviceAdaptationSystemManager.NotifyInternalOrientationChanged -= InternalOrientationChanged;
    }

    void InternalOrientationChanged(InternalDeviceOrientation newOrientation)
    {
        switch (newOrientation)
        {
            case InternalDeviceOrientation.Horizontal:
                ResetToOriginalTransform();
                break;

            default:
                AdaptObject();
                break;
        }
    }

    void AdaptObject()
    {  
        switch (DeviceAdaptationSystemManager.current.currentCategory)
        {
            case InternalDeviceCategory.Default:
                break;

            case InternalDeviceCategory.iPhoneXgeneration:
                if (AdjustHeight)
                {
                    // Moves the bottom edge so the object extends SafeYmin below its original
                    // height. E.g. height 100 and SafeYmin 44 give offsetMin.y = -144 with
                    // offsetMax zero, which makes the height 144 when both anchors are at the top.
                    objRect.offsetMin = new Vector2(0f, -(orgHeight + DeviceAdaptationSystemManager.current.SafeYmin));
                    objRect.offsetMax = new Vector2(0f, 0f);
                }

                if (AdjustYposition)
                    ObjectToAdjust.transform.localPosition = new Vector3(orgLocalPosition.x, orgLocalPosition.y - DeviceAdaptationSystemManager.current.SafeYmin, orgLocalPosition.z);                

                // Applied after the Y shift. With both flags, the fixed delta stacks on the
                // safe-area shift; alone, it subtracts from the original Y, e.g. original y 0 and
                // FixedYDelta 20 give -20.
                if (SetFixedYDelta)
                    ObjectToAdjust.transform.localPosition = new Vector3(ObjectToAdjust.transform.localPosition.x, (AdjustYposition ? ObjectToAdjust.transform.localPosition.y : orgLocalPosition.y) - FixedYDelta, ObjectToAdjust.transform.localPosition.z);

                break;
        }

        if (ForceRefreshCanvases)
            Invoke("RefreshCanvases", 0.3f);
    }

    void ResetToOriginalTransform()
    {
        switch (DeviceAdaptationSystemManager.current.currentCategory)
        {
            case InternalDeviceCategory.Default:
                break;

            case InternalDeviceCategory.iPhoneXgeneration:
                if (AdjustYposition)
                    ObjectToAdjust.transform.localPosition = orgLocalPosition;

                if (AdjustHeight)
                {
                    objRect.offsetMin = orgOffsetMin;
                    objRect.offsetMax = orgOffsetMax;
                }

                // Both Y options restore the same captured local position.
                if (SetFixedYDelta)
                    ObjectToAdjust.transform.localPosition = orgLocalPosition;

                break;
        }
    }

    void RefreshCanvases()
    {
        Canvas.ForceUpdateCanvases();
    }
}
