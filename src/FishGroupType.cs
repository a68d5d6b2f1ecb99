/// <summary>
/// Group shapes: Line is 0, Square 1 and Circle 2.
/// </summary>
public enum FishGroupType
{
    Line,
    Square,
    Circle,
}
