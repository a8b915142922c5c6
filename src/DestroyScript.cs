/*
 * Destroys its own GameObject destroyTime seconds after Start, half a second by default.
 */
using UnityEngine;

public class DestroyScript : MonoBehaviour
{
	public float destroyTime = 0.5f;

	private void Start(){
		Destroy(gameObject, destroyTime);
	}
}
