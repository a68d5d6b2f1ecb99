using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// The current player for the NG/PK controls. Both hand on to GameCenter.NowUser; the equipped
/// torpedo is NowUser.equipTorpedo, an item id such as "TORPEDO_3".
/// </summary>
public class UserManager
{
    static UserManager instance;

    public static UserManager GetInstance()
    {
        if (instance == null)
        {
            instance = new UserManager();
        }
        return instance;
    }

    public UserInfo myselfUserInfo = new UserInfo();

    public TorpedoInfo equipTorpedoInfo
    {
        get { return myselfUserInfo.GetEquipTorpedoAll(); }
        set { GameCenter.NowUser.equipTorpedo = value == null ? null : GameCenter.GD.GetTorpedoItemId(value.type); }
    }
}

/// <summary>
/// groove is the gun value in use, guanvalue the highest unlocked one and gunlv its level in
/// DataMgrGun's list. badgeType is a unix time in seconds; nothing here sets it.
/// </summary>
public class UserInfo
{
    public long badgeType;

    public int groove { get { return GameCenter.NowUser.nowGunValue; } }

    public int guanvalue { get { return GameCenter.NowUser.maxGunValue; } }

    public int gunlv
    {
        get
        {
            GunValueInfo info = DataMgrGun.GetInstance().gunList.FindLast(e => e.bCost <= guanvalue);
            return info == null ? 0 : info.bLevel;
        }
    }

    /// <summary>
    /// The torpedoes the bag holds at least one of.
    /// </summary>
    public List<TorpedoInfo> torpedos
    {
        get { return GameCenter.GD.torpedoInfoes.Where(e => GameCenter.NowUser.GetOneTorpedoCount(e.type) > 0).ToList(); }
    }

    /// <summary>
    /// null while no torpedo is equipped.
    /// </summary>
    public TorpedoInfo GetEquipTorpedoAll()
    {
        return Array.Find(GameCenter.GD.torpedoInfoes, e => GameCenter.GD.GetTorpedoItemId(e.type) == GameCenter.NowUser.equipTorpedo);
    }
}
