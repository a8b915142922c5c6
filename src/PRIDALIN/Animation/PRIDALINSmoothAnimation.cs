using UnityEngine;
using System.Collections;

namespace PRIDALIN.Animation
{
	/// <summary>
	/// AI animation controller.
	/// </summary>
	public class PRIDALINSmoothAnimation : PRIDALINSingleton<PRIDALINSmoothAnimation>
	{
		
		public void Start ()
		{
			PRIDALINHandling.MakeChildOfPRIDALIN(transform);
		}
		/// <summary>
		/// Animate the specified t, From, To, Speed and Wait.
		/// </summary>
		/// <param name="t">T.</param>
		/// <param name="From">From.</param>
		/// <param name="To">To.</param>
		/// <param name="Speed">Speed.</param>
		/// <param name="Wait">Delay before the move.</param>
		public void Animate(Transform t, Vector3 From , Vector3 To,  float Speed, float Wait = 0)
		{
			StartCoroutine(AnimateActual(t,From , To ,Speed, Wait));
		}
		
		/// <summary>
		/// Animates the actual.
		/// </summary>
		/// <returns>The actual.</returns>
		/// <param name="t">T.</param>
		/// <param name="From">From.</param>
		/// <param name="To">To.</param>
		/// <param name="Speed">Speed.</param>
		/// <param name="delay">Delay.</param>
		IEnumerator AnimateActual(Transform t, Vector3 From , Vector3 To,  float Speed, float delay)
		{
			// The start position is applied before the delay, so the object sits at From while it
			// waits.
			t.localPosition = From;
			yield return new WaitForSeconds(delay);
			do
			{
				// Each frame covers a fraction Speed*deltaTime of the remaining distance, so the
				// motion eases out; e.g. Speed 5 at 60 fps closes about 8% of the gap per frame.
				t.localPosition = Vector3.Lerp(t.localPosition, To, Speed*Time.deltaTime);
				yield return new WaitForEndOfFrame();
			}while(!isApproxEqual(t.localPosition, To, 0.01f));
			
			// The loop stops once every axis is within 0.01, so this snaps the last bit exactly
			// onto To.
			t.localPosition = To;
		}
		
		/// <summary>
		/// Determines whether this instance is approximate equal the specified v1 v2 error.
		/// </summary>
		/// <returns>The approximate equal.</returns>
		/// <param name="v1">V1.</param>
		/// <param name="v2">V2.</param>
		/// <param name="error">Error.</param>
		bool isApproxEqual(Vector3 v1, Vector3 v2, float error)
		{
			Vector3 delta = v1 -v2;
			// Checks each axis on its own, not the overall distance.
			if(Mathf.Abs(delta.x) > error || Mathf.Abs(delta.y) > error || Mathf.Abs(delta.z) > error )
			{
				return false;
			}
			
			return true;
			
		}
		
		
	}
}
