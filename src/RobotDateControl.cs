/*
 * Drives a simulated player that fires, switches gun value and battery, enters rage, tops up coins
 * or quits, all on timers and on probability rolls against the GameCenter.ROBOT settings. Init
 * must be called first: it starts a shot loop that runs every 0.25 s and the rage checks. Each
 * frame Update reads RobotStatus. Shooting keeps the periodic checks scheduled, Idle cancels them,
 * and Decision cancels them and then acts. When coins can't pay for a bullet, the shot loop
 * chooses to top up (Rechange), which leads back to Shooting, or to quit (Quite).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class RobotDateControl : MonoBehaviour
{
    public enum RobotStatusEnum
    {
        Idle,
        Shooting,
        Decision
    }

    /// <summary>
    /// Decision starts as Idle, which RobotDecision ignores, and ShootStatusUpdata sets Rechange or
    /// Quite in the same call that switches to Decision.
    /// </summary>
    private enum RobotDecisionEnum
    {
        Idle,
        Rechange,
        Quite
    }
    public RobotStatusEnum RobotStatus = RobotStatusEnum.Shooting;
    private RobotDecisionEnum Decision;
    public UserData _user;
    private int[] gunValueList;
    private int BulletValue;
    public int[] ListCoin = {80000,160000,800000,1600000,3200000,8000000};
    private OnRobotActionWithIdDelegate _onQuit;
    private float RageCoolingDuration = 30;
    /// <summary>
    /// Rerolled by CheckShoot; while it is false, the shot loop sends the robot to rest instead of
    /// firing.
    /// </summary>
    private bool IsShoot=true;
    /// <summary>
    /// When true, the battery check is scheduled and cancelled alongside the gun and shoot checks;
    /// Start clears it on the Sollaren branch.
    /// </summary>
    private bool isAlwaysTripleGun = true;

    void Start () {
        if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
        {
            isAlwaysTripleGun = false; 
        }
	
	}
    void Update()
    {
        switch (RobotStatus)
        {
            case RobotStatusEnum.Idle:
                CancelInvke();
                break;
            case RobotStatusEnum.Shooting:
                StartInvke();
                break;
            case RobotStatusEnum.Decision:
                CancelInvke();
                RobotDecision();
                break;
        }
    }
    /// <summary>
    /// Stores the user and the quit callback, starts the shot loop after StartShoot's wait, and
    /// begins rage checks after 5 s at an interval drawn once here.
    /// </summary>
    public void Init(UserData user, OnRobotActionWithIdDelegate quitDelegate)
    {
        _user = user;
        _onQuit = quitDelegate;
        StartCoroutine(StartShoot());
        InvokeRepeating("CheckRageUpDate", 5, RandomFloat(GameCenter.ROBOT._RageDate.RageMaxDuration));
    }

    private IEnumerator StartShoot()
    {
        yield return new WaitForSeconds(2.0f);
        InvokeRepeating("ShootStatusUpdata", 0, 0.25f);
    }

    /// <summary>
    /// Switching to Idle first makes the next Update take the Idle branch, so each decision
    /// schedules its delayed DoQuite or DoRechange only once.
    /// </summary>
    private void RobotDecision()
    {
        switch (Decision)
        {
            case RobotDecisionEnum.Quite:
                RobotStatus = RobotStatusEnum.Idle;
                Invoke("DoQuite", RandomFloat(GameCenter.ROBOT.QuiteTimes));
                break;
            case RobotDecisionEnum.Rechange:
                RobotStatus = RobotStatusEnum.Idle;
                Invoke("DoRechange", GetBetween(GameCenter.ROBOT._RechangeDate.RechangeDuration.x, GameCenter.ROBOT._RechangeDate.RechangeDuration.y));
                break;
        }
    }

    /// <summary>
    /// Runs every frame while Shooting. The IsInvoking guard stops the checks from being
    /// rescheduled each frame, and each new schedule draws a fresh stop-shooting interval and
    /// resets IsShoot to true.
    /// </summary>
    private void StartInvke()
    {
        if (isAlwaysTripleGun)
        {
            if (!IsInvoking("CheckShoot") && !IsInvoking("CheckBattaryUpDate") && !IsInvoking("CheckGunValueUpDate"))
            {
                InvokeRepeating("CheckBattaryUpDate", 5, GameCenter.ROBOT._BattaryDate.BattaryDuration);
                InvokeRepeating("CheckGunValueUpDate", 5, GameCenter.ROBOT._GunDate.GunValueDuration);
                InvokeRepeating("CheckShoot", 20, GetBetween(GameCenter.ROBOT._ShootDate.IsStopShootDuration.x, GameCenter.ROBOT._ShootDate.IsStopShootDuration.y));
                IsShoot = true;
            }

        }
        else
        {
            if (!IsInvoking("CheckShoot") && !IsInvoking("CheckGunValueUpDate"))
            {
                InvokeRepeating("CheckGunValueUpDate", 5, GameCenter.ROBOT._GunDate.GunValueDuration);
                InvokeRepeating("CheckShoot", 20, GetBetween(GameCenter.ROBOT._ShootDate.IsStopShootDuration.x, GameCenter.ROBOT._ShootDate.IsStopShootDuration.y));
                IsShoot = true;
            }
        }
    }

    /// <summary>
    /// Runs every frame while Idle or Decision, and cancels only when every check of the current
    /// mode is scheduled.
    /// </summary>
    private void CancelInvke()
    {
        if (isAlwaysTripleGun)
        {
            if (IsInvoking("CheckShoot") && IsInvoking("CheckBattaryUpDate") && IsInvoking("CheckGunValueUpDate"))
            {
                CancelInvoke("CheckBattaryUpDate");
                CancelInvoke("CheckGunValueUpDate");
                CancelInvoke("CheckShoot");
            }
        }
        else
        {
            if (IsInvoking("CheckShoot") && IsInvoking("CheckGunValueUpDate"))
            {
                CancelInvoke("CheckGunValueUpDate");
                CancelInvoke("CheckShoot");
            }
        }
    }

    private void RobotStatusToDecision()
    {
        RobotStatus = RobotStatusEnum.Decision;
    }
    private void CheckShoot()
    {
        IsShoot = CheckProbability(GameCenter.ROBOT._ShootDate.ShootProbability);
    }
    private void CheckBattaryUpDate()
    {
       bool isUpDate= CheckProbability(GameCenter.ROBOT._BattaryDate.BatteryPorbability);
       if (isUpDate)
       {
           ChangeBattery();
       }
    }
    private void CheckGunValueUpDate()
    {
        bool isUpDate = CheckProbability(GameCenter.ROBOT._GunDate.GunValuePorbability);
        if (isUpDate)
        {
            ChangeGunvalue();
        }
    }
    private void CheckRageUpDate()
    {
        bool isUpDate = CheckProbability(GameCenter.ROBOT._RageDate.RageProbability);
        if (isUpDate)
        {
            ChangeRage();
        }
    }
    
    
    /// <summary>
    /// Rage doubles the bullet cost in CheckCoinIsEnough; rage checks pause while it lasts, and
    /// RemoveRageStatus runs after RageCoolingDuration seconds.
    /// </summary>
    private void ChangeRage()
    {
        GameCenter.UserOnRage(_user.userId, true);
        CancelInvoke("CheckRageUpDate");
        Invoke("RemoveRageStatus", RageCoolingDuration);
    }

    /// <summary>
    /// Restarts rage checks at once with a newly drawn interval, and the IsInvoking guard avoids a
    /// second repeating schedule.
    /// </summary>
    private void RemoveRageStatus()
    {
        GameCenter.UserOnRage(_user.userId, false);
        if (!IsInvoking("CheckRageUpDate"))
        {
            InvokeRepeating("CheckRageUpDate", 0, RandomFloat(GameCenter.ROBOT._RageDate.RageMaxDuration));
        }
    }
    private void ChangeBattery()
    {
        
        // Toggles between battery 0 and 1, and any index other than 0 becomes 0.
        int index = _user.batteryIndex == 0 ? 1 : 0;
            GameCenter.UserOnChangeBattery(_user.userId, index);
    }
    /// <summary>
    /// Steps one place up or down the weapon's gun value list and then clamps to the scene limits,
    /// with the maximum applied last. Example: list {10, 20, 50} at 50 with an upward roll gives
    /// index 3, which the end check pulls back to 2, so the value stays 50.
    /// </summary>
    private void ChangeGunvalue()
    {
        gunValueList = GameCenter.GD.GetWeaponGunValueList();
        int nowGunIndex = Zalretec.Base.GetArrayIndex(gunValueList, _user.nowGunValue);
        bool isAdd = CheckProbability(GameCenter.ROBOT._GunDate.GunRandomPorbability);
        int targetIndex = isAdd ? nowGunIndex + 1 : nowGunIndex - 1;
        targetIndex = targetIndex < 0 ? 0 : targetIndex;
        targetIndex = targetIndex == gunValueList.Length ? targetIndex - 1 : targetIndex;
        SceneInfo sceneInfo = GameCenter.NowSceneInfo;
        int tarGuValue = gunValueList[targetIndex];
        tarGuValue = Mathf.Max(sceneInfo.minGunValue, tarGuValue);
        tarGuValue = Mathf.Min(sceneInfo.maxGunValue, tarGuValue);


        _user.nowGunValue = tarGuValue;
    }

    private void DoQuite()
    {
        _onQuit(_user.userId);
    }

    /// <summary>
    /// Random.Range(0, 200) with ints yields 0 to 199. Indices 5, 4, 3, 2, 1 and 0 take 1, 8, 20,
    /// 30, 50 and 91 of those 200 outcomes, so a roll of 150 adds ListCoin[2]. Shooting then
    /// resumes.
    /// </summary>
    private void DoRechange()
    {
        int index = Random.Range(0, 200);

        if (index > 198)
        {
            index = 5;
        }
        else if (index > 190)
        {
            index = 4;
        }
        else if (index > 170)
        {
            index = 3;
        }
        else if (index > 140)
        {
            index = 2;
        }
        else if (index > 90)
        {
            index = 1;
        }
        else
        {
            index = 0;
        }
        GameCenter.UserOnCoinChange(_user.userId, _user.coin + ListCoin[index]);
        RobotStatusChangeToShooting();
    }

    private void ShootStatusUpdata()
    {
        if (RobotStatus== RobotStatusEnum.Shooting)
        {
            if (IsShoot)
            {
                // CheckCoinIsEnough also sets BulletValue, so it must run before the deduction
                // below.
                if (CheckCoinIsEnough())
                {
                    GameCenter.onRobotShoot(_user.userId, _user.nowGunValue);
                    GameCenter.UserOnCoinChange(_user.userId, _user.coin - BulletValue);
                }
                else
                {
                    RobotStatusToDecision();
                    if (CheckProbability(GameCenter.ROBOT._RechangeDate.RechangeProbability))
                    {
                        Decision = RobotDecisionEnum.Rechange;
                    }
                    else
                    {
                        Decision = RobotDecisionEnum.Quite;
                    }
                }

            }
            else
            {
                // While Idle, Update cancels the checks. After a RestDuration delay Shooting
                // resumes, and StartInvke then reschedules the checks and sets IsShoot back to
                // true.
                RobotStatus = RobotStatusEnum.Idle;
                Invoke("RobotStatusChangeToShooting", GetBetween(GameCenter.ROBOT._ShootDate.RestDuration.x, GameCenter.ROBOT._ShootDate.RestDuration.y));    

            }
        }
    }
    private void RobotStatusChangeToShooting()
    {
        RobotStatus = RobotStatusEnum.Shooting;
    }
    private float GetBetween(float min,float max)
    {
        float randnum = Random.Range(min, max);
        return randnum;
    }
    /// <summary>
    /// Random.Range gets ints here, so the result is a whole number from 1 to time − 1: time 10
    /// gives 1 to 9, and time 1 gives 1.
    /// </summary>
    private float RandomFloat(int time)
    {
        float randnum = Random.Range(1, time);
        return randnum;

    }
    /// <summary>
    /// Random.Range(0, 99) with ints yields 0 to 98, so p succeeds with chance p/99; 0 or less
    /// never succeeds, and 99 or more always does.
    /// </summary>
    private bool CheckProbability(int probability)
    {
        return Random.Range(0, 99) < probability ? true : false;
    }
    private bool CheckCoinIsEnough()
    {
        bool isEnough = false;
        int rage = 1;
        if (_user.rage)
            rage = 2;
        // Cost is battery ratio × scene ratio × gun value, doubled during rage, e.g. 1 × 2 × 100 ×
        // 2 = 400; a coin total equal to the cost is enough.
        BulletValue = _user.batteryInfo.gunRatio * GameCenter.NowSceneInfo.gunRatio * (_user.nowGunValue) * rage;

        isEnough = _user.coin >= BulletValue ? true : false;
        return isEnough;
    }
}
