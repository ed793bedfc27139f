/*
 * Drives the character's visuals through two legacy Animation components, one for body clips and
 * one for hops. PlayDie picks a death presentation for each cause: darkening, flattening or hiding
 * the model, and flinging the detached physics parts. Revive stops any death coroutine and undoes
 * the colour, scale and visibility changes. Initialize must run before any Play call, so Awake
 * invokes it and a guard keeps it to one run.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CharacterAnimations
{
	public AnimationClip Idle;
	public AnimationClip WalkLeft; // left foot hop
	public AnimationClip WalkRight; // right foot hop
	public AnimationClip HopStill; 
	public AnimationClip HopWalk;

	public ParticleSystem DieByBurningParticle;
	public ParticleSystem DieByCutParticle;
}

public class CharacterAnimController : MonoBehaviour
{
	[SerializeField]
	private CharacterAnimations Animations;

	public GameObject m_characterAnimParent;
	public GameObject m_hopAnimParent;
	public GameObject[] m_objectsToShowOnDeath;
	public GameObject[] m_objectsToHideOnDeath;
	public Rigidbody[] m_physicObjects;

	private Animation m_characterAnimator;
	private Animation m_hopAnimator;

	private bool m_hasExploded;
	private bool m_initialized;
	private Renderer[] m_renderers;
	private Character m_myCharacter;

	void Awake()
	{
		Initialize();
	}

	public void Initialize()
	{
		if (m_initialized) {
			return;
		}

		m_initialized = true;
		m_characterAnimator = m_characterAnimParent.GetComponent<Animation>();
		m_hopAnimator = m_hopAnimParent.GetComponent<Animation>();

		// Cached once, so renderers added to the hierarchy later are not tinted by
		// SetAllChildMaterialsColor.
		m_renderers = GetComponentsInChildren<Renderer>();
		m_myCharacter = GetComponent<Character>();
	}

	public void PlayIdle()
	{
		PlayAnimation(Animations.Idle);
	}

	public void PlayWalkLeft()
	{
		// Walk steps blend in over 0.2 s, a little faster than the 0.25 s default in
		// PlayAnimation.
		PlayAnimation(Animations.WalkLeft, 0.2f);
	}

	public void PlayWalkRight()
	{
		PlayAnimation(Animations.WalkRight, 0.2f);
	}

	public void PlayHop(bool walkHop = false)
	{
		if (!walkHop) {
			m_hopAnimator.Play(Animations.HopStill.name);
		} else {
			// Stopping first makes the walk hop start again through a 0.15 s crossfade, even if it
			// was already playing.
			m_hopAnimator.Stop();
			m_hopAnimator.CrossFade(Animations.HopWalk.name, 0.15f);
		}
	}

	public bool IsHopping()
	{
		return m_hopAnimator.isPlaying;
	}

	public void PlayDie(PlayerCharacter.DeathCause cause)
	{
		StopAnimations();

		SetExtraObjectsVisibility(true);

		if (cause == PlayerCharacter.DeathCause.Fall) {
			// Play a generic animation
			PlayAnimation(Animations.Idle);
		} else if (cause == PlayerCharacter.DeathCause.Burnt) {
			StartCoroutine(DeathBurnSequence());
			Animations.DieByBurningParticle.Play();
			PlayerCharacter.Instance.ResetTilt();
		} else if (cause == PlayerCharacter.DeathCause.Squished) {
			// A zero delay and zero duration flatten the model almost at once, because
			// ScaleDownSequence clamps the duration to 0.01 s.
			StartCoroutine(ScaleDownSequence(0f, 0f));
			PlayerCharacter.Instance.ResetTilt();
		} else if (cause == PlayerCharacter.DeathCause.Cut) {
			SetCharacterVisibility(false);
			Animations.DieByCutParticle.Play();
			PlayerCharacter.Instance.ResetTilt();
		}

		// The parts are detached and flung once per component lifetime, since Revive leaves
		// m_hasExploded set.
		if (!m_hasExploded) {
			ExplodePhysicsObjects();
		}
	}

	void ExplodePhysicsObjects()
	{
		for (int i = 0; i < m_physicObjects.Length; i++) {
			Rigidbody rigid = m_physicObjects[i];
			rigid.transform.parent = null;
			rigid.isKinematic = false;
			// A force of 200 from a point one unit above the character's origin, with radius 100,
			// pushes each part away from that point.
			rigid.AddExplosionForce(200f, transform.position + Vector3.up * 1f, 100f);

			Transform[] transforms = m_physicObjects[i].GetComponentsInChildren<Transform>();
			for (int j = 0; j < transforms.Length; j++) {
				// Clearing the tag on the part and all its children keeps them from matching any
				// tag comparison.
				transforms[j].tag = "Untagged";
			}
			m_physicObjects[i].gameObject.tag = "Untagged";
		}

		m_hasExploded = true;
	}

	void StopAnimations()
	{
		m_hopAnimator.Stop();
		m_characterAnimator.Stop();
	}

	void PlayAnimation(AnimationClip clip, float fadeTime = 0.25f)
	{
		m_characterAnimator.CrossFade(clip.name, fadeTime);
	}

	void SetCharacterVisibility(bool visible)
	{
		m_hopAnimParent.SetActive(visible);
		m_myCharacter.SetShadowProjectorVisibility(visible);
	}

	void SetExtraObjectsVisibility(bool visible)
	{
		for (int i = 0; i < m_objectsToShowOnDeath.Length; i++) {
			m_objectsToShowOnDeath[i].SetActive(visible);
		}

		for (int i = 0; i < m_objectsToHideOnDeath.Length; i++) {
			m_objectsToHideOnDeath[i].SetActive(!visible);
		}
	}

	public void Revive()
	{
		StopAllCoroutines();

		SetAllChildMaterialsColor(Color.white);
		transform.localScale = Vector3.one;

		SetExtraObjectsVisibility(false);
		SetCharacterVisibility(true);
	}

	IEnumerator DeathBurnSequence()
	{
		yield return new WaitForSeconds(0.1f);

		float time = 0f;
		float fadeTime = 0.5f;

		// With fadeTime 0.5, time reaches 1 after half a second. At 60 fps each frame adds 1/30,
		// so the tint from white to black takes about 30 frames.
		while (time <= 1f) {

			SetAllChildMaterialsColor(Color.Lerp(Color.white, Color.black, time));

			time += Time.deltaTime / fadeTime;
			yield return null;
		}

		SetAllChildMaterialsColor(Color.black);
		// Once fully black, the burnt model waits 0.75 s, then flattens over 0.25 s.
		StartCoroutine(ScaleDownSequence(0.75f, 0.25f));
	}

	IEnumerator ScaleDownSequence(float delay, float scaleTime)
	{
		yield return new WaitForSeconds(delay);

		// Always starts from unit scale, whatever the current scale is, and ends squashed to a
		// tenth of its height and 1.2 times its width.
		Vector3 startScale = Vector3.one;
		Vector3 endScale = new Vector3(1.2f, 0.1f, 1.2f);

		float time = 0f;

		if (scaleTime <= 0f) {
			scaleTime = 0.01f;
		}

		while (time <= 1f) {
			transform.localScale = Vector3.Lerp(startScale, endScale, time);
			time += Time.deltaTime / scaleTime;
			yield return null;
		}

		transform.localScale = endScale;
	}

	void SetAllChildMaterialsColor(Color c)
	{
		for (int i = 0; i < m_renderers.Length; i++) {
			m_renderers[i].material.color = c;
		}
	}
}
