using UnityEngine;

/// <summary>
/// What the PK skill buttons read of the game: the fire status and the player, GameCenter's own.
/// </summary>
public class PKDemoControl : MonoBehaviour
{
    public FireStatus NowFireStatus { get { return GameCenter.NowFireStatus; } }

    public UserData user { get { return GameCenter.NowUser; } }
}
