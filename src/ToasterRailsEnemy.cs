/*
 * A rail-mounted toaster enemy that follows the player along x and fires toast. Animation events
 * arrive through a child GenericAnimationProxy. Action 1 sets hasBeenInitialized, action 2 resets
 * the attack timer and shoots, and action 3 plays the shoot sound. InitializeToaster plays the
 * turn-on clip. Once initialized, Update counts time, starts the pre-attack clip after
 * delayBetweenAttacks and tracks the player. ShutdownToaster stops tracking and plays the turn-off
 * clip.
 */
using UnityEngine;

public class ToasterRailsEnemy : MonoBehaviour {
    public float shootingPower = 5;
	public GameObject toaster;
	public GameObject LaserSender;
	public GameObject weaponNose;
	public GameObject toastPrefab;
	public GameObject leftStopper;
	public GameObject rightStopper;
	public AudioClipData toastShoot;
	public Animation toasterAnimation;
	public AnimationClip toasterSleeping, toasterTurnOn, toasterPreAttack, toasterTurnOff;
	public float delayBetweenAttacks;
	private bool hasBeenInitialized;
	private float time;
	public float aimOffset;

    // a value between 0.0 and 1.0 which represents the speed at which the Toaster will smoothly follow the player
    public float m_moveSmoothing = 0.5f;


	private GenericAnimationProxy m_animProxy;
	private void OnEnable() {
		m_animProxy = GetComponentInChildren<GenericAnimationProxy> ();
		m_animProxy.OnAction01 += ToasterAnimationCompleted;
		m_animProxy.OnAction02 += ToasterPreAttackCompleted;
		m_animProxy.OnAction03 += PlaySound;
	}

	private void OnDisable() {
		m_animProxy.OnAction01 -= ToasterAnimationCompleted;
		m_animProxy.OnAction02 -= ToasterPreAttackCompleted;
		m_animProxy.OnAction03 -= PlaySound;
	}

	void Start() {
		toasterAnimation.clip = toasterSleeping;
		toasterAnimation.Play ();
	}
	// Update is called once per frame
	void Update () {

		if (hasBeenInitialized) {
			time += Time.deltaTime;


			// Only the pre-attack event resets time, so PreAttack is called again every frame
			// until that event fires.
			if (time > delayBetweenAttacks) {
				PreAttack ();
			}



            Vector3 playerPosition = PlayerCharacter.Instance.transform.position;
            // force the toaster to always be on the same Y and Z position (so the player can never be on a different hight than the toaster
            playerPosition.y = transform.position.y;
            playerPosition.z = transform.position.z;

            // The factor is m_moveSmoothing times deltaTime; at 0.5 and 60 fps the toaster covers
            // about 0.8% of the gap per frame. Its x is then clamped between the stoppers.
            Vector3 toasterTargetPosition =  Vector3.Lerp (toaster.transform.position, playerPosition, m_moveSmoothing * Time.deltaTime);
            toasterTargetPosition.x = Mathf.Clamp (toasterTargetPosition.x, leftStopper.transform.position.x, rightStopper.transform.position.x);
            toaster.transform.position = toasterTargetPosition;
				
			// The nose re-aims only while the player's x lies strictly between the stoppers;
			// otherwise it keeps its last direction.
			if (playerPosition.x > leftStopper.transform.position.x) {
				if (playerPosition.x < rightStopper.transform.position.x) {
					weaponNose.transform.LookAt (new Vector3(PlayerCharacter.Instance.transform.position.x, PlayerCharacter.Instance.transform.position.y + aimOffset,PlayerCharacter.Instance.transform.position.z));
				}
			}
		}
	}

	private void PreAttack()
	{
		toasterAnimation.clip = toasterPreAttack;
		toasterAnimation.Play ();
	}


	public void ToasterPreAttackCompleted() {
		time = 0;
		Shoot ();
	}

	private void Shoot()
	{
		GameObject toast = Instantiate (toastPrefab, weaponNose.transform.position, weaponNose.transform.rotation);
		// VelocityChange ignores the toast's mass, so shootingPower is the launch speed along the
		// nose.
		toast.GetComponent<Rigidbody> ().AddForce (weaponNose.transform.forward * shootingPower, ForceMode.VelocityChange);
		AudioManager.Instance.PlaySFX (toastShoot, toaster.transform.position, false);
	}

	public void InitializeToaster ()
	{
		toasterAnimation.clip = toasterTurnOn;
		toasterAnimation.Play ();
	}

	public void ToasterAnimationCompleted () {
		hasBeenInitialized = true;
	}

	public void ShutdownToaster ()
	{
		hasBeenInitialized = false;
		toasterAnimation.clip = toasterTurnOff;
		toasterAnimation.Play ();
	}

	private void PlaySound()
	{
		AudioManager.Instance.PlaySFX (toastShoot, toaster.transform.position, false);
	}
}
