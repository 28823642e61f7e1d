/*
 * Runs the pre-level ready screen. InitGameReadyCanvas fills the localized labels and the level
 * record, and ShowCanvas enables the screen and starts a looping pulse on the tap prompt. Play
 * starts either from the tap button or when Space is released while the screen is enabled; both
 * hide the screen and call GameController.StartGame. HideCanvas clears the enabled flag and stops
 * every coroutine, which is the only thing that ends the pulse loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameReadyCanvasManager : MonoBehaviour
{
    [SerializeField]
    private GameObject GameReadyCanvas;
    [SerializeField]
    private Text LevelLabelText;
    [SerializeField]
    private Text ReadyLabelText;
    [SerializeField]
    private Text TapToPlayText;
    [SerializeField]
    private Text recordLabelText;
    [SerializeField]
    private Text recordInfoText;

    public ActualScore recordScore;

    private Tween TapToStartTween;

    private bool isEnabled;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Keys are polled only between ShowCanvas and HideCanvas, so Space cannot start a game
        // while the screen is hidden.
        if (isEnabled)
        {
            CheckKeyBoardInput();
        }
    }

    private void CheckKeyBoardInput()
    {
         // Pressing Space does nothing; the game starts only on release.
         if (Input.GetKeyDown(KeyCode.Space))
        {
        }
        else if (Input.GetKeyUp(KeyCode.Space))
        {
            TapToStart_BTN();
        }
    }

    /// <summary>
    /// LevelNumber is shown as passed, with no offset. recordScore must be assigned before this
    /// call; when it is null, both record texts are hidden.
    /// </summary>
    public void InitGameReadyCanvas(int LevelNumber)
    {
        LevelLabelText.text = MyLocalizedStrings.current.GetLocalizedString("labelLivello") + " " + LevelNumber.ToString();
        ReadyLabelText.text = MyLocalizedStrings.current.GetLocalizedString("labelReady");
        TapToPlayText.text = MyLocalizedStrings.current.GetLocalizedString("labelTapToPlay");
        recordLabelText.text = MyLocalizedStrings.current.GetLocalizedString("labelLevelRecord");


        if (recordScore != null )
        {
            recordLabelText.gameObject.SetActive(true);
            recordInfoText.gameObject.SetActive(true);

            // Below 100% the record shown is the best completion, formatted with "00", so 45.6
            // shows as "46% ". A finished level shows its time as minutes:seconds:milliseconds
            // instead, for example "01:07:045".
            if(recordScore.percentComplete < 100f)
            {
                recordInfoText.text = recordScore.percentComplete.ToString("00") + "% ";
            }
            else
            {
                recordInfoText.text = recordScore.levelTime.Minutes.ToString("00") + ":" + recordScore.levelTime.Seconds.ToString("00") + ":" + recordScore.levelTime.Milliseconds.ToString("000");
            }
        }
        else
        {
            recordLabelText.gameObject.SetActive(false);
            recordInfoText.gameObject.SetActive(false);
        }
    }


    IEnumerator TapTween()
    {
        // Each punch lasts 2.5 s, the same as the wait, so the pulses run back to back until
        // StopAllCoroutines ends the loop.
        while (true) {
            TapToStartTween = TapToPlayText.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2.5f, 3, 0.3f);
            yield return new WaitForSeconds(2.5f);
        }
    }

    public void TapToStart_BTN()
    {
        HideCanvas();
        GameController.current.StartGame();
           
    }


    public void ShowCanvas()
    {
        isEnabled = true;
        GameReadyCanvas.SetActive(true);
        StartCoroutine(TapTween());
    }

    public void HideCanvas()
    {
        isEnabled = false;
        GameReadyCanvas.SetActive(false);
        StopAllCoroutines();
    }

}
