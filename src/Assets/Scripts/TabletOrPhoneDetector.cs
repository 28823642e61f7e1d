/*
 * Chooses a default orientation. Screens over 7.5 inches diagonal whose long-to-short aspect ratio
 * is at most 1.8 get "Landscape", and all others get "Portrait".
 */
using UnityEngine;

public class TabletOrPhoneDetector : MonoBehaviour {


	private static float DeviceDiagonalSizeInInches ()
	{
		// An unknown dpi or screen size returns 0, which always yields Portrait.
		if (Screen.width <= 0 || Screen.height <= 0 || Screen.dpi <= 0) {
			return 0f;
		}
		float screenWidth = Screen.width / Screen.dpi;
		float screenHeight = Screen.height / Screen.dpi;
		float diagonalInches = Mathf.Sqrt (Mathf.Pow (screenWidth, 2) + Mathf.Pow (screenHeight, 2));
		Debug.Log ("Getting device inches: " + diagonalInches);
		return diagonalInches;
	}

	private static float GetAspectRatio () {

		if (Screen.width >= Screen.height) {

			return (float)Screen.width/Screen.height;

		} else {

			return (float)Screen.height/Screen.width;

		}

	}

	public static string GetDefaultOrientationForCurrentDevice(){

		// For example, 2048x1536 at 264 dpi gives about 9.7 inches and a ratio of 1.33, so
		// Landscape; 1080x1920 at 480 dpi gives about 4.6 inches, so Portrait.
		if (DeviceDiagonalSizeInInches () > 7.5f && GetAspectRatio () <= 1.8f) {
			Debug.LogWarning ("GetDefaultOrientationForCurrentDevice:TABLET:Landscape");
			return "Landscape";
		}
		Debug.LogWarning ("GetDefaultOrientationForCurrentDevice:PHONE:Portrait");
		return "Portrait";
	}



}
