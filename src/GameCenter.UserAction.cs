/*
 * Turns player input into server messages sent through POST.MsgOut, and applies server-driven
 * changes back to the local user, the ship seats and the lobby UI, all as static members of the
 * GameCenter partial class. Most onUser methods send a request, sometimes after a local guard, a
 * confirmation dialog or a throttle checked through isOutMessageProtectTime. The UserOn methods
 * apply results locally to NowUser, ShipUserList, BatteryAll, UILOBBY or WINDOW. Several list
 * requests reuse cached data while the last fetch is no older than GS.MessageProtectTimeInSecond.
 * Shared static state includes NowUser, NowSceneInfo, NowFireStatus and gunValueList, which is
 * filled from GD on first use.
 */
using System;
using System.Collections.Generic;
using Zalretec;
using UnityEngine;

public partial class GameCenter
{
    /// <summary>
    /// Sends the requested nickname and avatar index to the server only; the local copy is changed
    /// by UserOnUpdateUserInfo.
    /// </summary>
    public static void onUserUpdateUserInfo(string newName, int avatarIndex)
    {
        POST.MsgOut(NetMessageType.UserInfoUpdate,
            newName, avatarIndex);
    }

    public static void onUserRollDailyDial()
    {
        POST.MsgOut(NetMessageType.DailyDialRoll);
    }

    /// <summary>
    /// Steps the current gun value to the neighbouring entry among the values allowed by both the
    /// scene and the user, then applies it locally through UserOnSetGunValue. Scenes with a fixed
    /// gun value ignore the request.
    /// </summary>
    public static void onUserChangeGunValue(bool isPlus)
    {
        if (NowSceneInfo.fixedGunValue) return;

        //C:變更炮彈倍率
        List<int> validGunValueList = new List<int>();
        // The allowed range runs from the scene minimum up to the smaller of the user's maximum
        // and the scene's maximum.
        int minGunValue = NowSceneInfo.minGunValue;
        int maxGunValue = Mathf.Min(NowUser.maxGunValue, NowSceneInfo.maxGunValue);

        // gunValueList is loaded from GD once and then reused by both overloads.
        if (gunValueList == null)
            gunValueList = GD.GetWeaponGunValueList();

        // Keeps list values in [min, max) and stops right after the value equal to max, so with
        // list {1,10,50,100,500,1000}, min 10 and max 500 the result is {10,50,100,500}. Values
        // outside the range are skipped; if no value equals max, the loop runs to the end.
        for (int index = 0; index < gunValueList.Length; index++)
        {
            if (gunValueList[index] >= minGunValue && gunValueList[index] < maxGunValue)
            {
                validGunValueList.Add(gunValueList[index]);
            }
            else if (gunValueList[index] == maxGunValue)
            {
                validGunValueList.Add(gunValueList[index]);
                break;
            }
        }

        int[] validGunValueArray = validGunValueList.ToArray();
        int nowIndex = validGunValueArray.GetArrayIndex(NowUser.nowGunValue);
        // Going down from the first entry wraps to the last entry. Going up from the last entry
        // gives the smaller of the user's maximum and maxFrozeGunValue instead of wrapping. With
        // the example list and a current value of 100, prev is 50 and next is 500.
        int prevGunValue = nowIndex > 0 ? validGunValueArray[nowIndex - 1] : validGunValueArray[validGunValueArray.Length - 1];
        int nextGunValue = nowIndex < validGunValueArray.Length - 1 ? validGunValueArray[nowIndex + 1] : NowUser.maxGunValue > NowBranchSetting.systemSetting.maxFrozeGunValue ? NowBranchSetting.systemSetting.maxFrozeGunValue : NowUser.maxGunValue;
        int newGunValue = isPlus ? nextGunValue : prevGunValue;

        // A decrease that would land below maxFrozeGunValue is dropped and the value stays as it
        // is; increases are not checked here.
        if (!isPlus && newGunValue < NowBranchSetting.systemSetting.maxFrozeGunValue)
            return;

        NowUser.nowGunValue = newGunValue;
        UserOnSetGunValue(newGunValue);
    }
    /// <summary>
    /// Variant that steps through the whole gunValueList rather than a filtered list, writes
    /// NowUser.nowGunValue only on success and reports success through the return value.
    /// newGunValue starts as the current value, so a caller gets an unchanged value whenever false
    /// is returned.
    /// </summary>
    static bool onUserChangeGunValue(bool isPlus, out int newGunValue)
    {
        newGunValue = NowUser.nowGunValue;
        if (NowSceneInfo.fixedGunValue) return false;

        if (gunValueList == null)
            gunValueList = GD.GetWeaponGunValueList();

        int nowIndex = gunValueList.GetArrayIndex(NowUser.nowGunValue);
        // -1 marks that there is no neighbour in that direction at either end of the list; this
        // overload does not wrap.
        int prevGunValue = nowIndex > 0 ? gunValueList[nowIndex - 1] : -1;
        int nextGunValue = nowIndex < gunValueList.Length - 1 ? gunValueList[nowIndex + 1] : -1;
        int newGunValueNeedToSent = isPlus ? nextGunValue : prevGunValue;

        // This check runs before the -1 test, so a decrease below maxFrozeGunValue is refused the
        // same way as in the public overload.
        if (!isPlus && newGunValueNeedToSent < NowBranchSetting.systemSetting.maxFrozeGunValue)
            return false;

        bool isChangeble = false;
        if (newGunValueNeedToSent == -1)
            return isChangeble;

        // For an increase above the user's own maximum, the upgrade window opens when gun values
        // are not bound to user level, and the value never changes. Within the user's maximum but
        // above the scene's, a non-PK scene offers a move to another room through
        // onUserGoNextRoomComfirm. Otherwise the new value is applied.
        if (isPlus)
        {
            if (newGunValueNeedToSent > NowUser.maxGunValue)
            {
                if (!NowBranchSetting.systemSetting.gunValueBindToUserLevel)
                {
                    if (newGunValueNeedToSent <= NowSceneInfo.maxGunValue)
                    {
                        WINDOW.OnOnpenWindow(WindowType.UpgradeWindow);
                    }
                    else
                    {
                        WINDOW.OnOnpenWindow(WindowType.UpgradeWindow);
                    }
                }
            }
            else if (newGunValueNeedToSent > NowSceneInfo.maxGunValue)
            {
                if (!NowSceneInfo.isPKScene)
                    ALERT.CreatAlertBox(DD.GetText("S_GunVauleOverSceneLimit"), onUserGoNextRoomComfirm, DD.GetText("T_NormalAlert"), "确定", "取消", null);
            }
            else
            {
                isChangeble = true;
                newGunValue = newGunValueNeedToSent;
                NowUser.nowGunValue = newGunValueNeedToSent;
            }
        }
        else if (newGunValueNeedToSent >= NowSceneInfo.minGunValue)
        {
            // A decrease is applied only if it stays at or above the scene minimum.
            isChangeble = true;
            newGunValue = newGunValueNeedToSent;
            NowUser.nowGunValue = newGunValueNeedToSent;
        }

        return isChangeble;
    }
    /// <summary>
    /// Fires at the current mouse position; the overload below does the work.
    /// </summary>
    public static void onUserFire()
    {
        Vector3 newPos = Input.mousePosition;
        onUserFire(newPos);
    }

