/*
 * Serializable pair of an AI info asset and a behavior, cloned through CloneObject.Clone.
 */
using UnityEngine;
using System;

[Serializable]
public class AIInstructionsSet : ICloneable {
	public ScriptableObject aiInfo;
	public AIBehavior behavior;
	
	#region ICloneable implementation
	public object Clone () {
		return CloneObject.Clone(this);
	}
	#endregion
}
