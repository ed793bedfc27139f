/*
 * Fires once, when the player enters its trigger: plays the hit sound and explosion, launches a
 * spinning nail prefab upward, registers the nail's collider as an obstacle with the scene's boss
 * manager, then destroys the bucket.
 */
using UnityEngine;

public class NailBucket : MonoBehaviour
{
	public GameObject m_nailPrefab;
	public ParticleSystem m_explosionParticle;
	public AudioClipData m_hitAudio;

	private PuzzleBoss004Manager m_bossManager;
	private bool m_used;

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			Trigger();
		}
	}

	private void Trigger()
	{
		// Stops repeat triggers that arrive before the deferred Destroy takes effect at the end of
		// the frame.
		if (m_used)
		{
			return;
		}

		m_bossManager = FindObjectOfType<PuzzleBoss004Manager>();
		m_used = true;
		AudioManager.Instance.PlaySFX(m_hitAudio, transform.position);
		m_explosionParticle.Play();
		// Detaching the particle lets the explosion keep playing after the bucket is destroyed.
		m_explosionParticle.transform.parent = null;

		GameObject nail = Instantiate(m_nailPrefab, transform.position, Quaternion.identity);
		Rigidbody rb = nail.GetComponent<Rigidbody>();
		rb.AddForce(Vector3.up * 40f);
		rb.AddTorque(transform.forward * 100f + transform.right * 150f + transform.up * 75f);
		m_bossManager.AddObstacle(nail.GetComponent<Collider>());
		Destroy(gameObject);
	}
}
