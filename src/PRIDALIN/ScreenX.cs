using UnityEngine;

namespace PRIDALIN
{
	/// <summary>
	/// Aspect ratio and inverse sizes are cached on first read and keep the screen size of that
	/// moment.
	/// </summary>
	public static class ScreenX
	{
		private static float _inverseScreenHeight;
		private static float _inverseScreenWidth;
		public static bool showCursor{
			get{ return Cursor.visible;}
			set { Cursor.visible = value;}
		}
		private static float _aspectRatio;
		private static float _idealAspectRatio=-1;

		/// <summary>
		/// Sets the resolution with factor.
		/// do not use if the factor is greator than 1.
		/// if the device supports the aspectratio then this method does not need to be called
		/// in fact it need not be called anywhere but it may be useful in some scanerio
		/// </summary>
		/// <param name="factor">Factor.</param>
		public static void SetResolutionWithFactor(float factor,bool fullScreen=true){
			// A factor above 1 only logs an error and is still applied; exactly 1 changes nothing.
			if (factor > 1f) {
				Debug.LogError ("SetResolutionWithFactor is greator than 1. This might decrease game performance.");
			} else if (factor == 1f) {
				return;
			}
			// The int cast truncates, e.g. 1080 * 0.7 = 756, 1081 * 0.7 = 756.7 gives 756.
			int newWidth = (int)(Screen.width * factor);
			int newHeight = (int)(Screen.height * factor);
			Screen.SetResolution (newWidth, newHeight, fullScreen);
		}
		/// <summary>
		/// Recalculates the screen inverse parameters.
		/// if the screen size changes this method needs to be called again 
		/// e.g. if set resolution with factor is called then Call this method again else it will change your uv 
		/// </summary>
		public static void RecalculateScreenInverseParameters(){
			// The cached aspect ratio is not refreshed here.
			_inverseScreenHeight = 1f/Screen.height;
			_inverseScreenWidth = 1f/Screen.width;
		}
		/// <summary>
		/// shortTut to get the screen width
		/// </summary>
		/// <value>The width of the screen.</value>
		public static float screenWidth{
			get{
				return Screen.width;
			}
		}
		/// <summary>
		/// shortTut to get the screen height.
		/// </summary>
		/// <value>The height of the screen.</value>
		public static float screenHeight{
			get{
				return Screen.height;
			}
		}
		/// <summary>
		/// shortTut to get the screen size
		/// </summary>
		/// <value>The size of the screen.</value>
		public static Vector2 screenSize{
			get{return new Vector2(Screen.width,Screen.height);}
		}
		/// <summary>
		/// for Faster computation
		/// Gets the inverse height of the screen.
		/// </summary>
		/// <value>The inverse height of the screen.</value>
		public static float inverseScreenHeight{
			get{
				// Zero marks "not computed yet".
				if (_inverseScreenHeight == 0) {
					_inverseScreenHeight = 1f/Screen.height;
				}
				return _inverseScreenHeight;
			}
		}
		/// <summary>
		/// for Faster computation
		/// Gets the inverse width of the screen.
		/// </summary>
		/// <value>The inverse width of the screen.</value>
		public static float inverseScreenWidth{
			get{
				if(_inverseScreenWidth==0){
					_inverseScreenWidth = 1f/Screen.width;
				}
				return _inverseScreenWidth;
			}
		}
		/// <summary>
		/// Gets the aspect ratio.
		/// </summary>
		/// <value>The aspect ratio.</value>
		public static float aspectRatio{
			get{ 
				// Only this getter sets _aspectRatio, so after rotation or a resolution change it
				// keeps the first value.
				if (_aspectRatio == 0) {
					_aspectRatio =  (float)Screen.width/(float)Screen.height;
				}
				return _aspectRatio;
			}
		}
		/// <summary>
		/// Gets a value indicating whether this instance is land scape.
		/// </summary>
		/// <value><c>true</c> if this instance is land scape; otherwise, <c>false</c>.</value>
		public static bool isLandScape{
			get{
				// An aspect ratio of exactly 1 counts as landscape.
				if (aspectRatio < 1f) {
					return false;
				} else {
					return true;
				}
			}
		}
		/// <summary>
		/// by default it is -1. this property is to standardise the aspect ratio
		/// </summary>
		/// <value>The ideal aspect ratio.</value>
		public static float idealAspectRatio{
			get{
				return _idealAspectRatio;
			}
		}
		/// <summary>
		/// Takes the screen shot.
		/// </summary>
		/// <returns>The screen shot.</returns>

