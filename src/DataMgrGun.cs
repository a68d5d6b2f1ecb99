global using ItemData = ItemInfo;

using System.Collections.Generic;

/// <summary>
/// The gun table, read from GameDatabase: one entry per gun value of the upgrade chain, ascending,
/// level 1 first. A prop is the item whose id is the number, e.g. "27".
/// </summary>
public class DataMgrGun
{
    static DataMgrGun instance;

    public static DataMgrGun GetInstance()
    {
        if (instance == null)
        {
            instance = new DataMgrGun();
        }
        return instance;
    }

    public List<GunValueInfo> gunList
    {
        get
        {
            int[] values = GameCenter.GD.GetWeaponGunValueList();
            List<GunValueInfo> list = new List<GunValueInfo>();
            for (int i = 0; i < values.Length; i++)
            {
                list.Add(new GunValueInfo { bLevel = i + 1, bName = values[i].ToString(), bCost = values[i] });
            }
            return list;
        }
    }

    public ItemData GetPropData(int id)
    {
        return GameCenter.GD.GetItemInfo(id.ToString());
    }
}

[System.Serializable]
public class GunValueInfo
{
    public int bLevel;
    public string bName;
    public int bCost;
}
