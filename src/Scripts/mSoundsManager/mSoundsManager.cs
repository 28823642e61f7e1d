/*
 * Plays short interface sounds and a background music loop from AudioSources set in the inspector,
 * reachable through the static current set in Awake. PlayAppSound maps a name to one source and
 * plays it at a random pitch. PlayMusic starts a coroutine that plays one of five music sources,
 * waits for the clip's length, then plays a randomly chosen next one until isMusicPlaying is
 * cleared by StopMusic or OnDisable. Start begins the music automatically.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class mSoundsManager : MonoBehaviour
{
    public static mSoundsManager current = null;

    [SerializeField] AudioSource SoundBeep1;
    [SerializeField] AudioSource SoundPOP1;
    [SerializeField] AudioSource XyloDelay1;
    [SerializeField] AudioSource SuccessBeep1;
    [SerializeField] AudioSource Coin1;
    [SerializeField] AudioSource Autofocus;
    [SerializeField] AudioSource AudienceHoo;
    [SerializeField] AudioSource ClickSound;
    [SerializeField] AudioSource IceClick;

    [SerializeField] AudioSource MenuMusicSource00;
    [SerializeField] AudioSource MenuMusicSource01;
    [SerializeField] AudioSource MenuMusicSource02;
    [SerializeField] AudioSource MenuMusicSource03;
    [SerializeField] AudioSource MenuMusicSource04;



    [SerializeField] AudioSource WireStepSound;

    /// <summary>
    /// isMusicPlaying stops a second loop from starting and is the condition the coroutine checks
    /// after each clip.
    /// </summary>
    bool isMusicPlaying;
    int actualLoop, actualSource;
    Coroutine musicLoop;

    void Awake()
    {
        current = this;
    }

    // Start is called before the first frame update
    void Start() 
    {
        PlayMusic();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Unknown names match no case and play nothing. Pitch ranges differ per sound: 0.8 to 1.15 for
    /// the beep, pop, xylophone and success sounds, and lower ranges for the rest, so each play
    /// varies in pitch.
    /// </summary>
    public void PlayAppSound(string soundToPlay) {

        switch (soundToPlay) {
            case "internalBTNBeep":
                SoundBeep1.pitch = UnityEngine.Random.Range(.8f, 1.15f);
                SoundBeep1.Play();
                break;
            case "POP1":
                SoundPOP1.pitch = UnityEngine.Random.Range(.8f, 1.15f);
                SoundPOP1.Play();
                break;
            case "XyloDelay1":
                XyloDelay1.pitch = UnityEngine.Random.Range(.8f, 1.15f);
                XyloDelay1.Play();
                break;
            case "SuccessBeep1":
                SuccessBeep1.pitch = UnityEngine.Random.Range(.8f, 1.15f);
                SuccessBeep1.Play();
                break;
            case "Coin1":
                Coin1.pitch = UnityEngine.Random.Range(.6f, 1f);
                Coin1.Play();
                break;
            case "Click":
                ClickSound.pitch = UnityEngine.Random.Range(.6f, 1f);
                ClickSound.Play();
                break;
            case "Autofocus":
                Autofocus.pitch = UnityEngine.Random.Range(.6f, 1f);
                Autofocus.Play();
                break;
            case "AudienceHoo":
                AudienceHoo.pitch = UnityEngine.Random.Range(.8f, 1f);
                AudienceHoo.Play();
                break;
            case "wireStepCollision":
                WireStepSound.pitch = UnityEngine.Random.Range(.8f, 1f);
                WireStepSound.Play();
                break;
            case "IceClick":
                IceClick.pitch = UnityEngine.Random.Range(.8f, 1f);
                IceClick.Play();
                break;
        }

    }

    /// <summary>
    /// A call is ignored while the flag is set, so this method runs only one music coroutine at a
    /// time.
    /// </summary>
    public void PlayMusic() {
        if (!isMusicPlaying) {
            isMusicPlaying = true;
            musicLoop = StartCoroutine (musicLoopProcess());
        }
    }

    /// <summary>
    /// Stopping the coroutine ends its wait early; the sources are stopped directly because the
    /// loop itself only stops clips before starting the next one.
    /// </summary>
    public void StopMusic() {
        if (isMusicPlaying) {
            isMusicPlaying = false;
            StopCoroutine(musicLoop);
            MenuMusicSource00.Stop();
            MenuMusicSource01.Stop();
            MenuMusicSource02.Stop();
            MenuMusicSource03.Stop();
            MenuMusicSource04.Stop();
        }
    }

    private void StopAllClips() {
        MenuMusicSource00.Stop();
        MenuMusicSource01.Stop();
        MenuMusicSource02.Stop();
        MenuMusicSource03.Stop();
        MenuMusicSource04.Stop();
    }

    /// <summary>
    /// The first clip is always source 00; each next index comes from Random.Range(0, 5), whose
    /// upper bound is exclusive, giving 0 to 4, so the same clip can play twice in a row.
    /// </summary>
    IEnumerator musicLoopProcess() {

        int newClipIndex = 0;

        while (isMusicPlaying) {

            switch (newClipIndex) {
                case 0:
                    StopAllClips();
                    MenuMusicSource00.Play();
                    newClipIndex = UnityEngine.Random.Range(0, 5); 
                    // Waiting for the clip's length makes the next clip start when this one ends.
                    yield return new WaitForSeconds(MenuMusicSource00.clip.length);
                    break;
                case 1:
                    StopAllClips();
                    MenuMusicSource01.Play();
                    newClipIndex = UnityEngine.Random.Range(0, 5);
                    yield return new WaitForSeconds(MenuMusicSource01.clip.length);
                    break;
                case 2:
                    StopAllClips();
                    MenuMusicSource02.Play();
                    newClipIndex = UnityEngine.Random.Range(0, 5);
                    yield return new WaitForSeconds(MenuMusicSource02.clip.length);
                    break;
                case 3:
                    StopAllClips();
                    MenuMusicSource03.Play();
                    newClipIndex = UnityEngine.Random.Range(0, 5);
                    yield return new WaitForSeconds(MenuMusicSource03.clip.length);
                    break;
                case 4:
                    StopAllClips();
                    MenuMusicSource04.Play();
                    newClipIndex = UnityEngine.Random.Range(0, 5);
                    yield return new WaitForSeconds(MenuMusicSource04.clip.length);
                    break;
            // Indices from Random.Range(0, 5) never reach here; it repeats case 0.
            default:
                    StopAllClips();
                    MenuMusicSource00.Play();
                    newClipIndex = UnityEngine.Random.Range(0, 5);
                    yield return new WaitForSeconds(MenuMusicSource00.clip.length);
                    break;
            }
        }

        yield return null;


       
    }

    /// <summary>
    /// Clears the flag after stopping the coroutines so a later PlayMusic call can start the loop
    /// again; sources already playing are not stopped here.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
        isMusicPlaying = false;
    }

}
