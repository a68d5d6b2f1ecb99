using System;


/*
 *  fryId   string  鱼ID
 *  fishType    string  鱼品种
 *  name    string  鱼名
 *  stage   int 0-幼苗 1-成鱼
 *  time    int 下次ETA时间（单位：毫秒）
 *  isEquip int 0-未装备 1-已装备
 *  isReceive   int 0-不可以采收 1-可以采收
 *  honor   int 鱼能获得的荣誉值
 *  dust    int 鱼粉
 *  pkskill string  技能
 *  isOld   int 0-不是水中王 1-水中王
 *  fryMark int 0-没有关注 1-关注
 */

/// <summary>
/// 鱼的三个阶段: 
/// 1）进入鱼池时无法装备出战的幼鱼阶段
/// 2) 经过一定时间进度条积累可以装备出战的鱼苗阶段
/// 3) 鱼苗养大以后变成成鱼
/// </summary>

public enum PoolFishStage
{
    Baby = 0,   // 不能装备的幼苗状态，属于强制装备阶段
    Small = 1,  // 可以装备的鱼苗阶段，可弹出装备窗口做出主观装备行为
    Adult = 2,   // 养大了变成大鱼，获得小钱或是大钱
    Old = 3,
}

[Serializable]
public class PoolFish
{
    public string fryId;
    public string fishType;
    public string name;
    public int stage;
    /// <summary>
    /// Milliseconds remaining at the time the server sent it; checkStatus converts it to whole
    /// seconds.
    /// </summary>
    public long time;   // 服务器告诉的时间是断开时的「剩余」时间
    public int isEquip;
    public int isReceive;
    public int honor;
    public int dust;
    public string pkskill;
    public int isOld;
    public int fryMark;
    
    // 额外维护变量
    public PoolFishStage fishStage;
    public bool isCanEquip;
    public bool isCanGrownUp;
    public bool isCanEarnMoney;
    public bool isEquiped;
    public bool isMarked;
    /// <summary>
    /// Whole seconds from time / 1000, so 2500 ms becomes 2 and the fraction is dropped.
    /// </summary>
    public long nextEtaTime; // 转换为秒的时间，保证显示是从秒增加下降的
    /// <summary>
    /// Fixed at the local clock when checkStatus runs, so later reads count down without another
    /// server message.
    /// </summary>
    public DateTime nextETA; // 结束时间 是  服务器通信时的本地时间+剩余时间计算的

    public PoolFish()
    {

    }

    /// <summary>
    /// 使用提供的信息更新鱼信息
    /// </summary>
    /// <param name="fish"></param>
    public void updateWithInfo(PoolFish fish)
    {
        name = fish.name;
        stage = fish.stage;
        time = fish.time;
        isEquip = fish.isEquip;
        isReceive = fish.isReceive;
        honor = fish.honor;
        dust = fish.dust;
        pkskill = fish.pkskill;
        isOld = fish.isOld;
        fryMark = fish.fryMark;

        // Must run after the field copy so the derived flags and the deadline reflect the new
        // values.
        checkStatus();
    }

    /// <summary>
    /// 计算额外的状态值
    /// </summary>
    public void checkStatus()
    {
        // 阶段
        switch (stage)
        {
            // 幼苗
            case 0:
                this.fishStage = PoolFishStage.Baby;
                break;
            // 成年
            default:
                // Any nonzero stage counts as grown; isOld then picks Adult over Small.
                this.fishStage = isOld == 1 ? PoolFishStage.Adult : PoolFishStage.Small;
                break;
        }

        // 可装备
        isCanEquip = fishStage != PoolFishStage.Baby; // 幼苗状态不能装备
        // 可以长大
        isCanGrownUp = fishStage == PoolFishStage.Baby && isReceive == 1;   // 可采集的小鱼是可以长大的小鱼

        // 可以赚钱
        isCanEarnMoney = fishStage == PoolFishStage.Adult && isReceive == 1;

        // 是否被装备
        isEquiped = isEquip == 1;

        // 是否被关注
        isMarked = fryMark == 1;

        // 设置最近的ETA时间
        nextEtaTime = time / 1000;
        // DateTime.Now is local time, so changing the device clock shifts the remaining time.
        nextETA = DateTime.Now.AddSeconds(nextEtaTime);
    }

    /// <summary>
    /// Goes negative once the deadline has passed, and the cast truncates toward zero.
    /// </summary>
    public int getEtaTime()
    {
        TimeSpan time = nextETA.Subtract(DateTime.Now);
        return (int)time.TotalSeconds;
    }
}
