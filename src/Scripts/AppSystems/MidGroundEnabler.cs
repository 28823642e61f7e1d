/*
 * On Awake, turns the mid-ground object on or off from the current quality settings'
 * MidGroundGraphics flag. InitMe is public and can be called again to reapply the flag.
 */
using UnityEngine;

public class MidGroundEnabler : MonoBehaviour{

    [SerializeField] private GameObject MidGroundObj;
    
    void Awake()
    {
        InitMe();
    }


    public void InitMe(){
        MidGroundObj.SetActive( AppSettingsGeneralManager.current.GetCurrentQualitySettingsScriptableObject().MidGroundGraphics );
    }

}
