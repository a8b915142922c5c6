/*
 * In portrait, Start multiplies scale by aspectRatio/(4/3) times extraScaleFactor; ratio 0.75
 * gives 0.5625 before the extra factor.
 */
using UnityEngine;

public class ScaleForPortrait : MonoBehaviour {
	public float extraScaleFactor;

	void Start(){
		if (Screen.width < Screen.height) {
			float aspectRatio = PRIDALIN.ScreenX.aspectRatio;
			if (aspectRatio < 1.2f) {
				float scaleFactor = aspectRatio / (4f / 3);
				transform.localScale *= scaleFactor * extraScaleFactor;
			}
		}
		Resources.UnloadUnusedAssets ();
	}
}
