/*
 * Applies incoming player events to the shared static game state and refreshes the matching UI:
 * the local player's currency, VIP, gun value, skills, mail, items, friends, rankings and timed
 * prizes, and the fire, chat, kills and level changes of everyone seated in the room. Seat
 * positions found by getUserIndexFromUserId are used as indices into ShipUserList and BatteryAll,
 * and BatteryIndexList maps a seat to the room position used for effects. Skill handlers keep
 * NowFireStatus, the SKILL panel and the FC fire loops in step, and spend an item when the skill
 * setting requires it. Robot seats are simulated locally: robotRoomIndexStorage,
 * robotBulletStorage and robotTargetFishStorage hold each robot's seat, bullets and target, and
 * InitRobotControl must create them before any robot method runs. A robot's bullet hit decides
 * kills, coin and experience here and feeds them back through the same handlers that server events
 * use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Security.Cryptography;
using DG.Tweening;
using System;

public partial class GameCenter : MonoBehaviour
{

    #region 玩家本身信息

    //金币变化
    public static void UserOnVoucherChange(string userId, int voucher)
    {

        // Only the local player's voucher is stored. The lobby panel is redrawn only when the
        // lobby view is actually showing; in any other state the value is just saved, for the next
        // panel refresh to pick up.
        if (IsState(SystemStatus.Lobby) && IsState(SystemLobbyStatus.InLobby))
        {
            if (IsUserMainUser(userId))
            {
                NowUser.voucher = voucher;
                if (UILOBBY != null)
                {
                    UILOBBY.SetUserInfo(NowUser);
                }
            }
        }
        else
        {
            if (IsUserMainUser(userId))
            {
                NowUser.voucher = voucher;
            }
        }
    }

    //我的Vip改变
    public static void UserOnVipChange(int charge, int vipLevel, int vipDayPrize, int vipUpPrize, int maxFriends)
    {
        // Every VIP change also marks the first task sign and first charge as done, since a VIP
        // change implies a charge has been made.
        NowUser.vipLevel = vipLevel;
        NowUser.totalCharge = charge;
        NowUser.vipDayPrize = vipDayPrize;
        NowUser.vipUpPrize = vipUpPrize;
        NowUser.maxFriends = maxFriends;
        NowUser.taskSign[0] = 1;
        NowUser.finishFirstCharge = true;

        // In a game the seat's battery shows the new VIP level; in the lobby the user panel is
        // redrawn. The shop is refreshed in every state.
        if (IsState(SystemStatus.Game))
        {
            int roomIndex = getUserIndexFromUserId(NowUser.userId);
            BatteryAll[roomIndex].OnVipChange(vipLevel);
        }
        else if (IsState(SystemStatus.Lobby))
        {
            if (UILOBBY != null)
            {
                UILOBBY.SetUserInfo(NowUser);
            }
        }

        WINDOW.OnRefresh(WindowType.ShopWindow);

    }

    //自己的炮台值变化
    public static void UserOnSetGunValue(int gunValue)
    {
        // A gun value is applied only if it is positive, within the user's own cap and within the
        // scene's range. For example, with a user cap of 500 and a scene range of 100 to 1000, 600
        // is rejected by the user cap and 50 by the scene minimum.
        if (gunValue <= NowUser.maxGunValue
            && gunValue > 0
            && gunValue <= NowSceneInfo.maxGunValue
            && gunValue >= NowSceneInfo.minGunValue)
        {
            BatteryAll[ShipNowUserIndex].OnSetGunValue(gunValue);
        }
    }

    public static void UserOnBatteryUpgrade(int gunValue)
    {
        // Captured before the cap is overwritten: it records whether the user was firing at the
        // old cap, which decides below whether a bound gun follows the new cap.
        bool max = NowUser.nowGunValue == NowUser.maxGunValue;
        NowUser.maxGunValue = gunValue;

        if (!NowBranchSetting.systemSetting.gunValueBindToUserLevel)
        {
            WINDOW.OnRefresh(WindowType.UpgradeWindow);
        }

        if (IsState(SystemStatus.Lobby))
        {
            // In the lobby, the layout is rechecked only when the new cap lands exactly on the
            // minimum gun value of the PVEMiddle or PVEPro scene.
            if (gunValue == GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue
            || gunValue == GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue)
            {
                if (UILOBBY != null) { UILOBBY.CheckLayout(); }
            }
        }
        else if (IsState(SystemStatus.Game))
        {
            // The new cap is above what this scene allows. Outside PK scenes a level-bound gun is
            // pinned to the scene maximum; otherwise the room-change confirmation is raised
            // instead.
            if (gunValue > NowSceneInfo.maxGunValue)
            {
                if (!NowSceneInfo.isPKScene)
                {

                    if (NowBranchSetting.systemSetting.gunValueBindToUserLevel)
                    {
                        UserOnSetGunValue(NowSceneInfo.maxGunValue);
                        NowUser.nowGunValue = NowSceneInfo.maxGunValue;

                    }
                    else
                    {
                        onUserGoNextRoomComfirm();
                    }
                }
            }
            else
            {
                // Within the scene range, a level-bound gun moves to the new cap only if it was
                // already at the old cap, so a user who had lowered the gun keeps their choice; an
                // unbound gun always moves to the new cap.
                if (NowBranchSetting.systemSetting.gunValueBindToUserLevel && max)
                {
                    UserOnSetGunValue(gunValue);
                    NowUser.nowGunValue = gunValue;
                }
                else if (!NowBranchSetting.systemSetting.gunValueBindToUserLevel)
                {
                    UserOnSetGunValue(gunValue);
                    NowUser.nowGunValue = gunValue;
                }
            }

        }
    }
    #endregion

    #region 其他人的信息

    //锁定鱼
    public static void UserOnLockFish(string userId, string fishId)
    {
        int index = getUserIndexFromUserId(userId);
        // Locks from users not found in a seat (index -1) are ignored.
        if (index >= 0)
        {
            FM.LockFish(userId, fishId);
        }

    }

    //开火
    public static void UserOnFire(string userId, Vector3 pos, int gunValue, string bulletId)
    {
        int index = getUserIndexFromUserId(userId);
        // Shots are dropped until the fish manager is registered or when the seat has no battery.
        // The shooter's current locked fish, possibly null, becomes the bullet's target, and the
        // seat's gun value is updated to the fired value.
        if (index >= 0 && FishManagerRegisted)
        {
            if (BatteryAll[index] != null)
            {
                FishControl targetFish = FM.GetUserLockFish(userId);
                ShipUserList[index].nowGunValue = gunValue;
                BatteryAll[index].OnFire(pos, gunValue, bulletId, targetFish);
            }
        }
    }

    //开火-鱼雷
    public static void UserOnFireTorpedo(string userId, Vector3 pos, TorpedoType type, string torpedoSign)
    {
        int index = getUserIndexFromUserId(userId);
        if (index >= 0)
        {
            BatteryAll[index].OnFireTorpedo(pos, type, torpedoSign);
        }
    }
    #endregion

    #region Skill

    //使用技能
    public static void UserOnUseSkill(SkillType type, bool isStart)
    {
        // Rage and Diamond are routed with the local user's id, so this dispatcher only drives the
        // local player; other skill types fall through and do nothing.
        switch (type)
        {
            case SkillType.Lock:
                UserOnUseSkillLock(isStart);
                break;
            case SkillType.Auto:
                UserOnUseSkillAuto(isStart);
                break;
            case SkillType.Rage:
                UserOnRage(NowUser.userId, isStart);
                break;
            case SkillType.Diamond:
                UserOnDiamond(NowUser.userId, isStart);
                break;
        }
    }

    //使用技能 -- 狂暴
    public static void UserOnRage(string userId, bool onRage)
    {
        int index = getUserIndexFromUserId(userId);
        if (index >= 0)
        {
            // The battery and seat data change for any seated user; the skill panel, fire status
            // and item use below happen only for the local seat.
            BatteryAll[index].OnRageState(onRage);
            ShipUserList[index].rage = onRage;
            if (index == ShipNowUserIndex)
            {
                NowFireStatus.isRageFire = onRage;
                // Skill status rule shared by all skills here: turning on gives Actived for a
                // skill used as a switch and ActiveStarted otherwise; turning off gives Enabled.
                SKILL.SetRage(onRage ? (GetSkillInfo(SkillType.Rage).useAsSwitch ? SkillStatus.Actived : SkillStatus.ActiveStarted) : SkillStatus.Enabled);
                if (onRage)
                {
                    SkillSettingInfo info_rage = GetSkillInfo(SkillType.Rage);
                    if (info_rage.needSendToServer)
                    {
                        // One rage item is consumed, and the skill panel updated only when that
                        // consumption succeeds. A non-switch skill then starts its own fire loop.
                        if (NowUser.UseItem("TOOLSRAGE", 1)) { SKILL.OnSkillUpdate(); }
                    }
                    if (!info_rage.useAsSwitch)
                    {
                        FC.StartRageFire();
                    }
                }
            }
        }
    }

    //使用技能 -- 连锁
    public static bool UserOnUseSkillLock(bool skillLock)
    {
        // Both the user record and the fire status carry the lock flag, so they are set together
        // before choosing a fish.
        NowUser.lockFish = skillLock;
        NowFireStatus.isLockFish = skillLock;

        SkillSettingInfo info_lock = GetSkillInfo(SkillType.Lock);

        if (skillLock)
        {
            // A target is picked before the lock fire loop starts. Turning the lock off clears the
            // locked fish by passing null. The method returns true on every path.
            FM.GetNextLockFish();
            if (!info_lock.useAsSwitch) { FC.StartLockFire(); }
            if (info_lock.needSendToServer && NowUser.UseItem("TOOLSLOCK", 1))
            {
                SKILL.OnSkillUpdate();
            }
        }
        else
        {
            onUserLockFish(null);
        }
        SKILL.SetLock(skillLock ? (GetSkillInfo(SkillType.Lock).useAsSwitch ? SkillStatus.Actived : SkillStatus.ActiveStarted) : SkillStatus.Enabled);

        return true;
    }

    //使用技能 -- 自动
    public static void UserOnUseSkillAuto(bool skillAuto)
    {
        NowFireStatus.isAutoFire = skillAuto;

        //跳过--连续技能启动机制
        if (IsSimplifyPackage)
        {
            // The simplified package skips item use and fire loops: auto fire is only flagged, and
            // the panel always shows Actived or Enabled.
            SKILL.SetAuto(skillAuto ? SkillStatus.Actived : SkillStatus.Enabled);
        }
        else
        {

            SKILL.SetAuto(skillAuto ? (GetSkillInfo(SkillType.Auto).useAsSwitch ? SkillStatus.Actived : SkillStatus.ActiveStarted) : SkillStatus.Enabled);

            if (skillAuto)
            {
                SkillSettingInfo info_auto = GetSkillInfo(SkillType.Auto);
                if (info_auto.needSendToServer)
                {
                    if (NowUser.UseItem("TOOLSAUTO", 1)) { SKILL.OnSkillUpdate(); }
                }
                if (!info_auto.useAsSwitch)
                {
                    FC.StartAutoFire();
                }
            }
        }
    }

    //使用技能 -- 钻石
    public static void UserOnDiamond(string userId, bool onDiamond)
    {
        int index = getUserIndexFromUserId(userId);
        if (index >= 0)
        {
            // The battery visual changes only when the state actually flips, so repeated on or off
            // events do not re-trigger it.
            if (onDiamond != ShipUserList[index].onDiamond)
            {
                (BatteryAll[index] as GameVariable.BatteryControl).OnDiamondState(onDiamond);
                ShipUserList[index].onDiamond = onDiamond;
            }

            if (index == ShipNowUserIndex)
            {
                // Diamond use consumes no item here; only the fire status, panel and, for
                // non-switch use, the fire loop are set for the local seat.
                NowFireStatus.isDiamondFire = onDiamond;
                SKILL.SetDiamond(onDiamond ? (GetSkillInfo(SkillType.Diamond).useAsSwitch ? SkillStatus.Actived : SkillStatus.ActiveStarted) : SkillStatus.Enabled);
                if (onDiamond)
                {
                    SkillSettingInfo info_diamond = GetSkillInfo(SkillType.Diamond);
                    if (!info_diamond.useAsSwitch)
                    {
                        FC.StartDiamondFire();
                    }
                }
            }
        }
    }

    //取消技能 -- 当炮台值减到0
    public static void UserOnCancelSkillWhenBulletNotEnough()
    {
        // Each running skill among auto, rage and diamond, in that order, is first switched off
        // locally and then reported as cancelled.
        if (NowFireStatus.isAutoFire)
        {
            UserOnUseSkill(SkillType.Auto, false);
            onUserCancelSkill(SkillType.Auto);
        }
        if (NowFireStatus.isRageFire)
        {
            UserOnUseSkill(SkillType.Rage, false);
            onUserCancelSkill(SkillType.Rage);
        }
        if (NowFireStatus.isDiamondFire)
        {
            UserOnUseSkill(SkillType.Diamond, false);
            onUserCancelSkill(SkillType.Diamond);
        }
    }

    #endregion

    #region Fish

    //展示鱼爆分 -- 比较特别的鱼 （比如F0018 -- 石化鱼）
    public static void CoinDropShow(string userId, string fishId, int coin, int hp)
    {
        FishControl fish = FM.GetFish(fishId);
        int userIndex = getUserIndexFromUserId(userId);
        // An unknown user id is logged and the call ends before any seat lookup.
        if (userIndex == -1)
        {
            Debug.Log("getUserIndexFromUserId _ error:" + userId);
            return;
        }
        int roomIndex = BatteryIndexList[userIndex];
        // The coin popup is shown only for fish with multiple colliders that provide an alternate
        // display id, and it is placed at the centre of the main collider.
        if (fish.IsMultipleColliders)
        {
            if (fish.IsAlterIdForCoinDropShow && fish.coinDropShowId != null)
            {
                ANI.ShowCoin(roomIndex, fish.MainBoxCollider.bounds.center, coin, fish.coinDropShowId);
            }
            else
            {
                Debug.Log("fish.coinDropShowId _ error");
            }
        }
    }

    //鱼死
    public static void UserOnFishDead(string userId, string fishId, int coin, int diamond, int ratio, IdWithCount[] items)
    {
        int userIndex = getUserIndexFromUserId(userId);
        int roomIndex = BatteryIndexList[userIndex];
        // Dropped items go to the local inventory only for the local player and not in the
        // simplified package; the skill panel is refreshed once after all items.
        if (IsUserMainUser(userId) && !IsSimplifyPackage)
        {
            if (items.Length > 0)
            {
                foreach (var item in items)
                {
                    NowUser.GetItem(item.id, item.count);

                    // The PK ticket promo is shown once per account: on the first PK ticket or
                    // fragment while PK is open, and the sign is recorded only if the game UI
                    // existed to show it.
                    if (!AllUserSignRecorder.getSign(NowUser.gameid, UserSignRecorderType.IsFinishPKPromoWithTicket) && IsPVPGameOpening(PVPGameType.PK))
                    {
                        if (item.id == "TICKET_PK_ENTRY" || item.id == "TICKET_PK_FRAG")
                        {
                            if (UIGAME != null)
                            {
                                UIGAME.ShowFirstGetTicket(item.id);
                                SetUserSignRecorder(UserSignRecorderType.IsFinishPKPromoWithTicket, true);
                            }
                        }
                    }
                }
                SKILL.OnSkillUpdate();
            }
        }

        FishControl fish = FM.GetFish(fishId);
        if (fish != null)
        {
            if (fish.fishInfo.size == FishSizeType.Large)
            {
                string torpedoReward = null;
                // Only the first torpedo item in the drop list is passed on as the reward shown
                // with the kill effect; null means no torpedo was dropped.
                string[] torpedoItemIdList = new string[] { "TORPEDO_1", "TORPEDO_2", "TORPEDO_3", "TORPEDO_4", "TORPEDO_5", "TORPEDO_6", };
                if (items.Length > 0)
                {
                    foreach (var item in items)
                    {
                        if (Array.IndexOf(torpedoItemIdList, item.id) >= 0)
                        {
                            torpedoReward = item.id;
                            break;
                        }
                    }
                }

                // For these three large fish types the local player sees the full-screen gold
                // effect with the ratio, and other players a bingo on their battery. Every other
                // large fish shows a bingo for any user.
                if (fish.fishType == "F014" || fish.fishType == "F016" || fish.fishType == "F018")
                {
                    if (IsUserMainUser(userId))
                    {
                        UIGAME.ShowGoldFishDeadEffect(coin, fish.fishType, torpedoReward, ratio);
                    }
                    else
                    {
                        BatteryAll[userIndex].ShowBingo(coin, torpedoReward);
                    }
                }
                else
                {
                    BatteryAll[userIndex].ShowBingo(coin, torpedoReward);
                }
            }
        }

        // The kill itself runs for every death event, whether or not the fish was found, with a
        // flag telling whether it belongs to the local player.
        FM.KillFish(ANI, roomIndex, fishId, coin, diamond, items, IsUserMainUser(userId));
    }
    #endregion

    #region Torpedo

    //鱼雷打中了某些鱼
    public static void UserOnTorpedoFishHit(string[] fishIdList)
    {
    }

    //鱼雷打死某些鱼
    public static void UserOnTorpedoFishDead(string userId, string[] fishIdList, int coin, int extCoin = 0)
    {
        int userIndex = getUserIndexFromUserId(userId);
        int roomIndex = BatteryIndexList[userIndex];

        // An empty list skips the kill call but still shows the award: the local seat through the
        // award animation, other seats through a bingo on their battery.
        if (fishIdList.Length > 0)
        {
            FM.KillTorpedoFishes(ANI, roomIndex, fishIdList);
        }
        if (userIndex == ShipNowUserIndex)
        {
            ANI.ShowAward(coin, extCoin);
        }
        else
        {
            BatteryAll[userIndex].ShowTorpedoBingo(coin, extCoin);
        }
    }

    #endregion

    #region Lottery
    public static void UserOnUpdateLotteryButton()
    {
        // The lottery button shows whether the user can draw, and the current hit count and limit.
        if (IsSimplifyPackage) { return; }
        UIGAME.UpdateLotteryButton(IsUserEnoughForLottery(),
                                   NowUser.LotteryFishHitCount,
                                   NowUser.LotteryFishHitLimit
        );
    }

    public static void UserOnOpenedLottery(int coin, int diamond, string item)
    {
        // The prize is chosen in priority order: an item id other than the literal "NULL" wins
        // with count 1; otherwise diamonds if positive; otherwise coin. For example coin 300,
        // diamond 0 and item "NULL" give COIN x300.
        string idPash = item;
        int countPush = 1;
        if (item != "NULL")
        {
            idPash = item;
            countPush = 1;
        }
        else if (diamond > 0)
        {
            idPash = "DIAMOND";
            countPush = diamond;
        }
        else
        {
            idPash = "COIN";
            countPush = coin;
        }

        IdWithCount result = new IdWithCount(idPash, countPush);

        Debug.Log(result.id + " " + result.count);
        UIGAME.LotteryResult(result);
    }

    #endregion

    #region Chat

    public static void UserOnChat(string userId, string Content)
    {
        int index = getUserIndexFromUserId(userId);
        if (index >= 0)
        {
            // Chat from users not found in a seat is ignored.
            BatteryAll[index].OnChat(Content);
        }
    }

    #endregion

    #region OL Prize

    public static void UserOnOnlinePrizeStart(OnlinePrizeStatus prizeStatus, int coin = 0, int time = 0)
    {
        // The time is taken as milliseconds from now. If the game scene is not ready the status
        // and coin are stored for later use; when ready the coin is stored and the UI updated
        // directly.
        NowOnlinePrizeETA = System.DateTime.Now.AddMilliseconds(time);

        if (gameSceneReady)
        {
            NowOnlinePrizeCoin = coin;
            UIGAME.SetOnlinePrize(prizeStatus, NowOnlinePrizeETA, coin);
        }
        else
        {
            NowOnlinePrizeState = prizeStatus;
            NowOnlinePrizeCoin = coin;
        }
    }

    public static void UserOnOnlinePrizeReady(string prizeId)
    {
        NowOnlinePrizeId = prizeId;
        // Ready is shown with the current time as ETA and the coin saved by the start event.
        UIGAME.SetOnlinePrize(OnlinePrizeStatus.Ready, DateTime.Now, NowOnlinePrizeCoin);
    }

    public static void UserOnOnlinePrizeGet()
    {

    }
    #endregion

    #region Bribery Prize

    public static void UserOnBriberyPrizeStatus(OnlinePrizeStatus prizeStatus, int nowBullet, int maxBullet, int time)
    {
        // The whole bribery state is always stored, so it survives the scene not being ready; the
        // UI and the progress timer start only once the game scene is ready.
        NowBriberyPrizeETA = System.DateTime.Now.AddMilliseconds(time);
        NowBriberyNowProgress = nowBullet;
        NowBriberyTarget = maxBullet;

        Debug.Log("Now Bribery Status : " + prizeStatus + "  NowBriberyPrizeETA :: " + NowBriberyPrizeETA.ToString());

        NowBriberyPrizeState = prizeStatus;

        if (gameSceneReady)
        {
            UIGAME.SetBriberyPrize(NowBriberyPrizeState, NowBriberyNowProgress, NowBriberyTarget, NowBriberyPrizeETA);
            TIMER.StartCheckBriberyPrizeProgress();
        }
    }

    public static void UserOnBriberyPrizeUpdate()
    {
        // Redraws progress from the stored values without changing them.
        UIGAME.SetBriberyPrizeProgress(NowBriberyNowProgress, NowBriberyTarget);
    }

    public static void UserOnBriberyPrizeGet()
    {
        // The progress timer is stopped first, then progress is forced to the target so the UI
        // shows a full, finished bar.
        TIMER.StopCheckBriberyPrizeProgress();
        NowBriberyNowProgress = NowBriberyTarget;
        NowBriberyPrizeState = OnlinePrizeStatus.Finish;
        UIGAME.SetBriberyPrize(NowBriberyPrizeState, NowBriberyNowProgress, NowBriberyTarget, NowBriberyPrizeETA);
    }

    #endregion

    #region Pvp Prize

    public static void UserOnQuitPvpSceneComfirm()
    {
        // Leaving PVP always returns to the lobby with the newbie scene detail.
        gotoScene(SystemSceneType.Lobby, SceneDetailType.PVENewbie);
    }

    //通知准备上pvp场了
    public static void UserOnSignedUpPvpReady()
    {
        // The PVP sign is set before loading so the scene load can tell this is a PVP entry.
        SystemPvpSign = GoToPvpStatus.OnGotoPVP;
        gotoScene(SystemSceneType.Game, NowPvpInfo.type);
    }

    //pvp 结束了 返回大厅
    public static void UserOnFinishPvpScene()
    {
        // The alert's confirm button runs UserOnQuitPvpSceneComfirm, sending the user back to the
        // lobby.
        ALERT.CreatWarningBox("本场PVP已经结束，赛果将通过邮件发送给您！", UserOnQuitPvpSceneComfirm, "PVP结束", "确定");
    }
    #endregion

    public static void UserOnSetSkillStatus(bool needReset = true)
    {
        // Auto, lock and rage are reset to Enabled. Torpedo is locked while a formation is
        // running, and in that case the next shot is forced to a normal bullet.
        SKILL.SetAuto(SkillStatus.Enabled, needReset);
        SKILL.SetLock(SkillStatus.Enabled, needReset);
        SKILL.SetRage(SkillStatus.Enabled, needReset);
        SKILL.SetTorpedo(SceneOnFormaiton ? SkillStatus.Lock : SkillStatus.Enabled);

        if (SceneOnFormaiton)
        {
            NowFireStatus.nextShoot = FireAmmoType.Bullet;
        }
    }

    #region Mail

    public static void UserOnReadMail(string mailId)
    {
        // Unknown mail ids are ignored. Only the mailbox or the friend message view is refreshed,
        // according to the mail type.
        if (NowUserMailList.ContainsKey(mailId))
        {
            MailInfo info = NowUserMailList[mailId];
            info.isRead = true;
            if (info.mailType == MailType.SystemMail)
            {
                WINDOW.OnRefreshSpecial(WindowType.MailBox, false);
            }
            else if (info.mailType == MailType.FriendMail)
            {
                WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.Message, false);
            }
        }
    }

    public static void UserOnGetMailItem(string mailId)
    {
        if (NowUserMailList.ContainsKey(mailId))
        {
            MailInfo info = NowUserMailList[mailId];
            // Coin and diamond entries are not added to the inventory here; every other item is.
            // The mail is then removed from the list and the mailbox refreshed.
            info.isGet = true;
            if (info.hasItem)
            {
                foreach (var item in info.items)
                {
                    if (item.id != "COIN" && item.id != "DIAMOND")
                    {
                        NowUser.GetItem(item);
                    }
                }
            }
            NowUserMailList.Remove(mailId);
            WINDOW.OnRefreshSpecial(WindowType.MailBox, true);
        }
    }

    public static void UserOnDeleteMail(string mailId)
    {
        if (NowUserMailList.ContainsKey(mailId))
        {
            MailInfo info = NowUserMailList[mailId];
            // The type is read before removal because it decides which window to refresh
            // afterwards.
            bool refreshSystemMail = (info.mailType == MailType.SystemMail);

            NowUserMailList.Remove(mailId);
            if (refreshSystemMail)
            {
                WINDOW.OnRefreshSpecial(WindowType.MailBox, true);
            }
            else
            {
                WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.Message, true);
            }
        }
    }

    public static void UserOnSendMail()
    {
        // Sending mail refreshes the friend message view and the bag.
        WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.Message, false);
        WINDOW.OnRefresh(WindowType.BagWindow);
    }

    #endregion

    #region Items

    public static void UserOnSaleItem(string itemId, int itemCount = 1)
    {
        // The item is used before its sale value is read. The shown total is sale value times
        // count; for example a value of 50 and a count of 3 show 150.
        NowUser.UseItem(itemId, itemCount);
        ItemInfo info = GD.GetItemInfo(itemId);
        ALERT.CreatWarningBox(DD.GetText("R_SaleFinish", (info.saleValue * itemCount).ToString()), null, DD.GetText("T_NormalAlert"), "确定");
        WINDOW.OnRefresh(WindowType.BagWindow);
    }

    public static void UserOnGiveItem(string itemId, int itemCount = 1)
    {
        // The gift removes the items locally, confirms, and refreshes the friend item box and the
        // bag.
        NowUser.UseItem(itemId, itemCount);
        ALERT.CreatWarningBox(DD.GetText("S_GiftFinish"), null, DD.GetText("T_NormalAlert"), "确定");
        WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.ItemBox);
        WINDOW.OnRefresh(WindowType.BagWindow);
    }

    #endregion



    #region Record

    public static void UserOnGetGiveRecorder(GiveRecorderInfo[] list, bool renewTime = true)
    {

        // With renewTime the list is cached with its fetch time; without it the list is only shown
        // and the cache time stays as it was.
        if (renewTime)
        {
            WhenUserGotGiveList = System.DateTime.Now;
            UserGotGiveListAtLeastOnce = true;
            UserGiveListStorage = list;
        }
        WINDOW.OnRefreshSpecial(WindowType.RecordBox, list);
    }
    #endregion

    #region TopBoard
    public static void UserOnGetTopDayList(TopBoardDayType type, TopBoardInfo[] list, TopBoardInfo self, bool renewTime = true)
    {
        if (renewTime)
        {
            // Each board type has its own cached record, which is updated in place when renewTime
            // is set.
            TopBoardLocalStorage data = getTopBoardByType(type);
            data.isAtLeastGotOnce = true;
            data.whenUserGotData = System.DateTime.Now;
            data.allData = list;
            data.selfData = self;
        }
        WINDOW.OnRefreshSpecial(WindowType.TopBoardDayBox, type, list, self);
    }
    #endregion

    #region Friend

    public static void UserOnGetRequestList(RequestInfo[] list, bool renewTime = true)
    {
        // Passing false re-displays a locally edited list without marking it as freshly fetched,
        // as UserOnDealRequest does.
        if (renewTime)
        {
            WhenUserGotRequestList = System.DateTime.Now;
            UserGotRequestListOnce = true;
            UserRequestListStorage = list;
        }
        WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.Request, list);
    }
    public static void UserOnGetFriendsList(FriendInfo[] list, bool renewTime = true)
    {
        if (renewTime)
        {
            WhenUserGotFriendsList = System.DateTime.Now;
            UserGotFriendsListOnce = true;
            UserFriendsListStorage = list;
        }
        // The cache always keeps the full list; the filter only affects what is shown. A user
        // matches when the filter text appears in the name or puid, compared case-sensitively.
        List<FriendInfo> filterList = new List<FriendInfo>();

        FriendInfo[] showList;
        if (string.IsNullOrEmpty(NowFriendFilterText))
        {
            showList = list;
        }
        else
        {
            if (list.Length > 0)
            {
                foreach (var item in list)
                {
                    if (
                        item.userName.IndexOf(NowFriendFilterText) >= 0
                        || item.puid.IndexOf(NowFriendFilterText) >= 0
                       )
                    {
                        filterList.Add(item);
                    }
                }
            }
            showList = filterList.ToArray();
        }

        WINDOW.OnRefreshSpecial(WindowType.FriendWindow, FriendViewType.Friend, showList);
    }

    public static void UserOnAddFriend()
    {
        // Adding a friend only confirms; the friend list is not refreshed here.
        ALERT.CreatWarningBox(DD.GetText("S_AddFrindFinish"), null, DD.GetText("T_NormalAlert"), "确定");
    }

    public static void UserOnRemoveFriend(string friendId)
    {
        // The friend is removed locally, then the stored list is re-shown with the current filter
        // without renewing the cache time.
        removeOneFriend(friendId);
        UserOnGetFriendsList(UserFriendsListStorage, false);
    }

    public static void UserOnDealRequest(string requsetId, bool isConfirm)
    {
        // The request is removed locally whether accepted or declined, then the stored list is
        // re-shown without renewing the cache time.
        removeOneRequest(requsetId);
        UserOnGetRequestList(UserRequestListStorage, false);
    }

    #endregion

    #region Store

    public static void UserOnWorldSpeaker()
    {
        // Only a confirmation alert is shown.
        ALERT.CreatWarningBox(DD.GetText("S_WorldSpeakerFinish"), null, DD.GetText("T_NormalAlert"), "确定");
    }

    public static void UserOnOpenPackage()
    {
        ALERT.CreatWarningBox(DD.GetText("S_OpenPackageFinish"), null, DD.GetText("T_NormalAlert"), "确定");
    }

    public static void UserOnBuyBattery(int batteryIndex)
    {
        // In a PK scene, buying battery 1 also switches the user to it at once.
        NowUser.AddBatteryToArmory(batteryIndex);
        WINDOW.OnRefresh(WindowType.BatteryManager);
        if (IsPKGameScene() && batteryIndex == 1)
        {
            onUserChangeBattery(1);
        }
    }
    #endregion

    #region Battery

    public static void UserOnChangeBattery(int batteryIndex)
    {
        // The battery is always stored on the user; fire rate, battery visual and triple setting
        // update only while actually in a game.
        NowUser.SetBattery(batteryIndex);

        if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame))
        {
            NowFireStatus.nowWeaponFireRate = NowUser.batteryInfo.fireRate;
            WINDOW.OnRefresh(WindowType.BatteryManager);
            int roomIndex = getUserIndexFromUserId(NowUser.userId);
            BatteryAll[roomIndex].OnSetBattery(NowUser.batteryInfo);

            // Battery 1 sets triple to 0 and every other battery to 1. Battery 1 is also the one
            // for which robot shots register three bullet ids.
            SKILL.SetTriple(batteryIndex == 1 ? 0 : 1);
        }

    }

    public static void UserOnChangeBattery(string userId, int batteryIndex)
    {

        // Another player's battery is first added to their armory so that setting it can succeed,
        // then shown on their seat.
        if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame))
        {
            int userIndex = getUserIndexFromUserId(userId);
            if (userIndex >= 0)
            {
                ShipUserList[userIndex].AddBatteryToArmory(batteryIndex);
                ShipUserList[userIndex].SetBattery(batteryIndex);
                BatteryAll[userIndex].OnSetBattery(ShipUserList[userIndex].batteryInfo);
            }
        }
    }
    #endregion

    #region User Level

    public static void UserOnLevelUp(int level, long exp, string userId, IdWithCount[] prize)
    {
        // Level and experience are applied to any seated user's data and battery display; only the
        // prize handling below is limited to the local player.
        int index = getUserIndexFromUserId(userId);
        ShipUserList[index].levelUp(level, exp);
        BatteryAll[index].OnUserLevelUp(level, exp, prize);

        bool needRefresh = false;
        if (prize.Length > 0)
        {
            foreach (var item in prize)
            {
                // Only bag items are added to the main user's inventory, and only when the level-up
                // is the main user's.
                if (IsUserMainUser(userId) && IsItemNeedGoBag(item.id))
                {
                    NowUser.GetItem(item);
                    needRefresh = true;
                }
            }
        }

        // The skill panel is refreshed once, only if at least one item went to the bag.
        if (needRefresh)
        {
            SKILL.OnSkillUpdate();
        }
    }

    //经验进度
    public static void UserOnLevelProgress(int exp, string userId)
    {
        int index = getUserIndexFromUserId(userId);
        int level = ShipUserList[index].level;
        long nowExp = ShipUserList[index].exp;
        long maxExp = GD.GetLevelMaxExp(level);
        // Experience is capped at the level's maximum. At the top level the cap is the bonus
        // maximum when that is open, otherwise 0. For example 80 exp plus 30 with a maximum of 100
        // stores 100.
        long wantExp = nowExp + exp;

        if (level == MaxLevelDefine.maxLevel)
        {
            if (MaxLevelDefine.isOpenBones)
            {
                maxExp = MaxLevelDefine.bounsMaxExp;
            }
            else
            {
                maxExp = 0;
            }
        }

        if (wantExp > maxExp) { wantExp = maxExp; }
        ShipUserList[index].exp = wantExp;
        BatteryAll[index].OnUserLevelProgress(wantExp);
    }
    #endregion

    #region Robot

    public static string getRobotName()
    {
        // Robot names come from the random name source.
        return RANDOMNAME.GetOneName();
    }

    public static bool onRobotShoot(string userId, int gunValue)
    {
        bool isRobotShootSuccess = false;

        // The id is made locally with the robot prefix, so hits by it can be told apart from
        // server bullets.
        string bulletId = getRobotBulletId();      //发射机器人子弹 假造子弹Id

        FishControl targetFish = getRobotTargetFish(userId);
        if (targetFish != null)
        {
            UserData info = getRobotUserInfo(userId);
            if (info != null)
            {
                // The bullet is stored with the robot's id and gun value. Battery 1 fires three
                // bullets, so two suffixed ids are stored as well. When no seat data is found
                // nothing is stored, and a later hit finds no owner for it.
                robotBulletStorage.Add(bulletId, new IdWithCount(userId, gunValue));

                if (info.batteryIndex == 1)
                {
                    robotBulletStorage.Add(bulletId + GS.TripleBulletIdSuffix[0], new IdWithCount(userId, gunValue));
                    robotBulletStorage.Add(bulletId + GS.TripleBulletIdSuffix[1], new IdWithCount(userId, gunValue));
                }
            }
            //机器人开火
            Vector3 fishPos = targetFish.gameObject.GetComponent<BoxCollider>().bounds.center;
            // The target's collider centre is converted to screen coordinates and passed as the
            // firing position, the same form player fire events use.
            Vector2 firePos = Camera.main.WorldToScreenPoint(fishPos);
            UserOnFire(userId, firePos, gunValue, bulletId);
            //增加机器人经验
            UserOnLevelProgress((int)Mathf.Ceil(gunValue / 1000f), userId);

            isRobotShootSuccess = true;
        }

        return isRobotShootSuccess;
    }

    public static bool onCheckRobotNeed(out int targetRoomIndex)
    {
        targetRoomIndex = -1;
        bool needRobot = false;
        // Seats are checked only while fewer robots exist than allowed. All four seats are
        // scanned, so the last empty one found becomes the target; with seats 1 and 3 empty it
        // returns 3.
        if (robotRoomIndexStorage.Count < NowBranchSetting.systemSetting.maxRobotCount)
        {
            for (int i = 0; i < 4; i++)
            {
                if (ShipUserList[i] == null || ShipUserList[i].userId == null)
                {
                    targetRoomIndex = i;
                    needRobot = true;
                }
            }
        }

        return needRobot;
    }

    public static void onRobotBulletHit(string bulletId, string fishId)
    {
        IdWithCount bulletInfo = getRobotBulletInfo(bulletId);
        // Bullets with no stored owner are ignored and stay out of storage cleanup.
        if (bulletInfo.id != null)
        {
            UserData userInfo = getRobotUserInfo(bulletInfo.id);
            if (userInfo != null)
            {
                int ratio = 1;
                int diamond = 0;
                IdWithCount[] item = new IdWithCount[] { };
                // The fish manager decides whether the fish dies and fills in ratio, diamonds and
                // items; the defaults hold only if it does not.
                if (FM.IsFishDead(fishId, out ratio, out diamond, out item))
                {
                    int rage = userInfo.rage ? 2 : 1;
                    // Coin is scene gun ratio times rage (2 when raging, else 1) times bullet gun
                    // value times fish ratio. For example 1 x 2 x 100 x 5 gives 1000.
                    int coinNum = NowSceneInfo.gunRatio * rage * bulletInfo.count * ratio;
                    UserOnFishDead(bulletInfo.id, fishId, coinNum, diamond, ratio, item);

                    ROBOT.OnRobotFishDead(userInfo.userId, coinNum, diamond);


                    // Above 45 the gun value is scaled by its square root, otherwise by a tenth
                    // rounded up: 100 gives 10, 45 gives 5, 30 gives 3. Experience is then scene
                    // ratio x fish ratio x this, so 1.2 x 5 x 10 gives 60.
                    float gunRatio = bulletInfo.count > 45 ?
                                     Mathf.Sqrt(bulletInfo.count) :
                                     Mathf.Ceil(bulletInfo.count / 10f);

                    //机器人升级
                    int exp = (int)(countExpRathioBySceneType() * ratio * gunRatio);
                    long maxExp = GD.GetLevelMaxExp(userInfo.level);
                    if (userInfo.exp + exp >= maxExp)
                    {
                        int level = (userInfo.level + 1);

                        // With a top level of 50, rising from 49 gives 50, which is set back to
                        // 49; rising from 50 gives 51, which is clamped to 50. The excess over the
                        // level maximum is carried as the new experience.
                        if (level == MaxLevelDefine.maxLevel) { level = MaxLevelDefine.maxLevel - 1; }
                        if (level >= MaxLevelDefine.maxLevel) { level = MaxLevelDefine.maxLevel; }

                        UserOnLevelUp(level, userInfo.exp + exp - maxExp, userInfo.userId, new IdWithCount[] { new IdWithCount("COIN", 1) });
                    }
                    else
                    {
                        UserOnLevelProgress(exp, userInfo.userId);
                    }
                }
            }
            // The bullet is forgotten after its hit, whether or not the fish died.
            robotBulletStorage.Remove(bulletId);
        }
    }

    private static float countExpRathioBySceneType()
    {
        // Newbie scenes give 1, middle scenes 1.2 and every other scene 1.5.
        float sceneRatio = 1f;

        switch (NowDetailSceneType)
        {
            case SceneDetailType.PVENewbie:
                sceneRatio = 1f;
                break;
            case SceneDetailType.PVEMiddle:
                sceneRatio = 1.2f;
                break;
            default:
                sceneRatio = 1.5f;
                break;
        }

        return sceneRatio;

    }

    public static void InitRobotControl()
    {
        // Creating new dictionaries discards all robot seats, bullets and targets held before.
        robotRoomIndexStorage = new Dictionary<string, int>();
        robotBulletStorage = new Dictionary<string, IdWithCount>();
        robotTargetFishStorage = new Dictionary<string, string>();
    }

    public static void onActiveRobot(int roomIndex)
    {
        // An occupied seat is left alone. The GUID id keeps the dictionary key unique.
        if (ShipUserList[roomIndex] != null && ShipUserList[roomIndex].userId != null) { return; }
        string robotId = Guid.NewGuid().ToString();
        Debug.Log("Add Robot : " + robotId);
        UserData robotInfo = ROBOT.OnRobotActive(robotId, roomIndex);
        // Joined as a robot, so the join does not unseat the robot just stored for this seat.
        robotRoomIndexStorage.Add(robotId, roomIndex);
        ShipUserJoin(roomIndex, robotInfo, true);
    }

    public static void onDeactiveRobot(int roomIndex)
    {
        // The seat is found by value in the robot seat map; its bookkeeping is cleared before the
        // robot and the seat user are removed.
        if (isRoomIndexTakenByRobot(roomIndex))
        {
            string robotId = getRobotUserIdByRoomIndex(roomIndex);
            if (robotId != null)
            {
                removeRobotRoomIndexStorage(robotId);
                removeRobotTargetFishStorage(robotId);
            }
            ROBOT.OnRobotDeactive(robotId);
            ShipUserLeft(robotId);
        }
    }

    public static void onDeactiveRobot(string robotId)
    {
        // Ids that are not robots are ignored; real robots are removed through their seat.
        if (robotRoomIndexStorage.ContainsKey(robotId))
        {
            onDeactiveRobot(robotRoomIndexStorage[robotId]);
        }
    }

    private static bool isRoomIndexTakenByRobot(int roomIndex)
    {
        // A linear search over seat values, so a seat holding no robot returns false.
        return robotRoomIndexStorage.ContainsValue(roomIndex);
    }

    private static void removeRobotRoomIndexStorage(string robotId)
    {
        robotRoomIndexStorage.Remove(robotId);
    }

    private static void removeRobotTargetFishStorage(string robotId)
    {
        robotTargetFishStorage.Remove(robotId);
    }

    private static string getRobotUserIdByRoomIndex(int roomIndex)
    {
        string robotId = null;
        // Returns the first robot found on the seat, or null.
        foreach (var item in robotRoomIndexStorage)
        {
            if (item.Value == roomIndex)
            {
                robotId = item.Key;
                break;
            }
        }
        return robotId;
    }

    private static bool isBulletFromRobot(string bulletId)
    {
        return bulletId.StartsWith(GS.RobotBulletIdPrefix);
    }

    private static IdWithCount getRobotBulletInfo(string bulletId)
    {
        // Defaults to no owner, with count 1, or the scene minimum gun value in a game. Only a
        // prefixed id that is still stored replaces this default.
        IdWithCount info = new IdWithCount(null, 1);

        if (IsState(SystemStatus.Game))
        {
            info.count = NowSceneInfo.minGunValue;
        }

        if (isBulletFromRobot(bulletId))
        {
            if (robotBulletStorage.ContainsKey(bulletId))
            {
                info = robotBulletStorage[bulletId];
            }
        }
        return info;
    }

    private static UserData getRobotUserInfo(string userId)
    {
        UserData info = null;
        int index = getUserIndexFromUserId(userId);

        if (index >= 0)
        {
            // Any seated user is found here, not only robots; null means the id has no seat.
            info = ShipUserList[index];
        }
        return info;
    }

    private static FishControl getRobotTargetFish(string userId)
    {
        //如果有目标
            //死亡 寻找下一个
            //活着 直接返回
        //没有目标
            //寻找目标
            //没有 返回null
        string fishId = null;
        // The first call for a robot adds an empty entry. A stored fish is kept while the manager
        // still has it; otherwise a large fish is preferred, then a middle one.
        if (!robotTargetFishStorage.ContainsKey(userId))
        {
            robotTargetFishStorage.Add(userId, fishId);
        }
        else
        {
            fishId = robotTargetFishStorage[userId];
        }

        FishControl fish = fishId == null ? null : FM.GetFish(fishId);
        if (fish == null)
        {
            fish = FM.GetTargetFish(FishSizeType.Large);
            if (fish == null)
            {
                fish = FM.GetTargetFish(FishSizeType.Middle);
            }
        }

        // The stored target is refreshed on every call and set to null when no fish was found.
        robotTargetFishStorage[userId] = fish == null ? null : fish.id;
        return fish;
    }

    private static string getRobotBulletId()
    {
        // The prefix is what isBulletFromRobot checks, and the GUID keeps each id unique in bullet
        // storage.
        return GS.RobotBulletIdPrefix + Guid.NewGuid().ToString();
    }

    #endregion

}
