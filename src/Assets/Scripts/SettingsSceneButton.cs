/*
 * Sets a settings-screen button's label on Start. It uses the localized text for LocalizedString
 * when that key is set, and the fixed static_btn_text otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsSceneButton : MonoBehaviour {

    [SerializeField]
    private SettingsSceneController mSettingsSceneController;

    [SerializeField]
    private Button mButton;
    [SerializeField]
    private string LocalizedString;
    [SerializeField]
    private string static_btn_text;
    [SerializeField]
    private Text buttonText;
    public string buttonAction;

    // Use this for initialization
    void Start () {

		// The label is set only here, so later language changes do not relabel an already started
		// button.
		if (LocalizedString != string.Empty) {
			buttonText.text = MyLocalizedStrings.current.GetLocalizedString (LocalizedString);
		} else {
			buttonText.text = static_btn_text;
		}


	

	}

}
