using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attached to the leaderboards page. It has no behaviour of its own.
/// </summary>
public class LeaderboardsPageController : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
    }
}
