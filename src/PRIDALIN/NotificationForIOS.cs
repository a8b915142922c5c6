/*
 * Holds two inspector-editable strings, a message and an alert action; Start does nothing.
 */
using UnityEngine;
namespace PRIDALIN{
	public class NotificationForIOS : MonoBehaviour {
		public string MessageToBeDisplay = "Compete with world class players. Race and Destroy.";
		public string MessageToAlertAction = "3D Dark Racers";
		// Use this for initialization
		void Start () {
			
		}
	}
}
