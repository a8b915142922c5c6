using UnityEngine;
using PRIDALIN;

namespace PRIDALIN{
	/// <summary>
	/// Tween controller.
	/// </summary>
	public class TweenController : MonoBehaviour {
		/*====================== Normal Object Variables  =====================*/
		Vector3 animationStepXYZ = Vector3.zero; //animation Step for all X,Y,Z mode... Also Scale
		
		[HideInInspector]
		public bool Repeat;
		[HideInInspector]
		public Transform objTransform;
		[HideInInspector]
		public Vector3 To; //End Position of the animation
		[HideInInspector]
		public Animation2D.AnimationMode  animationMode; //Type of the animation. Scale, Position, rotation etc ...
		[HideInInspector]
		public float Delay; //After what time the animation begins. Delay in seconds
		[HideInInspector]
		public float timeLength;	// how many seconds will it take to complete the move rotation scale whatever.
		[HideInInspector] 
		public Vector3 DeviationOfEachCoordinate; // exp = Vector3(80, 120, 155) X, Y, Z individual deviations. These individual deviations can be edited using LateTime
		
		
		[HideInInspector]
		public PRIDALINAnimationCurve pridalinAnimationCurve;
		private PRIDALINAnimationCurve _pridalinAnimationCurve;
		
		/*========================= Object Used by Program ==========================*/
		Vector3 StartPosition;
		Vector3 ActualTo;
		bool isAnimationGoingReverse = false;
		float Loops = 0; //It is like loop number. exp = 0.323212 A float which shows * 100 percent achieve and is reseted if the loops number increase           
		float Inverse_timeLength; 	
		/* When the animation started
		 * 
		 * When we call the animation we record the start time of the animation and 
		 * find out how long it has been running by subtracting the current start time 
		 * from the start time
		 */
		float timeAnimationStarted;
		Vector3 _TheStartPos; //It is as StartPosition but used internally
		Vector3 ActualFrom;
		
		/// <summary>
		/// Returns a new curve with only the inner key values multiplied by deviation, so the
		/// endpoints stay put; e.g. values 0, 0.5, 1 with deviation 2 give 0, 1, 1.
		/// </summary>
		public AnimationCurve SpeedCurve(AnimationCurve curve, float deviation)
		{
			//This Function changes the values of Animation Curve
			
			AnimationCurve new_curve = new AnimationCurve();
			
			Keyframe[] curve_keyframecollection = curve.keys;
			
			Keyframe[] NewKeyFrameCollection = new Keyframe[curve_keyframecollection.Length];
			
			int maxLength = curve_keyframecollection.Length;
			
			for (int i = 0; i <  maxLength; i++)
			{
				NewKeyFrameCollection[i] = curve_keyframecollection[i]; 
				
				if (i >= 1 && i < maxLength -1)
				{
					NewKeyFrameCollection[i].value = curve_keyframecollection[i].value * deviation;
				}
				
			}
			
			new_curve.keys = NewKeyFrameCollection;
			return new_curve;
		}
		/// <summary>
		/// Inits the animation.
		/// </summary>
		public void InitAnimation()
		{
			// Stays disabled until the delayed start, so Update does not run with half-set state.
			enabled = false;
			if(_pridalinAnimationCurve == null)
				_pridalinAnimationCurve = new PRIDALINAnimationCurve();
			_pridalinAnimationCurve = pridalinAnimationCurve;
			// Stored as a reciprocal; e.g. 0.5 s gives 2, so 0.25 s elapsed is 0.5 of the way.
			Inverse_timeLength = 1/timeLength; // so we can use multiply instead of divide
			Invoke("InitAnimationDelay", Delay);
		}
		
		void FindAnimationStep(Vector3 _from, Vector3 _to)
		{
			//We can control WHEN the function find the animationStep because it was originally at the beginning!!!
			//Especialy for Absolute value animation !!!
			ActualFrom = _from;
			_TheStartPos = ActualFrom;
			animationStepXYZ.x = _to.x - _from.x;
			animationStepXYZ.y = _to.y - _from.y;
			animationStepXYZ.z = _to.z - _from.z;
		}
		
		
		float ChangeToMyFormatFloat(float angleOnly){
			// Folds angles above 180.9 into negatives, e.g. 270 becomes -90, so a tween from 350
			// to 10 moves +20 degrees instead of -340.
			if(angleOnly > 180.9f)
				angleOnly -= 360f;
			return angleOnly;
		}
		Vector3 ChangeToMyFormat(Vector3 angleOnly){
			angleOnly.x = ChangeToMyFormatFloat(angleOnly.x);
			angleOnly.y = ChangeToMyFormatFloat(angleOnly.y);
			angleOnly.z = ChangeToMyFormatFloat(angleOnly.z);
			return angleOnly;
		}
		
