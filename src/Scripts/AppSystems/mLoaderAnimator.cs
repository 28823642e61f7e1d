/*
 * Animates a loading screen while it is enabled. Enabling resets progress and starts looping
 * punch-scale and colour tweens on the background, and it switches on per-frame ring rotation and
 * slider updates. Disabling kills the tweens and stops the per-frame work.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class mLoaderAnimator : MonoBehaviour
{
    [SerializeField] private Image LoaderBG;
    [SerializeField] private Image Ring01;
    [SerializeField] private Image Ring02;

    [SerializeField] private Slider mProgressSlider;

    Tween BGAnimation;
    Tween BGColorAnimation;

    bool isEnable = false;

    Color BGColor01 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    [SerializeField] private Color BGColor02 = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    Vector3 RotationAxis = new Vector3(0.0f, 0.0f, 1.0f);
    
    public float progressValue = 0.0f;

    void Start()
    {
        
    }

    void Update()
    {

        if (isEnable){

            // Angles are degrees per frame with no deltaTime, so at 60 fps Ring01 turns 180
            // degrees a second and Ring02 turns 162 degrees a second in the opposite direction.
            Ring01.gameObject.transform.Rotate(RotationAxis, -3f);
            Ring02.gameObject.transform.Rotate(RotationAxis, 2.7f);

            UpdateSlider();
        }
    }

    void StartAnimation(){

        progressValue = 0;
        UpdateSlider();

        BGAnimation = LoaderBG.gameObject.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f ,10, 1.0f).SetLoops(-1);

        LoaderBG.color = BGColor01;
        LoaderBG.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        // SetLoops(-1) repeats the tween without end, so it runs until StopAnimation kills it.
        BGColorAnimation = LoaderBG.DOColor(BGColor02, 0.5f).SetEase(Ease.InCubic).SetLoops(-1);

        isEnable = true;
    }

    void StopAnimation(){


        // Kill(false) stops each tween where it is, without jumping to its end values.
        BGAnimation.Kill(false);
        BGColorAnimation.Kill(false);
        

        isEnable = false;
    }    

    void UpdateSlider(){

        // Any value from 0.9 up snaps to 1 and is written back to progressValue, so 0.92 shows as
        // a full bar.
        if (progressValue >= 0.9){
            progressValue = 1.0f;
        }

        mProgressSlider.value = progressValue;
    }

    void OnEnable(){
        StartAnimation();
    }

    void OnDisable(){
        StopAnimation();
    }
}
