/// <summary>
/// State of the level run in GameManager.GameState. The first value is the state at level load.
/// </summary>
public enum GameState
{
    InCutscene,
    WaitingForStart,
    Ingame,
    WaitingForRevive,
    LevelEnd
}
