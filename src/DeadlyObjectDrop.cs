/*
 * Once activated, spawns a copy of the droppable prefab every four seconds at this object's
 * position. While the player stands inside the assigned collider's bounds, Update slides the
 * dropper horizontally to sit above them at its own height, so the drops fall onto the player.
 */
using UnityEngine;
using System.Collections;

public class DeadlyObjectDrop : MonoBehaviour
{
    public GameObject m_droppableObject;
    bool canDrop;
    public Collider m_collider;

    public void Activate()
    {
        canDrop = true;
        StartCoroutine(DropCycle());
    }

    IEnumerator DropCycle()
    {
        while (canDrop)
        {
            yield return new WaitForSeconds(4f);

            // Adds up to 20 degrees of random tilt on each axis to the dropper's own rotation, so
            // the copies fall at varied angles.
            Quaternion q = gameObject.transform.rotation *
        Quaternion.Euler(new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f), Random.Range(-20f, 20f)));
            Instantiate(m_droppableObject, gameObject.transform.position, q);
        }
    }

    private void Update()
    {
        if (canDrop)
        {
            if (m_collider.bounds.Contains(PlayerCharacter.Instance.transform.position))
            {
                gameObject.transform.position = new Vector3(PlayerCharacter.Instance.transform.position.x, gameObject.transform.position.y, PlayerCharacter.Instance.transform.position.z);
            }
        }
    }
}
