/*
 * Slows the ring when snow particles hit it: each collision with an object named "RingContainer"
 * sends ParticleSpeedAdd to GameController. The first hit starts a timer. When it runs out, later
 * hits are ignored and the main system stops looping, so it ends after its current cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceSnowManager : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem mMainParticleSystem;

    [SerializeField]
    private ParticleSystem GlowParticle;

    [SerializeField]
    private float ParticleSpeedAdd = -0.15f;

    [SerializeField]
    private float SecondsToDisableParticleAfterFirstCollision = 6f;

    private bool isEnabled = true;
    private bool IsFirstContact = true;

    void OnParticleCollision(GameObject other)
    {
        if (other.name == "RingContainer" && isEnabled)
        {
            GameController.current.ExecIceSnowParticleCollisionAction(ParticleSpeedAdd);
            if (IsFirstContact)
            {
                StartCoroutine(DisableParticle());
                IsFirstContact = false;
            }
        }
    }

    private IEnumerator DisableParticle()
    {
        yield return new WaitForSeconds(SecondsToDisableParticleAfterFirstCollision);
        isEnabled = false;

        var psmm = mMainParticleSystem.main;
        psmm.loop = false;
        yield return null;
    }

}
