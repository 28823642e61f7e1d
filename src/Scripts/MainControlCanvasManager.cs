using UnityEngine;
using UnityEngine.UI;


/* ADVENTURE MODE MAIN CONTROLLER CANVAS MANAGER
 */

public class MainControlCanvasManager : MonoBehaviour {

    [SerializeField] private Button TapButton;

    void Awake()
    {
        
    }

    public void ActivateTap()
    {
        // Toggles only the Button component, so the object stays visible but does not respond to
        // taps.
        TapButton.enabled = true;
    }

    public void DeactivateTap()
    {
        TapButton.enabled = false;
    }


}//end class
