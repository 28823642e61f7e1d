/*
 * Controls a bomb pickup. Entering a trigger named VolumeCollectTrigger awards 10 stars. Leaving a
 * trigger tagged AvatarVolumeTrigger awards 5 stars. Both shrink the geometry and disable its
 * collider, so each path awards once. Triggers tagged VisibilityTrigger show or hide the geometry
 * and the explosion objects. Explode hides the geometry and restarts every child particle system
 * with randomized sound pitch.
 */
using UnityEngine;
using DG.Tweening;

public class BombPrefabManager : MonoBehaviour
{

	[SerializeField] private AudioSource ExplosionSound;
	[SerializeField] private GameObject GeometryObj;

	[SerializeField] private GameObject ParticleExplosion;

	// Use this for initialization
	void Start () 
	{
		// HideExplosion reactivates GeometryObj, so HideGeometry has to run after it for the bomb
		// to start hidden.
		HideExplosion ();
		HideGeometry();
	}

	public void OnTriggerIN(Collider other)
	{
		
		// This path matches by object name, while OnTriggerOUT matches by tag.
		if(other.name=="VolumeCollectTrigger")
		{

			InGameContextualInfoManager.current.PlaceContextualItem (InGameContextualItemType.PwrUp_CollectAllVolume, "+10", GeometryObj.transform.position);
			GeometryObj.transform.DOScale(0f,0.1f);

			// Disabling the collider stops further trigger events, so the stars are awarded only
			// once.
			GeometryObj.GetComponent<Collider>().enabled=false;
			GameController.current.CollectStars(10);
		}
	
	}

	public void OnTriggerOUT(Collider other)
	{
		if (other.CompareTag ("AvatarVolumeTrigger")) 
		{
			InGameContextualInfoManager.current.PlaceContextualItem (InGameContextualItemType.GemsValue, "+5", GeometryObj.transform.position);
			GeometryObj.transform.DOScale(0f,0.1f);
	
			GeometryObj.GetComponent<Collider>().enabled=false;
			GameController.current.CollectStars(5);
			HapticSystemInternalManager.current.DoFeedback (HapticFeedbacksInGameType.ImpactLight);

		}

	}

	public void OnCollision(Collision mCollision)
	{
		


	}

	public void Explode()
	{
		GeometryObj.SetActive (false);
		ExplosionSound.pitch = Random.Range (0.6f, 0.9f);
		ExplosionSound.Play ();
				
		// Vibrates only when haptics are enabled in the app settings.
		if(AppSettingsGeneralManager.current.HapticFeedback)
		{
			Handheld.Vibrate();
		}

		foreach (ParticleSystem ps in  ParticleExplosion.GetComponentsInChildren<ParticleSystem>()) 
		{	
			// The pitch is randomized again and the sound restarted for each child particle
			// system, so the sound played last has the last pitch.
			ExplosionSound.pitch = Random.Range (0.5f, 1.2f);
			ExplosionSound.Play ();
			// enableEmission is turned back on here because HideExplosion turned it off.
			ps.enableEmission = true;
			ps.Clear();
			ps.Play ();
		}
	}

	void HideExplosion()
	{
		GeometryObj.SetActive (true);
		foreach (ParticleSystem ps in  ParticleExplosion.GetComponentsInChildren<ParticleSystem>()) 
		{
			ps.enableEmission = false;
			ps.Clear();
			ps.Stop ();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("VisibilityTrigger")) 
		{
			ShowGeometry ();			
		}
	
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag ("VisibilityTrigger")) 
		{
			HideGeometry ();
		}

	}

	void ShowGeometry()
	{
		GeometryObj.SetActive (true);
		ParticleExplosion.gameObject.SetActive(true);
	}

	void HideGeometry()
	{
		GeometryObj.SetActive (false);
		ParticleExplosion.gameObject.SetActive (false);
	}

}