		// This function actually start our animation
		void InitAnimationDelay()	// formaly - startAnim()
		{
			// The target was destroyed during the delay, so the controller goes straight back to
			// the pool.
			if(!objTransform)
			{
				Animation2D.DeactivateAndAddToPool(this);
				return;
			}
			
			Vector3 startPosition = Vector3.zero;
			// A recycled controller still holds the previous run's loop count.
			Loops = 0;
			switch(animationMode)
			{
				case Animation2D.AnimationMode.EulerAngles:
				{
					startPosition = ChangeToMyFormat(objTransform.eulerAngles);
					break;
				}
				case Animation2D.AnimationMode.LocalEulerAngles:
				{
					startPosition = ChangeToMyFormat(objTransform.localEulerAngles);
					break;
				}
				case Animation2D.AnimationMode.Position:
				{
					startPosition = objTransform.position; 
					break;
				}
				case Animation2D.AnimationMode.LocalPosition:
				{
					startPosition = objTransform.localPosition;
					break;
				}
				case Animation2D.AnimationMode.LocalScale:
				{
					startPosition = objTransform.localScale;
					break;
				}
			}
			
			
			switch(animationMode)
			{
				case Animation2D.AnimationMode.EulerAngles:
				case Animation2D.AnimationMode.LocalEulerAngles:
				{
					// To is folded the same way as the start angle, so both lie in the same range.
					To = ChangeToMyFormat(To);
					break;
				}
			}
			
			StartPosition = startPosition;
			// ActualTo keeps the original target, because To is swapped with StartPosition on each
			// repeat.
			ActualTo = To;
			FindAnimationStep(startPosition, To);
			enabled = true;
			
			// Timing starts after the delay, not when InitAnimation is called.
			timeAnimationStarted = Time.time;
		}
		
