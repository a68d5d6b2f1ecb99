/// <summary>
/// Droid actions: ShootBullet is 0 and SendMessage is 1.
/// </summary>
public enum DroidActionType 
{
    ShootBullet,
    SendMessage,
}
