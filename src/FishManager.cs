/*
 * Keeps a registry of live fish keyed by fish id, and a lock table that maps each user id to the
 * fish id that user has locked, and serves spawning, locking, kill rolls and area queries over
 * them. CreatFish takes a fish from the pool and initialises it with callbacks back into this
 * class (removeFish, onFishLostLock, isFishLocked), and removeFish returns it to the pool. Lock
 * changes go through lockFish, onFishLostLock or OnUserLeft, and each of them rebuilds the cached
 * array that isFishLocked reads. OnInit must run before any lock call, because it sets the
 * new-lock callback and the first empty array.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SWS;

public class FishManager : MonoBehaviour
{
    // key: FishId
    private Dictionary<string, FishControl> AllFishList = new Dictionary<string, FishControl>();
    // key: UserId
    private Dictionary<string, string> LockFishList = new Dictionary<string, string>();

    /// <summary>
    /// Called with the id of a newly chosen lock target. GetUserLockFish can also call it with null
    /// when no fish qualifies.
    /// </summary>
    private System.Action<string> _newLockFish;

    /// <summary>
    /// Flat copy of LockFishList's values. It stays null until OnInit runs.
    /// </summary>
    private string[] nowLockFishIdList;

    /// <summary>
    /// Keyed by the death entry's fishId, which IsFishDead matches against fishInfo.id. That id is
    /// shared by every fish of the same kind, not per spawned fish.
    /// </summary>
    private Dictionary<string, FishDeadInfo> fishDeadInfoes;

    private DateTime fish018ComingSend;

    // Common
    // Use this for initialization
    void Start()
    {
        GameCenter.RegistFishManager(this);
        fishDeadInfoes = new Dictionary<string, FishDeadInfo>();
        foreach (var item in GameCenter.GD.fishDeadInfoes)
        {
            // Dictionary.Add throws if GameCenter.GD holds two entries with the same fishId.
            fishDeadInfoes.Add(item.fishId, item);
        }

        // Starts 100 seconds in the past, so the first F018 alert already passes the 60-second gap
        // check in CreatFish.
        fish018ComingSend = DateTime.Now.AddSeconds(-100);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnInit(Action<string> removelockfish)
    {
        _newLockFish = removelockfish;
        nowLockFishIdList = new string[0];
    }

    // Fish
    #region Fish

    private void addFish(string key, FishControl fish)
    {
        // A duplicate id is only logged. The first FishControl stays registered and the second is
        // never tracked.
        if (AllFishList.ContainsKey(key))
        {
            Debug.LogWarning("[Fish Manager] Already Has FishId in List!");
        }
        else
        {
            AllFishList.Add(key, fish);
        }
    }

    private void removeFish(string key)
    {
        FishControl fish = getFish(key);
        if (fish != null)
        {
            // An unknown key only logs a warning, so nothing is pooled twice through this path.
            GameCenter.PutIntoPool(SystemPoolType.FishPool, fish.transform);
            AllFishList.Remove(key);
        }
        else
        {
            Debug.LogWarning("[Fish Manager] Try to Remove an UnRegisted Fish!");
        }
    }

    private void onFishLostLock(string fishId)
    {
        // isFishLocked is also true for every fish in a PK scene when the next shot is a torpedo.
        // In that case the loop may find no user, and the array is left as it was.
        if (isFishLocked(fishId))
        {
            List<string> removingList = new List<string>();
            foreach (var item in LockFishList)
            {
                string userId = item.Key;
                string fishIdInLockList = item.Value;
                if (fishIdInLockList == fishId)
                {
                    removingList.Add(userId);
                }
            }

            if (removingList.Count > 0)
            {
                foreach (var reusr in removingList)
                {
                    LockFishList.Remove(reusr);
                }
                nowLockFishIdList = getLockFishList();
            }

        }
    }

    public void GetNextLockFish()
    {
        // Does nothing while the current user already holds a lock. GetNewLockFish is the variant
        // that switches targets.
        if (LockFishList.ContainsKey(GameCenter.NowUser.userId))
        {
            return;
        }

        FishControl fish = getNextLockFish();

        if (fish != null)
        {
            lockFish(GameCenter.NowUser.userId, fish.id);
            _newLockFish(fish.id);
        }
    }


    public void GetNewLockFish()
    {
        string originFishId = null;

        if (LockFishList.ContainsKey(GameCenter.NowUser.userId))
        {
            originFishId = LockFishList[GameCenter.NowUser.userId];
        }

        // Excludes the current target so that a different fish is picked. If no other fish
        // qualifies, the old lock stays and the callback does not fire.
        FishControl fish = getNextLockFish(originFishId);

        if (fish != null)
        {
            lockFish(GameCenter.NowUser.userId, fish.id);
            _newLockFish(fish.id);
        }
    }

    public void OnUserLeft(string userId)
    {
        if (LockFishList.ContainsKey(userId))
        {
            LockFishList.Remove(userId);
            nowLockFishIdList = getLockFishList();
        }
    }


    public FishControl GetTargetFish(FishSizeType sizeType = FishSizeType.Large, string filterFishId = "NULL")
    {
        FishControl target = null;
          
        // Returns the first match in dictionary enumeration order, not the nearest or heaviest
        // fish. The default filter excludes only a fish whose id equals "NULL".
        foreach (var item in AllFishList)
        {
            var fish = item.Value;
            if (fish.fishInfo.size == sizeType && fish.id != filterFishId &&
                fish.isInScreen() && !fish.isDeadFish)
            {
                target = fish;
                break;
            }
        }

        return target;
    }

    public bool IsFishDead(string fishId, out int coinRatio, out int diamond, out IdWithCount[] items)
    {
        // The out values are reset first, so every early return reports no coins, no diamonds and
        // an empty item array.
        coinRatio = 0;
        diamond = 0;
        items = new IdWithCount[0];

        bool isdead = false;

        FishControl fish = getFish(fishId);
        if (fish != null)
        {
            // Fish with itemSign 5 or 6 never die through this roll.
            if (fish.itemSign == 5 || fish.itemSign == 6)
            {
                return isdead;
            }

            if (!fishDeadInfoes.ContainsKey(fish.fishInfo.id))
            {
                return isdead;
            }

            var info = fishDeadInfoes[fish.fishInfo.id];

            var deadRate = UnityEngine.Random.Range(0.0f, 1.0f);

            // Random.Range with floats includes both ends. With info.deadRate 0.25, a roll of 0.2
            // kills and 0.3 does not. A deadRate of 1 always kills.
            if (deadRate <= info.deadRate)
            {
                isdead = true;

                // Drop All
                coinRatio = info.GetCoinRatio();

                // Coins are always granted on death. itemSign adds at most one extra drop, and any
                // other value gives coins only.
                switch (fish.itemSign)
                {
                    case 1:
                        diamond = info.diamondCount;
                        break;
                    case 2:
                        items = new IdWithCount[] { new IdWithCount("TOOLSLOCK", 1) };
                        break;
                    case 3:
                        items = new IdWithCount[] { new IdWithCount("TOOLSAUTO", 1) };
                        break;
                    case 4:
                        items = new IdWithCount[] { new IdWithCount("TOOLSRAGE", 1) };
                        break;
                    case 8:
                        items = new IdWithCount[] { new IdWithCount("VOUCHER", 1) };
                        break;
                    default:
                        break;
                }
            }
        }

        return isdead;
    }

    #endregion Fish


    // LockFish
    #region LockFish

    private FishControl getNextLockFish()
    {
        FishControl target = null;
        // The floor of 0 and the strict comparison mean a fish whose lockWeight is 0 or less is
        // never chosen. On equal weights the first one enumerated wins, so weights 3, 5, 5 pick
        // the first 5.
        int maxWeight = 0;

        foreach (var item in AllFishList)
        {
            var fish = item.Value;
            if (fish.canLock && fish.isInScreen() && !fish.isDeadFish && fish.lockWeight > maxWeight)
            {
                target = fish;
                maxWeight = fish.lockWeight;
            }
        }

        return target;
    }

    private FishControl getNextLockFish(string fishId)
    {
        FishControl target = null;
        int maxWeight = 0;

        foreach (var item in AllFishList)
        {
            var fish = item.Value;
            // Same selection as the overload above, except that the fish with the given id is
            // skipped.
            if (fish.canLock && fish.isInScreen() && !fish.isDeadFish && fish.id != fishId && fish.lockWeight > maxWeight)
            {
                target = fish;
                maxWeight = fish.lockWeight;
            }
        }

        return target;
    }

    private FishControl lockFish(string userId, string fishId)
    {
        // Unlock
        FishControl fish = (fishId == null) ? null : getFish(fishId);

        if (LockFishList.ContainsKey(userId))
        {
            if (fish != null)
            {
                LockFishList[userId] = fishId;
            }
            else
            {
                LockFishList.Remove(userId);
            }
        }
        else
        {
            if (fish != null)
            {
                LockFishList.Add(userId, fishId);
            }
        }

        // The cached array must be rebuilt after every change through this method, because
        // isFishLocked reads the array and not the dictionary. onFishLostLock and OnUserLeft
        // rebuild it after their own removals.
        nowLockFishIdList = getLockFishList();


        return fish;
    }

    public FishControl GetUserLockFish(string userId, bool isMainUser = false)
    {
        FishControl fish = null;
        if (LockFishList.ContainsKey(userId))
        {
            fish = getFish(LockFishList[userId]);
        }
        else
        {
            // Only the main user is auto-assigned a target. The callback fires before lockFish,
            // with null when no fish qualifies, in which case nothing is locked.
            if (isMainUser)
            {
                fish = getNextLockFish();
                _newLockFish((fish != null) ? fish.id : null);
                lockFish(userId, (fish != null) ? fish.id : null);
            }
        }

        return fish;
    }

    public FishControl LockFish(string userId, string fishId)
    {
        return lockFish(userId, fishId);
    }

    private bool isFishLocked(string fishId)
    {
        // Matches by id in the cached array, so a change to LockFishList is not seen here until
        // the array is rebuilt.
        return (Zalretec.Base.GetArrayIndex(nowLockFishIdList, fishId) >= 0) || (GameCenter.IsPKGameScene() && GameCenter.NowFireStatus.nextShoot == FireAmmoType.Torpedo);
    }

    private string[] getLockFishList()
    {
        // The order follows dictionary enumeration. If two users lock the same fish, its id
        // appears twice.
        string[] list = new string[LockFishList.Count];
        int count = 0;
        foreach (var item in LockFishList.Values)
        {
            list[count] = item;
            count++;
        }

        return list;
    }

    #endregion LockFish


    // FishControl
    #region FishControl


    private FishControl getFish(string key)
    {
        FishControl fish = null;
        if (AllFishList.ContainsKey(key))
        {
            fish = AllFishList[key];
        }

        return fish;
    }

    public FishControl GetFish(string key)
	{
		return getFish (key);
	}

    public void KillFish(AnimationManager ani, int registIndex, string fishId, int coin, int diamond, IdWithCount[] items = null, bool isMainUser = false)
    {
        FishControl fish = getFish(fishId);
        // An unregistered id has no effect at all, so no coin or particle is shown. The coin
        // animation runs even when coin is 0.
        if (fish != null)
        {
            fish.OnDead();
            ani.ShowCoin(registIndex, fish.transform.position, coin, fish.fishType);

            if (diamond > 0)
            {
                ani.ShowDiamond(registIndex, fish.transform.position, diamond);
            }

            if (items != null && items.Length > 0)
            {
                ani.ShowItem(registIndex, fish.transform.position, items, fish.dropItem.transform.position, isMainUser);
            }
            ani.PlayFishDeadParticle(fish.transform.position, fish.fishType, fish.fishInfo.size);

            // The jackpot notice and the dragon effect are keyed on fishType strings. The dragon
            // effect is also skipped in the simplified package.
            if(fish.fishType == "F031")
            {
                GameCenter.UIGAME.ShowJackPotNotice();
            }

            if (fish.fishType == "F101"&& !GameCenter.IsSimplifyPackage)
            {
                GameCenter.UIGAME.ShowDragonDeadEffect(registIndex, coin, items);
            }
        }
    }

    public void KillTorpedoFishes(AnimationManager ani, int registIndex, string[] fishIdList)
    {
        foreach (var fishId in fishIdList)
        {
            // Each torpedo kill shows zero coins and no drops. Ids that are not registered are
            // skipped by KillFish.
            KillFish(ani, registIndex, fishId, 0, 0, null, false);
        }
    }

    #endregion FishControl

    // FishCreate
    #region FishCreate

    private void CreatFish(string fishId, string fishType, string pathId, int pathIndex, int sign)
    {
        int value = 0;
        // For the alert check only, F031 is looked up as PKF031. Spawning itself still uses
        // fishType.
        string checkingFishType = (fishType == "F031") ? "PKF031" : fishType;
        if(GameCenter.IsNeedBossCommingAlerm(checkingFishType, fishId, out value) && !GameCenter.IsSimplifyPackage && !GameCenter.SceneOnFormaiton)
        {
            if(fishType == "F018")
            {
                // The F018 alert shows at most once every 60 seconds, while other bosses alert on
                // every spawn.
                if (DateTime.Now.Subtract(fish018ComingSend).TotalSeconds > 60)
                {
                    GameCenter.UIGAME.BossComing(value);
                    fish018ComingSend = DateTime.Now;
                }
            }
            else
            {
                GameCenter.UIGAME.BossComing(value);
            }
            
        }
        Transform tf = GameCenter.GetFromtoPool(SystemPoolType.FishPool, fishType);

        float offset = 0.0f;
        // pathIndex is the fish's position in its spawn batch. The offset returned by GetPath goes
        // on to FishControl.OnInit.
        PathManager path = GameCenter.PATH.GetPath(pathId, out offset, pathIndex);

        FishControl fishControl = tf.gameObject.GetComponent<FishControl>();
        FishInfo info = GameCenter.GD.GetFishInfo(fishType);

        fishControl.OnInit(fishId, path, offset, info.speed, info, sign, removeFish, onFishLostLock, GameCenter.IsInScreen, isFishLocked);

        addFish(fishId, fishControl);
    }

    public void CreatFish(string fishType, string pathId, string[] ids, string[] signList)
    {
        // ids and signList are parallel arrays. signList must be at least as long as ids, and
        // int.Parse throws on non-numeric signs.
        for (int i = 0; i < ids.Length; i++)
        {
            CreatFish(ids[i], fishType, pathId, i, int.Parse(signList[i]));
        }
    }

    /// <summary>
    /// Path-less variant that returns the pooled transform for the caller to place. _remove goes to
    /// FishControl alongside this class's own removeFish.
    /// </summary>
    public Transform CreatFish(string fishId, string fishType, int itemSign, Action<string> _remove)
    {
        Transform tf = GameCenter.GetFromtoPool(SystemPoolType.FishPool, fishType);

        FishControl fishControl = tf.gameObject.GetComponent<FishControl>();
        FishInfo info = GameCenter.GD.GetFishInfo(fishType);

        fishControl.OnInit(fishId, info, itemSign, removeFish, onFishLostLock, GameCenter.IsInScreen, isFishLocked, _remove);

        addFish(fishId, fishControl);

        return tf;
    }

    #endregion FishCreate


    // Skill
    #region Skill

    public FishControl[] GetFishInNet(Vector3 centerPos, float netSize, FishControl hittedFish = null)
    {
        List<FishControl> fishList = new List<FishControl>();

        if(hittedFish != null)
        {
            fishList.Add(hittedFish);
        }

        foreach (var item in AllFishList)
        {
            FishControl fish = item.Value;
            // The hit fish is already in the list, so it is skipped here; every other fish goes
            // through the box test below.
            if(hittedFish != null && hittedFish.id == fish.id)
            {
                continue;
            }
            Vector3 fishPos = fish.transform.position;
            // A square test on x and y only, with z ignored. With center (0,0) and netSize 1, a
            // fish at (0.9,-1) is caught and one at (1.1,0) is not. hittedFish is included even if
            // it lies outside the square.
            if (fishPos.x >= centerPos.x - netSize && fishPos.x <= centerPos.x + netSize &&
                fishPos.y >= centerPos.y - netSize && fishPos.y <= centerPos.y + netSize)
            {
                fishList.Add(fish);
            }

        }

        return fishList.ToArray();
    }

    public string[] GetAllAliveFish()
    {
        List<string> fishIdList = new List<string>();

        // Lists every registered id without checking isDeadFish, in enumeration order.
        foreach (var item in AllFishList)
        {
            FishControl fish = item.Value;
            fishIdList.Add(fish.id);
        }

        return fishIdList.ToArray();
    }

    public void SpeedUpAllFish()
    {
        foreach (var item in AllFishList)
        {
            FishControl fish = item.Value;
            // The value 80 is passed unchanged to every registered fish.
            fish.OnSpeedUp(80);
        }
    }

    #endregion Skill
}
