/*
 * Offers a public Quickmatch method for a UI button event to call.
 */
using UnityEngine;

public class QuickMatchButton : MonoBehaviour
{
    public void Quickmatch()
    {
    }
}
