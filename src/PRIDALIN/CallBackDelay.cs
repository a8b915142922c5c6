using System;
using System.Collections;
using UnityEngine;

namespace PRIDALIN
{
	/// <summary>
	/// Runs an action after a delay, on an object kept under the framework's root.
	/// </summary>
	public class CallBackDelay : PRIDALINSingleton<CallBackDelay>
	{
		void Awake()
		{
			PRIDALINHandling.MakeChildOfPRIDALIN(transform);
		}

		public void WaitAndCall(float seconds, Action action)
		{
			StartCoroutine(WaitAndCallActual(seconds, action));
		}

		IEnumerator WaitAndCallActual(float seconds, Action action)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}
	}
}
