/*
 * Copies sortingOrder onto this object's Renderer on Awake and whenever the editor draws gizmos,
 * looking the renderer up only if unset.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {
	public int sortingOrder =0;
	[HideInInspector]
	public Renderer m_renderer;

	private void OnDrawGizmos(){
		if (m_renderer == null) {
			m_renderer = GetComponent<Renderer> ();
		}
		m_renderer.sortingOrder = sortingOrder;
	}

	private void Awake(){
		if (m_renderer == null) {
			m_renderer = GetComponent<Renderer> ();
		}
		m_renderer.sortingOrder = sortingOrder;
	}
}
