/// <summary>
/// Ammo kinds: Bullet is 0 and Torpedo is 1.
/// </summary>
public enum FireAmmoType
{
    Bullet,
    Torpedo,
}
