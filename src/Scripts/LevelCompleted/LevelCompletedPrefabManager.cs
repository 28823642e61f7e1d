/*
 * Reacts when the avatar reaches the level's finish. It punches the prefab's scale, waits 0.13 s
 * and then reports completion to GameController with AvatarTarget, unless a game over has already
 * started.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class LevelCompletedPrefabManager : MonoBehaviour
{
    [SerializeField] private Transform AvatarTarget;
    [SerializeField] private ParticleSystem DisappearParticle;


    public void AvatarEnteredTrigger()
    {
        if( !GameController.current.StartedKillingRing)
        {
            transform.gameObject.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 1f, 10, 1f);
            StartCoroutine(LevelCompletedActions());
        }        
    }
    private IEnumerator LevelCompletedActions()
    {        
        yield return new WaitForSeconds(0.13f);
        //EVITO SOVRAPPOSIZIONI DI LEVELCOMPLETED E GAMEOVER!!! - SE GAMEOVER IN CORSO PROSEGUIRE SOLO CON GAME OVER!!!
        if (!GameController.current.StartedKillingRing)
        {
            GameController.current.LevelCompleted(AvatarTarget);
        }
        else
        {
            if (!m_AppController.current.isReleaseVersion) Debug.LogError("CONFLICT WITH GAMEOVER CANVAS INTERCEPTED AND SOLVED!!!...RETURNING LevelCompletedPrefabManager");
            yield break;
        }

        yield return null;        
    }
}//end class
