/*
 * On each game revive, moves the default clip's playback time back by a percentage of its length,
 * never below zero. A 4 second clip at 25% playing at 3 s goes back to 2 s; at 100% it restarts.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class RewindAnimationOnRevive : MonoBehaviour {
    private Animation m_animation;

    [Range(0.0f, 100.0f)]
    public float m_rewindByPercent = 100.0f;

    void Start() {
        m_animation = GetComponent<Animation>();
    }

    void OnEnable() {
        GameManager.OnRevive += OnRevive;
    }

    void OnDisable() {
        GameManager.OnRevive -= OnRevive;
    }

    void OnRevive() {
        float clipLength = m_animation.clip.length;
        float rewindSeconds = clipLength * (m_rewindByPercent * 0.01f);
        float animPos = m_animation[m_animation.clip.name].time;

        float result = animPos - rewindSeconds;
        result = Mathf.Clamp(result, 0.0f, Mathf.Infinity);
        m_animation[m_animation.clip.name].time = result;
    }
}
