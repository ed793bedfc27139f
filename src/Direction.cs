/// <summary>
/// Steering input of a race, from ImageInput through PlayerCar to Car.
/// </summary>
public enum Direction
{
    Left,
    Right,
    Straight
}
