/*
 * A jelly obstacle that reacts when the collider named RingContainer hits it. It pushes the ring
 * and changes its speed through GameController, then wobbles and plays a sound. A 0.15 s lockout
 * keeps one contact from firing more than once.
 */
using UnityEngine;
using DG.Tweening;

public class JumpingJelly : MonoBehaviour
{

	[SerializeField] private bool InvertSpeed = false;
	[SerializeField] private bool FixedSpeedAfterImpact;
	[SerializeField] private float fixedSpeed;
	[SerializeField] private float InverseSpeedMultiplier = 1.5f;
	[SerializeField] private Vector3 ForceImpulse = new Vector3(0,0.2f,0);
	[SerializeField] private float SpeedToAdd;
	[SerializeField] private GameObject GeometryContainer;
	[SerializeField] private AudioSource JellySound;


	private bool hasCollided = false;
	private Tween WobblyTween_A;
	private Tween WobblyTween_B;




	void Awake()
	{
		HideGeometry ();
	}



	/// <summary>
	/// Checks the collider's name, not its tag.
	/// </summary>
	public void OnCollision(Collision collision)
	{
		if (collision.collider.name == "RingContainer")
		{

			if(!hasCollided)
			{
				hasCollided =true;
				// UnlockCollision clears the flag after 0.15 s. Contacts reported in that window
				// are ignored.
				Invoke("UnlockCollision",0.15f);
				GameController.current.AddForceToRing(ForceImpulse,ForceMode.Impulse);
				GameController.current.AddSpeed(SpeedToAdd);
				if(InvertSpeed)
				{
					// With InverseSpeedMultiplier 1.5 and currentSpeed 4 when this line runs, the
					// speed becomes -6.
					GameController.current.SetLevelSpeed(-InverseSpeedMultiplier*GameController.current.currentSpeed);

				}

				if(FixedSpeedAfterImpact)
				{
					// This runs after the inversion, so when both flags are set the fixed speed
					// wins.
					GameController.current.SetLevelSpeed(fixedSpeed);
				}


				// Kills the slow idle wobble from ShowGeometry and replaces it with a stronger
				// impact wobble.
				WobblyTween_A.Kill();
				WobblyTween_A = transform.DOPunchScale(new Vector3(0.2f,0.1f,0f),2.3f,10,1f).SetEase(Ease.InOutElastic);
				JellySound.pitch = Random.Range (0.9f, 1.1f);
				JellySound.Play ();

			}



		}

	}


	void UnlockCollision()
	{
		hasCollided = false;
	}





	public void ShowGeometry()
	{
		GeometryContainer.SetActive (true);
		// Starts a very slow idle wobble that lasts 42.3 s.
		WobblyTween_A = transform.DOPunchScale(new Vector3(0.02f,0.01f,0.02f),42.3f,5,1f).SetEase(Ease.InOutCirc);
			
	}

	public void HideGeometry()
	{
		GeometryContainer.SetActive (false);
	}




}
