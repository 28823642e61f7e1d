/*
 * Drives the settings screen. On Start it colors each option group's buttons to mark the value
 * held by AppSettingsGeneralManager.current. Its public handlers, wired to UI buttons, change a
 * setting, save it, recolor the affected group and play a beep. A choice is marked by giving its
 * button Image the SelectedColor and each sibling the UnselectedColor. It also uses the app
 * controller and state manager, found through a tagged object in Awake, to open the language
 * screen, navigate back or home, and show a message window.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsSceneController : MonoBehaviour {


	#region "View Components"

	private m_AppController mAppController;
	private  AppStatesManager mAppStatesManager;

	[SerializeField]
	private Text currentLanguageLabel;

	[SerializeField]
	private Button QualitySettingsBTN_High;
	[SerializeField]
	private Button QualitySettingsBTN_BatterySave;
	[SerializeField]
	private Button QualitySettingsBTN_Low;

	[SerializeField]
	private Button HapticON_BTN;
	[SerializeField]
	private Button HapticOFF_BTN;

	[SerializeField]
	private Button DifficultyBTN_0;
	[SerializeField]
	private Button DifficultyBTN_1;
	[SerializeField]
	private Button DifficultyBTN_2;

	[SerializeField]
	private Button TutorialON_BTN;
	[SerializeField]
	private Button TutorialOFF_BTN;

	[SerializeField]
	private Button MusicON_BTN;
	[SerializeField]
	private Button MusicOFF_BTN;

	[SerializeField]
	private Button SFXON_BTN;
	[SerializeField]
	private Button SFXOFF_BTN;

	[SerializeField]
	private Button OrientationPortrait_BTN;
	[SerializeField]
	private Button OrientationLandscape_BTN;
	[SerializeField]
	private Button OrientationAuto_BTN;
	[SerializeField]
	private bool HideAutoOrientationBTN = false;

	[SerializeField]
	private Color SelectedColor;

	[SerializeField]
	private Color UnselectedColor;

	#endregion


	#region "Scene Lifecyle Methods"

	// Use this for initialization
	void Awake () {

		// This needs an object tagged "mAppController" that carries m_AppController, with
		// AppStatesManager on the same GameObject; the navigation handlers use both references.
		this.mAppController = GameObject.FindGameObjectWithTag ("mAppController").GetComponent<m_AppController> ();
		this.mAppStatesManager = this.mAppController.gameObject.GetComponent<AppStatesManager> ();

	}

	void Start () {

		// InitMe reads AppSettingsGeneralManager.current, which that manager assigns in its own
		// Awake.
		InitMe ();

	}

	private void InitMe(){

		//initialize LanguageSelect State
		this.currentLanguageLabel.text = MyLocalizedStrings.current.GetLocalizedString ("label" + MyLocalizedStrings.current.selectedLanguage);

		//initialize DifficultyLevel Settings UI
		SetDifficultyBTNs ();

		//initialize Quality Settings UI
		SetQualityBTNs ();

		//initialize Device Orientation Settings UI
		SetOrientationBTNs ();

		//initialize Show Tutorial Settings UI
		SetShowTutorialBTNs ();

		//initialize HapticFeedback Settings UI
		SetHapticFeedbackBTNs ();

		//initialize Music Settings UI
		SetMusicBTNs();

		//initialize SFX Settings UI
		SetSFXBTNs();

	}








	#endregion

	#region "BTN Methods"

	/// <summary>
	/// A difficulty outside 0 to 2 matches no branch, so the three buttons keep their previous
	/// colors.
	/// </summary>
	private void SetDifficultyBTNs(){

		if (AppSettingsGeneralManager.current.DifficultyLevel == 0) {
			
			DifficultyBTN_0.GetComponent<Image> ().color = SelectedColor;
			DifficultyBTN_1.GetComponent<Image> ().color = UnselectedColor;
			DifficultyBTN_2.GetComponent<Image> ().color = UnselectedColor;
			
		} else if (AppSettingsGeneralManager.current.DifficultyLevel == 1) {
			
			DifficultyBTN_0.GetComponent<Image> ().color = UnselectedColor;
			DifficultyBTN_1.GetComponent<Image> ().color = SelectedColor;
			DifficultyBTN_2.GetComponent<Image> ().color = UnselectedColor;
			
		} else if (AppSettingsGeneralManager.current.DifficultyLevel == 2) {
			
			DifficultyBTN_0.GetComponent<Image> ().color = UnselectedColor;
			DifficultyBTN_1.GetComponent<Image> ().color = UnselectedColor;
			DifficultyBTN_2.GetComponent<Image> ().color = SelectedColor;
			
		}

	}


	/// <summary>
	/// Passing true saves immediately, then the buttons are recolored from the manager's updated
	/// DifficultyLevel.
	/// </summary>
	public void ChangeDifficultySetting_BTN(int DifficultyIndex){
		
		AppSettingsGeneralManager.current.SetDifficultySetUp (DifficultyIndex, true);
		SetDifficultyBTNs ();
		mSoundsManager.current.PlayAppSound ("internalBTNBeep");

	}


	/// <summary>
	/// Any value other than high or battery-save, including an unlisted one, marks the Low button,
	/// matching the manager's fallback to the lowest asset.
	/// </summary>
	private void SetQualityBTNs(){

		if (AppSettingsGeneralManager.current.currentQualitySetup == QualitySetUp.HighQuality) {

			QualitySettingsBTN_High.GetComponent<Image> ().color = SelectedColor;
			QualitySettingsBTN_BatterySave.GetComponent<Image> ().color = UnselectedColor;
			QualitySettingsBTN_Low.GetComponent<Image> ().color = UnselectedColor;

		} else if (AppSettingsGeneralManager.current.currentQualitySetup == QualitySetUp.BatterySaveQuality) {

			QualitySettingsBTN_High.GetComponent<Image> ().color = UnselectedColor;
			QualitySettingsBTN_BatterySave.GetComponent<Image> ().color = SelectedColor;
			QualitySettingsBTN_Low.GetComponent<Image> ().color = UnselectedColor;

		} else {

			QualitySettingsBTN_High.GetComponent<Image> ().color = UnselectedColor;
			QualitySettingsBTN_BatterySave.GetComponent<Image> ().color = UnselectedColor;
			QualitySettingsBTN_Low.GetComponent<Image> ().color = SelectedColor;

		}

	}


	/// <summary>
	/// Indices 0, 1 and 2 map to high, battery-save and lowest; any other index changes nothing but
	/// still plays the beep. SetQualitySetUp itself saves the choice and reapplies the frame rate
	/// and graphics flags.
	/// </summary>
	public void ChangeQualitySetting_BTN(int qualityIndex){

		switch (qualityIndex) {

		case 0: {
				AppSettingsGeneralManager.current.SetQualitySetUp (QualitySetUp.HighQuality);
				SetQualityBTNs ();
				break;
			}
		case 1: {
				AppSettingsGeneralManager.current.SetQualitySetUp (QualitySetUp.BatterySaveQuality);
				SetQualityBTNs ();
				break;
			}
		case 2: {
				AppSettingsGeneralManager.current.SetQualitySetUp (QualitySetUp.LowestQuality);
				SetQualityBTNs ();
				break;
			}
		}

		mSoundsManager.current.PlayAppSound ("internalBTNBeep");

	}

	private void SetOrientationBTNs(){

		// Hiding only deactivates the Auto button, which is still recolored below.
		if ( HideAutoOrientationBTN == true) {

			OrientationAuto_BTN.gameObject.SetActive (false);

		}


		// Any stored value other than Portrait or Landscape, not only Auto, highlights the Auto
		// button.
		if (AppSettingsGeneralManager.current.DeviceOrientation == "Portrait") {

			OrientationPortrait_BTN.GetComponent<Image> ().color = SelectedColor;
			OrientationLandscape_BTN.GetComponent<Image> ().color = UnselectedColor;
			OrientationAuto_BTN.GetComponent<Image> ().color = UnselectedColor;

		} else if (AppSettingsGeneralManager.current.DeviceOrientation == "Landscape") {

			OrientationPortrait_BTN.GetComponent<Image> ().color = UnselectedColor;
			OrientationLandscape_BTN.GetComponent<Image> ().color = SelectedColor;
			OrientationAuto_BTN.GetComponent<Image> ().color = UnselectedColor;

		} else {

			OrientationPortrait_BTN.GetComponent<Image> ().color = UnselectedColor;
			OrientationLandscape_BTN.GetComponent<Image> ().color = UnselectedColor;
			OrientationAuto_BTN.GetComponent<Image> ().color = SelectedColor;

		}


	}


	/// <summary>
	/// Only the three known strings are forwarded, each saved immediately; an unknown string just
	/// plays the beep.
	/// </summary>
	public void ChangeOrientation_BTN(string requestedOrientation){

		switch (requestedOrientation) {

		case "Portrait":
			AppSettingsGeneralManager.current.SetDeviceOrientation ("Portrait", true);
			SetOrientationBTNs ();
			break;

		case "Landscape":
			AppSettingsGeneralManager.current.SetDeviceOrientation ("Landscape", true);
			SetOrientationBTNs ();
			break;

		case "Auto":
			AppSettingsGeneralManager.current.SetDeviceOrientation ("Auto", true);
			SetOrientationBTNs ();
			break;

		}

		mSoundsManager.current.PlayAppSound ("internalBTNBeep");


	}



	/// <summary>
	/// These buttons reflect AppSettingsGeneralManager.current.ActivateMusic, which
	/// ActivateMusicSet updates before this runs.
	/// </summary>
	private void SetMusicBTNs(){

		if (AppSettingsGeneralManager.current.ActivateMusic) {

			MusicON_BTN.GetComponent<Image> ().color = SelectedColor;
			MusicOFF_BTN.GetComponent<Image> ().color = UnselectedColor;

		} else {

			MusicON_BTN.GetComponent<Image> ().color = UnselectedColor;
			MusicOFF_BTN.GetComponent<Image> ().color = SelectedColor;

		}

	}


	/// <summary>
	/// The string argument comes from the button. Only "ON" and "OFF" have an effect, and both save
	/// the choice at once and crossfade the music mixer.
	/// </summary>
	public void MusicToggle_BTN(string toggle){


		switch (toggle) {

		case "ON":
			AppSettingsGeneralManager.current.ActivateMusicSet (true, true);
			SetMusicBTNs ();
			break;

		case "OFF":
			AppSettingsGeneralManager.current.ActivateMusicSet (false, true);
			SetMusicBTNs ();
			break;

		}

		mSoundsManager.current.PlayAppSound ("internalBTNBeep");


	}


	private void SetSFXBTNs(){

		if (AppSettingsGeneralManager.current.ActivateSFX) {

			SFXON_BTN.GetComponent<Image> ().color = SelectedColor;
			SFXOFF_BTN.GetComponent<Image> ().color = UnselectedColor;

		} else {

			SFXON_BTN.GetComponent<Image> ().color = UnselectedColor;
			SFXOFF_BTN.GetComponent<Image> ().color = SelectedColor;

		}

	}


	/// <summary>
	/// Mirrors the music handler: "ON" and "OFF" save through ActivateSFXSet, which also crossfades
	/// the SFX mixer.
	/// </summary>
	public void SFXToggle_BTN(string toggle){


		switch (toggle) {

		case "ON":
			AppSettingsGeneralManager.current.ActivateSFXSet (true, true);
			SetSFXBTNs ();
			break;

		case "OFF":
			AppSettingsGeneralManager.current.ActivateSFXSet (false, true);
			SetSFXBTNs ();
			break;

		}

		mSoundsManager.current.PlayAppSound ("internalBTNBeep");


	}

	private void SetHapticFeedbackBTNs(){

		if (AppSettingsGeneralManager.current.HapticFeedback ) {

			HapticON_BTN.GetComponent<Image> ().color = SelectedColor;
			HapticOFF_BTN.GetComponent<Image> ().color = UnselectedColor;

		} else {

			HapticON_BTN.GetComponent<Image> ().color = UnselectedColor;
			HapticOFF_BTN.GetComponent<Image> ().color = SelectedColor;

		}

	}


	public void HapticFeedbackToggle_BTN(string toggle){


		switch (toggle) {

		case "ON":
			AppSettingsGeneralManager.current.HapticFeedbackSet (true, true);
			SetHapticFeedbackBTNs ();
			// The device vibrates once when haptics are switched on; switching them off gives no
			// vibration.
			Handheld.Vibrate ();
			break;

		case "OFF":
			AppSettingsGeneralManager.current.HapticFeedbackSet (false, true);
			SetHapticFeedbackBTNs ();
			break;

		}

		mSoundsManager.current.PlayAppSound ("internalBTNBeep");


	}



	private void SetShowTutorialBTNs(){

		if (AppSettingsGeneralManager.current.ShowTutorial ) {

			TutorialON_BTN.GetComponent<Image> ().color = SelectedColor;
			TutorialOFF_BTN.GetComponent<Image> ().color = UnselectedColor;

		} else {

			TutorialON_BTN.GetComponent<Image> ().color = UnselectedColor;
			TutorialOFF_BTN.GetComponent<Image> ().color = SelectedColor;

		}

	}


	/// <summary>
	/// Only "ON" and "OFF" change the stored ShowTutorial flag, and each saves it at once.
	/// </summary>
	public void ShowTutorialToggle_BTN(string toggle){


		switch (toggle) {

		case "ON":
			AppSettingsGeneralManager.current.ShowTutorialSet (true, true);
			SetShowTutorialBTNs ();
			break;

		case "OFF":
			AppSettingsGeneralManager.current.ShowTutorialSet (false, true);
			SetShowTutorialBTNs ();
			break;

		}

		mSoundsManager.current.PlayAppSound ("internalBTNBeep");


	}


	/// <summary>
	/// The language-select state is flagged with ReturnToAppSettingsPage before the switch, so the
	/// flag is already set when that state starts.
	/// </summary>
	public void ChangeLanguageBTN(){
		mSoundsManager.current.PlayAppSound  ("internalBTNBeep");
		mAppStatesManager.languageSelectState.ReturnToAppSettingsPage = true;
		mAppController.BTN_MainMenu ("LanguageSelectState");
	}

	/// <summary>
	/// Back navigation is left to the state manager; this controller keeps no history of its own.
	/// </summary>
	public void GoBackBTN(){
		this.mAppStatesManager.GoToBackState ();
	}
	public void GoHomeBTN(){
		// Goes straight to the main page state held by the state manager.
		this.mAppStatesManager.goToState (this.mAppStatesManager.mainPageState);
	}




	public void BTN_OpenMessageWindow(){
		// Each ButtonsList entry is a two-element array holding a button label and then a command
		// string.
		MessageWindowContent msgContent = new MessageWindowContent ();
		msgContent.MessageText = "testo del messaggio OBJ";
		msgContent.MessageTitle= "Titolo del Messaggio OBJ";
		msgContent.ButtonsList.Add(new string[]{"Label1", "BTN_1_Command"});
		msgContent.ButtonsList.Add(new string[]{"Label2", "BTN_2_Command"});
		msgContent.ButtonsList.Add(new string[]{"Label3", "BTN_3_Command"});

		mAppController.OpenMessageWindow (msgContent);

	}


	#endregion




}
