/*
 * Fills and animates the game-over panel. Awake stores the panel's starting scale. InitCanvas
 * reads CompletedValue and showUnlockNextLevelButton once, so both must be set before it runs. It
 * then writes the localized labels, the level number and the completion percentage, hides the
 * new-record label and the remove-ads button, and plays a scale punch. The two button handlers
 * pass straight on to the native share manager and to GameController's checkpoint restart.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameOverCanvasManager : MonoBehaviour
{
    [SerializeField]
    private Text CompletedLabelText;
    [SerializeField]
    private Text CompletedValueText;
    [SerializeField]
    private Text NewRecordLabelText;
    [SerializeField]
    public bool ShowNoADSBTN = true;
    [SerializeField]
    private Button UnlockNextLevelButton;
    [SerializeField]
    private Button RemoveADSButton;
    [SerializeField]
    private GameObject GameOverPanel;
    [SerializeField]
    private Text BTNHomeText;
    [SerializeField]
    private Text BTNRetryText;
    


    public float CompletedValue = 0;    // Game Controller will pass the complete value info when in gameover mode and the completion is < 100%

    public bool isHighScore;

    private Vector3 InitialWindowLocalScale;

    public bool showUnlockNextLevelButton;


    private void Awake ()
    {
        // Cached once so that every InitCanvas can restore it; without this, a panel reopened in
        // the middle of a punch would take the distorted scale as its base.
        InitialWindowLocalScale = GameOverPanel.transform.localScale;
    }

    public void InitCanvas()
    {
        // Shows the controller's level number plus one, so CurrentLevelNumber 4 is displayed as
        // level 5.
        CompletedLabelText.text = MyLocalizedStrings.current.GetLocalizedString("labelLivello") + " " + (GameController.current.CurrentLevelNumber + 1).ToString();
        BTNHomeText.text = MyLocalizedStrings.current.GetLocalizedString("inGameBTNHome");
        BTNRetryText.text = MyLocalizedStrings.current.GetLocalizedString("inGameBTNRetry");

            // F2 gives two decimals, so 87.456 becomes "87.46%".
            CompletedValueText.text = CompletedValue.ToString("F2") + "%";

        NewRecordLabelText.gameObject.SetActive(false);

        UnlockNextLevelButton.interactable = showUnlockNextLevelButton;     // GameController will pass this information

        // Force Deactivate NO ADS button
        RemoveADSButton.gameObject.SetActive(false);
       
        GameOverPanel.transform.localScale = InitialWindowLocalScale;

        // Punch of 0.1 on each axis over 0.35 s, with 3 vibrations and elasticity 1, starting from
        // the scale restored above.
        GameOverPanel.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f),0.35f, 3,1);
    }

    // ================================= BTN ACTIONS ==================================

    public void BTN_Share()
    {
        CrossPlatformNativesManager.current.ShareScreenShotUsingShareSheet(3);
    }


    public void RestartFromCheckpoint_BTN()
    {
        GameController.current.RestartFromLastCheckPoint_BTN();
    }

}
