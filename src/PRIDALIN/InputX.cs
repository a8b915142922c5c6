using UnityEngine;

namespace PRIDALIN
{
	/// <summary>
	/// The game's input behind one switch: while a popup or the HUD holds input, enabled is off and the
	/// game sees no key release and no press.
	/// </summary>
	public static class InputX
	{
		public static bool enabled = true;

		public static Vector3 mousePosition
		{
			get { return Input.mousePosition; }
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return enabled && Input.GetKeyUp(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return enabled && Input.GetMouseButtonDown(button);
		}
	}
}
