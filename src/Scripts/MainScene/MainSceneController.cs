/*
 * Drives the main scene's experience panel: it counts unlocked contents, works out how far the
 * user is into their current level, and animates a progress bar and counter up to those values.
 * Start loads the unlocked-content cache if needed, reads the level from player data, then calls
 * UpdateUserProgress, which fills the labels and bar range and starts AnimateUserProgress. When
 * the bar tween ends, CheckLevelCompletition either plays a small bounce or calls UpGradeLevel,
 * which opens a congratulations window through the app controller. Scene buttons reach the app
 * controller through BTN_MainScene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MainSceneController : MonoBehaviour
{
    private m_AppController mAppController;

    [SerializeField] Text InfoCircleCounterText;
    [SerializeField] Text InfoCircleCounterLabel;

    [SerializeField] Text UXLabel;
    [SerializeField] Text UXLevelName;
    [SerializeField] Text UXLevelDescription;

    [SerializeField] Text UXProgressBarDescription;
    [SerializeField] Text UXProgressBarValueLabel;

    [SerializeField] Slider UXProgressBarObject;

    [SerializeField] Image AvatarPlaceHolder;
    [SerializeField] GameObject UXSheetOBJ;

    int actualUserLevel;
    int unlockedInfoCircle;

    /// <summary>
    /// Unlocked contents needed to finish each level; a level's progress is the overall unlocked
    /// count minus the sum of all earlier levels' totals.
    /// </summary>
    int TotalInfoCirclelevel1 = 25, remaingInfoCirclexLevel;
    int TotalInfoCirclelevel2 = 35;
    int TotalInfoCirclelevel3 = 50;
    int TotalInfoCirclelevel4 = 80;
    int TotalInfoCirclelevel5 = 100;

    /// <summary>
    /// Sum of the totals of the levels before the current one: 0, 25, 60, 110 and 190 for levels 1
    /// to 5.
    /// </summary>
    int ActualLevelOFFSET;
    private void Awake() {
        mAppController = GameObject.FindGameObjectWithTag("mAppController").GetComponent<m_AppController>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Loads the unlocked-content cache only when it is not loaded yet; its Count is the
        // overall unlocked number used by every level calculation below.
        if (!LockedContentManager.current.IsLoadedUnlockedContentListCache) LockedContentManager.current.LoadUnlockedContentListCache();
        unlockedInfoCircle = LockedContentManager.current.UnlockedContentListCache.Count;
        actualUserLevel = MyDataManager.playerData.ActualUserLevel;

        UpdateUserProgress();
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void BTN_MainScene(string Action) {
        Debug.Log("MainSceneController BTN_MainScene called Action: " + Action);

        mAppController.BTN_MainMenu(Action);

    }

    /// <summary>
    /// Builds a sample window with three buttons; each pair is label then command, and a click
    /// sends the command to the app controller's ExecCommand through MessageWindow.
    /// </summary>
    public void BTN_OpenMessageWindow() {

        MessageWindowContent mContent = new MessageWindowContent();
        mContent.MessageText = "testo del messaggio OBJ";
        mContent.MessageTitle = "Titolo del Messaggio OBJ";
        mContent.ButtonsList.Add(new string[] { "Label1", "BTN_1_Command" });
        mContent.ButtonsList.Add(new string[] { "Label2", "BTN_2_Command" });
        mContent.ButtonsList.Add(new string[] { "Label3", "BTN_3_Command" });


        mAppController.OpenMessageWindow(mContent);
    }



    public void ShowCongratulationsMessageWindow() {
        MessageWindowContent mContent = new MessageWindowContent();

        mContent.MessageTitle = "Livello completato!";

        // Levels outside 1 to 5 leave MessageText unset.
        switch (actualUserLevel) {
            case 1:
                mContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("UserXPCongratulation1");
                break;
            case 2:
                mContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("UserXPCongratulation2");
                break;
            case 3:
                mContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("UserXPCongratulation3");
                break;
            case 4:
                mContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("UserXPCongratulation4");
                break;
            case 5:
                mContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("UserXPCongratulation5");
                break;
        }

        // The single button's command, CongratsMSG_BTN_CONTINUA, is what the app controller
        // receives when the user continues.
        mContent.ButtonsList.Add(new string[] { MyLocalizedStrings.current.GetLocalizedString("labelContinua"), "CongratsMSG_BTN_CONTINUA" });

        mAppController.OpenMessageWindow(mContent);
    }

 
    void UpdateUserProgress() {


        InfoCircleCounterLabel.text = MyLocalizedStrings.current.GetLocalizedString("UserXPUnlockedContentsLabel");
        UXLabel.text = MyLocalizedStrings.current.GetLocalizedString("UserXPLabel");

        // Example for level 2 with 40 unlocked: offset 25, bar max 35, progress 40 - 25 = 15 and
        // remaining 35 - 15 = 20. A level outside 1 to 5 matches no case and leaves the offset,
        // the remaining count and the bar max at their previous values.
        switch (actualUserLevel) {
            case 1:
                UXLevelName.text = MyLocalizedStrings.current.GetLocalizedString("UserXPName1");
                UXLevelDescription.text = MyLocalizedStrings.current.GetLocalizedString("UserXPDescription1");
                UXProgressBarObject.maxValue = TotalInfoCirclelevel1;
                ActualLevelOFFSET = 0;
                remaingInfoCirclexLevel = TotalInfoCirclelevel1 - (unlockedInfoCircle- ActualLevelOFFSET);
                break;
            case 2:
                UXLevelName.text = MyLocalizedStrings.current.GetLocalizedString("UserXPName2");
                UXLevelDescription.text = MyLocalizedStrings.current.GetLocalizedString("UserXPDescription2");
                UXProgressBarObject.maxValue = TotalInfoCirclelevel2;
                ActualLevelOFFSET = TotalInfoCirclelevel1;
                remaingInfoCirclexLevel = TotalInfoCirclelevel2 - (unlockedInfoCircle - ActualLevelOFFSET);
                break;
            case 3:
                UXLevelName.text = MyLocalizedStrings.current.GetLocalizedString("UserXPName3");
                UXLevelDescription.text = MyLocalizedStrings.current.GetLocalizedString("UserXPDescription3");
                UXProgressBarObject.maxValue = TotalInfoCirclelevel3;
                ActualLevelOFFSET = TotalInfoCirclelevel1 + TotalInfoCirclelevel2;
                remaingInfoCirclexLevel = TotalInfoCirclelevel3 - (unlockedInfoCircle - ActualLevelOFFSET);
                break;
            case 4:
                UXLevelName.text = MyLocalizedStrings.current.GetLocalizedString("UserXPName4");
                UXLevelDescription.text = MyLocalizedStrings.current.GetLocalizedString("UserXPDescription4");
                UXProgressBarObject.maxValue = TotalInfoCirclelevel4;
                ActualLevelOFFSET = TotalInfoCirclelevel1 + TotalInfoCirclelevel2 + TotalInfoCirclelevel3;
                remaingInfoCirclexLevel = TotalInfoCirclelevel4 - (unlockedInfoCircle - ActualLevelOFFSET);
                break;
            case 5:
                UXLevelName.text = MyLocalizedStrings.current.GetLocalizedString("UserXPName5");
                UXLevelDescription.text = MyLocalizedStrings.current.GetLocalizedString("UserXPDescription5");
                UXProgressBarObject.maxValue = TotalInfoCirclelevel5;
                ActualLevelOFFSET = TotalInfoCirclelevel1 + TotalInfoCirclelevel2 + TotalInfoCirclelevel3 + TotalInfoCirclelevel4;
                remaingInfoCirclexLevel = TotalInfoCirclelevel5 - (unlockedInfoCircle - ActualLevelOFFSET);
                break;
        }

        // The localized label carries an @ placeholder that is replaced by the remaining count.
        UXProgressBarDescription.text = MyLocalizedStrings.current.GetLocalizedString("UserXPProgressBarLabel").Replace("@", remaingInfoCirclexLevel.ToString());
        // The bar starts at zero so the tween can fill it from the bottom.
        UXProgressBarObject.value = 0;

        AnimateUserProgress();
    }


    void AnimateUserProgress() {

        // KillAll stops every running DOTween tween, not only this panel's, so a repeated call
        // restarts the animation from scratch.
        DG.Tweening.DOTween.KillAll();
        
        UXSheetOBJ.transform.DOPunchScale(new Vector3(.01f, .01f, .01f), 2f, 3, .4f);

        InfoCircleCounterText.text = "0";
        // Both tweens run for 3 seconds: the bar counts from 0 to the progress within the level
        // and runs the completion check at the end, while the counter counts from 0 to the overall
        // unlocked total.
        DG.Tweening.DOTween.To(UpdateSlider, 0f, (float)(unlockedInfoCircle - ActualLevelOFFSET), 3f).OnComplete(CheckLevelCompletition);
        DG.Tweening.DOTween.To(UpdateTotal, 0f, (float)unlockedInfoCircle, 3f);

        // This text is replaced on the first UpdateSlider step, after which the label shows the
        // progress within the level instead of the overall total.
        UXProgressBarValueLabel.text = unlockedInfoCircle.ToString();


    }

    void CheckLevelCompletition() {
        Debug.Log("CheckLevelCompletition!!!");

        // Level 5 has no case, so it never triggers an upgrade and always takes the not-completed
        // path.
        switch (actualUserLevel) {
            case 1:
                if ((unlockedInfoCircle - ActualLevelOFFSET) >= TotalInfoCirclelevel1) {UpGradeLevel(); return; } break;
            case 2:
                if ((unlockedInfoCircle - ActualLevelOFFSET) >= TotalInfoCirclelevel2) {UpGradeLevel(); return; } break;
            case 3:
                if ((unlockedInfoCircle - ActualLevelOFFSET) >= TotalInfoCirclelevel3) {UpGradeLevel(); return; } break;
            case 4:
                if ((unlockedInfoCircle - ActualLevelOFFSET) >= TotalInfoCirclelevel4) {UpGradeLevel(); return; } break;
        }

        Debug.Log("CheckLevelCompletition!!! NOT COMPLETED yet");
        mSoundsManager.current.PlayAppSound("Autofocus");

        UXSheetOBJ.transform.DOPunchScale(new Vector3(.03f, .03f, .03f), 1.5f, 3, .4f);
    }

    /// <summary>
    /// Only plays feedback and opens the congratulations window; actualUserLevel and the player
    /// data are not changed here.
    /// </summary>
    void UpGradeLevel() {
        Debug.Log("UPGRADELEVEL!!!!!!!!!!!");
        mSoundsManager.current.PlayAppSound("AudienceHoo");
        UXSheetOBJ.transform.DOPunchScale(new Vector3(.07f, .07f, .07f), 5f, 5, .4f);
        ShowCongratulationsMessageWindow();
    }


    /// <summary>
    /// Called on each tween step; the label and the beep change only when the whole-number part
    /// changes, e.g. going from 2.4 to 3.1 beeps once, while the bar follows the fractional value.
    /// </summary>
    void UpdateSlider(float value) {
        if (UXProgressBarValueLabel.text != ((int)value).ToString()) {
            UXProgressBarValueLabel.text = ((int)value).ToString();
            mSoundsManager.current.PlayAppSound("internalBTNBeep");
        }
        UXProgressBarObject.value = value;
    }


    /// <summary>
    /// Updates the overall counter text only when its whole-number part changes.
    /// </summary>
    void UpdateTotal(float value) {
        if (InfoCircleCounterText.text != ((int)value).ToString()) {
           InfoCircleCounterText.text = ((int)value).ToString();
        }
    }

}
