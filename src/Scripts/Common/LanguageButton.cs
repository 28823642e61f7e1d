/*
 * Shows a flag for the current language and sends the user to the settings scene when pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LanguageButton : MonoBehaviour {

    [SerializeField] Sprite FlagIT;
    [SerializeField] Sprite FlagEN;
    [SerializeField] Sprite FlagDE;
    [SerializeField] Sprite FlagSP;
    [SerializeField] Sprite FlagFR;

    [SerializeField] Image myFlag;

    m_AppController mAppController;

    private void Start() {
        mAppController = GameObject.FindGameObjectWithTag("mAppController").GetComponent<m_AppController>();

        // Codes other than IT, EN, DE, SP or FR match no case, so the sprite set in the editor
        // stays.
        switch (MyLocalizedStrings.current.selectedLanguage) {
            case "IT":
                myFlag.sprite = FlagIT;
                break;
            case "EN":
                myFlag.sprite = FlagEN;
                break;
            case "DE":
                myFlag.sprite = FlagDE;
                break;
            case "SP":
                myFlag.sprite = FlagSP;
                break;
            case "FR":
                myFlag.sprite = FlagFR;
                break;
        }
    }

    /// <summary>
    /// No language is changed here; the settings scene opened through the app controller handles
    /// it.
    /// </summary>
    public void ChangeLanguage() {
        mAppController.OpenSettingsScene();
    }


}
