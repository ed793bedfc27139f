/*
 * Plays the car's start-moving sound on the car's transform whenever the animation proxy raises
 * its first action event while this component is enabled.
 */
using UnityEngine;

public class RcCarGeneric : MonoBehaviour {
    public GenericAnimationProxy m_animProxy;
	public AudioClipData rcSoundBeginMove;
	public GameObject rcCar;

	private void OnEnable() {
        m_animProxy.OnAction01 += RCSound;
	}

	private void OnDisable() {
        m_animProxy.OnAction01 -= RCSound;
	}

	private void RCSound()
	{
		AudioManager.Instance.PlaySFX(rcSoundBeginMove, rcCar.transform, false);
	}
}
