/*
 * Tracks objects inside its trigger volume and moves their transforms by m_pushForce per second
 * each frame; for example, (0, 0, 2) slides them 2 units along z every second. Player colliders
 * are recorded as the player's root object, so the player is pushed as a whole and counted once.
 * Ignored objects, and everything else in player-only mode, are never added.
 */
using UnityEngine;
using System.Collections.Generic;

public class PushObjectsOnArea : MonoBehaviour 
{
	public Vector3 m_pushForce;
	
	public bool m_onlyAffectPlayer;
	public GameObject[] m_ignoreObjects;

	private HashSet<GameObject> m_objectsInArea = new HashSet<GameObject>();

	private void LateUpdate()
	{
		foreach (GameObject go in m_objectsInArea)
		{
			// Entries destroyed while inside the area are skipped.
			if (go == null)
			{
				continue;
			}

			Vector3 pos = go.transform.position;
			pos += m_pushForce * Time.deltaTime;
			go.transform.position = pos;
		}
	}
	
	private void OnTriggerEnter(Collider col)
	{
		if (m_onlyAffectPlayer)
		{
			if (col.tag == "Player")
			{
				m_objectsInArea.Add(PlayerCharacter.Instance.gameObject);
			}

			return;
		}

		if (IsIgnoreObject(col.gameObject))
		{
			return;
		}

		if (col.tag == "Player")
		{
			m_objectsInArea.Add(PlayerCharacter.Instance.gameObject);
		}
		else
		{
			m_objectsInArea.Add(col.gameObject);
		}
	}

	private void OnTriggerExit(Collider col)
	{
		if (m_onlyAffectPlayer)
		{
			if (col.tag == "Player")
			{
				m_objectsInArea.Remove(PlayerCharacter.Instance.gameObject);
			}
			
			return;
		}

		if (IsIgnoreObject(col.gameObject))
		{
			return;
		}
		
		if (col.tag == "Player")
		{
			m_objectsInArea.Remove(PlayerCharacter.Instance.gameObject);
		}
		else
		{
			m_objectsInArea.Remove(col.gameObject);
		}
	}

	private bool IsIgnoreObject(GameObject obj)
	{
		// check if we got an object to ignore
		for (int i = 0; i < m_ignoreObjects.Length; i++)
		{
			if (obj == m_ignoreObjects[i])
			{
				return true;
			}
		}

		return false;
	}
}
