/*
 * Drives a chasing object along a Dreamteck spline toward the player and ends it either by a crash
 * or by an explosion. OnEnable hooks the follower's end event and the game's revive event.
 * InitializeFollow must run before Die or Explode, since it fetches the Rigidbody and stores the
 * AudioSource those two use. Update sets the follow speed each frame from the game state and the
 * player's distance. Collecting enough items calls Explode, and reaching the spline end calls Die
 * unless stayAliveAtEnd is set; both report one Defeat mission progress.
 */
using UnityEngine;
using Dreamteck.Splines;

public class ChaserGeneric : MonoBehaviour
{
    SplineFollower splineFollower;
    public float followSpeed;

    public AudioClipData chaserFollowAudio;
    AudioSource chaserFollowAudioSource;
    public AudioClipData chaserCrashAudio;
    AudioSource chaserAudioSource;

    Rigidbody chaserRigid;

    public TriggerEvent crashTriggerEvent;

    public int collectableItemMaxAmount;
    public int collectableItemAmount;

    public bool stayAliveAtEnd;

    public GameObject chaserEyes;
    public GameObject chaserDestroyedEyes;
    public Collider chaserDeathCollider;
    public ParticleSystem[] explosionParticles;
    public AudioClipData explosionAudioClip;
    public GameObject[] ObjectsTohideOnExplosion;
    public MissionSubType m_missionDefeatType;
    public AnimationClip defaultFollowAnim, stopMovementAnim;
    public Animation chaserAnimation;

    void OnEnable()
    {
        splineFollower = GetComponent<SplineFollower>();
        splineFollower.onEndReached += OnEndReached;

        GameManager.OnRevive += OnRevive;
    }

    void OnDisable()
    {
        splineFollower.onEndReached -= OnEndReached;

        GameManager.OnRevive -= OnRevive;
    }

    public void InitializeFollow()
    {
        chaserAudioSource = GetComponent<AudioSource>();
        chaserRigid = GetComponent<Rigidbody>();
        splineFollower.autoFollow = true;
        splineFollower.followSpeed = followSpeed;

        // Replaces the AudioSource fetched above with the one AudioManager returns for the looping
        // follow sound; Die and Explode stop and reuse this source.
        chaserAudioSource = AudioManager.Instance.PlaySFX(chaserFollowAudio, this.gameObject.transform, true);
    }

    void Update()
    {
        if(GameManager.Instance.GameState == GameState.LevelEnd)
        {
            splineFollower.followSpeed = 0f;
        }
        else
        {
            splineFollower.followSpeed = followSpeed;
            float distance = Vector3.Distance(PlayerCharacter.Instance.transform.position, this.gameObject.transform.position);
            // Beyond 16 units the speed is forced to 10 whatever followSpeed is; e.g. with
            // followSpeed 6, a chaser 20 units away moves at 10 and one 12 units away moves at 6.
            if(distance > 16f)
            {
                splineFollower.followSpeed = 10f;
            }
            else
            {
                splineFollower.followSpeed = followSpeed;
            }
        }
    }

	void OnRevive()
	{
		// On revive the follower's position is set to a spline percent below zero, moving it back
		// to the start region so the chase begins again.
		splineFollower.SetResultPercent(-0.1f);
	}

	void OnEndReached()
    {
        if(!stayAliveAtEnd)
        {
            Die();
        }
    }

    void Die()
    {
        // Removing the follower ends spline movement, and the non-kinematic Rigidbody lets physics
        // carry the crash.
        Destroy(splineFollower);
        chaserRigid.isKinematic = false;

        chaserAudioSource.Stop();
        chaserAudioSource.loop = false;
        chaserAudioSource.clip = chaserCrashAudio.Clip;
        chaserAudioSource.Play();

        crashTriggerEvent.Trigger();

        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, m_missionDefeatType, 0, 1f), 1);
    }

    public void CollectItem()
    {
        collectableItemAmount+= 1;
        // Uses >= so a max of 0 or 1 explodes on the first item, and each item past the max calls
        // Explode again.
        if (collectableItemAmount >= collectableItemMaxAmount)
        {
            Explode();
        }
    }

    void Explode()
    {
		splineFollower.autoFollow = false;
        chaserAnimation.Stop();

        foreach (var item in explosionParticles)
        {
            item.Play();
        }

		AudioManager.Instance.PlaySFX(explosionAudioClip, this.gameObject.transform.position, false);

        chaserDeathCollider.enabled = false;

        foreach (var item in ObjectsTohideOnExplosion)
        {
            item.SetActive(false);
        }

        chaserAudioSource.Stop();
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, m_missionDefeatType, 0, 1f), 1);
    }

	public void StopMovement()
	{
        chaserDeathCollider.enabled = false;
		splineFollower.autoFollow = false;
        chaserAnimation.clip = stopMovementAnim;
        chaserAnimation.Play();
    }

	public void ContinueMovement()
	{
        chaserDeathCollider.enabled = true;
		splineFollower.autoFollow = true;
        chaserAnimation.clip = defaultFollowAnim;
        chaserAnimation.Play();
    }
}
