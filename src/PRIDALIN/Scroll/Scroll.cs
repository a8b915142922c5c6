/*
 * Drags a parent transform along one axis (x for HORIZONTAL, y otherwise) when a press begins
 * inside a screen rectangle measured from a quad, then lets it coast or spring back. Update runs
 * per-frame states: drag follows the pointer, and release picks afterSwipe (a decaying fling
 * clamped to Min..Max) when the last target lay inside the bounds, or backToEdge (a curve-driven
 * return) when it lay outside. Start places the parent at Max on the scroll axis and keeps the
 * other axis at fixedAxis.
 */
using System;
using UnityEngine;
namespace PRIDALIN.Scroll{
	public class Scroll : MonoBehaviour {
		public float z;
		public Rect scrollRect;
		/// <summary>
		/// The parent. attach what you want to scroll.
		/// </summary>
		public Transform parent;
		private Vector3 LastMousePos;
		private bool afterSwipe=false;
		private float displacement;
		public float Min;
		public float Max;
		private float temp;
		private bool backToEdge=false;
		public AnimationCurve EdgeAnimation;
		private float lastFixedAxis;
		public float fixedAxis;
		public Transform quadForScreenRect;
		public Rect screenRect;
		public Camera cam;
		/// <summary>
		/// Converts pointer pixels to local units: dragging the full screen height moves 10 units,
		/// e.g. a 1080 px tall screen gives about 0.00926 per pixel.
		/// </summary>
		private float screenToWorldFactor = 10f/ Screen.height;
		private float initialPos;
		public static Scroll _Instance;
		private float timer = 1;
		private bool drag;
		public float speed=1;
		public float tolerance = 10;

		public TYPE scrollType = TYPE.HORIZONTAL;


		public void Find_Rect(){
			screenRect = ScreenX.FindRectFromQuad (quadForScreenRect, cam);
		}

