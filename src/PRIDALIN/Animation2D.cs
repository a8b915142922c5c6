using System;
using UnityEngine;
using System.Collections.Generic;
using PRIDALIN;

namespace PRIDALIN
{
	/// <summary>
	/// Animation2 d.
	/// </summary>
	public static class Animation2D
	{
	    /// <summary>
	    /// The predefined curves.
	    /// </summary>
		static Dictionary<string, PRIDALINAnimationCurve> predefinedCurves = new Dictionary<string, PRIDALINAnimationCurve>();
		/// <summary>
		/// The tween controller pool initiated.
		/// </summary>
		static bool tweenControllerPoolInitiated = false;
		/// <summary>
		/// The actual pool.
		/// </summary>
		static List<TweenController> pool = new List<TweenController>();
		/// <summary>
		/// The active animations tweens.
		/// </summary>
		static List<TweenController> activeAnimationsTweens = new List<TweenController>();
		/// <summary>
		/// The counter.
		/// </summary>
		static int Counter = 0;
		
		/// <summary>
		/// Gets the PRIDALIN animation curve of name.
		/// </summary>
		/// <returns>The PRIDALIN animation curve of name.</returns>
		/// <param name="nameOfAnimation">Name of animation.</param>
		public static PRIDALINAnimationCurve GetPRIDALINAnimationCurveOfName(string nameOfAnimation)
		{
			// Throws KeyNotFoundException for a name that was never added.
			return predefinedCurves[nameOfAnimation];
		}
		
		/// <summary>
		/// Init this instance.
		/// </summary>
		static void Init()
		{
		} //End of init
		
		/// <summary>
		/// Implemntation of the enum that describes the type of animation
		/// </summary>
		public enum AnimationType
		{
		    /// <summary>
		    /// The linear.
		    /// </summary>
            LERP,
            SLERP,
            MOVETOWARDS,
            CURVE
        }; 
        
        //Declare an internal enum : - determine what the animation will change : position, rotation, scale...
        public enum AnimationMode
        {
            Position,
            LocalPosition,
            EulerAngles,
			LocalEulerAngles,
            LocalScale,
        };
		
		
		//=================================== OBJECT POOLING ==============================
		// Creates the tween controller
		static TweenController CreateNew()
		{
			Counter++;
			// Counter only grows, so every created controller gets a distinct object name.
			GameObject newTweenControllerObjet = new GameObject("TweenController_" + Counter);
		    PRIDALINHandling.MakeChildOfPRIDALIN(newTweenControllerObjet.transform);
			// Controllers survive scene loads, so pooled ones stay usable in the next scene.
			UnityEngine.Object.DontDestroyOnLoad(newTweenControllerObjet);
			return newTweenControllerObjet.AddComponent<TweenController>();
		}
		
		// Gets object from pool - new if pool is empty
		static TweenController GetFromPool()	// formaly - getNewAnimationController
		{
			if(pool.Count>0)
			{
				// Takes the oldest pooled controller from the front of the list.
				TweenController newController = pool[0];
				pool.RemoveAt(0);
				return newController;
			}else{
				return CreateNew();
			}
		}//End of get from pol
		
		// Stops and removes all animations of the transform.
		public static void StopAndRemoveAllAnimations(this Transform transform) //Please don't use this.Hard to use
		{
			// Walks backwards because DeactivateAndAddToPool removes entries from
			// activeAnimationsTweens during the loop.
			for(int i=activeAnimationsTweens.Count - 1; i >= 0; i--)
			{
				if(activeAnimationsTweens[i].objTransform == transform)
					activeAnimationsTweens[i].DeactivateAndAddToPool();
			}
		}
		
		// Deactivates the tween controller and adds it to pool
		public static void DeactivateAndAddToPool(this TweenController tweenCntrlr) // formaly - disableController
		{
			// Keeps a controller from being pooled twice, which would hand the same controller to
			// two animations.
			if(pool.Contains(tweenCntrlr))
				return;
			
			tweenCntrlr.enabled = false;
			pool.Add(tweenCntrlr);
			// Cancels a pending delayed start so a recycled controller never begins its previous
			// animation.
			tweenCntrlr.CancelInvoke("InitAnimationDelay");
			activeAnimationsTweens.Remove(tweenCntrlr);
		}
		
		// Checks if tween controller pool is initated if not then initiate
		static void CheckIfTweenControllerInitated_IfNotThenInitiate(int size)
		{
			// Only the first call creates controllers; later calls with a larger size add nothing.
			if(!tweenControllerPoolInitiated)
			{
				tweenControllerPoolInitiated = true;
				for(int i = 0 ; i <size; i ++)
				{
					CreateNew().DeactivateAndAddToPool();
				}
				Init();
			}
		} //End of check if tween manager pool is initialized
		
		
		/// <summary>
		/// Caches the animation2 d.
		/// </summary>
		/// <param name="size">Size.</param>
		public static void CacheAnimation2D(int size)
		{
			// Caps the prewarmed pool at 30; GetFromPool still creates more when the pool runs
			// dry.
			if(size > 30) // well 30 controllers is a lot, if I start another animation during first one is already 30, we will need 60. Ok I cant expect that tbh and I know it :>
				size = 30;
			CheckIfTweenControllerInitated_IfNotThenInitiate(size);
		}
		//******************* END OF OBJECT POOLING ******************
		
		//******************* Of Re-Transformation. A bit of cleaning the dirt **************
		// Inits tween controller with lots of parameters, very important!!! This function call InitAnimation
		static void ActivateTweenController(this TweenController tweenCntrl, Transform objTransform, Vector3 to, 
			Animation2D.AnimationMode  animationMode, bool repeat, 
			float delay,
			float timeLength,
			PRIDALINAnimationCurve pridalinAnimationCurve,
			Vector3 DeviationOfEachCoordinate
			)
		{
			tweenCntrl.objTransform = objTransform;
			tweenCntrl.To = to;
			tweenCntrl.animationMode = animationMode;
			tweenCntrl.Repeat = repeat;
			tweenCntrl.Delay = delay;
			tweenCntrl.timeLength = timeLength;
			tweenCntrl.pridalinAnimationCurve = pridalinAnimationCurve;
			tweenCntrl.DeviationOfEachCoordinate = DeviationOfEachCoordinate;
			
			
			tweenCntrl.InitAnimation();
		}//End of activate tween controller
		
		
		// Animates transform
		public static void DoAnimate(this Transform myTransform, Vector3 to, AnimationMode animationMode, bool repeat,
			float delay,
			PRIDALINAnimationCurve pridalinAnimCurve,
			float LengthOfAnimation,
			Vector3 DeviationOfEachCoordinate
			)
		{
			TweenController newController = GetFromPool();// gets this from pool
			// Registered as active before it starts, so StopAndRemoveAllAnimations can also find
			// it while its delay is pending.
			activeAnimationsTweens.Add(newController);
			ActivateTweenController(newController,myTransform, to, animationMode, repeat, delay,LengthOfAnimation, pridalinAnimCurve,
				DeviationOfEachCoordinate);
		}//End of do animate
		

	} //End of Animation2D class
} //End of Namespace
