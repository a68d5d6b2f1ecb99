/// <summary>
/// The PK state sent by the server.
/// </summary>
public class PKNetMessagehandlerManager
{
    /// <summary>
    /// True while a PK skill holds the player's shooting, as GameCenter.IsUserCanFireNextBullet
    /// checks it.
    /// </summary>
    public static bool IsPossess()
    {
        return GameCenter.IsPKGameScene() && !GameCenter.ShipPKStatusList[GameCenter.ShipNowUserIndex].canShoot;
    }
}
