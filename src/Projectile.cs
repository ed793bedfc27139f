/*
 * Launches its rigidbody with an impulse and a random spin, either on start or when a spawner
 * calls a shoot method, and can schedule its own destruction. Until the first collision it adds
 * m_constantForce as an acceleration on every physics step. That first collision scales the
 * velocity once and switches on gravity. The death-object disable and the custom events run on
 * that collision and on every later one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class Projectile : MonoBehaviour 
{
	public bool m_shootOnStart = true;
	public float m_shootingForce;
	public float m_shootingUpForce;
	public bool m_destroyAfter = true;
	public float m_destroyAfterSeconds = 10;
	public Vector3 m_constantForce;
	[Range(0, 1)]
	public float m_multiplyVelocityOnCollision = 1f;
	public float m_angularVelocity;
	[Header("Optional: Disable DeathObject on Collision:")]
	public DeathObject m_disableDeathObjectOnCollision;
	[Header("Optional: Custom events on Collision:")]
	public EventTrigger.TriggerEvent m_customEvents;

	private Rigidbody m_rb;
	private bool m_collided;

	private void Awake()
	{
		m_rb = GetComponent<Rigidbody>();
	}

	private void Start() 
	{
		if (m_shootOnStart)
		{
			ShootDefault();
		}
	}

	private void StartCustomEvents()
	{
		if (m_customEvents == null)
		{
			return;
		}

		PointerEventData ped = new PointerEventData(EventSystem.current);
		m_customEvents.Invoke(ped);
	}

	public void ShootDefault()
	{
		m_rb.AddForce(transform.forward * m_shootingForce + Vector3.up * m_shootingUpForce, ForceMode.Impulse);
		// Each spin axis is drawn between minus and plus m_angularVelocity, in radians per second;
		// for example, 5 gives values from -5 to 5.
		float randomAngularX = Random.Range(-m_angularVelocity, m_angularVelocity);
		float randomAngularY = Random.Range(-m_angularVelocity, m_angularVelocity);
		float randomAngularZ = Random.Range(-m_angularVelocity, m_angularVelocity);
		m_rb.angularVelocity = new Vector3(randomAngularX, randomAngularY, randomAngularZ);

		if (m_destroyAfter)
		{
			// The timer counts from the shot, not from the spawn.
			Destroy(gameObject, m_destroyAfterSeconds);
		}
	}

	public void ShootWithForce(Vector3 force)
	{
		m_rb.AddForce(force, ForceMode.Impulse);
		float randomAngularX = Random.Range(-m_angularVelocity, m_angularVelocity);
		float randomAngularY = Random.Range(-m_angularVelocity, m_angularVelocity);
		float randomAngularZ = Random.Range(-m_angularVelocity, m_angularVelocity);
		m_rb.angularVelocity = new Vector3(randomAngularX, randomAngularY, randomAngularZ);

		if (m_destroyAfter)
		{
			Destroy(gameObject, m_destroyAfterSeconds);
		}
	}

	private void FixedUpdate()
	{
		if (m_collided)
		{
			return;
		}
		
		// Acceleration mode ignores mass, so the same vector bends every projectile alike.
		m_rb.AddForce(m_constantForce, ForceMode.Acceleration);
	}

	private void OnCollisionEnter(Collision col)
	{
		if (!m_collided)
		{
			// Applied only once; for example, 0.5 halves the speed on first contact.
			m_rb.velocity *= m_multiplyVelocityOnCollision;
		}
		
		m_collided = true;
		
		if (m_disableDeathObjectOnCollision)
		{
			m_disableDeathObjectOnCollision.Disable();
		}
		
		if (m_rb)
		{
			m_rb.useGravity = true;
		}
		
		StartCustomEvents();
	}
}
