using UnityEngine;

public enum PositionType
{
    Screen,
    Button,
    Fish,
}

/// <summary>
/// One point of a DisplayLine: lt names a button (its object path) or a fish (its id), as pos says.
/// </summary>
[System.Serializable]
public struct DisplayPosition
{
    public PositionType pos;
    public string lt;
}

/// <summary>
/// Resolves DisplayLine points to world positions. A point that is not found gives Vector3.zero and
/// false.
/// </summary>
public class DisplayManagers
{
    static DisplayManagers instance;

    public static DisplayManagers GetInstance()
    {
        if (instance == null)
        {
            instance = new DisplayManagers();
        }
        return instance;
    }

    public bool GetButtonWorldPosition(string lt, out Vector3 pos)
    {
        GameObject button = GameObject.Find(lt);
        pos = button != null ? button.transform.position : Vector3.zero;
        return button != null;
    }

    public bool GetFishWorldPosition(string lt, out Vector3 pos)
    {
        FishControl fish = GameCenter.FM.GetFish(lt);
        pos = fish != null ? fish.transform.position : Vector3.zero;
        return fish != null;
    }
}
