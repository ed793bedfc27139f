/*
 * Exposes the progress wipe as an instance method, for example for a UI button.
 */
using UnityEngine;

public class DebugFunctions : MonoBehaviour {

    public void DeleteProgress()
    {
        SceneController.WipeProgressAndRestart();
    }
}
