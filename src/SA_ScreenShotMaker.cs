/*
 * Captures the current screen into a new RGB24 texture and hands it to OnScreenshotReady.
 */
using UnityEngine;
using System.Collections;
using UnionAssets.FLE;
using System;

public class SA_ScreenShotMaker : SA_Singleton<SA_ScreenShotMaker> {
	
	public Action<Texture2D> OnScreenshotReady;
	
	public void GetScreenshot() {
		StartCoroutine(SaveScreenshot());
	}
	
	private IEnumerator SaveScreenshot () {
		// Waits for end of frame so ReadPixels copies the finished frame; with no listener the
		// texture is simply not handed anywhere.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		tex.ReadPixels (new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		if (OnScreenshotReady != null) {
			OnScreenshotReady(tex);
		}
	}
}
