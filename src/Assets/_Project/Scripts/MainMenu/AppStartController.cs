/*
 * Runs the first-launch consent flow before loading the next scene. Shortly after Start, InitMe
 * reads two PlayerPrefs flags and shows whichever native alert is still needed: the agreement
 * first, then GDPR consent. Only when both flags are recorded does StartAPP load the SplashScreen
 * scene. Each alert's button callback chains to the next dialog or reopens one, so StartAPP is
 * reached only from InitMe or from ACCEPT or DENY on the GDPR dialog. The consent flags are stored
 * under keys beginning with PrefsPrefix.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins.UI;

public class AppStartController : MonoBehaviour {

    /// <summary>
    /// Kept so LoadScene can poll its progress and later enable activation.
    /// </summary>
    AsyncOperation SceneLoadingAsyncOperation; // variabile per il background loading
    /// <summary>
    /// These cached flags are reloaded from PlayerPrefs in InitMe, which remains the persistent
    /// record between launches.
    /// </summary>
    bool HasACCEPTEDFirstALERT = false;
    bool HasGivenGDPRConsent = false;
    bool GDPRConsentResponse = false;


    public bool Debug_ResetData_InEditor = true;

    public string FirstAlertTitle = "Asterings Agreement";
    [TextArea(5, 10)]
    public string FirstAlertText = "This text will appear in a text area that automatically expands";

    public string GDPRAlertTitle = "GDPR Consent";
    [TextArea(10,20)]
    public string GDPRAlertText = "This text will appear in a text area that automatically expands";

    public string PrivacyAlertTitle = "Privacy Policy";
    [TextArea(15,30)]
    public string PrivacyAlertText = "This text will appear in a text area that automatically expands";

    string AppStartNextScene = "SplashScreen";

    /// <summary>
    /// Prepended to the consent keys, e.g. AppStart_HasGivenGDPRConsent; the version key in
    /// CheckUpdateFromPreviousVersion does not use it.
    /// </summary>
    string PrefsPrefix = "AppStart_";

    // Use this for initialization
    void Start () {
		// The first native dialog therefore appears 0.3 seconds after Start rather than in the
		// same frame.
		Invoke("InitMe", 0.3f);
	}
	
    void InitMe()
    {
      CheckUpdateFromPreviousVersion();
      // GetInt returns 0 for a missing key, so a first launch reads as not accepted; any nonzero
      // stored value counts as true.
      HasACCEPTEDFirstALERT = PlayerPrefs.GetInt(PrefsPrefix + "HasACCEPTEDFirstALERT") == 0 ? false : true;
      HasGivenGDPRConsent = PlayerPrefs.GetInt(PrefsPrefix + "HasGivenGDPRConsent") == 0 ? false : true;
      if (HasACCEPTEDFirstALERT == false)
            {
                ShowFIRSTAlertDialog();
            }
            else
            {
                // GDPR SETUP
                if (HasGivenGDPRConsent == false)
                {
                    ShowGDPRAlertDialog();
                }
                else
                {
                    StartAPP();
                }
            }
    }


    private void ShowFIRSTAlertDialog()
    {
        string title = FirstAlertTitle;
        string message = FirstAlertText;

        // The callback receives the pressed button's title, so these strings must match the case
        // labels in ShowFIRSTAlertDialogBUTTONS exactly.
        string[] buttonTitles = new string[2] { "ACCEPT", "Terms of Use" };
        NPBinding.UI.ShowAlertDialogWithMultipleButtons(title, message, buttonTitles, ShowFIRSTAlertDialogBUTTONS);
    }

    void ShowFIRSTAlertDialogBUTTONS(string _buttonPressed)
    {
        Debug.Log("Alert dialog closed");
        Debug.Log("ButtonPressed=" + _buttonPressed);

        // A title matching neither case does nothing further: no dialog is reopened and no scene
        // is loaded.
        switch (_buttonPressed)
        {
            case "ACCEPT":
                HasACCEPTEDFirstALERT = true;
                // Saved before moving on, so a relaunch during the GDPR step goes straight back to
                // the GDPR dialog.
                PlayerPrefs.SetInt(PrefsPrefix + "HasACCEPTEDFirstALERT", HasACCEPTEDFirstALERT == false ? 0 : 1);
                ShowGDPRAlertDialog();
                break;

            case "Terms of Use":
                Application.OpenURL("http://www.studio.example/legal/termsandcondition.php");
                // The agreement reopens after the browser is launched, so the user is returned to
                // the same choice.
                ShowFIRSTAlertDialog();
                break;
        }
    }

    void ShowGDPRAlertDialog()
    {
        string title = GDPRAlertTitle;
        string message = GDPRAlertText;

        // These titles must match the case labels in ShowGDPRAlertDialogBUTTONS.
        string[] buttonTitles = new string[3] { "ACCEPT", "DENY", "Privacy Policy" };
        NPBinding.UI.ShowAlertDialogWithMultipleButtons(title, message, buttonTitles, ShowGDPRAlertDialogBUTTONS);
    }

    void ShowGDPRAlertDialogBUTTONS(string _buttonPressed)
    {
        Debug.Log("Alert dialog closed");
        Debug.Log("ButtonPressed=" + _buttonPressed);

        switch (_buttonPressed) {

            case "ACCEPT":
                SetGDPRConsent(true);
                // ACCEPT and DENY both mark consent as given and load the next scene; only the
                // stored response differs.
                StartAPP();                
                break;

            case "DENY":
                SetGDPRConsent(false);
                StartAPP();                
                break;

            case "Privacy Policy":
                // This dialog's CLOSE button brings the GDPR dialog back.
                ShowEmbeddedPrivacyPolicyAlertDialog();
                break;
        }
    }

    void SetGDPRConsent(bool mGDPRConsentResponse)
    {
        // Records that a choice was made, whether it was accept or deny.
        HasGivenGDPRConsent = true;
        GDPRConsentResponse = mGDPRConsentResponse;
        PlayerPrefs.SetInt(PrefsPrefix + "HasGivenGDPRConsent", HasGivenGDPRConsent == false ? 0 : 1);
        PlayerPrefs.SetInt(PrefsPrefix + "GDPRConsentResponse", mGDPRConsentResponse == false ? 0 : 1);

        // Read back from PlayerPrefs so the log shows the stored value.
        GDPRConsentResponse = PlayerPrefs.GetInt(PrefsPrefix + "GDPRConsentResponse") == 0 ? false : true;
        Debug.Log("SetGDPRConsent GDPRConsentResponse:" + GDPRConsentResponse.ToString());
    }

    void ShowEmbeddedPrivacyPolicyAlertDialog()
    {
        string title = PrivacyAlertTitle;
        string message = PrivacyAlertText;

        string[] buttonTitles = new string[1] { "CLOSE"};
        NPBinding.UI.ShowAlertDialogWithMultipleButtons(title, message, buttonTitles, ShowEmbeddedPrivacyPolicyAlertDialogBUTTONS);
    }

    void ShowEmbeddedPrivacyPolicyAlertDialogBUTTONS(string _buttonPressed)
    {
        Debug.Log("Alert dialog closed");
        Debug.Log("ButtonPressed=" + _buttonPressed);

        switch (_buttonPressed)
        {

            case "CLOSE":
                ShowGDPRAlertDialog();
                break;            
        }
    }

    void StartAPP()
    {
        StartCoroutine(LoadScene(AppStartNextScene));
    }

    IEnumerator LoadScene(string sceneToLoad)
    {
        SceneLoadingAsyncOperation = SceneManager.LoadSceneAsync(sceneToLoad);
        // Activation is held back so the scene loads in the background without switching yet.
        SceneLoadingAsyncOperation.allowSceneActivation = false;

        // With activation disabled, progress stops at 0.9 until allowSceneActivation is set, so
        // waiting for 1.0 would never end.
        while (SceneLoadingAsyncOperation.progress < .9f)
        {
                 yield return new WaitForSeconds(.01f);
        }

        yield return new WaitForEndOfFrame(); // fix per il problema del carico del colore nero

        SceneLoadingAsyncOperation.allowSceneActivation = true;
        yield return null;
    }

    void CheckUpdateFromPreviousVersion()
    {
        // The "none" default marks a first launch. Both that case and a differing stored version
        // write Application.version, so after this call the key holds the running version.
        string tempAppVersion = PlayerPrefs.GetString("APP_START_CHECK_AppVersionString", "none");
        if (tempAppVersion == "none")
        {
            // NO previoust data FIRST instance of the APP
            PlayerPrefs.SetString("APP_START_CHECK_AppVersionString", Application.version); // update data to current version
        }
        else
        {
            // previous data found - compare current version
            if (tempAppVersion != Application.version)
            {
                // if the Version on Player Prefs differs from current version update data
                PlayerPrefs.SetString("APP_START_CHECK_AppVersionString", Application.version); // update data to current version
            }
        }
    }
}
