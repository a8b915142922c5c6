/*
 * Start scales the object once by aspectRatio/(4/3), times portraitFactor in portrait or
 * landscapFactor in landscape, each applied only when the ratio passes its threshold; e.g. a
 * landscape ratio of 1.778 gives 1.333 before the factor.
 */
using UnityEngine;

public class ScaleMultilanguagePopup : MonoBehaviour {
	public float portraitFactor;
	public float landscapFactor;

	// Use this for initialization
	void Start () {
		if (Screen.width < Screen.height) {
			float aspectRatio = PRIDALIN.ScreenX.aspectRatio;
			if (aspectRatio < 1.2f) {
				float scaleFactor = aspectRatio / (4f / 3);
				transform.localScale *= scaleFactor * portraitFactor;
			}
		} else {
			float aspectRatio = PRIDALIN.ScreenX.aspectRatio;
			if (aspectRatio > 0.67499995f) {
				float scaleFactor = aspectRatio / (4f / 3);
				Debug.Log ("Scaling for landscap with :" + scaleFactor *landscapFactor);
				transform.localScale *= scaleFactor * landscapFactor;
			}
		}
	}
}
