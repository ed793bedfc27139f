/*
 * Revives the player car when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class RacingDeathTrigger : MonoBehaviour
{

	void OnTriggerEnter(Collider col)
    {
        if ( col.tag == "Player" )
            PlayerCar.Instance.Revive();
    }
}
