using UnityEngine;

namespace PRIDALIN
{
	/// <summary>
	/// PRIDALIN drag2d config.
	/// </summary>
	public struct PRIDALINDrag2DConfig
	{
		/// <summary>
		/// The camera.
		/// </summary>
		public Camera camera;
		/// <summary>
		/// The offset.
		/// </summary>
		public Vector3 offset;
		/// <summary>
		/// The smooth lerp.
		/// </summary>
		public bool smoothLerp;
		/// <summary>
		/// The speed of the lerp.
		/// </summary>
		public float lerpSpeed;
		
		
		// Changes or gets Default Config
		/// <summary>
		/// Gets the default config.
		/// </summary>
		/// <returns>The default config.</returns>
		public static PRIDALINDrag2DConfig GetDefaultConfig()
		{
			// Camera.main is read when this is called, so camera is null if no camera tagged
			// MainCamera exists at that moment.
			return new PRIDALINDrag2DConfig()
			{
				camera = Camera.main,
				offset = Vector3.zero,
				smoothLerp = true,
				lerpSpeed = 20.0f
			};
		}
	}
}
