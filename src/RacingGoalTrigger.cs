/*
 * Counts laps for player and AI cars passing goal and midpoint triggers. A lap counts only after
 * the car has passed a midpoint.
 */
using UnityEngine;

public class RacingGoalTrigger : MonoBehaviour
{
    public enum Type
    {
        Goal,
        Midpoint
    }

    public Type m_type = Type.Goal;

	void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" || col.tag == "AICar")
        {
            // The Car may sit on a child or a parent of the entering collider's object; if neither
            // has one, the entry is ignored.
            Car car = col.gameObject.GetComponentInChildren<Car>();
            if (car == null)
            {
                car = col.gameObject.GetComponentInParent<Car>();
                if (car == null)
                {
                    return;
                }
            }


            if (m_type == Type.Goal && car.MidpointAchieved)
            {
                car.AddLap();
                car.SetMidpoint(false);

                // Every car adds the lap to itself, but only the player's laps reach the game
                // manager.
                if(col.tag == "Player")
                    GameManager.Instance.AddLap();

            }
            else if(m_type == Type.Midpoint)
            {
                car.SetMidpoint(true);
            }
        }
    }
}
