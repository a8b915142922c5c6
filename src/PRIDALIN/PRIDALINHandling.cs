using UnityEngine;

namespace PRIDALIN
{
	/// <summary>
	/// Keeps the framework's objects together under one root object, made once and kept across level
	/// loads.
	/// </summary>
	public static class PRIDALINHandling
	{
		static Transform root;

		public static void MakeChildOfPRIDALIN(Transform child)
		{
			if (root == null)
			{
				GameObject go = new GameObject("PRIDALIN");
				Object.DontDestroyOnLoad(go);
				root = go.transform;
			}
			child.parent = root;
		}
	}
}
