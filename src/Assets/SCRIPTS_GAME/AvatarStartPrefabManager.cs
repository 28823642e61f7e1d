/*
 * Makes the object pulse its scale on a repeating timer, 0.4 s after Start and then every 2.3 s,
 * using DOTween punch tweens.
 */
using UnityEngine;

using DG.Tweening;

public class AvatarStartPrefabManager : MonoBehaviour
{
	private Tween OpenPortalAction;
	private Vector3 DefaultPortalLocalScale;
	private float AppearenceDuration = 1.1f;

	// Use this for initialization
	void Start () 
	{
		
		DefaultPortalLocalScale = gameObject.transform.localScale;
		RingAppearingActions();
	}

	private void RingAppearingActions()
	{
		InvokeRepeating("GameStartActions",0.4f,2.3f);
	}



	public void GameStartActions()
	{
		// Each punch lasts 3 s, longer than the 2.3 s repeat, so the previous tween is completed
		// and killed before the next one starts and two punches never overlap.
		OpenPortalAction.Kill(true);
		OpenPortalAction = gameObject.transform.DOPunchScale(new Vector3(0.03f,0.03f,0.03f),3f,5,0.3f);
	}
	



}
