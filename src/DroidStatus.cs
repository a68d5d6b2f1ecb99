/// <summary>
/// Droid states numbered from Idle at 0 through GhostInGame at 7.
/// </summary>
public enum DroidStatus
{
    Idle,
    Startup,
    LoginServer,
    ConnectServer,
    GameServer,
    IntoShip,
    InGame,
    GhostInGame,
}
