/*
 * Fills a Text label from a localization key at Start, and on re-enable refreshes it when the
 * option is set and the selected language has changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedStringLabel : MonoBehaviour
{
    [SerializeField]
    Text TextLabel;
    [SerializeField]
    string localizedString;

    [SerializeField]
    bool checkForLanguageUpdate;

    string currentLanguage = string.Empty;
    bool hasBeenInitialized;

    
    // Use this for initialization
    void Start()
    {
        setLabel();
    }

    void OnEnable()
    {
        // hasBeenInitialized keeps the first OnEnable, which Unity runs before Start, from doing
        // the lookup twice.
        if (checkForLanguageUpdate && hasBeenInitialized && MyLocalizedStrings.current.selectedLanguage != currentLanguage)
        {
            setLabel();
        }
    }

    private void setLabel()
    {
        // An empty key leaves the label text untouched but still records the language.
        if (localizedString != string.Empty)
        {
            TextLabel.text = MyLocalizedStrings.current.GetLocalizedString(localizedString);
        }

        currentLanguage = MyLocalizedStrings.current.selectedLanguage;
        hasBeenInitialized = true;
    }
}
