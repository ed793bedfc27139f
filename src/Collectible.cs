/*
 * Handles a pickup that the player collects by touching it. On start it may place a mission star
 * above itself. On contact it plays effects, hides itself and applies a per-type effect: sugar
 * cubes add to the resource count and UI, and snails halve the player's rotation speed. Either
 * kind reports one Collect mission progress at most once.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    public Type m_type;
    public ParticleSystem m_collectParticle;
    public AudioClipDataList m_collectAudioClips;

    public MissionSubType m_missionObjectType;
    public float m_missionStarOffset = 3f;
    public Transform m_missionStarParent;
    GameObject m_missionStar;

    bool m_activated;

    public enum Type { SugarCube, Snail }

    void Start()
    {
        Initialize();    
    }

    void Initialize()
    {
        if(MissionManager.Instance.IsValidForMissionStar(MissionType.Collect, m_missionObjectType))
        {
            CreateMissionStar();
        }
    }

    void CreateMissionStar()
    {
        m_missionStar = MissionManager.Instance.CreateMissionStar(MissionType.Collect, m_missionObjectType);
        // The star is placed m_missionStarOffset above the pickup, e.g. a pickup at y 2 with
        // offset 3 puts it at y 5, then parented under m_missionStarParent or else the pickup's
        // own parent.
        m_missionStar.transform.position = transform.position;
        Vector3 offset = m_missionStar.transform.position;
        offset.y += m_missionStarOffset;
        m_missionStar.transform.position = offset;

        if(m_missionStarParent == null)
            m_missionStarParent = transform.parent;
        m_missionStar.transform.parent = m_missionStarParent;
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player")
            Collect();
    }

    void Collect()
    {
        m_collectParticle.Play();
        // Detached so the particles keep playing after this object is deactivated; the added
        // component destroys them once they finish.
        m_collectParticle.transform.parent = null;
        m_collectParticle.gameObject.AddComponent<DestroyObjectAfterParticleFinish>();
        AudioManager.Instance.PlaySFX(m_collectAudioClips.GetRandomClipSet(), false);
        gameObject.SetActive(false);

        // a behaviour for each type so that we can expand easily
        if(m_type == Type.SugarCube)
        {
            ResourceManager.AddSC(1);
            IngameUIManager.Instance.CollectSC();
        }
        else if(m_type == Type.Snail)
        {
            float speed = PlayerCharacter.Instance.RotationSpeed;
            // E.g. a rotation speed of 4 becomes 2, and each further snail halves it again.
            PlayerCharacter.Instance.SetRotationSpeed(speed * 0.5f);        // slow down rotation speed
        }

        if(!m_activated)
            ReportMissionProgress();
    }

    void ReportMissionProgress()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Collect, m_missionObjectType, 0, 1f), 1);
        m_activated = true;
    }
}
