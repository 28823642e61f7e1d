/*
 * Shows a modal message: OpenMessageWindow fills the title and text from a MessageWindowContent,
 * rebuilds one button per ButtonsList entry and sets the animator's IsOpen flag, and each button
 * forwards its command string to the app controller. Closing only plays a sound and clears the
 * flag.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MessageWindow : MonoBehaviour
{

    private Animator _animator;
    private CanvasGroup _canvasGroup;

    public string MessageTitle;
    public string MessageText;


    [SerializeField] private Text MessageTitleUI;
    [SerializeField] private Text MessageTextUI;

    [SerializeField] GameObject ButtonsContainer;
    [SerializeField] GameObject messageWindow_BTN;


    private m_AppController mAppController;

    [SerializeField] AudioSource OpenAudio;
    [SerializeField] AudioSource CloseAudio;

    /// <summary>
    /// The Animator bool IsOpen is the only open state, and reading or writing it needs the
    /// animator cached in Awake.
    /// </summary>
    public bool IsOpen
    {
        get { return _animator.GetBool("IsOpen"); }
        set { _animator.SetBool("IsOpen", value); }
    }

    private void Awake() {
        mAppController = GameObject.FindGameObjectWithTag("mAppController").GetComponent<m_AppController>();
        _animator = GetComponent<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();
        RectTransform rectTransform = GetComponent<RectTransform>();

        // Zero offsets make the rectangle fill its anchors exactly.
        rectTransform.offsetMax = rectTransform.offsetMin = new Vector2(0f, 0f);
    }

    // Use this for initialization
    void Start() {
        MessageTitle = "DefaultTitle";
        MessageText = "default message text";
    }

    public void OpenMessageWindow(MessageWindowContent myMessageWindowContent) {
        MessageTitleUI.text = myMessageWindowContent.MessageTitle.ToUpper();
        MessageTextUI.text = myMessageWindowContent.MessageText;

        // Destroy takes effect at the end of the frame, so the old buttons are still children
        // during this call.
        foreach (Transform child in ButtonsContainer.transform) {
            GameObject.Destroy(child.gameObject);
        }

        foreach (string[] element in myMessageWindowContent.ButtonsList) {
            GameObject tmpBTN = Instantiate(messageWindow_BTN);
            tmpBTN.transform.SetParent(ButtonsContainer.transform);
            // Resets the scale after parenting, because SetParent keeps the world transform and
            // can leave a different local scale.
            tmpBTN.transform.localScale = new Vector3(1, 1, 1);

            tmpBTN.GetComponent<Button>().GetComponentInChildren<Text>().text = element[0];

            SetButtonListener(tmpBTN, element[1]);

        }

        IsOpen = true;
        OpenAudio.Play();
    }

    void SetButtonListener(GameObject myButton, string myCommand) {
        // A click only forwards the command; this code does not close the window on click.
        myButton.GetComponent<Button>().onClick.AddListener(() => ExecCommand(myCommand));
    }

    public void CloseMessageWindow() {
        CloseAudio.Play();
        IsOpen = false;
    }

    void ExecCommand(string myCommand) {
        mAppController.ExecCommand(myCommand);
    }

}