		/// <summary>
		/// Activates the collider.
		/// </summary>
		public void ActivateCollider() // keep these for backwards compatibility in demos
		{
			if(objTransform.GetComponent<Collider>() && !objTransform.GetComponent<Collider>().enabled)
			{
				objTransform.GetComponent<Collider>().enabled= true;
			}
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(!objTransform)
			{
				Animation2D.DeactivateAndAddToPool(this);
				return;
			}
			Vector3 currentPositionOrScale = Vector3.zero;
			
			switch(animationMode)
			{
			case Animation2D.AnimationMode.EulerAngles:
			{
				currentPositionOrScale = ChangeToMyFormat(objTransform.eulerAngles);
				break;
			}
			case Animation2D.AnimationMode.LocalEulerAngles:
			{
				currentPositionOrScale = ChangeToMyFormat(objTransform.localEulerAngles);
				break;
			}
			case Animation2D.AnimationMode.Position:
			{
				currentPositionOrScale = objTransform.position;
				break;
			}
			case Animation2D.AnimationMode.LocalPosition:
			{
				currentPositionOrScale = objTransform.localPosition;
				break;
			}
			case Animation2D.AnimationMode.LocalScale:
			{
				currentPositionOrScale = objTransform.localScale;
				break;
			} 
			}//End of animation mode switch
			
			// Keeps growing across repeats; subtracting Loops gives progress in the current leg,
			// e.g. 2.3 with Loops 2 is 0.3.
			float percentWorkDone = (Time.time - timeAnimationStarted) * Inverse_timeLength;
			//HERE WE CHECK IF IT IS END OF THE ANIMATION
			if(percentWorkDone - Loops > 1.0f)
			{
				//Animation Finish
				//Next function sets the local varibales to their actual values .. To is actually local position, rotation or scale.
				switch(animationMode)
				{
				// Snaps exactly to To, so the last frame's partial step leaves no offset.
				case Animation2D.AnimationMode.EulerAngles:
				{
					objTransform.eulerAngles = To;
					break;
				}
				case Animation2D.AnimationMode.LocalEulerAngles:
				{
					objTransform.localEulerAngles = To;
					break;
				}
				case Animation2D.AnimationMode.Position:
				{
					objTransform.position = To; 
					break;
				}
				case Animation2D.AnimationMode.LocalPosition:
				{
					objTransform.localPosition = To ;
					break;
				}
				case Animation2D.AnimationMode.LocalScale:
				{
					objTransform.localScale = To;
					break;
				}
					
				}//End of animation mode
				
				
				// Start new iteration
				if(Repeat)
				{
					// Each repeat flips direction, ping-ponging between start and target, and each
					// leg lasts timeLength seconds.
					Loops ++;
					if(!isAnimationGoingReverse)
					{
						isAnimationGoingReverse = true;
						To = StartPosition;
						// Rebuilt from the stored endpoints, not the current transform, so no
						// drift builds up across legs.
						FindAnimationStep(ActualTo, To);
					}
					else
					{
						isAnimationGoingReverse = false;
						To = ActualTo;
						FindAnimationStep(StartPosition, To);
					}
					
				}else
				{
					Animation2D.DeactivateAndAddToPool(this);
					return;
				}
			}// End of Reaching the final target
			
			
			// Only one Loops step is added per frame, so a frame longer than a whole leg leaves
			// this above 1.
			float sqrt_of_percent_of_way = percentWorkDone - Loops; //It is between 0 and 1 but not in equal rate.
			
			
			if(_pridalinAnimationCurve != null)
			{ 
				// Value = start + step * curve(t) * deviation on each axis; a linear curve,
				// deviation 1, t 0.25 and 0 to 8 gives 2. A deviation of 0 freezes that axis.
				ActualFrom.x =  currentPositionOrScale.x = _TheStartPos.x + animationStepXYZ.x*_pridalinAnimationCurve.Curve_X.Evaluate(sqrt_of_percent_of_way) * DeviationOfEachCoordinate.x;
				ActualFrom.y =   currentPositionOrScale.y = _TheStartPos.y + animationStepXYZ.y*_pridalinAnimationCurve.Curve_Y.Evaluate(sqrt_of_percent_of_way) * DeviationOfEachCoordinate.y;
				ActualFrom.z =   currentPositionOrScale.z =  _TheStartPos.z + animationStepXYZ.z*_pridalinAnimationCurve.Curve_Z.Evaluate(sqrt_of_percent_of_way) * DeviationOfEachCoordinate.z;
			}else{
				print("Animation Curve : _pridalinAnimationCurve is null at " + objTransform.name);
				Animation2D.DeactivateAndAddToPool(this);
				return;
			}
			
			//Next function applyes the calculations.
			switch(animationMode)
			{
			case Animation2D.AnimationMode.EulerAngles:
			{
				// Only the property for the current mode is written; the other channels are left
				// alone.
				objTransform.eulerAngles = currentPositionOrScale;
				break;
			}
			case Animation2D.AnimationMode.LocalEulerAngles:
			{
				objTransform.localEulerAngles = currentPositionOrScale;
				break;
			}
			case Animation2D.AnimationMode.Position:
			{
				objTransform.position = currentPositionOrScale;
				break;
			}
			case Animation2D.AnimationMode.LocalPosition:
			{
				objTransform.localPosition = currentPositionOrScale;
				break;
			}
			case Animation2D.AnimationMode.LocalScale:
			{
				objTransform.localScale = currentPositionOrScale;
				break;
			}
			}
		}
	}
	
	/// <summary>
	/// PRIDALIN animation curve.
	/// </summary>
	[System.Serializable]
	public class PRIDALINAnimationCurve
	{
		public AnimationCurve Curve_X;
		public AnimationCurve Curve_Y;
		public AnimationCurve Curve_Z;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PRIDALINAnimationCurve"/> class.
		/// </summary>
		public PRIDALINAnimationCurve()
		{
			// The default curve on each axis is linear from (0,0) to (1,1), so progress maps
			// straight to value.
			Keyframe[] basicCurve = new Keyframe[2];
			
			basicCurve[0] = new Keyframe(0f, 0.0f);
			basicCurve[1] = new Keyframe(1f, 1f);
			
			
			Curve_X = new AnimationCurve(basicCurve);
			Curve_Y = new AnimationCurve(basicCurve);
			Curve_Z = new AnimationCurve(basicCurve);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="PRIDALINAnimationCurve"/> class.
		/// </summary>
		/// <param name="curve">Curve.</param>
		public PRIDALINAnimationCurve(AnimationCurve curve)
		{
			// All three axes share this one AnimationCurve instance, so the correction below edits
			// the caller's curve, and later edits to one axis show on all three.
			this.Curve_X = curve;
			this.Curve_Y = curve;
			this.Curve_Z = curve;
			this.CorrectThePRIDALINCurve();
		}
	}
}
