/*
 * Classifies the device and screen orientation for layout components and re-broadcasts orientation
 * changes. Awake computes the category, orientation and safe-area bounds in that order. Each later
 * screen-orientation notification from m_AppController recomputes orientation and safe area before
 * raising NotifyInternalOrientationChanged, so listeners reading current see values that are
 * already updated.
 */
using UnityEngine;

    

public class DeviceAdaptationSystemManager : MonoBehaviour {



    /// <summary>
    /// Raised only from OrientationChanged, after the orientation and safe-area fields are
    /// refreshed.
    /// </summary>
    public static event InternalOrientationChanged NotifyInternalOrientationChanged;
    public delegate void InternalOrientationChanged(InternalDeviceOrientation newOrientation);

    public static DeviceAdaptationSystemManager current;

    public InternalDeviceOrientation mInternalDeviceOrientation;
    [SerializeField]
    bool ForceiPhoneXDevice = false;
    /// <summary>
    /// Safe-area bounds from Screen.safeArea, in screen pixels. They are filled only in Vertical
    /// orientation and are all zero in Horizontal.
    /// </summary>
    public float SafeXmin;
    public float SafeXmax;
    public float SafeYmin;
    public float SafeYmax;



    public InternalDeviceCategory currentCategory;

    // Use this for initialization
    void Awake () {
        current = this;

        currentCategory = GetCategory();

        SetInternalDeviceOrientation();
        SetSafeArea();
        InitDeviceCategoryOptions();

        // Removed in OnDestroy, so a destroyed manager stops receiving the static notification.
        m_AppController.NotifyScreenOrientationChanged += OrientationChanged;
    }

    void OnDestroy()
    {
        m_AppController.NotifyScreenOrientationChanged -= OrientationChanged;
    }

    void SetSafeArea()
    {
        switch (mInternalDeviceOrientation)
        {
            case InternalDeviceOrientation.Vertical:
                SafeXmin = Screen.safeArea.xMin;
                SafeXmax = Screen.safeArea.xMax;
                SafeYmin = Screen.safeArea.yMin;
                SafeYmax = Screen.safeArea.yMax;
                break;

            default:
                SafeXmin = 0f;
                SafeXmax = 0f;
                SafeYmin = 0f;
                SafeYmax = 0f;
                break;
        }
    }

    void Start () {		
	}

    void InitDeviceCategoryOptions()
    {
        switch (currentCategory)
        {
            case InternalDeviceCategory.Default:
                break;
            case InternalDeviceCategory.iPhoneXgeneration:
                switch (Screen.orientation)
                {
                    case ScreenOrientation.Portrait:
                    case ScreenOrientation.PortraitUpsideDown:
                        break;
                }
                break;

        }
    }

    void OrientationChanged(ScreenOrientation newOrientation)
    {
        SetInternalDeviceOrientation();
        SetSafeArea();
        InitDeviceCategoryOptions();
        if (NotifyInternalOrientationChanged != null)
        {
            NotifyInternalOrientationChanged(mInternalDeviceOrientation);
        }            
    }

    void SetInternalDeviceOrientation()
    {
        // Orientation comes from pixel dimensions rather than Screen.orientation; a square screen,
        // where width equals height, counts as Vertical.
        if (Screen.width > Screen.height)
        {
            mInternalDeviceOrientation = InternalDeviceOrientation.Horizontal;
        }
        else
            mInternalDeviceOrientation = InternalDeviceOrientation.Vertical;
      
    }

    InternalDeviceCategory GetCategory()
    {
        // Only the serialized ForceiPhoneXDevice flag selects iPhoneXgeneration; otherwise the
        // category is Default.
        if (ForceiPhoneXDevice)
            return InternalDeviceCategory.iPhoneXgeneration;        
 
        return InternalDeviceCategory.Default;
    }

}
