/*
 * Holds the app's runtime settings as a singleton and applies them to Unity: frame rate, physics
 * step, graphics flags from a quality asset, audio mixer snapshots and screen orientation.
 * initAppSettings reads each value from MyDataManager.playerData and pushes it through the
 * individual setters. It runs on Start and again after LoadAppSettings reloads the data. Each
 * setter updates its own field and playerData, and writes to storage only when saveSettings is
 * true, which the settings screen passes.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AppSettingsGeneralManager : MonoBehaviour {

	/// <summary>
	/// This is assigned in Awake, so other components can reach these settings from their own
	/// Start.
	/// </summary>
	public static AppSettingsGeneralManager current;


	[SerializeField]
	private QualitySettingScriptableObject HighQualitySObj;

	[SerializeField]
	private QualitySettingScriptableObject BatterySaveQualitySObj;

	[SerializeField]
	private QualitySettingScriptableObject LowestQualitySObj;

	/// <summary>
	/// The value is stored as given, but the settings screen highlights only the values 0, 1 and 2.
	/// </summary>
	public int DifficultyLevel;

	public QualitySetUp currentQualitySetup;

	public bool ActivateColorCorrection;
	public bool ActivateMidGroundObject;
	public bool ActivateBackGroundObject;
	public bool ActivateShadows;

	public bool ActivateMusic;
	public bool ActivateSFX;

	public bool HapticFeedback;

	public bool ShowTutorial;


	[SerializeField]
	private AudioMixerSnapshot[] musicMixSnapshoots;
	[SerializeField]
	private float[] musicMixSnapshootsWeights;

	[SerializeField]
	private AudioMixerSnapshot[] sfxMixSnapshoots;
	[SerializeField]
	private float[] sfxMixSnapshootsWeights;

	[SerializeField]
	private AudioMixer MusicMixer;

	[SerializeField]
	private AudioMixer SFXMixer;



	public string DeviceOrientation = "Portrait";

	void Awake () {

		current = this;

		Debug.Log ("AppSettingsGeneralManager Unity QualitySettings: " + QualitySettings.GetQualityLevel ());

	}

	// Use this for initialization
	void Start () {
		initAppSettings ();
	}

	public void IsFirstRun(){
	}


	public void LoadAppSettings(){

		MyDataManager.current.LoadPlayerData ();
		initAppSettings ();

	}

	public void SaveAppSettings(){

		// Haptic and tutorial flags are not copied here because their setters already write them
		// into playerData before saving.
		MyDataManager.playerData.ActivateMusic = this.ActivateMusic;
		MyDataManager.playerData.ActivateSFX = this.ActivateSFX;
		MyDataManager.playerData.ActualQualitySetup = currentQualitySetup;
		MyDataManager.playerData.DeviceOrientation = this.DeviceOrientation;
		MyDataManager.playerData.DifficultyLevel = this.DifficultyLevel;
		MyDataManager.current.SavePlayerData ();

	}

	public void initAppSettings(){

		SetDifficultySetUp (MyDataManager.playerData.DifficultyLevel);

		// currentQualitySetup must be set before the asset lookup and the color correction check
		// below, because both read it.
		currentQualitySetup = MyDataManager.playerData.ActualQualitySetup;
		QualitySettingScriptableObject actualQualityScriptableObject = GetCurrentQualitySettingsScriptableObject ();

		Application.targetFrameRate = actualQualityScriptableObject.fps;
		// With the default 0.015 second step, physics runs about 66.7 fixed updates per second.
		Time.fixedDeltaTime = actualQualityScriptableObject.fixedTimeStep;
		ActivateColorCorrection = SetColorCorrectionFlag ();
		ActivateMidGroundObject = actualQualityScriptableObject.MidGroundGraphics;
		ActivateBackGroundObject = actualQualityScriptableObject.BackGroundGraphics;
		ActivateShadows = actualQualityScriptableObject.ActivateShadows;

		ActivateMusicSet (MyDataManager.playerData.ActivateMusic);
		ActivateSFXSet (MyDataManager.playerData.ActivateSFX);
		HapticFeedbackSet (MyDataManager.playerData.HapticFeedback);
		ShowTutorialSet (MyDataManager.playerData.ShowTutorial);

		SetDeviceOrientation (MyDataManager.playerData.DeviceOrientation);

		Debug.Log ("AppSettingsGeneralManager initAppSettings SettedUp!! OK");

	}

	public void SetDifficultySetUp(int Level, bool saveSettings=false) {
		
		DifficultyLevel = Level;
		MyDataManager.playerData.DifficultyLevel = Level;

		if (saveSettings) {
			SaveAppSettings ();
		}
		
	}
	

	/// <summary>
	/// The choice is saved before initAppSettings because that method reloads currentQualitySetup
	/// from playerData; without the save, the previous tier would be reapplied.
	/// </summary>
	public void SetQualitySetUp(QualitySetUp requestedQualitySetup){
		
		this.currentQualitySetup = requestedQualitySetup;
		this.SaveAppSettings ();
		initAppSettings ();
	}

	public QualitySettingScriptableObject GetCurrentQualitySettingsScriptableObject(){
		
		switch (currentQualitySetup) {
			case QualitySetUp.HighQuality:{
				return HighQualitySObj;
			}
			case QualitySetUp.BatterySaveQuality:{
				return BatterySaveQualitySObj;
			}
			case QualitySetUp.LowestQuality:{
				return LowestQualitySObj;
			}
			// Any unlisted enum value falls back to the lowest quality asset.
			default:{
				return LowestQualitySObj;
			}
		}

	}

	private bool SetColorCorrectionFlag(){

		bool CanActivateColorCorrection = true;

		// Color correction stays off on devices reporting OpenGL ES 2, even when the quality asset
		// enables it.
		if (SystemInfo.graphicsDeviceVersion.Contains ("OpenGL ES 2")) {
			CanActivateColorCorrection = false; //color Correction is not supported on OpenGLES2
		}

		if(GetCurrentQualitySettingsScriptableObject().ColorCorrection && (CanActivateColorCorrection==true) ){
			return true;
		}

		return false;

	}

	public void SetDeviceOrientation(string requestedOrientation, bool saveSettings=false){
		
		MyDataManager.playerData.DeviceOrientation = requestedOrientation;
		
		// An unrecognized orientation string leaves Screen.orientation unchanged, but it is still
		// stored and can be saved.
		switch (requestedOrientation) {
		
			case "Auto": {
				Screen.orientation = ScreenOrientation.AutoRotation;
				break;
			}

			case "Portrait": {
				Screen.orientation = ScreenOrientation.Portrait;
				break;
			}

			case "Landscape": {
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				break;
			}
		
		
		}

		DeviceOrientation = requestedOrientation;

		if (saveSettings) {
			SaveAppSettings ();
		}
		
	}


	public void ActivateMusicSet(bool toggle, bool saveSettings=false){
		
		// The mixer blends two snapshots, so both arrays need at least two entries. Full weight on
		// snapshot 0 means music on, full weight on snapshot 1 means off, and the blend is reached
		// over half a second.
		if (toggle == true) {
		
			musicMixSnapshootsWeights[0] = 1f;
			musicMixSnapshootsWeights[1] = 0f;
			this.MusicMixer.TransitionToSnapshots(musicMixSnapshoots, musicMixSnapshootsWeights, 0.5f);

		} else {
		
			musicMixSnapshootsWeights[0] = 0f;
			musicMixSnapshootsWeights[1] = 1f;
			this.MusicMixer.TransitionToSnapshots(musicMixSnapshoots, musicMixSnapshootsWeights, 0.5f);

		}
		
		MyDataManager.playerData.ActivateMusic = toggle;
		ActivateMusic = toggle;

		if (saveSettings) {
			SaveAppSettings ();
		}
		
	}
	
	
	/// <summary>
	/// Works like ActivateMusicSet but drives the SFX mixer with its own snapshot pair.
	/// </summary>
	public void ActivateSFXSet(bool toggle, bool saveSettings=false){

		if (toggle == true) {

			sfxMixSnapshootsWeights[0] = 1f;
			sfxMixSnapshootsWeights[1] = 0f;
			this.SFXMixer.TransitionToSnapshots(sfxMixSnapshoots, sfxMixSnapshootsWeights, 0.5f);

		} else {

			sfxMixSnapshootsWeights[0] = 0f;
			sfxMixSnapshootsWeights[1] = 1f;
			this.SFXMixer.TransitionToSnapshots(sfxMixSnapshoots, sfxMixSnapshootsWeights, 0.5f);

		}

		MyDataManager.playerData.ActivateSFX = toggle;
		ActivateSFX = toggle;

		if (saveSettings) {
			SaveAppSettings ();
		}
		
	}

	public void HapticFeedbackSet(bool toggle, bool saveSettings=false){
		
		MyDataManager.playerData.HapticFeedback = toggle;
		HapticFeedback = toggle;

		if (saveSettings) {
			SaveAppSettings ();
		}
		
	}

	public void ShowTutorialSet(bool toggle, bool saveSettings=false){
		
		MyDataManager.playerData.ShowTutorial = toggle;
		ShowTutorial = toggle;

		if (saveSettings) {
			SaveAppSettings ();
		}
		
	}


}
