using UnityEngine;

/// <summary>
/// Holds the fish-formation paths of the game scene (every SWS.PathManager below it) and registers
/// itself as GameCenter.FFM.
/// </summary>
public class FishFormaitionManager : MonoBehaviour
{
    void Awake()
    {
        GameCenter.FFM = this;
    }

    /// <summary>
    /// Mirrors every formation path the way PathControl.ReverseAllPath mirrors the fish paths, by
    /// negating each path's local X rotation, so both stay aligned on a reversed seat.
    /// </summary>
    public void ReverseAllPath()
    {
        foreach (SWS.PathManager pathManager in GetComponentsInChildren<SWS.PathManager>(true))
        {
            pathManager.transform.localEulerAngles = new Vector3(-pathManager.transform.localEulerAngles.x,
                                                                  pathManager.transform.localEulerAngles.y,
                                                                  pathManager.transform.localEulerAngles.z);
        }
    }
}
