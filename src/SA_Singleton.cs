/*
 * Gives each MonoBehaviour type T one shared instance, found in the scene or created on a new
 * GameObject named after the type. Once any instance is destroyed or the application quits,
 * instance returns null for the rest of the run.
 */
using UnityEngine;
using UnionAssets.FLE;

public abstract class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour  {
	
	private static T _instance = null;
	
	protected SA_Singleton() {}

	
	private static bool applicationIsQuitting = false;
	public static T instance {
		get {
					
			if (applicationIsQuitting) {
				return null;
			}
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null) {
					_instance = new GameObject().AddComponent< T >();
					_instance.gameObject.name = _instance.GetType().Name;
				}
			}
			return _instance;
		}
	}




	/// <summary>
	/// Checks only the cached field; unlike instance, it never searches or creates.
	/// </summary>
	public static bool HasInstance {
		get {
			return !IsDestroyed;
		}
	}


	public static bool IsDestroyed {
		get {
			if(_instance == null) {
				return true;
			} else {
				return false;
			}
		}
	}

	
	

	
	
	
	protected override void OnDestroy() {
		base.OnDestroy();
		_instance = null;
		applicationIsQuitting = true;
	}


	protected virtual void  OnApplicationQuit () {
		_instance = null;
		applicationIsQuitting = true;
	}
	
}
