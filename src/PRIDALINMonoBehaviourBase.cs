using UnityEngine;
using PRIDALIN;

/// <summary>
/// AI mono behaviour base.
/// </summary>
public class PRIDALINMonoBehaviourBase : MonoBehaviour {
	/// <summary>
	/// Caches for component lookups, filled lazily on first access.
	/// </summary>
	GameObject __gameobject;
	Transform __transform;
	Rigidbody __rigidbody;
	Collider __collider;
	
	[HideInInspector]
	/// <summary>
	/// Gets the m_ game object.
	/// </summary>
	/// <value>The m_ game object.</value>
	public GameObject m_GameObject{
		get{
			// Unity's == null is also true for destroyed objects, so a destroyed cached reference
			// is fetched again.
			if(__gameobject == null)
				__gameobject = gameObject;
			return __gameobject;
		}
	}
	[HideInInspector]
	/// <summary>
	/// Gets the transform.
	/// </summary>
	/// <value>The m_ transform.</value>
	public Transform m_Transform{
		get{
			if(__transform == null)
				__transform = transform;
			return __transform;
		}
	}
	
	[HideInInspector]
	/// <summary>
	/// Gets the m_ rigidbody.
	/// </summary>
	/// <value>The m_ rigidbody.</value>
	public Rigidbody m_Rigidbody{
		get{
			// GetComponent returns null when no Rigidbody is attached, and then the lookup repeats
			// on every access.
			if(__rigidbody == null)
				__rigidbody = GetComponent<Rigidbody>();
			return __rigidbody;
		}
	}
	
	[HideInInspector]
	/// <summary>
	/// Gets the m_ collider.
	/// </summary>
	/// <value>The m_ collider.</value>
	public Collider m_Collider{
		get{
		if(__collider == null)
			__collider = GetComponent<Collider>();
		return __collider;
		}
	}
	
	/// <summary>
	/// Assigns the parent.
	/// </summary>
	/// <param name="p">P.</param>
	public void AssignParent(Transform p){
		// Setting parent keeps the world position and changes the local values to match.
		m_Transform.parent = p;
	}
	
	/// <summary>
	/// Detachs from parent.
	/// </summary>
	public void DetachFromParent(){
		m_Transform.parent = null;
	}
	
	/// <summary>
	/// Assigns the local position.
	/// </summary>
	/// <param name="localposition">Localposition.</param>
	public void AssignLocalPosition(Vector3 localposition){
		m_Transform.localPosition = localposition;
	}
	
	/// <summary>
	/// Assigns the position.
	/// </summary>
	/// <param name="position">Position.</param>
	public void AssignPosition(Vector3 position){
		m_Transform.position = position;
	}
	
	/// <summary>
	/// Assigns the local eulers.
	/// </summary>
	/// <param name="localeulers">Localeulers.</param>
	public void AssignLocalEulers(Vector3 localeulers){
		m_Transform.localEulerAngles = localeulers;
	}
	
	/// <summary>
	/// Assigns the eulers.
	/// </summary>
	/// <param name="eulers">Eulers.</param>
	public void AssignEulers(Vector3 eulers){
		m_Transform.eulerAngles = eulers;
	}
	
	/// <summary>
	/// Assigns the local rotation.
	/// </summary>
	/// <param name="localrotation">Localrotation.</param>
	public void AssignLocalRotation(Quaternion localrotation){
		m_Transform.localRotation = localrotation;
	}
	
	/// <summary>
	/// Assigns the rotation.
	/// </summary>
	/// <param name="rotation">Rotation.</param>
	public void AssignRotation(Quaternion rotation){
		m_Transform.rotation = rotation;
	}
	
	/// <summary>
	/// Sets the game object active.
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetGameObjectActive(bool active){
		m_GameObject.SetActive(active);
	}
	
	/// <summary>
	/// Translate the specified deltaPosition.
	/// </summary>
	/// <param name="deltaPosition">Delta position.</param>
	public void Translate(Vector3 deltaPosition){
		// Translate moves in local space by default, so rotation changes the direction.
		m_Transform.Translate(deltaPosition);
	}
	
}
