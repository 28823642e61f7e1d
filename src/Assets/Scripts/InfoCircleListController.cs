/*
 * Builds the info-circle list of category buttons and handles their clicks. On Start it makes sure
 * LockedContentManager's unlocked-content cache is loaded, then runs GenerateItinerariSummaryData.
 * That coroutine creates one prefab button per itinerary from mItinerariManager, fills in its
 * title, icon and a slider of unlocked progress against content count, and binds a
 * "SHOW-ITN@<filename>" command to it. A click passes that string to ExecCommand, which splits it
 * on '@', looks up the itinerary by filename and opens a message window through the
 * m_AppController found in Awake. DrawInterface builds three fixed category buttons from the three
 * unlocked lists and the fixed counts below.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BasicTools.ButtonInspector;
using TMPro;
using System.Linq;

public class InfoCircleListController : MonoBehaviour {

	/// <summary>
	/// Found by tag in Awake; ExecCommand needs it to open message windows.
	/// </summary>
	[HideInInspector] public m_AppController mAppController;
    [HideInInspector] public AppStatesManager mAppStatesManager;
    
    [SerializeField]
	private Text totalCounter;
    [SerializeField]
    private Transform CategoryButtonsContainer;
    [SerializeField]
	private GameObject CategoryButtonPrefab;


    [SerializeField]
    private Sprite ComuniePorteIcon;
    [SerializeField]
    private Sprite PaesaggioeNaturaIcon;
    [SerializeField]
    private Sprite AgricolturaeTerritorioIcon;


    /// <summary>
    /// Read only by DrawInterface as slider values, so all three must be assigned before it runs.
    /// </summary>
    List<MetaMediaContent> ComuniePorteUnlockedList;
    List<MetaMediaContent> PaesaggioeNaturaUnlockedList;
    List<MetaMediaContent> AgricolturaeTerritorioUnlockedList;


    /// <summary>
    /// Slider maximum for the first fixed category in DrawInterface; with 5 entries in
    /// ComuniePorteUnlockedList the slider shows 5 of 27.
    /// </summary>
    private int ComuniePorte = 27;// per manutenibilità e val.progetto
    private int PaesaggioeNatura = 50;// per manutenibilità e val.progetto
    private int AgricolturaeTerritorio = 70;// per manutenibilità e val.progetto

    private void Awake()
    {
        // FindGameObjectWithTag returns null when no active object has the tag, so the
        // GetComponent call then throws; the scene must contain that tagged object.
        mAppController = GameObject.FindGameObjectWithTag("mAppController").GetComponent<m_AppController>();
        mAppStatesManager = mAppController.GetComponent<AppStatesManager>();
    }

    private void Start()
    {
        // se la cache è vuota carica i dati dalla memoria
        if (!LockedContentManager.current.IsLoadedUnlockedContentListCache)
        {
            // cache is empty, load locked content from memory
            LockedContentManager.current.LoadUnlockedContentListCache();
        }

        // carica gli itinerari, e alla fine carica i dati nella lista e disegna l'interfaccia
        StartCoroutine(GenerateItinerariSummaryData());
    }



    // genera tutti i VALORI per le sottocategorie dell'infocircle
    IEnumerator GenerateItinerariSummaryData()
    {
        // Runs before the loop that reads each itinerary's unlockedProgress; keep that order.
        mItinerariManager.current.GenerateItinerariProgress();
        foreach (mItinerario mItinerario in mItinerariManager.current.GetListaItinerari())
        {
            GameObject newCategoryButton = Instantiate(CategoryButtonPrefab) as GameObject;
            // SetParent keeps the world transform by default, so under a scaled canvas the local
            // scale changes; it is reset to 1 on the next line.
            newCategoryButton.transform.SetParent(CategoryButtonsContainer.transform);
            newCategoryButton.transform.localScale = new Vector3(1f, 1f, 1f);

            InfoCircleCategoryButton ButtonScript = newCategoryButton.GetComponent<InfoCircleCategoryButton>();

            ButtonScript.CategoryTitle = mItinerario.name;
            ButtonScript.SliderValue = mItinerario.unlockedProgress;
            // The slider range is the itinerary's content count: 3 unlocked of 12 contents draws
            // the bar at 3/12.
            ButtonScript.SliderMax = mItinerario.contentsList.Length;
            ButtonScript.buttonIcon = mItinerariManager.current.GetIconByName(mItinerario.icon);
            // For filename "route1" the command is "SHOW-ITN@route1", which ExecCommand splits
            // into ["SHOW-ITN", "route1"].
            SetButtonListener(ButtonScript.MainButton, "SHOW-ITN@" + mItinerario.filename);
            // Called last, after all fields above are assigned.
            ButtonScript.UpdateCategoryButton();
        }
        // The single yield comes after the loop, so all buttons are created in the first step of
        // the coroutine.
        yield return null;
    }

    
    private void OnDisable()
    {
        StopCoroutine(GenerateItinerariSummaryData());
    }

    private void DrawInterface() 
    {
        // Shows the total number of loaded unlocked contents, across all categories.
        totalCounter.text = LockedContentManager.current.UnlockedContentListCache.Count.ToString();

        GameObject newCategoryButton = Instantiate(CategoryButtonPrefab) as GameObject;
        newCategoryButton.transform.SetParent(CategoryButtonsContainer.transform);
        newCategoryButton.transform.localScale = new Vector3(1f, 1f, 1f);

        InfoCircleCategoryButton ButtonScript = newCategoryButton.GetComponent<InfoCircleCategoryButton>();
        ButtonScript.CategoryTitle = MyLocalizedStrings.current.GetLocalizedString("infoCircleListCategory1");
        ButtonScript.SliderValue = ComuniePorteUnlockedList.Count;
        ButtonScript.SliderMax = ComuniePorte;
        ButtonScript.buttonIcon = ComuniePorteIcon;
        SetButtonListener(ButtonScript.MainButton, "openComuniePorte");
        ButtonScript.UpdateCategoryButton();

        newCategoryButton = Instantiate(CategoryButtonPrefab) as GameObject;
        newCategoryButton.transform.SetParent(CategoryButtonsContainer.transform);
        newCategoryButton.transform.localScale = new Vector3(1f, 1f, 1f);
        ButtonScript = newCategoryButton.GetComponent<InfoCircleCategoryButton>();
        ButtonScript.CategoryTitle = MyLocalizedStrings.current.GetLocalizedString("infoCircleListCategory2");
        ButtonScript.SliderValue = PaesaggioeNaturaUnlockedList.Count;
        ButtonScript.SliderMax = PaesaggioeNatura;
        ButtonScript.buttonIcon = PaesaggioeNaturaIcon;
        SetButtonListener(ButtonScript.MainButton, "openPaesaggioeNatura");
        ButtonScript.UpdateCategoryButton();

        newCategoryButton = Instantiate(CategoryButtonPrefab) as GameObject;
        newCategoryButton.transform.SetParent(CategoryButtonsContainer.transform);
        newCategoryButton.transform.localScale = new Vector3(1f, 1f, 1f);
        ButtonScript = newCategoryButton.GetComponent<InfoCircleCategoryButton>();
        ButtonScript.CategoryTitle = MyLocalizedStrings.current.GetLocalizedString("infoCircleListCategory3");
        ButtonScript.SliderValue = AgricolturaeTerritorioUnlockedList.Count;
        ButtonScript.SliderMax = AgricolturaeTerritorio;
        ButtonScript.buttonIcon = AgricolturaeTerritorioIcon;
        SetButtonListener(ButtonScript.MainButton, "openAgricolturaeTerritorio");
        ButtonScript.UpdateCategoryButton();
    }
   

    private void SetButtonListener(Button myButton, string myCommand)
    {
        // The lambda captures this call's myCommand, so each button keeps its own command string.
        myButton.onClick.AddListener(() => { this.ExecCommand(myCommand); });
    }

    public void ExecCommand(string Command)
    {
        // A command without '@' yields a single element; only the SHOW-ITN branch reads
        // myParams[1].
        string[] myParams = Command.Split('@');

        

        if (myParams[0] == "SHOW-ITN")
        {
            mSoundsManager.current.PlayAppSound("internalBTNBeep");
            // Looked up by the filename part after '@'.
            mItinerario mItinerario = mItinerariManager.current.GetItinerario(myParams[1]);
            //Open Itinerario Info windowmessage
            MessageWindowContent myPopup = new MessageWindowContent();
            myPopup.MessageText = mItinerario.description;
            myPopup.MessageTitle = mItinerario.name;
            // Each button is a {label, command} pair; the first closes the window with the
            // ChiudiMSGWindow command.
            myPopup.ButtonsList.Add(new string[] { MyLocalizedStrings.current.GetLocalizedString("labelChiudi"), "ChiudiMSGWindow" });
            // The second button, labelled with the mapMenu string, carries the original SHOW-ITN
            // command unchanged.
            myPopup.ButtonsList.Add(new string[] { MyLocalizedStrings.current.GetLocalizedString("mapMenu"), Command });
            mAppController.OpenMessageWindow(myPopup);
        }
        else
        {
            mSoundsManager.current.PlayAppSound("internalBTNBeep");
            Debug.Log("InfoCircleList - UnKnown Command ExecCommand: " + Command);
            // Any other command plays the same sound, logs it and opens the fixed sample window
            // below.
            BTN_OpenMessageWindow();
        }
        
    }

    /// <summary>
    /// Opens a message window with a fixed sample title and text and three numbered buttons, each a
    /// {label, command} pair.
    /// </summary>
    public void BTN_OpenMessageWindow()
    {
        MessageWindowContent myMessage = new MessageWindowContent();
        myMessage.MessageText = "testo del messaggio OBJ";
        myMessage.MessageTitle = "Titolo del Messaggio OBJ";
        myMessage.ButtonsList.Add(new string[] { "Label1", "BTN_1_Command" });
        myMessage.ButtonsList.Add(new string[] { "Label2", "BTN_2_Command" });
        myMessage.ButtonsList.Add(new string[] { "Label3", "BTN_3_Command" });
        mAppController.OpenMessageWindow(myMessage);
    }

}
