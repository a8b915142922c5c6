/*
 * Handles a mouse release over this object's collider, gated on PRIDALIN.InputX.enabled.
 */
using UnityEngine;

public class MoreBtnEvent : MonoBehaviour {

	void OnMouseUpAsButton () 
	{	
        if (PRIDALIN.InputX.enabled)
        {
        }
	}
}
