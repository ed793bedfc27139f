/*
 * Spawns projectile prefabs at the spawn node, playing the shoot sound when it is valid. Shots
 * come either from a repeating coroutine started by Initialize or from the public shoot methods.
 * Shoot leaves the launch to the prefab itself. ShootDefault and ShootWithForce call the matching
 * method on the Projectile component, so the prefab needs one.
 */
using UnityEngine;
using System.Collections;

public class ProjectileSpawner : MonoBehaviour 
{
	public bool m_initializeOnStart;
	public GameObject m_projectilePrefab;
	public Transform m_projectileSpawnNode;
	public float m_shootInterval;
	public AudioClipData m_shootAudio;

	private Coroutine m_shootSequence;
	private bool m_initialized;

	private void Start()
	{
		if (m_initializeOnStart)
		{
			Initialize();
		}
	}

	public void Initialize()
	{
		m_initialized = true;
		m_shootSequence = StartCoroutine(ShootSequence());
	}

	/// <summary>
	/// Halts only the loop that Initialize started most recently.
	/// </summary>
	public void Stop()
	{
		if (m_shootSequence != null)
		{
			StopCoroutine(m_shootSequence);
		}
	}

	/// <summary>
	/// Fires at once, then again every m_shootInterval seconds until Stop is called.
	/// </summary>
	private IEnumerator ShootSequence()
	{
		while (true)
		{
			if (m_initialized)
			{
				Shoot();
			}
			
			yield return new WaitForSeconds(m_shootInterval);
		}
	}

	public void Shoot()
	{
		Instantiate(m_projectilePrefab, m_projectileSpawnNode.position, m_projectileSpawnNode.rotation);

		if (m_shootAudio.IsValid)
		{
			AudioManager.Instance.PlaySFX(m_shootAudio, m_projectileSpawnNode.position);
		}
	}

	public void ShootDefault()
	{
		GameObject projectile = Instantiate(m_projectilePrefab, m_projectileSpawnNode.position, m_projectileSpawnNode.rotation);
		projectile.GetComponent<Projectile>().ShootDefault();
		
		if (m_shootAudio.IsValid)
		{
			AudioManager.Instance.PlaySFX(m_shootAudio, m_projectileSpawnNode.position);
		}
	}

	public void ShootWithForce(Vector3 force)
	{
		GameObject projectile = Instantiate(m_projectilePrefab, m_projectileSpawnNode.position, m_projectileSpawnNode.rotation);
		projectile.GetComponent<Projectile>().ShootWithForce(force);
		
		if (m_shootAudio.IsValid)
		{
			AudioManager.Instance.PlaySFX(m_shootAudio, m_projectileSpawnNode.position);
		}
	}
}
