/*
 * Extension methods on a transform: one stretches the local x scale by the main texture's
 * width-to-height ratio, and the others average child positions recursively and move the parent
 * onto that average while its children stay in place.
 */
using UnityEngine;

namespace PRIDALIN
{
	/// <summary>
	/// Transform extension.
	/// </summary>
	public static class TransformExtension
	{
		/// <summary>
		/// Pixels the perfect scale.
		/// </summary>
		/// <param name="transform">Transform.</param>
		public static void PixelPerfectScale(this Transform transform)
		{
			Texture2D texture = (Texture2D)transform.GetComponent<Renderer>().sharedMaterial.mainTexture;
			// A 256x128 texture gives 2, turning an x scale of 1 into 2.
			float textureWidthToHeightRatio = ((float)texture.width) /((float) texture.height);
			Vector3 localScale = transform.localScale;
			localScale.x *= textureWidthToHeightRatio;
			transform.localScale = localScale;
		}

		/// <summary>
		/// Gets the center position of all child.
		/// </summary>
		/// <returns>The center position of all child.</returns>
		/// <param name="transform">Transform.</param>
		public static Vector3 GetCenterPositionOfAllChild(this Transform transform)
		{
			Vector3 centerPosition = Vector3.zero;
			int count = transform.childCount;
			int actualCount =0;
			for(int i=0; i < count; i++)
			{
				Transform child = transform.GetChild(i);
				if(child.childCount == 0){
					centerPosition += child.position;
				}else{
					// A child with children adds its subtree's average as one entry, so each
					// direct child weighs equally.
					centerPosition = centerPosition + GetCenterPositionOfAllChild(child);
				}
				actualCount++;
			}
			// With no children, the transform's own position is returned.
			if (count > 0)
				return centerPosition / actualCount;
			else
				return transform.position;
		}
		
		
		/// <summary>
		/// Centers on children.
		/// </summary>
		/// <param name="transform">Transform.</param>
		public static void CenterOnChildren(this Transform transform)
		{
			Vector3 centerOfChildrens = transform.GetCenterPositionOfAllChild();
			Transform[] allChild = new Transform[transform.childCount];
			for(int i=0; i < transform.childCount; i++)
			{
				allChild[i] = transform.GetChild(i);
			}
			
			for(int i=0; i < allChild.Length; i++)
			{
				// Detaching first keeps the children's world positions fixed when the parent
				// moves, so reattaching changes only their local positions.
				allChild[i].parent = null;
			}
			
			transform.position = centerOfChildrens;
			
			for(int i=0; i < allChild.Length; i++)
			{
				allChild[i].parent  =transform;
			}
			allChild = null;
			System.GC.Collect();
		}
	}
}