    /// <summary>
    /// Reports a shot to the server, then plays it locally and updates counters. The position is
    /// divided by screenScaleX and screenScaleY, and for seats with index above 1 it is mirrored
    /// against GS.ScreenWidth and GS.ScreenHeight. For example, pos (300,150) with scale 1 on a
    /// 1280×720 GS screen becomes "980,570". Despite its name, isMirror holds that "x,y" string.
    /// </summary>
    static void onUserFire(Vector3 pos)
    {
        string isMirror;
        Vector3 mappingScreenPos = Vector3.zero;
        mappingScreenPos.x = pos.x / screenScaleX;
        mappingScreenPos.y = pos.y / screenScaleY;
        if (ShipNowUserIndex > 1)
            isMirror = (GS.ScreenWidth - mappingScreenPos.x).ToString() + "," + (GS.ScreenHeight - mappingScreenPos.y).ToString();
        else
            isMirror = mappingScreenPos.x.ToString() + "," + mappingScreenPos.y.ToString();


        // The same bulletId goes to the server and to the local UserOnFire, so both sides share
        // one identifier for this bullet.
        string bulletId = GetBulletId();
        POST.MsgOut(
            NetMessageType.Shoot,
            NowUser.nowGunValue, isMirror, bulletId);

        UserOnFire(NowUser.userId, pos, NowUser.nowGunValue, bulletId);

        NowUserBulletFireCount++;

        // While the bribery prize is cooling down, each shot adds one to its progress toward
        // NowBriberyTarget.
        if (NowBriberyPrizeState == OnlinePrizeStatus.Cooldown)
        {
            NowBriberyNowProgress++;
            if (NowBriberyNowProgress == NowBriberyTarget)
            {
                NowBriberyNowProgress = NowBriberyTarget;
            }
        }
    }

    /// <summary>
    /// A null fish id is replaced with the string "NULL" before it is sent, passed to
    /// UserOnLockFish and stored, so NowFireStatus.lockFishId is not null after this call.
    /// </summary>
    static void onUserLockFish(string fishId)
    {
        fishId = fishId == null ? "NULL" : fishId;
        POST.MsgOut(NetMessageType.LockFish, fishId);
        UserOnLockFish(NowUser.userId, fishId);

        NowFireStatus.lockFishId = fishId;
    }

    /// <summary>
    /// Fires the torpedo chosen in NowFireStatus.torpedoType using a fresh GUID as its bullet id.
    /// It then returns the next shot to normal bullets and re-enables the torpedo skill.
    /// </summary>
    static void onUserFireTorpedo(Vector3 pos)
    {
        string bulletId = Guid.NewGuid().ToString();

        string isMirror;
        Vector3 mappingScreenPos = Vector3.zero;
        mappingScreenPos.x = pos.x / screenScaleX;
        mappingScreenPos.y = pos.y / screenScaleY;
        if (ShipNowUserIndex > 1)
            isMirror = (GS.ScreenWidth - mappingScreenPos.x).ToString() + "," + (GS.ScreenHeight - mappingScreenPos.y).ToString();
        else
            isMirror = mappingScreenPos.x.ToString() + "," + mappingScreenPos.y.ToString();

        UserOnFireTorpedo(NowUser.userId, pos, NowFireStatus.torpedoType, bulletId);
        NowFireStatus.nextShoot = FireAmmoType.Bullet;
        SKILL.SetTorpedo(SkillStatus.Enabled);
    }

    /// <summary>
    /// Turns the battery of the player's own seat toward pos; a seat with no battery is skipped.
    /// </summary>
    public static void onUserRotate(Vector3 pos)
    {
        var tempbattery = BatteryAll[ShipNowUserIndex];
        if (tempbattery != null)
            tempbattery.OnRotate(pos);
    }

