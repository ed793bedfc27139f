/// <summary>
/// How hard and how long CameraManager.Shake shakes the camera.
/// </summary>
public class CameraShakeValues
{
    public float Magnitude;
    public float Duration;

    public CameraShakeValues(float magnitude, float duration)
    {
        Magnitude = magnitude;
        Duration = duration;
    }
}
