using UnityEngine;

/// <summary>
/// The stage select screen; FireScreenScript calls it when the stage transition ends.
/// </summary>
public class StageSelectionScript : MonoBehaviour
{
	public void LevelSelectionCommonMethod()
	{
		UFE.StartGame();
	}
}
