using UnityEngine;

/// <summary>
/// The PK battery info panel; DestroyUI destroys the one that is open.
/// </summary>
public class PKBatteryInfoPanelView : MonoBehaviour
{
    static PKBatteryInfoPanelView instance;

    void Awake()
    {
        instance = this;
    }

    public static void DestroyUI()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
    }
}
