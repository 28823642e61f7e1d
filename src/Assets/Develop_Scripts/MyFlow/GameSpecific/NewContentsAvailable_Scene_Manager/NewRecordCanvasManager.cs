/*
 * Singleton new-record overlay: Awake registers the instance, hides the canvas and confetti and
 * sets the localized label; ShowNewRecordAnimations shows both with a sound, and HideAll hides
 * them again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewRecordCanvasManager : MonoBehaviour
{
    public static NewRecordCanvasManager current;

    // VARS ====================================================

    [SerializeField] private Canvas recordCanvas;
    [SerializeField] private Text RecordLabelText;
    [SerializeField] private GameObject Confetti_GO;
    [SerializeField] private AudioSource newRecordSound;
    
    //CONSTRUCTORS=================================================
    void Awake()
    {
        current = this;
        InitMe();
    }

    private void InitMe()
    {
        HideAll();
        RecordLabelText.text = MyLocalizedStrings.current.GetLocalizedString("labelNewRecord");
    }

    //GENERAL METHODS ===================================
    public void ShowNewRecordAnimations()
    {
        recordCanvas.gameObject.SetActive(true);
        Confetti_GO.SetActive(true);
        // Pitch is drawn between 0.8 and 1.1 for each show, so repeated records sound slightly
        // different.
        newRecordSound.pitch = Random.Range(0.8f, 1.1f);
        newRecordSound.Play();
    }

    public void HideAll()
    {
        recordCanvas.gameObject.SetActive(false);
        Confetti_GO.SetActive(false);
    }
}
