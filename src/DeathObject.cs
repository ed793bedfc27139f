using UnityEngine;

/// <summary>
/// Hazard that kills the player on contact while the game is Ingame, with its death cause. Disable
/// makes it harmless for good, e.g. a projectile once it has landed.
/// </summary>
public class DeathObject : MonoBehaviour
{
	public PlayerCharacter.DeathCause m_deathCause;

	// A flag rather than enabled = false: the engine sends contact messages to disabled scripts too.
	private bool m_disabled;

	public void Disable()
	{
		m_disabled = true;
	}

	private void OnTriggerEnter(Collider col)
	{
		TryKill(col.gameObject);
	}

	private void OnCollisionEnter(Collision col)
	{
		TryKill(col.gameObject);
	}

	private void TryKill(GameObject obj)
	{
		if (m_disabled || obj.tag != "Player")
		{
			return;
		}

		// Outside Ingame (cutscene, level over, already dead) a contact does nothing.
		if (GameManager.Instance.GameState != GameState.Ingame)
		{
			return;
		}

		PlayerCharacter.Instance.Die(m_deathCause);
	}
}
