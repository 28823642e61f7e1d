using UnityEngine;

/// <summary>
/// Passes the physics callbacks and explosion requests of this collider object on to the assigned
/// BombPrefabManager.
/// </summary>
public class BombCollisionTrigger : MonoBehaviour 
{
	[SerializeField] private BombPrefabManager  mBombPrefabManager;







	void OnTriggerEnter(Collider other)
	{
		mBombPrefabManager.OnTriggerIN(other);
	}


	void OnTriggerExit(Collider other)
	{
		mBombPrefabManager.OnTriggerOUT(other);

	}

	void OnCollisionEnter(Collision collision)
	{
		mBombPrefabManager.OnCollision (collision);

	}

	public void ExplodeGem()
	{
		mBombPrefabManager.Explode();
	}




}
