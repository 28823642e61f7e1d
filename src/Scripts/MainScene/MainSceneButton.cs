/*
 * Sets a main-scene button's label from the localized string under LocalizedString and, on click,
 * hands its buttonAction string to MainSceneController.BTN_MainScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSceneButton : MonoBehaviour {

    [SerializeField] MainSceneController mMainSceneController;
    [SerializeField] Button mButton;
    [SerializeField] string LocalizedString;
    [SerializeField] Text buttonText;

    public string buttonAction;

    private void Start() {
        SetButtonListener(mButton, buttonAction);

        buttonText.text = MyLocalizedStrings.current.GetLocalizedString(LocalizedString);
    }

    void SetButtonListener(Button myButton, string myCommand) {
        // The lambda reads the buttonAction field at click time, so later changes to that field
        // take effect.
        myButton.GetComponent<Button>().onClick.AddListener(() => mMainSceneController.BTN_MainScene(buttonAction));
    }

}
