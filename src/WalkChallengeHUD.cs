using UnityEngine;

/// <summary>
/// HUD of the walking challenge. IngameUIManager only holds a reference to it; nothing in the
/// story levels drives it.
/// </summary>
public class WalkChallengeHUD : MonoBehaviour
{
}
