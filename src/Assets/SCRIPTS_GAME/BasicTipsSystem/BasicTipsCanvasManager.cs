/*
 * Shows a sequence of tips on a canvas before the first level (planet 0, level 0, not from a
 * checkpoint) and then starts the game. The last time the tips closed is kept in PlayerPrefs as a
 * DateTime binary value. ShouldShowTip resets the index, opens the canvas and shows the first tip.
 * After that, each TapToContinue_BTN call shows the next tip until the list runs out. The next tap
 * closes the canvas, saves the time and asks GameController to show its ready canvas. The tips are
 * skipped when they last closed less than SecondsBeforeReShowTip seconds ago.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class BasicTipsCanvasManager : MonoBehaviour
{
	
	public static BasicTipsCanvasManager current;

	[SerializeField] private Canvas TipsCanvas;
	[SerializeField] private Image TipImage;
	[SerializeField] private Text TipText;
	[SerializeField] private Text TapToContinueText;

	[SerializeField] private List<BasicTipObject> CurrentTipsList;
	
	private DateTime LastTimeTipsHasbeenShown ;
	private string BasicTipsSystemDataPrefix = "BasicTipsSystemDataPrefix_";

	private int tipToShow;

	//SETTING!!!!
	private int SecondsBeforeReShowTip = 15;


	/// <summary>
	/// LoadLastTime has to run before any ShouldShowTip call, or the time check would compare
	/// against the default DateTime.
	/// </summary>
	void Awake()
	{
		current = this;
		HideCanvas ();
		LoadLastTime ();
	}

			
	/// <summary>
	/// Returns true only when it has opened the tips. The caller decides from this whether to start
	/// the game itself.
	/// </summary>
	public bool ShouldShowTip(int Planet, int Level,bool isCheckPoint)
	{
		if (Planet == 0 && Level == 0 && !isCheckPoint) {


			// The tips are suppressed when they last closed within the past 15 seconds.
			if (LastTimeTipsHasbeenShown > DateTime.UtcNow.Subtract (new System.TimeSpan (0, 0, SecondsBeforeReShowTip))) {
				return false;
			} else {

				InitMe ();
				ShowCanvas ();
				ShowNextTip ();
				return true;

			}

		} else {
			return false;
		}
	}

	void InitMe()
	{
		tipToShow = 0;
		TapToContinueText.text = MyLocalizedStrings.current.GetLocalizedString ("TipsText_TapToContinue");

	}

	/// <summary>
	/// Needs tipToShow to be a valid index, so CurrentTipsList must not be empty. The Text field is
	/// used as a localization key.
	/// </summary>
	void ShowNextTip()
	{
		TipImage.sprite = CurrentTipsList [tipToShow].Icon;
		TipText.text = MyLocalizedStrings.current.GetLocalizedString(CurrentTipsList [tipToShow].Text);
		TipImage.gameObject.transform.DOPunchScale(new Vector3(0.1f,0.1f,0.1f),0.35f,3,1f)  ;
		mSoundsManager.current.PlayAppSound ("internalBTNBeep");
		HapticSystemInternalManager.current.DoFeedback (HapticFeedbacksInGameType.SelectionChange);
		// With 3 tips: ShouldShowTip shows index 0, taps show 1 and 2, and the tap after that
		// finds tipToShow at 3 and closes.
		tipToShow++;
	
	}

	void CloseTip()
	{
		
	}


	void CloseTipsAndStartGame()
	{
		CloseTip ();
		HideCanvas ();
		LastTimeTipsHasbeenShown = DateTime.UtcNow;
		SaveLastTime ();

		mSoundsManager.current.PlayAppSound ("SuccessBeep1");
		HapticSystemInternalManager.current.DoFeedback (HapticFeedbacksInGameType.Success);

		GameController.current.ManualShowGameReadyCanvas ();

	}

	void ShowCanvas()
	{
		TipsCanvas.gameObject.SetActive (true);
	}


	void HideCanvas()
	{
		TipsCanvas.gameObject.SetActive (false);
	}



	public void TapToContinue_BTN()
	{
		if (tipToShow < CurrentTipsList.Count) {
			ShowNextTip ();

		} else {
			tipToShow = 0;
			CloseTipsAndStartGame ();

		}
	}

	void SaveLastTime()
	{
		PlayerPrefs.SetString (BasicTipsSystemDataPrefix + "LastTimeTipsHasbeenShown", LastTimeTipsHasbeenShown.ToBinary ().ToString ());
	}


	void LoadLastTime()
	{
		// When nothing is stored, it defaults to one hour ago, so the tips appear on the first
		// run.
		long binaryTime = Convert.ToInt64(PlayerPrefs.GetString(BasicTipsSystemDataPrefix+"LastTimeTipsHasbeenShown", DateTime.UtcNow.Subtract(new TimeSpan(1,0,0)).ToBinary().ToString()));
		LastTimeTipsHasbeenShown  = DateTime.FromBinary(binaryTime);
	}



}
