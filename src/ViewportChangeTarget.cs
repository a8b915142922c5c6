/*
 * Empty component: adding it gives a GameObject no behaviour of its own.
 */
using UnityEngine;

public class ViewportChangeTarget : MonoBehaviour {

}
