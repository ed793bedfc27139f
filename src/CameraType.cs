/// <summary>
/// Which CameraSetup a component is. Declared globally so that it shadows UnityEngine.CameraType.
/// </summary>
public enum CameraType
{
    Default,
    NewDefault,
    TargetRotation,
    ThirdPerson,
    LookAt,
    NewLocation,
    NewYRotation,
    SmoothRotation
}
