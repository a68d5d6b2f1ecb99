using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 包数据子库
/// 包含任何和分包、机器人等特定配置有关的数据
/// </summary>
[System.Serializable]
public class BranchBaseSubDatabse
{
    /// <summary>
    /// 分包数据库的Id.
    /// 这个Id将会是出于唯一化原因成为所有sd卡相关的默认路径
    /// 将会被用作其他子数据库的绑定Id。
    /// </summary>
    public string databaseId;

    /// <summary>
    /// 使用这个库的分包的分包名称
    /// </summary>
    public BranchIdentifier targetBranch;

    /// <summary>
    /// 顶盘炮台炮弹鱼池上下盘信息配置
    /// </summary>
    public List<TopRewardInfo> topBoardRewardInfoes;

    /// <summary>
    /// 炮台展示
    /// </summary>
    public List<BatteryInfo> batteryInfoes;

    /// <summary>
    /// 武器展示
    /// </summary>
    public List<WeaponInfo> weaponInfoes;

    /// <summary>
    /// 新手引导武器展示
    /// </summary>
    public WeaponViewInfo[] weaponViewInfoes;

    /// <summary>
    /// 鱼展示的配置
    /// </summary>
    public List<FishInfo> fishInfoes;

    /// <summary>
    /// 鱼详单界面界面展示的信息
    /// </summary>
    public List<FishShowInfo> fishShowInfos;

    /// <summary>
    /// 背景鱼死亡配置
    /// </summary>
    public List<FishDeadInfo> fishDeadInfoes;

    /// <summary>
    /// 抓鱼旗手界面鱼的配置
    /// </summary>
    public List<PoolFishShowInfo> poolFishShowInfoes;

    /// <summary>
    ///  天天转盘使用的素材
    /// </summary>
    public GameObject[] dailyDialInterface;
}


/// <summary>
/// 指向各个组件和场景使用的预制对象的指针集合
/// 可能每一个包都会不同 这也是分包的必要性之一
/// </summary>
[System.Serializable]
public class BranchPerfabCollection
{
    /// <summary>
    /// id
    /// </summary>
    public string id;

    /// <summary>
    /// shop 窗口
    /// </summary>
    public GameObject perfabForShopWindow;

    /// <summary>
    /// 通用提示窗口
    /// </summary>
    public GameObject perfabForAlertWindow;

    /// <summary>
    /// 获得道具特效窗口
    /// </summary>
    public GameObject perfabForGetItemEffect;

    /// <summary>
    /// 登录界面
    /// </summary>
    public GameObject perfabForLoginInterface;

    /// <summary>
    /// 大厅界面
    /// </summary>
    public GameObject perfabForLobbyInterface;

    /// <summary>
    /// 游戏内界面
    /// </summary>
    public GameObject perfabForGameInterface;

    /// <summary>
    /// 银行界面
    /// </summary>
    public GameObject perfabForBankInterface;

    /// <summary>
    /// 鱼池界面
    /// </summary>
    public GameObject perfabForFishPoundInterface;

    /// <summary>
    /// 养鱼界面
    /// </summary>
    public GameObject perfabForAquariumInterface;

    /// <summary>
    /// PK报名界面
    /// </summary>
    public GameObject perfabForPKSignupInterface;

    /// <summary>
    /// 小游戏界面
    /// </summary>
    public GameObject perfabForMiniGameInterface;

    /// <summary>
    /// 离线界面
    /// </summary>
    public GameObject perfabForOfflineSaling;

    /// <summary>
    /// 天天转盘界面
    /// </summary>
    public GameObject perfabForSevenDayDailRoll;

    /// <summary>
    /// 世界公告
    /// </summary>
    public GameObject perfabForWorldMessage;
    
    /// <summary>
    /// 微信验证窗口
    /// </summary>
    public GameObject perfabForWeChatAuthor;

    /// <summary>
    /// 每日任务
    /// </summary>
    public GameObject perfabForTaskWindow;
}
