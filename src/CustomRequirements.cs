using UnityEngine;

/// <summary>
/// Extra condition a player must meet before a TriggerEventSimple fires. Puzzles derive from it and
/// override CanTrigger; the plain component adds no condition.
/// </summary>
public class CustomRequirements : MonoBehaviour
{
	/// <summary>
	/// The plain component lets every player through, the same as leaving the requirement empty.
	/// </summary>
	public virtual bool CanTrigger(GameObject obj)
	{
		return true;
	}
}