		public static Texture2D TakeScreenShot(Camera _camera){
			// Renders the camera into a temporary target with a 24-bit depth buffer; the RGB24
			// result has no alpha. The caller owns the returned texture and must destroy it.
			RenderTexture rt   = new RenderTexture(Screen.width, Screen.height, 24);
			Texture2D     image = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			Camera        cam   = _camera;
			cam.targetTexture = rt;
			cam.Render();
			// ReadPixels reads from RenderTexture.active, so the target must be set active before
			// reading and cleared after.
			cam.targetTexture = null;
			RenderTexture.active  = rt;

			image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			image.Apply();

			RenderTexture.active = null;
			UnityEngine.MonoBehaviour.Destroy(rt);
			Resources.UnloadUnusedAssets ();
			return image;
		}

		/// <summary>
		/// Pixel For Quad.
		/// Use this method whrn the game modes from portrait to landscape 
		/// dynamic adjustment of ui is done on transform.
		/// remember to attach a SpriteRenderer inside the transform.
		/// </summary>
		/// <param name="transform">Transform.</param>
		public static void PixelPerfectQuad(this Transform transform,float defaultScale =1){
			Renderer r = transform.GetComponent<Renderer> ();
			if (r) {
				if (r.sharedMaterial) {
					if (r.sharedMaterial.mainTexture) {
						Texture2D texForSprite = transform.GetComponent<Renderer> ().sharedMaterial.mainTexture as Texture2D;
						// Width over height of the texture, e.g. 512x256 with defaultScale 2 gives
						// (4, 2, 2); z is scaled as well.
						transform.localScale = new Vector3 ((float)(texForSprite.width) / (float)(texForSprite.height), 1, 1) * defaultScale;
					} else {
						Debug.LogWarning ("No Texture Attached in " + transform.name + " [from:PixelPerfectQuad] ");	
					}
				} else {
					Debug.LogWarning ("No Material Attached in " + transform.name + " [from:PixelPerfectQuad] ");
				}
			} else {
				Debug.LogWarning ("No Renderer Attached in " + transform.name + " [from:PixelPerfectQuad] ");
			}
		}
		/// <summary>
		/// For Dynamic testing of intersection of quad
		/// 1. the transform will return its centre coordinate with respect to the camera passed along.
		/// and will find location of its corners and rectanular size which can 
		/// then be stored or used for any purpose.
		/// </summary>
		/// <param name="transform">Transform.</param>
		public static Rect FindRectFromQuad(this Transform transform,Camera cameraAssigned){
			// Expects an orthographic camera: a world size of 2 * orthoSize spans the full screen
			// height. With orthoSize 5, scale 2x1 and height 1080 the rect is 216x108 pixels,
			// centred on the projected position.
			Transform t = transform;

			//calculated where to find the rectagle on screen
			Vector3 scale = t.lossyScale;
			float orthoSize = cameraAssigned.orthographicSize;
			Vector3 vec = cameraAssigned.WorldToScreenPoint (t.position);
			Rect r  =new Rect(0,0,0,0);
			r.y = vec.y;
			r.width = (scale.x / (2 * orthoSize)) * screenHeight;
			r.height = (scale.y / (2 * orthoSize)) * screenHeight;
			r.x = vec.x-r.width * 0.5f;
			r.y = vec.y-r.height * 0.5f;
			// A z rotation nearest an odd quarter turn swaps width and height.
			if(Mathf.Round(transform.eulerAngles.z / 90) % 2 == 1){
				float temp = r.width;
				r.width = r.height;
				r.height = temp;
				r.x = vec.x-r.width * 0.5f;
				r.y = vec.y-r.height * 0.5f;
			}
			return r;
		}
		/// <summary>
		/// Rects to UV vector.
		/// </summary>
		/// <returns>The to UV vector.</returns>
		/// <param name="r">The rect.</param>
		public static Vector4 RectToUVVector(this Rect r){

			// Turns the pixel rect into screen fractions, then returns scale (xy) and offset (zw)
			// mapping screen UV into rect-local 0..1. Rect x 480, width 960 on a 1920 screen gives
			// scale 2, offset -0.5. A zero width or height yields infinity.
			r.x *= inverseScreenWidth;
			r.y *= inverseScreenHeight;
			r.width *= inverseScreenWidth;
			r.height *= inverseScreenHeight;

			return new Vector4 (1 / r.width, 1 / r.height, -r.x * 1 / r.width, -r.y * 1 / r.height);
		}
	}
}
