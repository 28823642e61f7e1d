/*
 * Deactivates its own GameObject in Awake whenever the app controller reports a release build.
 */
using UnityEngine;

public class mDisableGameObjectIfRelease : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
    {
        if ( m_AppController.current.isReleaseVersion )
            this.gameObject.SetActive(false);
    }

}
