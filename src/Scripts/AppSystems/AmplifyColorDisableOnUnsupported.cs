/*
 * Warms up the assigned shader variant collection if it is not already warmed, then at Start
 * enables or disables the AmplifyColorEffect on this object from the app's color-correction
 * setting.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class AmplifyColorDisableOnUnsupported : MonoBehaviour{

    [SerializeField] private ShaderVariantCollection AmplifyColorShaderVariantCollection;
    
    void Start()
    {
        ColorCorrectionToggle();
    }

    void ColorCorrectionToggle(){

        if (AmplifyColorShaderVariantCollection != null && AmplifyColorShaderVariantCollection.isWarmedUp == false ){
            AmplifyColorShaderVariantCollection.WarmUp();            
        }

        GetComponent<AmplifyColorEffect>().enabled = AppSettingsGeneralManager.current.ActivateColorCorrection;
    }
}
