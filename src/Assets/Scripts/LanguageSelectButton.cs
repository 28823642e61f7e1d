/*
 * Wires one language button at Start: its click sends buttonAction to
 * LanguageSelectController.BTN_SelectLanguage, and its label comes from the localized string when
 * LocalizedString is non-empty, otherwise from static_btn_text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectButton : MonoBehaviour {

    [SerializeField] private LanguageSelectController mLanguageSelectController;
    [SerializeField] private Button mButton;
    [SerializeField] private string LocalizedString;
    [SerializeField] private string static_btn_text;
    [SerializeField] private Text buttonText; 
    
    public string buttonAction;
    
	void Start () {
        SetButtonListener(mButton, buttonAction);

        // carica label per bottone dalla localizzazione
        if (LocalizedString != string.Empty)
        {
            buttonText.text = MyLocalizedStrings.current.GetLocalizedString(LocalizedString);
        }

        else
        {
            buttonText.text = static_btn_text;
        }
    }

    private void SetButtonListener(Button myButton, string myCommand)
    {
        // The listener reads the buttonAction field at click time, so a change made after Start
        // changes what is sent.
        myButton.GetComponent<Button>().onClick.AddListener(() => { mLanguageSelectController.BTN_SelectLanguage(buttonAction); });
    }
}
