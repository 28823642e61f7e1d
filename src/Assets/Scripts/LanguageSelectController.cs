/*
 * Asks the user to confirm a language choice. LanguageSelectButton passes an action such as
 * "LanguageEN" to BTN_SelectLanguage. That method fills a MessageWindowContent with the matching
 * language name and two buttons: a cancel button carrying "BTN_ANNULLA" and a confirm button
 * carrying a "BTN_SET_LANG_" command. It then opens the window through the m_AppController found
 * in Awake. GoBackBTN returns to the previous app state through AppStatesManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectController : MonoBehaviour {
    private m_AppController mAppController;
    private AppStatesManager mAppStatesManager;

    /// <summary>
    /// Display names shown as the message text; because these fields are serialized, values set in
    /// the inspector replace these defaults.
    /// </summary>
    [SerializeField] private string LangIT = "ITALIANO";
    [SerializeField] private string LangEN = "ENGLISH";
    [SerializeField] private string LangDE = "DEUTSCH";
    [SerializeField] private string LangSP = "ESPAÑOL";
    [SerializeField] private string LangFR = "FRANÇAIS";
    [SerializeField] private string LangNOR = "NORSK (BOKMÅL)";


    private void Awake()
    {
        // Requires an active object tagged mAppController; without it GetComponent is called on
        // null and throws.
        mAppController = GameObject.FindGameObjectWithTag("mAppController").GetComponent<m_AppController>();
        // AppStatesManager is taken from the same GameObject as m_AppController.
        mAppStatesManager = mAppController.gameObject.GetComponent<AppStatesManager>();
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Back button handler; Awake must have run so that mAppStatesManager is set.
    /// </summary>
    public void GoBackBTN()
    {
        // torna all'ultima scena richiesta
        mAppStatesManager.GoToBackState();
    }

    public void BTN_SelectLanguage(string Action)
    {

        // A fresh content object is made per call, so buttons from an earlier selection are not
        // carried over.
        MessageWindowContent myMessage = new MessageWindowContent();
        // Each button is a two-element array: index 0 is the shown label, index 1 the command the
        // button carries.
        string[] ButtonAnnulla = new string[2];
        string[] ButtonConferma = new string[2];

        Debug.Log("SettingsSceneController BTN_SettingsScene called Action: " + Action);
        // Every case follows the same pattern; for "LanguageDE" the window shows LangDE, with
        // cancel "BTN_ANNULLA" first and confirm "BTN_SET_LANG_DE" second in ButtonsList.
        switch (Action)
        {
            case "LanguageIT":
                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangIT;
                ButtonAnnulla[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                ButtonAnnulla[1] = "BTN_ANNULLA";//ANNULLA
                myMessage.ButtonsList.Add(ButtonAnnulla);//ANNULLA
                ButtonConferma[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                ButtonConferma[1] = "BTN_SET_LANG_IT";
                myMessage.ButtonsList.Add(ButtonConferma);
                break;

            case "LanguageEN":
                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangEN;
                ButtonAnnulla[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                ButtonAnnulla[1] = "BTN_ANNULLA";//ANNULLA
                myMessage.ButtonsList.Add(ButtonAnnulla);//ANNULLA
                ButtonConferma[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                ButtonConferma[1] = "BTN_SET_LANG_EN";
                myMessage.ButtonsList.Add(ButtonConferma);
                break;

            case "LanguageDE":
                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangDE;
                ButtonAnnulla[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                ButtonAnnulla[1] = "BTN_ANNULLA";//ANNULLA
                myMessage.ButtonsList.Add(ButtonAnnulla);//ANNULLA
                ButtonConferma[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                ButtonConferma[1] = "BTN_SET_LANG_DE";
                myMessage.ButtonsList.Add(ButtonConferma);
                break;

            case "LanguageSP":
                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangSP;
                ButtonAnnulla[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                ButtonAnnulla[1] = "BTN_ANNULLA";
                myMessage.ButtonsList.Add(ButtonAnnulla);
                ButtonConferma[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                ButtonConferma[1] = "BTN_SET_LANG_SP";
                myMessage.ButtonsList.Add(ButtonConferma);
                break;

            case "LanguageFR":
                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangFR;
                ButtonAnnulla[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                ButtonAnnulla[1] = "BTN_ANNULLA";
                myMessage.ButtonsList.Add(ButtonAnnulla);
                ButtonConferma[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                ButtonConferma[1] = "BTN_SET_LANG_FR";
                myMessage.ButtonsList.Add(ButtonConferma);
                break;

            // Norwegian uses the three-letter suffix NOR, so its action is "LanguageNOR" and its
            // command "BTN_SET_LANG_NOR".
            case "LanguageNOR":
                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangNOR;
                ButtonAnnulla[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                ButtonAnnulla[1] = "BTN_ANNULLA";
                myMessage.ButtonsList.Add(ButtonAnnulla);
                ButtonConferma[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                ButtonConferma[1] = "BTN_SET_LANG_NOR";
                myMessage.ButtonsList.Add(ButtonConferma);
                break;

            // An unrecognised action adds nothing, yet the window is still opened below with no
            // title, text or buttons set.
            default:
                break;
        }

        // m_AppController.OpenMessageWindow activates the window and marks it open.
        mAppController.OpenMessageWindow(myMessage);
    }


    // funzione di test
    public void BTN_OpenMessageWindow()
    {
        // Builds a fixed sample message with three numbered {label, command} buttons and opens it.
        MessageWindowContent myMessage = new MessageWindowContent();
        myMessage.MessageText = "testo del messaggio OBJ";
        myMessage.MessageTitle = "Titolo del Messaggio OBJ";
        myMessage.ButtonsList.Add(new string[] { "Label1", "BTN_1_Command" });
        myMessage.ButtonsList.Add(new string[] { "Label2", "BTN_2_Command" });
        myMessage.ButtonsList.Add(new string[] { "Label3", "BTN_3_Command" });
        mAppController.OpenMessageWindow(myMessage);
    }
}
