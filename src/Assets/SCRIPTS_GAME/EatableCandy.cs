/*
 * A pickup that applies a 3x star multiplier when the avatar trigger leaves it, then hides itself
 * and plays effects. The object is deactivated one second later.
 */
using UnityEngine;
using System.Collections;

public class EatableCandy : MonoBehaviour 
{

	[SerializeField] private ParticleSystem eatCandyParticle;
	[SerializeField] private AudioSource EatCandySound;

	// Use this for initialization
	void Start () 
	{
		eatCandyParticle.Stop ();
	}
	

	void OnTriggerExit(Collider other)
	{
		// Matches by object name, not tag.
		if(other.name == "AvatarVolumeTrigger")
		{
			StartCoroutine(EatMe());
		}
	}

	IEnumerator EatMe()
	{
		InGameContextualInfoManager.current.PlaceContextualItem (InGameContextualItemType.PwrUp_3x, "x3", gameObject.transform.position);
		GameController.current.CollectStarsMultiplier(3);



		MovingObjectsScript mo = GetComponent<MovingObjectsScript> ();
		if (mo != null) {
			mo.StopMovement ();
		}
		// Disabling the collider first keeps a second exit from restarting the coroutine and
		// applying the multiplier twice.
		GetComponent<Collider>().enabled=false;
		eatCandyParticle.Play ();
		GetComponent<MeshRenderer> ().enabled = false;
		EatCandySound.pitch = Random.Range (0.7f, 1.1f);
		EatCandySound.Play ();
		HapticSystemInternalManager.current.DoFeedback (HapticFeedbacksInGameType.Success);
		// The one-second wait lets the particles and the sound play before the object is
		// deactivated.
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);

	}


}
