/*
 * Plays and resets an explosion made of every particle system under this object plus three sounds.
 * PlayExplosion tints the RingCubes particles with the avatar color and sets their speed from the
 * current game speed. It then moves the fire effects to the impact and restarts every system.
 * HideExplosion, also run in Awake, stops and clears them all.
 */
using UnityEngine;

public class RingExplosionController : MonoBehaviour
{

    [SerializeField] private AudioSource ExplosionSound;
    [SerializeField] private AudioSource ExplosionSound_Fill;
    [SerializeField] private AudioSource ElectricImpact;

    [SerializeField] private PlayerModelManager mPlayerModelManager;

    void Awake()
    {
        HideExplosion();
    }
    
    public void PlayExplosion(float ImpactMagnitude, Vector3 impactPosition)
    {
        foreach (var rings in gameObject.GetComponentsInChildren<ParticleSystem>())
        {
            if (rings.gameObject.name == "RingCubes")
            {
                ParticleSystemRenderer ringRenderer = (ParticleSystemRenderer) rings.GetComponent<Renderer>();
                ringRenderer.material.color = mPlayerModelManager.mAvatarScriptableObject.MainColor;
                var main = rings.main;
                // Start speed spans 0.07 to 0.42 of current speed times impact magnitude; speed 10
                // with magnitude 2 gives 1.4 to 8.4.
                main.startSpeed = new ParticleSystem.MinMaxCurve((GameController.current.currentSpeed * ImpactMagnitude) * 0.07f, (GameController.current.currentSpeed * ImpactMagnitude) * 0.42f); 
            }

            if (rings.gameObject.name == "ExplosionNovaFire" || rings.gameObject.name== "NukeExplosionFire")
            {
                rings.gameObject.transform.position = impactPosition;
                // The fire is placed at the impact point, then its local x is forced to -8 while
                // the local y and z from that placement are kept.
                rings.gameObject.transform.localPosition = new Vector3(-8, rings.gameObject.transform.localPosition.y, rings.gameObject.transform.localPosition.z);
            }
            					
            rings.enableEmission = true;
            rings.Clear();
            rings.Play();
        }
        ElectricImpact.pitch = Random.Range(0.65f, 1.3f);        
        ElectricImpact.volume = 5;
        ElectricImpact.Play();
        ExplosionSound.pitch = Random.Range(0.55f, 1.1f);        
        ExplosionSound.volume = 5;
        ExplosionSound.Play();
        ExplosionSound_Fill.pitch = Random.Range(0.55f, 1.1f);
        ExplosionSound_Fill.volume = 1.5f;
        ExplosionSound_Fill.Play();
        
    }

    public void HideExplosion()
    {
        foreach (var rings in gameObject.GetComponentsInChildren<ParticleSystem>())
        {
            rings.enableEmission = false;
            rings.Clear();
            rings.Stop();
        }
    }
}
