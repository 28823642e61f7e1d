/*
 * Changes the game's pace while the avatar is inside this trigger. When slowTimeScale is exactly
 * 1, a coroutine keeps applying newSpeed and calling RingInJelly, and it can also punch this
 * object's scale. Any other value sets Time.timeScale for as long as the avatar stays. Leaving
 * undoes whichever mode was used and calls RingOutJelly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpeedTriggerManager : MonoBehaviour
{
    [SerializeField] private float newSpeed;

    /// <summary>
    /// A value of exactly 1 selects the repeating speed mode; any other value becomes
    /// Time.timeScale while inside, so 0.5 halves game time and 0 pauses it.
    /// </summary>
    [SerializeField] private float slowTimeScale;
    [SerializeField] private bool doWobbly = false;


    Tween WobblyTween;

    private bool isInTrigger = false;

    private Coroutine speedControlCoroutine;

    void FixedUpdate()
    {
        
    }

    IEnumerator SpeedControlCycle(){

        // The loop ends once the avatar leaves or the game is over. The speed is reapplied on each
        // pass, so a change made elsewhere is overridden within 0.825 seconds.
        while (isInTrigger && GameController.current.isGameOver == false){

            GameController.current.SetLevelSpeed(newSpeed);
            GameController.current.RingInJelly();
            if (doWobbly == true){
                // The previous punch is killed first so punches do not stack; because a punch
                // lasts 2.3 seconds and a pass 0.825 seconds, each new punch cuts the last one
                // short.
                WobblyTween.Kill(false);
                WobblyTween = transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.0f), 2.3f ,2, 1.0f).SetEase(Ease.InOutElastic);
            }
            
            yield return new WaitForSeconds(0.825f);
        }
    }

    void OnTriggerEnter(Collider other){

        if (other.name == "AvatarVolumeTrigger"){
            
            isInTrigger = true;

            if (slowTimeScale == 1){
                speedControlCoroutine = StartCoroutine(SpeedControlCycle());
            }else{
                Time.timeScale = slowTimeScale;
            }
        }
    }

    void OnTriggerExit(Collider other){

        if (other.name == "AvatarVolumeTrigger"){

            // The coroutine is stopped here because the loop checks isInTrigger only after its
            // wait.
            if (speedControlCoroutine != null){
                StopCoroutine(speedControlCoroutine);
                speedControlCoroutine = null;
            }
            
            isInTrigger = false;

            if (slowTimeScale == 1){
                GameController.current.SetLevelSpeed(GameController.current.levelSpeed);
            }else{
                // The time scale goes back to exactly 1, not to whatever it was before entering.
                Time.timeScale = 1f;
            }

            GameController.current.RingOutJelly();
        }
    }
}
