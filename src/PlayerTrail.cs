/*
 * At start, attaches a FollowTarget aimed at the player's transform with a one-unit upward offset,
 * then detaches from its parent; without a player it does nothing.
 */
using UnityEngine;

public class PlayerTrail : MonoBehaviour 
{

    void Start()
    {
        if (!PlayerCharacter.Instance)
        {
            return;
        }

        FollowTarget follow = gameObject.AddComponent<FollowTarget>();
        follow.Initialize(15f, PlayerCharacter.Instance.transform, true, true);
        follow.m_offset.y = 1;

        // unparent
        transform.parent = null;
    }
}
