using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Toast projectile that becomes a loose physics body on its first contact and removes itself 3
/// seconds later.
/// </summary>
public class ToastShootable : MonoBehaviour {
	public Rigidbody toastShootableRigid;
	public DeathObject deathScript;
	public AudioClipData toastHit;

	private bool hasCollided;

	void OnCollisionEnter(Collision coll)
	{
		if (!hasCollided) 				//this is necessary as OnCollision will be called multiple times if there are multiple collider attached to the game object -> like the Ball
		{
			if(coll.gameObject.tag != "Player")
			{
				Destroy (deathScript);
			}
			
			toastShootableRigid.useGravity = true;
			toastShootableRigid.drag = 1;
			// Releasing all constraints lets the toast tumble freely.
			toastShootableRigid.constraints = RigidbodyConstraints.None;
			AudioManager.Instance.PlaySFX (toastHit, transform.position, false);
			StartCoroutine (DestroyObject ());
			hasCollided = true;
			// After the first contact the toast no longer carries its DeathObject component,
			// whatever it hit.
			Destroy (deathScript);
		}
	}

	IEnumerator DestroyObject ()
	{
		yield return new WaitForSeconds (3.0f);
		Destroy (gameObject);
	}
}
