/*
 * Loads scenes behind a fading loader canvas. LoadScene starts FadingLoadScene, which blocks back
 * navigation, fades the loader in and loads the scene asynchronously with activation held until
 * loading reaches 0.9. While loading it feeds progress to mLoaderAnimator, then lets the scene
 * activate; the sceneLoaded callback hides the loader at once.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class m_SceneManager : MonoBehaviour
{
    public static m_SceneManager current;
    [SerializeField]
    private GameObject CanvasLoader;
    [SerializeField]
    CanvasGroup LoaderCavasGroup;
    [SerializeField]
    private mLoaderAnimator loaderAnimator;
    AsyncOperation SceneLoadingAsyncOperation;
    private AppStatesManager mAppStatesManager;


    private float fadeDuration = 0.2f;


    void Awake()
    {
        current = this;
        // Depends on m_AppController.current, so m_AppController's Awake must run before this one.
        mAppStatesManager = m_AppController.current.gameObject.GetComponent<AppStatesManager>();
    }


    // Use this for initialization
    void Start()
    {
        CanvasLoader.SetActive(false);
        LoaderCavasGroup.alpha = 0f;

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    // Update is called once per frame
    void Update()
    {

    }



    /// <summary>
    /// NAVIGAZIONE DELL'APP
    /// Carica la scena passata con l'animazione del loader.
    /// </summary>
    /// <param name="sceneToLoad"></param>
    public void LoadScene(string sceneToLoad)
    {
        StartCoroutine(FadingLoadScene(sceneToLoad));
    }



    private IEnumerator FadingLoadScene(string sceneToLoad)
    {
        // Back navigation is blocked from here until activation is allowed at the end.
        mAppStatesManager.cannotGoToBackState = true;
        LoaderIN();
        yield return new WaitForSeconds(fadeDuration);

        // Start asynchronous load scene
        SceneLoadingAsyncOperation = SceneManager.LoadSceneAsync(sceneToLoad);
        SceneLoadingAsyncOperation.allowSceneActivation = false;
        
        // With allowSceneActivation false, Unity's progress stops at 0.9, so this loop waits for
        // loading to finish without activating the scene.
        while (SceneLoadingAsyncOperation.progress < 0.9f)
        {
            // Raw progress from 0 to 0.9 is shown; the bar then jumps to 1 below.
            loaderAnimator.progressValue = SceneLoadingAsyncOperation.progress;
            yield return new WaitForSeconds(.01f);
        }

        loaderAnimator.progressValue = 1f;
        yield return new WaitForEndOfFrame();

        SceneLoadingAsyncOperation.allowSceneActivation = true;
        mAppStatesManager.cannotGoToBackState = false;

    }

    /// <summary>
    /// Animazione di comparsa loader
    /// </summary>
    private void LoaderIN()
    {
        CanvasLoader.SetActive(true);
        LoaderCavasGroup.alpha = 0;

        // Tweens the group's alpha from 0 to 1 over fadeDuration (0.2 s), the same time the
        // coroutine waits before loading.
        DOTween.To(() => LoaderCavasGroup.alpha, x => LoaderCavasGroup.alpha = x, 1, fadeDuration);
    }

    /// <summary>
    /// Animazione di sparizione loader
    /// </summary>
    private void LoaderOUT()
    {
        LoaderCavasGroup.alpha = 1;

        DOTween.To(() => LoaderCavasGroup.alpha, x => LoaderCavasGroup.alpha = x, 0, fadeDuration).OnComplete(FadeComplete);
    }


    private void OnSceneLoaded(Scene loadedScene, LoadSceneMode mode)
    {
        // Hides the loader instantly on any scene load, with no fade.
        FadeComplete();
    }

    /// <summary>
    /// Quando la scena è caricata, bisogna disattivare il loader.
    /// </summary>
    private void FadeComplete()
    {
        CanvasLoader.SetActive(false);
        LoaderCavasGroup.alpha = 0;
    }
}