		void Start(){
			// screenRect is measured now and again 2 seconds later through Find_Rect, and the
			// later measurement replaces this one.
			Invoke ("Find_Rect", 2);
			_Instance = this;
			//Calculate where to find the Rect needed
			screenRect = ScreenX.FindRectFromQuad (quadForScreenRect,cam);

			if (scrollType == TYPE.HORIZONTAL) {
				fixedAxis = parent.localPosition.y;
				LastMousePos = InputX.mousePosition;
				parent.localPosition = new Vector3(Max,fixedAxis,z);
			} else {
				fixedAxis = parent.localPosition.x;
				LastMousePos = InputX.mousePosition;
				parent.localPosition = new Vector3(fixedAxis,Max,z);
			}
		}
		// Update is called once per frame
		void Update () {

			if(scrollType == TYPE.HORIZONTAL){
				// A drag only starts inside screenRect, but its release is handled anywhere.
				if (InputX.GetMouseButtonDown (0) && screenRect.Contains (InputX.mousePosition)) {
					afterSwipe = false;
					backToEdge = false;
					drag = true;
					LastMousePos = InputX.mousePosition;
					initialPos = LastMousePos.x;
				}
				if (Input.GetMouseButtonUp (0) && drag) {
					drag = false;
					if (temp < Max && temp > Min) {
						afterSwipe = true;
						timer = 1;
						// The fling starts from the last per-frame displacement scaled by 1.2.
						displacement *= 1.2f;
					} else {
						backToEdge = true;
						timer = 0;
						// lastFixedAxis records the scroll-axis position at release and is the
						// start point of the spring-back.
						lastFixedAxis = parent.localPosition.x;
					}
					// A release within tolerance pixels of the press point zeroes the fling, so a
					// tap does not move the content.
					if (Mathf.Abs (initialPos - Input.mousePosition.x) < tolerance) {
						displacement = 0;
					}
				}

				if (drag) {
					displacement = InputX.mousePosition.x - LastMousePos.x;
					temp = displacement  * speed * screenToWorldFactor  + parent.localPosition.x;
					if (temp < Max && temp > Min) {
						parent.localPosition = new Vector3(temp,fixedAxis,z);
						LastMousePos = InputX.mousePosition;
					} else {
						// Past the bounds the pointer moves the content at half rate and keeps
						// only the sign of speed, which gives resistance at the edges.
						temp = ( displacement * 0.5f) * Mathf.Sign (speed) * screenToWorldFactor + parent.localPosition.x;
						parent.localPosition = new Vector3(temp,fixedAxis,z);
						LastMousePos = InputX.mousePosition;
					}
				}

				//Back To screen Edge Code
				if (backToEdge ) {
					if (timer < 1 && lastFixedAxis < Min) {
						// EdgeAnimation(timer) is the fraction of the gap covered, e.g. 0.5 with
						// lastFixedAxis -2 and Min 0 gives -1; timer grows by 2 per second, so the
						// return takes about half a second.
						parent.localPosition = new Vector3 (EdgeAnimation.Evaluate (timer) * (Min - lastFixedAxis) + lastFixedAxis, fixedAxis, z);
						timer += Time.deltaTime *2;
					} else if(timer <1 && lastFixedAxis > Max) {
						parent.localPosition = new Vector3 (-EdgeAnimation.Evaluate (timer)*(lastFixedAxis-Max) +lastFixedAxis, fixedAxis, z);
						timer += Time.deltaTime *2;
					}
					else{
						backToEdge = false;
					}
				}
				//Part after fling
				else if (afterSwipe) {
					if (timer > 0) {
						timer -= Time.deltaTime*0.5f;
						// timer falls by 0.5 per second and scales displacement every frame, so
						// steps shrink quickly; after timer values 0.99 and 0.98 the displacement
						// is about 0.97 of its start, and the clamp keeps the position within
						// Min..Max.
						displacement *= timer;
						temp = Mathf.Clamp(displacement * speed * screenToWorldFactor  + parent.localPosition.x,Min,Max);
						parent.localPosition = new Vector3(temp,fixedAxis,z);
					} else {
						afterSwipe = false;
					}
				}
			}else{
				// This branch mirrors the horizontal one with y as the scroll axis and x held at
				// fixedAxis.
				if (InputX.GetMouseButtonDown (0) && screenRect.Contains (InputX.mousePosition)) {

					afterSwipe = false;
					backToEdge = false;
					drag = true;
					LastMousePos = InputX.mousePosition;
					initialPos = LastMousePos.y;
				}
				if (Input.GetMouseButtonUp (0) && drag) {
					drag = false;
					if (temp < Max && temp > Min) {
						afterSwipe = true;
						timer = 1;
						displacement *= 1.2f;
					} else {
						backToEdge = true;
						timer = 0;
						lastFixedAxis = parent.localPosition.y;
					}
					if (Mathf.Abs (initialPos - Input.mousePosition.y) < tolerance) {
						displacement = 0;
					}
				}

				if (drag) {

					displacement = InputX.mousePosition.y - LastMousePos.y;
					temp = displacement  * speed * screenToWorldFactor  + parent.localPosition.y;
					if (temp < Max && temp > Min) {
						parent.localPosition = new Vector3(fixedAxis,temp,z);
						LastMousePos = InputX.mousePosition;
					} else {
						temp = ( displacement * 0.5f ) *Mathf.Sign (speed) * screenToWorldFactor + parent.localPosition.y;
						parent.localPosition = new Vector3(fixedAxis,temp,z);
						LastMousePos = InputX.mousePosition;
					}
				}

				//Back To screen Edge Code
				if (backToEdge ) {
					if (timer < 1 && lastFixedAxis < Min) {
						parent.localPosition = new Vector3 (fixedAxis,EdgeAnimation.Evaluate (timer) * (Min - lastFixedAxis) + lastFixedAxis , z);
						timer += Time.deltaTime *2;
					} else if(timer <1 && lastFixedAxis > Max) {
						parent.localPosition = new Vector3 (fixedAxis,-EdgeAnimation.Evaluate (timer)*(lastFixedAxis-Max) +lastFixedAxis , z);
						timer += Time.deltaTime *2;
					}
					else{
						backToEdge = false;
					}
				}
				//Part after fling
				else if (afterSwipe) {
					if (timer > 0) {
						timer -= Time.deltaTime*0.5f;
						displacement *= timer;
						temp = Mathf.Clamp(displacement * speed  * screenToWorldFactor  + parent.localPosition.y,Min,Max);
						parent.localPosition = new Vector3(fixedAxis,temp,z);
					} else {
						afterSwipe = false;
					}
				}
			}


		}
		public enum TYPE{VERTICLE,HORIZONTAL}
	}
}