    /// <summary>
    /// Returns true when the request was handled. None just switches the next shot back to bullets.
    /// Any other type fires at once at the centre of the screen if the user owns at least one of
    /// that torpedo; with none left, false is returned and nothing changes.
    /// </summary>
    static bool onUserUseSkillTorpedo(TorpedoType type)
    {
        switch (type)
        {
            case TorpedoType.None:
                NowFireStatus.nextShoot = FireAmmoType.Bullet;
                return true;

            default:
                int torpedoCount = NowUser.GetOneTorpedoCount(type);
                if (torpedoCount > 0)
                {
                    NowFireStatus.torpedoType = type;
                    // Screen.width / 2 uses integer division, so a 1081-pixel width gives x 540.
                    Vector3 pos = new Vector3(Screen.width / 2, Screen.height / 2, 0);
                    onUserFireTorpedo(pos);
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Switches the Lock skill on or off; the Diamond method below does the same for
    /// SkillType.Diamond.
    /// </summary>
    public static void onUserUseSkillLock(bool triggerOn)
    {
        if (triggerOn)
            onUserUseSkill(SkillType.Lock);
        else
            onUserCancelSkill(SkillType.Lock);
    }

    public static void onUserUseSkillDiamond(bool triggerOn)
    {
        if (triggerOn)
            onUserUseSkill(SkillType.Diamond);
        else
            onUserCancelSkill(SkillType.Diamond);
    }

    /// <summary>
    /// Starts a skill, but ignores the request in a PK game that has not started yet. Each skill
    /// type maps to a numeric id sent to the server and to a header passed to
    /// isOutMessageProtectTime as the throttle key.
    /// </summary>
    static void onUserUseSkill(SkillType type)
    {
        if (IsState(SystemStatus.Game) && IsPKGameScene() && !IsPKStart)
            return;

        int skillTypeId = 1;
        string skillMsgHeader = "SKILLLOCK";
        SkillSettingInfo skillInfo = GetSkillInfo(type);
        // A skill with no settings is treated as one that must go through the server.
        bool skillNeedJoinServer = skillInfo != null ? skillInfo.needSendToServer : true;
        switch (type)
        {
            case SkillType.Lock:
                skillTypeId = 1;
                skillMsgHeader = "SKILLLOCK";
                break;
            case SkillType.Auto:
                skillTypeId = 2;
                skillMsgHeader = "SKILLAUTO";
                break;
            case SkillType.Rage:
                skillTypeId = 3;
                skillMsgHeader = "SKILLRAGE";
                break;
            case SkillType.Diamond:
                skillTypeId = 4;
                skillMsgHeader = "SKILLDIAMOND";
                break;
            // Unknown types are sent as id 1 and keep the "SKILLLOCK" header.
            default:
                skillTypeId = 1;
                break;
        }

        // Simplified packages and skills that need no server apply the skill locally at once.
        // Server-bound skills only send SkillUse, and only when isOutMessageProtectTime returns
        // true for the header; no local change is made on that path.
        if (IsSimplifyPackage)
        {
            UserOnUseSkill(type, true);
        }
        else if (skillNeedJoinServer)
        {
            if (isOutMessageProtectTime(skillMsgHeader))
                POST.MsgOut(NetMessageType.SkillUse, skillTypeId);
        }
        else
        {
            UserOnUseSkill(type, true);
        }
    }

    /// <summary>
    /// Turns a skill off. Only skills marked both needSendToServer and useAsSwitch notify the
    /// server, and then the local cancel happens only if isOutMessageProtectTime allows the
    /// message. All other skills are cancelled locally right away. The cancel headers differ from
    /// the use headers.
    /// </summary>
    static void onUserCancelSkill(SkillType type)
    {
        SkillSettingInfo skillInfo = GetSkillInfo(type);
        if (skillInfo.needSendToServer && skillInfo.useAsSwitch)
        {
            int skillTypeId = 1;
            string skillMsgHeader = "SKILLLOCK";
            switch (type)
            {
                case SkillType.Lock:
                    skillTypeId = 1;
                    skillMsgHeader = "SKILLLOCKCANCEL";
                    break;
                case SkillType.Auto:
                    skillTypeId = 2;
                    skillMsgHeader = "SKILLAUTOCANCEL";
                    break;
                case SkillType.Rage:
                    skillTypeId = 3;
                    skillMsgHeader = "SKILLRAGECANCEL";
                    break;
                case SkillType.Diamond:
                    skillTypeId = 4;
                    skillMsgHeader = "SKILLDIAMONDCANCEL";
                    break;
                default:
                    skillTypeId = 1;
                    break;
            }

            if (isOutMessageProtectTime(skillMsgHeader))
            {
                POST.MsgOut(NetMessageType.SkillCancel, skillTypeId);
                UserOnUseSkill(type, false);
            }
        }
        else
        {
            UserOnUseSkill(type, false);
        }
    }

    /// <summary>
    /// Requests the next battery upgrade. In a game where that upgrade would exceed the scene's
    /// maximum gun value, the user is warned first, with PK-specific text in PK scenes, and the
    /// request is sent only on confirmation. Otherwise it is sent directly when the
    /// "BATTERYUPGRADE" throttle allows it. The confirmation path does not consult the throttle.
    /// </summary>
    public static void onUserUpgradeBattery()
    {
        int nextGunV = GD.GetNextWeaponUpgradeGunValue(NowUser.maxGunValue);
        if (IsState(SystemStatus.Game) && (nextGunV > NowSceneInfo.maxGunValue))
        {
            if (NowSceneInfo.isPKScene)
                ALERT.CreatAlertBox(DD.GetText("S_PKGunVauleOverSceneLimit"), onUserUpgradeBatteryConfirm, DD.GetText("T_NormalAlert"), "确定", "取消", null);
            else
                ALERT.CreatAlertBox(DD.GetText("S_GunVauleOverSceneLimit"), onUserUpgradeBatteryConfirm, DD.GetText("T_NormalAlert"), "确定", "取消", null);
        }
        else
        {
            if (isOutMessageProtectTime("BATTERYUPGRADE"))
                onUserUpgradeBatteryConfirm();
        }
    }

    /// <summary>
    /// The next upgrade value is computed again when the message is sent, so it follows
    /// NowUser.maxGunValue at confirm time, not at the time the dialog opened.
    /// </summary>
    static void onUserUpgradeBatteryConfirm()
    {
        POST.MsgOut(NetMessageType.BatteryUpgrade,
            GD.GetNextWeaponUpgradeGunValue(NowUser.maxGunValue));
    }

    /// <summary>
    /// Confirm callback for the over-limit gun value alert. It moves to the Pro PVE room if the
    /// user's maximum reaches that room's minimum, and to the Middle room otherwise; it does
    /// nothing outside the Game state.
    /// </summary>
    static void onUserGoNextRoomComfirm()
    {
        if (IsState(SystemStatus.Game))
        {
            var roomDetailType = SceneDetailType.PVEMiddle;
            if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue)
                roomDetailType = SceneDetailType.PVEPro;

            GotoGameScene(roomDetailType);
        }
    }

    public static void onUserOpenLottery(int index)
    {
        POST.MsgOut(NetMessageType.Lottery, index);
    }

    /// <summary>
    /// Opening the bag while owning a torpedo sets taskSign[1] and sends TaskSign 2 only the first
    /// time, because the flag must still be 0. Opening item exchange while the voucher notice is
    /// shown marks the voucher intro as finished. Both cases then recheck the notify signs.
    /// </summary>
    public static void onUserNotifyAction(UserTaskAction action)
    {
        switch (action)
        {
            case UserTaskAction.OpenBag:
                if (NowUser.taskSign[1] == 0 && NowUser.HasTorpedo())
                {
                    NowUser.taskSign[1] = 1;
                    POST.MsgOut(NetMessageType.TaskSign, 2);
                    CheckUserNotifySign();
                }
                break;
            case UserTaskAction.OpenItemExchange:
                if (NowUserNotifySign.notifyHasVoucher)
                {
                    SetUserSignRecorder(UserSignRecorderType.IsFinishFirstVoucherIntro, true);
                    CheckUserNotifySign();
                }
                break;
        }
    }

    /// <summary>
    /// Rate-limits chat: a message is sent only once RoomChatToleranceETA has passed, and the next
    /// allowed time becomes now plus RoomChatToleranceTime seconds. Returns whether the message was
    /// sent.
    /// </summary>
    public static bool onUserChat(string content)
    {
        if (RoomChatToleranceETA.IsNowPassedETA())
        {
            POST.MsgOut(NetMessageType.Chat, content);
            RoomChatToleranceETA = DateTime.Now.AddSeconds(RoomChatToleranceTime);
            return true;
        }
        return false;
    }
    //永久線上機率獎
    public static void onUserGetOnlinePrize()
    {
        POST.MsgOut(NetMessageType.GetOnlinePrize, NowOnlinePrizeId);
    }

    public static void onUserGetBriberyPrize()
    {
        POST.MsgOut(NetMessageType.GetBriberyPrize);
    }

    /// <summary>
    /// Requests a daily top board. If data was fetched before and is no older than
    /// GS.MessageProtectTimeInSecond, the cached lists go to UserOnGetTopDayList with false
    /// instead. With a 5-second window, data fetched 3 seconds ago is replayed from the cache, and
    /// data fetched 8 seconds ago is requested again.
    /// </summary>
    public static void onUserGetTopDayList(TopBoardDayType type)
    {
        TopBoardLocalStorage board = getTopBoardByType(type);
        if (board.isAtLeastGotOnce)
        {
            if (DateTime.Now.Subtract(board.whenUserGotData).TotalSeconds > GS.MessageProtectTimeInSecond)
            {
                POST.MsgOut(NetMessageType.TopBoardDay, board.index);
            }
            else
            {
                UserOnGetTopDayList(type, board.allData, board.selfData, false);
            }
        }
        else
        {
            POST.MsgOut(NetMessageType.TopBoardDay, board.index);
        }
    }

    public static void onUserCancelSignUpPvp()
    {
        POST.MsgOut(NetMessageType.SignUpCancel, NowPvpInfo.index);
    }

    public static void onUserReadMail(string mailId)
    {
        POST.MsgOut(NetMessageType.MailRead, mailId);
    }

    public static void onUserGetMailItem(string mailId)
    {
        POST.MsgOut(NetMessageType.MailGet, mailId);
    }

    public static void onUserDeleteMail(string mailId)
    {
        POST.MsgOut(NetMessageType.MailDelete, mailId);
    }

    public static void onUserSendMail(string recPuid, string content)
    {
        // The sender field is the user's nickname followed by the localized S_MessageIn text.
        POST.MsgOut(NetMessageType.MailSend, recPuid, NowUser.userNickname + DD.GetText("S_MessageIn"), content);
    }

    /// <summary>
    /// The sale is sent only when the user confirms the dialog. In the Sollaren branch the dialog
    /// shows the count, the item name and the total value; for example, saleValue 30 and count 3
    /// give 90. Other branches show a generic text.
    /// </summary>
    public static void onUserSaleItem(string itemId, int itemCount = 1)
    {
        if (IsNowBranch(BranchIdentifier.Sollaren))
        {
            ItemInfo item = GD.GetItemInfo(itemId);
            int totalValue = item.saleValue * itemCount;
            ALERT.CreatAlertBox(DD.GetText("R_SaleComfirm", itemCount.ToString(), item.name, totalValue.ToString()), delegate { POST.MsgOut(NetMessageType.ItemSale, itemId, itemCount); },
                DD.GetText("T_NormalAlert"), "确定", "取消", null);
        }
        else
        {
            ALERT.CreatAlertBox(DD.GetText("S_SaleComfirm"), delegate { POST.MsgOut(NetMessageType.ItemSale, itemId, itemCount); },
                DD.GetText("T_NormalAlert"), "确定", "取消", null);
        }
    }

    /// <summary>
    /// The gift fee is saleValue × count × giveTorpedoFee rounded with Mathf.RoundToInt; for
    /// example, 30 × 2 × 0.05 gives 3. A fee of 0 switches to the free-gift text. Coins are checked
    /// before the dialog; with too few coins a warning with the fee is shown and nothing is sent.
    /// </summary>
    public static void onUserGiveItem(string itemId, string puid, int itemCount = 1)
    {
        float dollarFee = GD.GetItemInfo(itemId).saleValue * itemCount * NowSystemSetting.giveTorpedoFee;
        int feeToInt = Mathf.RoundToInt(dollarFee);

        string comfirmText = DD.GetText("R_GiftComfirm", feeToInt.ToString());
        if (feeToInt == 0)
            comfirmText = DD.GetText("S_GiftComfirmFree");

        if (NowUser.coin >= feeToInt)
            ALERT.CreatAlertBox(comfirmText, delegate { POST.MsgOut(NetMessageType.ItemGive, itemId, puid, itemCount); },
                DD.GetText("T_NormalAlert"), "确定", "取消", null);
        else
            ALERT.CreatWarningBox(DD.GetText("R_GiftLessCoin", feeToInt.ToString()), null,
                DD.GetText("T_Warning"), "确定");
    }

    /// <summary>
    /// Same cache rule as the top board, applied to the give record list.
    /// </summary>
    public static void onUserGetGiveRecorder()
    {
        if (UserGotGiveListAtLeastOnce)
        {
            if (DateTime.Now.Subtract(WhenUserGotGiveList).TotalSeconds > GS.MessageProtectTimeInSecond)
            {
                POST.MsgOut(NetMessageType.UserGiveList);
            }
            else
            {
                UserOnGetGiveRecorder(UserGiveListStorage, false);
            }
        }
        else
        {
            POST.MsgOut(NetMessageType.UserGiveList);
        }
    }

    /// <summary>
    /// Same cache rule, applied to the request list; hasNewRequest skips the cache and always asks
    /// the server.
    /// </summary>
    public static void onUserGetRequestList(bool hasNewRequest = false)
    {
        if (hasNewRequest)
        {
            POST.MsgOut(NetMessageType.UserRequestList, 1, 99);
        }
        else if (UserGotRequestListOnce)
        {
            if (DateTime.Now.Subtract(WhenUserGotRequestList).TotalSeconds > GS.MessageProtectTimeInSecond)
            {
                POST.MsgOut(NetMessageType.UserRequestList, 1, 99);
            }
            else
            {
                UserOnGetRequestList(UserRequestListStorage, false);
            }
        }
        else
        {
            POST.MsgOut(NetMessageType.UserRequestList, 1, 99);
        }
    }

    /// <summary>
    /// Same as the request list, applied to the friend list, with hasNewFriend forcing a fetch.
    /// </summary>
    public static void onUserGetFriendList(bool hasNewFriend = false)
    {
        if (hasNewFriend)
        {
            POST.MsgOut(NetMessageType.UserFriendsList, 1, 110);
        }
        else if (UserGotFriendsListOnce)
        {
            if (DateTime.Now.Subtract(WhenUserGotFriendsList).TotalSeconds > GS.MessageProtectTimeInSecond)
            {
                POST.MsgOut(NetMessageType.UserFriendsList, 1, 110);
            }
            else
            {
                UserOnGetFriendsList(UserFriendsListStorage, false);
            }
        }
        else
        {
            POST.MsgOut(NetMessageType.UserFriendsList, 1, 110);
        }
    }

    /// <summary>
    /// Stores the filter text in NowFriendFilterText and, if asked, shows the list again through
    /// the normal cache rule, so a recent list may be redisplayed without a new request.
    /// </summary>
    public static void onUserFilteFriendList(string filteText, bool needShowList = true)
    {
        NowFriendFilterText = filteText;
        if (needShowList)
            onUserGetFriendList();
    }

    public static void onUserAddFriend(string puid)
    {
        POST.MsgOut(NetMessageType.UserAddFriend,
            puid);
    }

    public static void onUserFindFriend(string puid)
    {
        POST.MsgOut(NetMessageType.UserFindUser,
            puid);
    }

    /// <summary>
    /// Removal is sent only after the user confirms.
    /// </summary>
    public static void onUserRemoveFriend(string friendId)
    {
        ALERT.CreatAlertBox(DD.GetText("S_RemoveFrindComfirm"), delegate { POST.MsgOut(NetMessageType.UserRemoveFriend, friendId); },
            DD.GetText("T_NormalAlert"), "确定", "取消", null);
    }

    /// <summary>
    /// The decision is sent as 1 for accept and 0 for reject.
    /// </summary>
    public static void onUserDealRequest(string requsetId, bool isConfirm)
    {
        POST.MsgOut(NetMessageType.UserRequestDeal, requsetId, isConfirm ? 1 : 0);
    }

    public static void onUserUseWorldSpeaker(string content)
    {
        POST.MsgOut(NetMessageType.WorldSpeaker, content);
    }

    public static void onUserOpenPackage(string code)
    {
        POST.MsgOut(NetMessageType.OpenPackage, code);
    }

    /// <summary>
    /// The bank is entered only when the cooldown is over. Otherwise the bank-join error path runs
    /// locally with BANK_ON_COOLDOWN, and no message is sent.
    /// </summary>
    public static void onUserJoinBank()
    {
        if (IsBankFinishCoolDown())
        {
            GotoBank();
        }
        else
        {
            UserOnErrorRespones(NetMessageType.BankJoin, ErrorDefine.BANK_ON_COOLDOWN, true);
        }
    }

    public static void onUserLeaveBank()
    {
        POST.MsgOut(NetMessageType.BankLeave);
    }

    /// <summary>
    /// A purchase is requested only for a battery not yet owned; the change method below works only
    /// with an owned one.
    /// </summary>
    public static void onUserBuyBattery(int batteryIndex)
    {
        if (!NowUser.IsHaveBattery(batteryIndex))
            POST.MsgOut(NetMessageType.BatteryBuy,
                batteryIndex);
    }

    public static void onUserBuyBattery(string priceId)
    {
        POST.MsgOut(NetMessageType.BatteryBuyByPriceId,
            priceId);
    }

    public static void onUserChangeBattery(int batteryIndex)
    {
        if (NowUser.IsHaveBattery(batteryIndex))
            POST.MsgOut(NetMessageType.BatteryExchange,
                batteryIndex);
    }
    /// <summary>
    /// Toggles between battery 0 and battery 1. From 1 it switches to 0; from any other index it
    /// switches to 1. If battery 1 is not owned, only the buy request is sent.
    /// </summary>
    public static void onUserChangeBattery()
    {
        if (NowUser.batteryIndex == 1)
        {
            onUserChangeBattery(0);
        }
        else
        {
            if (!NowUser.IsHaveBattery(1))
            {
                POST.MsgOut(NetMessageType.BatteryBuy,
                    1);//拿1去買
            }
            else
            {
                onUserChangeBattery(1);
            }
        }
    }

    /// <summary>
    /// For the user's own bullet, one bullet is removed from the local list and the hit is reported
    /// only when a fish id is given. Bullets from other seats are handled only if they belong to a
    /// robot, and then locally through onRobotBulletHit.
    /// </summary>
    public static void onUserBulletHit(string fishId, string bulletId, bool isSelfMainUser)
    {
        if (isSelfMainUser)
        {
            RemoveBulletFromBulletList();
            if (fishId != null)
                POST.MsgOut(NetMessageType.BulletHit, fishId, bulletId);
        }
        else if (isBulletFromRobot(bulletId))
        {
            onRobotBulletHit(bulletId, fishId);
        }
    }

    /// <summary>
    /// The server identifies the item by item.index, which is sent after the contact fields.
    /// </summary>
    public static void onUserMarketExchange(MartItemInfo item, string name, string phone, string qq,string idCard)
    {
        POST.MsgOut(NetMessageType.MarketExchange, name, phone, qq, idCard, item.index);
    }

    /// <summary>
    /// Unknown event ids and public notices do nothing. Websites open in the external browser when
    /// the event id is listed in PromoEventOpenWebOutsideIdList, and in the in-game web view
    /// otherwise. Internal actions run locally, are reported to the server and close the events
    /// panel. Draw events only send a draw request.
    /// </summary>
    public static void onUserDealPromoEvent(string eventId)
    {
        PromoEventStatus promoEvent = getPromoEvent(eventId);
        if (promoEvent != null)
        {
            switch (promoEvent.eventType)
            {
                case PromoEventType.PublicNotice:
                    break;
                case PromoEventType.VisiteWebsite:
                    if (PromoEventOpenWebOutsideIdList.GetArrayIndex(promoEvent.eventId) >= 0)
                        Application.OpenURL(promoEvent.webUrl);
                    else
                        onUserOpenEventWebPage(promoEvent.webUrl);
                    break;
                case PromoEventType.InternalAction:
                    onUserInternalAction(promoEvent.actionType);
                    POST.MsgOut(NetMessageType.PromoEventAction, eventId);
                    UILOBBY.CloseEvents();
                    break;
                case PromoEventType.DrawReward:
                    POST.MsgOut(NetMessageType.PromoEventDraw, eventId);
                    break;
            }
        }
    }

    /// <summary>
    /// The web view is opened inside the UserOffTable callback, which sets GameWebType and calls
    /// CallAnroid with the URL built by onEvroTixGetPromoEventWebAcionUrl.
    /// </summary>
    public static void onUserOpenEventWebPage(string webUrl)
    {
        UserOffTable(delegate
        {
            GameWebType = GameWebViewType.WebEvent;
            Debug.Log("[GAMECENTER] OpenGameView :: Promo Event");
            CallAnroid("OpenGameView", onEvroTixGetPromoEventWebAcionUrl(webUrl, true));
        });
    }

    /// <summary>
    /// Acts only in the Lobby state, where WINDOW is used as a LobbyWindowControl. Room actions
    /// compare NowUser.maxGunValue with scene minimum gun values: Newbie only below the Middle
    /// minimum, Middle and both PVP modes at or above it, and Pro at or above the Pro minimum. A
    /// failed check shows a warning.
    /// </summary>
    public static void onUserInternalAction(InternalActionType type)
    {
        if (IsState(SystemStatus.Lobby))
        {
            LobbyWindowControl lobbyControl = (LobbyWindowControl)WINDOW;

            switch (type)
            {
                case InternalActionType.NoAction:
                    break;
                case InternalActionType.OpenMarketCoin:
                    lobbyControl.OpenShopCoin();
                    break;
                case InternalActionType.OpenMarketDiamond:
                    lobbyControl.OpenShopDiamond();
                    break;
                case InternalActionType.OpenUserBag:
                    lobbyControl.openWindowBag();
                    break;
                case InternalActionType.OpenPVENewbee:
                    if (NowUser.maxGunValue < GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVENewbie);
                    else
                        ALERT.CreatWarningBox(DD.GetText("S_ActionPVENewbeeFail"), null,
                            DD.GetText("T_NormalAlert"), "确定");
                    break;
                case InternalActionType.OpenPVEMiddle:
                    if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVEMiddle);
                    else
                        ALERT.CreatWarningBox(DD.GetText("S_ActionPVEMiddleFail"), null,
                            DD.GetText("T_NormalAlert"), "确定");
                    break;
                case InternalActionType.OpenPVEPro:
                    if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue)
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVEPro);
                    else
                        ALERT.CreatWarningBox(DD.GetText("S_ActionPVEProFail"), null,
                            DD.GetText("T_NormalAlert"), "确定");
                    break;
                case InternalActionType.OpenPVPFast:
                    if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
                        lobbyControl.openPVPFast();
                    else
                        ALERT.CreatWarningBox(DD.GetText("S_ActionPVEPVP"), null,
                            DD.GetText("T_NormalAlert"), "确定");
                    break;
                case InternalActionType.OpenPVPMaster:
                    if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
                        lobbyControl.openPVPGrand();
                    else
                        ALERT.CreatWarningBox(DD.GetText("S_ActionPVEPVP"), null,
                            DD.GetText("T_NormalAlert"), "确定");
                    break;
                case InternalActionType.OpenBatteryUpgrade:
                    lobbyControl.openWindowUpgrade();
                    break;
                case InternalActionType.OpenSetting:
                    lobbyControl.openWindowSetting();
                    break;
                case InternalActionType.OpenMail:
                    lobbyControl.openWindowMail();
                    break;
                case InternalActionType.OpenTopboard:
                    lobbyControl.openWindowRank();
                    break;
                // Chooses the highest PVE room the user qualifies for and falls back to Newbie, so
                // this case never shows a warning.
                case InternalActionType.OpenPVETop:
                    if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue)
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVEPro);
                    else if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVEMiddle);
                    else
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVENewbie);
                    break;
                case InternalActionType.OpenPromoEvents:
                    // If promo events have not arrived yet, the request is remembered in
                    // IsToShowPromoEventsAfterInit instead of opening the window.
                    if (IsGotPromoEvents)
                    {
                        lobbyControl.openWindowEventDefault();
                    }
                    else
                    {
                        IsToShowPromoEventsAfterInit = true;
                    }
                    break;
                case InternalActionType.OpenPromoEventsNotice:
                    lobbyControl.openWindowEvent(EventViewType.Notic);
                    break;
            }
        }
    }

    public static void onUserViewPromoEvent(string eventId)
    {
        readOneEvent(eventId);
    }

    /// <summary>
    /// The flag is cleared before the request is sent, so it is already false while the request is
    /// pending.
    /// </summary>
    public static void onUserGetHelpCoin()
    {
        IsUserCanGetHelpCoin = false;
        POST.MsgOut(NetMessageType.GetHelpCoin, NowUserHelpCoinToken);
    }

    public static void onUserGetVipDayPrize()
    {
        POST.MsgOut(NetMessageType.GetVipDayPrize);
    }

    public static void onUserGetVipUpPrize()
    {
        POST.MsgOut(NetMessageType.GetVipUpPrize);
    }

    public static void onUserEquipTorepdo(string torpedoName, bool isEquip = true)
    {
        POST.MsgOut(NetMessageType.EquipTorpedo, torpedoName, isEquip ? 1 : 0);
    }

    public static void onUserSendCharmGift(string puid, string giftId, int count, string pwd)
    {
        POST.MsgOut(NetMessageType.CharmGift, puid, giftId, count, pwd);
    }

    public static void onUserLobbyQuickModifySecondPass(string pwd)
    {
        POST.MsgOut(NetMessageType.LobbyQuickModifyPass, pwd);
    }

    public static void onUserBindWechat()
    {
        POST.MsgOut(NetMessageType.BindWechatState);
    }

    /// <summary>
    /// Sets IsOnBackStageAction and starts a 120-second WeChatIssue timeout before the call to the
    /// Android side.
    /// </summary>
    public static void onUserOpenWechat()
    {
        IsOnBackStageAction = true;
        SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.WeChatIssue);
        CallAnroid("OpenWechat");
    }

    /// <summary>
    /// Zeroes coin and diamond for each matching entry in NewbeeGiftList before the tutorial;
    /// UserOnGetTutorialGift later sets them to the gift counts. Other gift ids are ignored.
    /// </summary>
    public static void UserOnBeforTutorial()
    {
        foreach (var gift in NewbeeGiftList)
        {
            switch (gift.id)
            {
                case "COIN":
                    NowUser.coin = 0;
                    break;
                case "DIAMOND":
                    NowUser.diamond = 0;
                    break;
            }
        }
        UILOBBY.SetUserInfo(NowUser);
    }

    public static void UserOnOpenFirstChargeAfterLogin()
    {
        WINDOW.ShowFirstPayView();
        SaveLastShowFirstChargeTime();
    }

    /// <summary>
    /// Marks the tutorial finished, sends TaskSign 5 and moves to the lobby.
    /// </summary>
    public static void UserOnFinishTutorialScene()
    {
        IsNowUserFinishTutorial = true;
        POST.MsgOut(NetMessageType.TaskSign, 5);
        gotoScene(SystemSceneType.Lobby, SceneDetailType.PVENewbie);
    }

    /// <summary>
    /// Balances are set to each gift count rather than increased by it; for example, a COIN gift of
    /// 500 gives coin 500 whatever the previous value was.
    /// </summary>
    public static void UserOnGetTutorialGift()
    {
        foreach (var gift in NewbeeGiftList)
        {
            switch (gift.id)
            {
                case "COIN":
                    NowUser.coin = gift.count;
                    break;
                case "DIAMOND":
                    NowUser.diamond = gift.count;
                    break;
            }
        }
        if (UILOBBY != null)
        {
            UILOBBY.SetUserInfo(NowUser);
        }
        IsNowUserGetTutorialGift = true;
    }

    public static void UserOnOpenFirstCharge()
    {
        WINDOW.ShowFirstPayView();
    }

    public static void UserOnOpenDailyDial(int type = 0)
    {
        Debug.Log("[GAMECENTER] : Open Daily Dial Panel ");
        if (UILOBBY != null)
            UILOBBY.UserOnOpenDailyDial(type);
    }

    /// <summary>
    /// Requests a fresh item list, then passes the result id to the lobby panel if one exists.
    /// </summary>
    public static void UserOnDailyDialResult(string id)
    {
        Debug.Log("[GAMECENTER] : Roll Daily Dial Result " + id);
        POST.MsgOut(NetMessageType.ItemList);
        if (UILOBBY != null)
            UILOBBY.UserOnDailyDialResult(id);
    }

    /// <summary>
    /// Applies a name and avatar change locally, then refreshes both the lobby info and the window
    /// contents.
    /// </summary>
    public static void UserOnUpdateUserInfo(string newName, int avatarIndex)
    {
        NowUser.userNickname = newName;
        NowUser.userAvatorId = avatarIndex;
        if (UILOBBY != null)
            UILOBBY.SetUserInfo(NowUser);

        WINDOW.UpdateUserInfo();
    }

    /// <summary>
    /// Applies a coin balance in one of three ways. In a running game it updates the matching
    /// seat's data and battery display, but only if the user is seated and the scene is ready. In
    /// the lobby it updates only the main user's balance and refreshes the UI. In any other state
    /// it updates only the main user's balance, with no refresh.
    /// </summary>
    public static void UserOnCoinChange(string userId, int coin)
    {
        if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame))
        {
            int userIndex = getUserIndexFromUserId(userId);
            if (userIndex >= 0 && gameSceneReady)
            {
                ShipUserList[userIndex].coin = coin;
                BatteryAll[userIndex].OnCoinChange(coin);
            }
        }
        else if (IsState(SystemStatus.Lobby) && IsState(SystemLobbyStatus.InLobby))
        {
            if (IsUserMainUser(userId))
            {
                NowUser.coin = coin;
                if (UILOBBY != null)
                {
                    UILOBBY.SetUserInfo(NowUser);
                }
            }
        }
        else
        {
            if (IsUserMainUser(userId))
                NowUser.coin = coin;
        }

    }

    /// <summary>
    /// Same three-way update as coins. Afterwards the upgrade and triple-gun notices are rechecked
    /// in every state, even when no balance changed.
    /// </summary>
    public static void UserOnDiamondChange(string userId, int diamond)
    {
        if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame))
        {
            int userIndex = getUserIndexFromUserId(userId);
            if (userIndex >= 0 && gameSceneReady)
            {
                ShipUserList[userIndex].diamond = diamond;
                BatteryAll[userIndex].OnDiamondChange(diamond);
            }
        }
        else if (IsState(SystemStatus.Lobby) && IsState(SystemLobbyStatus.InLobby))
        {
            if (IsUserMainUser(userId))
            {
                NowUser.diamond = diamond;
                if (UILOBBY != null)
                {
                    UILOBBY.SetUserInfo(NowUser);
                }
            }
        }
        else
        {
            if (IsUserMainUser(userId))
                NowUser.diamond = diamond;
        }

        CheckUserNotifySignBatteryUpgrade();
        CheckUserNotifySignBuyTripleGun();
    }

    /// <summary>
    /// Same update for coupons, except that in a game only the seat data changes and no battery
    /// display is updated.
    /// </summary>
    public static void UserOnCouponsChange(string userId, int coupons)
    {
        if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame))
        {
            int userIndex = getUserIndexFromUserId(userId);
            if (userIndex >= 0 && gameSceneReady)
            {
                ShipUserList[userIndex].coupons = coupons;
            }
        }
        else if (IsState(SystemStatus.Lobby) && IsState(SystemLobbyStatus.InLobby))
        {
            if (IsUserMainUser(userId))
            {
                NowUser.coupons = coupons;
                if (UILOBBY != null)
                {
                    UILOBBY.SetUserInfo(NowUser);
                }
            }
        }
        else
        {
            if (IsUserMainUser(userId))
                NowUser.coupons = coupons;
        }
    }
}
