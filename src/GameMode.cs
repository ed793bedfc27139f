/// <summary>
/// Kind of level in GameManager.GameMode. GameManager sets only Walking or Racing; the UI names the
/// walking levels Default and Endless, so those are the same value.
/// </summary>
public enum GameMode
{
    Walking,
    Racing,
    Default = Walking,
    Endless = Walking
}
