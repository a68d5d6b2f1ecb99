/*
 * Turns a NetMessageType plus a positional argument list into a Hashtable request for the server,
 * and reads string fields back out of Hashtables. getMessageHashtable first asks getMessageId for
 * the wire name and the action group and stores them under "type" and "ACTION_NAME". A switch on
 * the same type then copies each argument, as text, under the key that message expects.
 * getMessageId is a plain lookup from enum value to a fixed name; the action stays "USER_ACTION"
 * unless a case sets "SHIP_ACTION" or "SAMLL_GAME_ACTION". Both members are static and keep no
 * state, so the only order callers must keep is the order of arguments each case reads.
 */
using System.Collections;

/// <summary>
/// Package up an hashtable that represented message that will send to server
/// Or Hashtable message got from server
/// </summary>
public class PostOfficeWorker
{
    /// <summary>
    /// Reads one field of a Hashtable as a string. The fallback is returned only when the key is
    /// absent. A key that is present but holds a non-string value, such as a boxed int, yields null
    /// instead, because the cast uses as. Example: for {"code":"0"}, key "msg" and default "none",
    /// the result is "none"; for {"code":0} and key "code", the result is null.
    /// </summary>
    public static string getHashtableValue(Hashtable msg, string key, string defalutReturn = null)
    {
        // A null msg throws from ContainsKey, and a null key makes Hashtable throw
        // ArgumentNullException. A key stored with a null value passes the check and returns null
        // rather than the fallback.
        return msg.ContainsKey(key) ? msg[key] as string : defalutReturn;
    }

    /// <summary>
    /// Builds a complete request. Every result carries "type" and "ACTION_NAME", plus whatever
    /// fields the switch adds for this type. The params list is read strictly by position, and each
    /// element used is turned into text with ToString. Callers must therefore pass at least as many
    /// non-null arguments as the case reads: too few throws IndexOutOfRangeException, and a null
    /// element throws NullReferenceException. Extra arguments are ignored.
    /// </summary>
    public static Hashtable getMessageHashtable(NetMessageType type, params object[] list)
    {
        // A fresh table is made on each call, so the caller owns the result and may add or change
        // keys before sending without affecting other requests.
        var result = new Hashtable();
        // This starting value never reaches the table. getMessageId assigns its out parameter on
        // every path, so the action actually stored comes from that call.
        string action = "USER_ACTION";
        // The id lookup runs before the switch below. For a type that getMessageId does not know,
        // it logs and returns null, and the table then holds "type" with a null value, which
        // Hashtable.Add accepts.
        var msgid = getMessageId(type, out action);
        // The header keys "type" and "ACTION_NAME" are added with Add, which throws on a duplicate
        // key. No case below may reuse either name, and no case may add the same key twice.
        result.Add("type", msgid);
        result.Add("ACTION_NAME", action);
        //----------------------------------<Begin message details>----------------------------------------------//
        // specify message hash from NetMessageType
        switch (type)
        {
            //------------< user account >------------//
            case NetMessageType.TokenLogin:
                // Token login sends list[0] as token and list[1] as devicetype. TokenLoginDroid
                // below builds the same table with a third field, game_id from list[2]. Both map
                // to "check_token", so their tables differ only by game_id.
                result.Add("token", list[0].ToString());
                result.Add("devicetype", list[1].ToString());
                break;

            case NetMessageType.TokenLoginDroid:
                result.Add("token", list[0].ToString());
                result.Add("devicetype", list[1].ToString());
                result.Add("game_id", list[2].ToString());
                break;

            // Example: Login with ("player1", "pw") gives {type:"login",
            // ACTION_NAME:"USER_ACTION", user_name:"player1", password:"pw", plat_type:"1"}.
            // plat_type is fixed here, whereas EvroTixOrder takes it from the caller.
            case NetMessageType.Login:
                result.Add("user_name", list[0].ToString());
                result.Add("password", list[1].ToString());
                result.Add("plat_type", "1");
                break;

            // IntoShip is one of only two types, with LeftShip, whose action resolves to
            // "SHIP_ACTION". IntoShipCheck further down carries the same room_type field but stays
            // under "USER_ACTION".
            case NetMessageType.IntoShip:
                result.Add("room_type", list[0].ToString());
                break;

            // A case that holds only a break sends just the header fields. That is the same table
            // default produces, so removing such a case changes nothing in the result.
            case NetMessageType.GetUserInfo:
                break;

            //------------------< shooting msg >--------------------//
            case NetMessageType.LockFish:
                // fish_id comes from list[0]; a boxed number is formatted by ToString, so 42
                // becomes "42".
                result.Add("fish_id", list[0].ToString());
                break;

            case NetMessageType.RageFire:
                break;

            case NetMessageType.Shoot:
                // Shoot reads three arguments in the order bullet type, direction, bullet id.
                // Example: (2, 90, 15) gives bullet_type "2", direction "90" and bullet_id "15". A
                // float or double direction is formatted with the current culture by ToString, so
                // 1.5 may become "1,5" under a culture that uses a decimal comma.
                result.Add("bullet_type", list[0].ToString());
                result.Add("direction", list[1].ToString());
                result.Add("bullet_id", list[2].ToString());
                break;

            case NetMessageType.ShootTorpedo:
                result.Add("torpedo_sign", list[0].ToString());
                // list[1] is unboxed to TorpedoType before the lookup, so it must hold a boxed
                // TorpedoType; an unrelated boxed type throws InvalidCastException. Unlike the
                // other fields, torpedo_type stores the value returned by
                // GameCenter.GD.GetTorpedoItemId as it is, without ToString.
                result.Add("torpedo_type", GameCenter.GD.GetTorpedoItemId((TorpedoType)list[1]));
                result.Add("direction", list[2].ToString());
                break;

            //-----------------< hit fish msg >---------------------//
            case NetMessageType.BulletHit:
                // Argument order differs from key order here: list[0] is the fish id and list[1]
                // the bullet id, so a call passes the fish id first even though bullet_id is added
                // first. Hashtable keeps no insertion order anyway, so the order of the Add calls
                // does not matter.
                result.Add("bullet_id", list[1].ToString());
                result.Add("fish_id", list[0].ToString());
                break;

            case NetMessageType.TorpedoHit:
                result.Add("torpedo_sign", list[0].ToString());
                // fish_ids is a single field built from list[1].ToString(). A string passes
                // through unchanged, but an array or List would yield its type name, so the ids
                // must arrive already joined into one string.
                result.Add("fish_ids", list[1].ToString());
                break;

            case NetMessageType.TorpedoHitSingle:
                // TorpedoHitSingle reads its torpedo type from list[0], not list[1] as
                // ShootTorpedo does, and applies the same unboxing and lookup. Unlike TorpedoHit,
                // it has no torpedo_sign.
                result.Add("torpedo_type", GameCenter.GD.GetTorpedoItemId((TorpedoType)list[0]));
                result.Add("fish_ids", list[1].ToString());
                result.Add("direction", list[2].ToString());
                break;

            //--------------------< item msg >----------------------//
            case NetMessageType.ItemList:
                break;

            //---------------------< battery msg >------------------//
            case NetMessageType.BatteryUpgrade:
                // BatteryUpgrade needs only the target gun_value, taken from list[0], and is sent
                // as "battery_upgrade".
                result.Add("gun_value", list[0].ToString());
                break;

            //-------------------< ship sys msg >--------------------//
            case NetMessageType.LeftShip:
                break;

            case NetMessageType.RoomCount:
                break;

            case NetMessageType.RoomCountNew:
                break;

            //------------------< fishing lottery msg >----------------//
            case NetMessageType.Lottery:
                // lottery_type comes from list[0]; a missing argument throws
                // IndexOutOfRangeException before anything is returned.
                result.Add("lottery_type", list[0].ToString());
                break;

            //------------------< recharge msg >----------------//
            case NetMessageType.Buy:
                // Buy sends buy_rmb and buy_type from list[0] and list[1]. EvroTixOrder below
                // reuses both keys in the same positions and adds order and plat_type.
                result.Add("buy_rmb", list[0].ToString());
                result.Add("buy_type", list[1].ToString());
                break;

            //-----------------< pvp msg >--------------------//
            // send pk matching request
            case NetMessageType.SignUpPvp:
                // SignUpPvp and SignUpCancel both send pvp_type from list[0] but map to different
                // ids, "signup_pvp" and "signup_pvp_cancel".
                result.Add("pvp_type", list[0].ToString());
                break;

            // send grand pk matching request
            case NetMessageType.SignUpGrand:
                // SignUpGrand sends headers only, although the PvP cases around it carry pvp_type.
                break;

            // send pk request cancel
            case NetMessageType.SignUpCancel:
                result.Add("pvp_type", list[0].ToString());
                break;

            //-----------------< mail msg >--------------------//
            // send mail list request
            case NetMessageType.MailList:
                // This is a paging request: list[0] is page_num and list[1] is row_count. Example:
                // (2, 20) gives page_num "2" and row_count "20". UserRequestList and
                // UserFriendsList further down use the same two keys in the same order.
                result.Add("page_num", list[0].ToString());
                result.Add("row_count", list[1].ToString());
                break;

            case NetMessageType.MailRead:
                // MailRead, MailGet and MailDelete build identical tables apart from "type", and
                // each takes only the mail id at list[0]. MailDelete's id is "mail_remove".
                result.Add("mail_id", list[0].ToString());
                break;

            case NetMessageType.MailGet:
                result.Add("mail_id", list[0].ToString());
                break;

            case NetMessageType.MailDelete:
                result.Add("mail_id", list[0].ToString());
                break;

            case NetMessageType.MailSend:
                // MailSend needs three arguments: recipient id, title and content. Strings pass
                // through ToString unchanged, so an empty title is sent as an empty string, while
                // a null title throws.
                result.Add("rec_puid", list[0].ToString());
                result.Add("title", list[1].ToString());
                result.Add("content", list[2].ToString());
                break;

            case NetMessageType.PvpGrandQuery:
                break;

            //--------------------------< item sale >---------------------------//
            case NetMessageType.ItemSale:
                // ItemSale and ItemGive both carry item_id and item_num, but in different
                // positions. item_num is list[1] for a sale and list[2] for a gift, where list[1]
                // holds the receiver's puid.
                result.Add("item_id", list[0].ToString());
                result.Add("item_num", list[1].ToString());
                break;

            //------------------< item give to other user >------------------//
            case NetMessageType.ItemGive:
                result.Add("item_id", list[0].ToString());
                result.Add("puid", list[1].ToString());
                result.Add("item_num", list[2].ToString());
                break;

            case NetMessageType.UserGiveList:
                break;

            //--------------------<Skill msg >---------------------//
            case NetMessageType.SkillUse:
                result.Add("skill_type", list[0].ToString());
                break;

            case NetMessageType.GetOnlinePrize:
                // The key is the generic "id", taken from list[0]; OfflineSalingSet below also
                // uses "id".
                result.Add("id", list[0].ToString());
                break;

            //------------------< chat msg >-----------------------//
            case NetMessageType.Chat:
                // Chat and WorldSpeaker both send their text under "content", the same key
                // MailSend uses for the mail body.
                result.Add("content", list[0].ToString());
                break;
            //------------------< board msg >---------------------//
            case NetMessageType.TopBoardDay:
                result.Add("top_type", list[0].ToString());
                break;
            //------------------< profile msg >-----------------//
            case NetMessageType.UserInfoUpdate:
                // Profile update takes the new name at list[0] and the avatar index at list[1];
                // both arguments are required.
                result.Add("name", list[0].ToString());
                result.Add("avatar_index", list[1].ToString());
                break;

            //------------------< friends system msg >-----------------//
            case NetMessageType.UserRequestList:
                result.Add("page_num", list[0].ToString());
                result.Add("row_count", list[1].ToString());
                break;
            case NetMessageType.UserFriendsList:
                result.Add("page_num", list[0].ToString());
                result.Add("row_count", list[1].ToString());
                break;
            case NetMessageType.UserAddFriend:
                // UserAddFriend and UserFindUser both send puid from list[0]. UserRemoveFriend
                // names its field differently, and UserRequestDeal sends two fields.
                result.Add("puid", list[0].ToString());
                break;
            case NetMessageType.UserFindUser:
                result.Add("puid", list[0].ToString());
                break;
            case NetMessageType.UserRemoveFriend:
                // friend_id, rather than puid, identifies the friend to remove.
                result.Add("friend_id", list[0].ToString());
                break;
            case NetMessageType.UserRequestDeal:
                // UserRequestDeal sends req_id from list[0] and flag from list[1], and both are
                // required.
                result.Add("req_id", list[0].ToString());
                result.Add("flag", list[1].ToString());
                break;

            //-------------------------< EvroTix msg >-------------------------------//
            // obsolete
            case NetMessageType.EvroTixOrder:
                // EvroTixOrder reads four arguments: amount, buy type, order and plat_type. Unlike
                // Login, plat_type comes from the caller rather than being fixed at "1".
                result.Add("buy_rmb", list[0].ToString());
                result.Add("buy_type", list[1].ToString());
                result.Add("order", list[2].ToString());
                result.Add("plat_type", list[3].ToString());
                break;

            case NetMessageType.EvroTixBuy:
                result.Add("order", list[0].ToString());
                // This is the only optional argument in the switch. ios_order is added only when a
                // second element exists and is not null, so EvroTixBuy can be called with one
                // argument. Example: ("A1") gives just order "A1"; ("A1", null) gives the same;
                // ("A1", "R9") adds ios_order "R9".
                if (list.Length > 1 && list[1] != null)
                    result.Add("ios_order", list[1].ToString());   // 苹果支付SDK里对应的订单信息
                break;

            case NetMessageType.EvroTixUpdatePassword:
                // EvroTixUpdatePassword and SollaRenSetSecondPassword both use the key password,
                // the same key Login uses. Their ids differ: "password_update" and
                // "set_secondary_password".
                result.Add("password", list[0].ToString());
                break;

            //--------------------------------< task sign >--------------------------------------//
            case NetMessageType.TaskSign:
                // seq comes from list[0]; the id for this type is "newtask".
                result.Add("seq", list[0].ToString());
                break;

            //--------------------------------< World speaker >----------------------------------//
            case NetMessageType.WorldSpeaker:
                result.Add("content", list[0].ToString());
                break;

            //--------------------------------< Activity logic >----------------------------------//
            case NetMessageType.OpenPackage:
                // code is taken from list[0]. SimplifyFastRegister also uses a code key, at
                // list[2].
                result.Add("code", list[0].ToString());
                break;

            //-------------------------------< bank >---------------------------------------------//
            case NetMessageType.BankJoin:
                // In the bank group, join, leave, password state and query send only headers.
                // Deposit and draw carry score, and draw also requires pwd at list[1].
                break;

            case NetMessageType.BankLeave:
                break;

            case NetMessageType.BankDeposit:
                result.Add("score", list[0].ToString());
                break;

            case NetMessageType.BankDraw:
                result.Add("score", list[0].ToString());
                // Example: BankDraw with (5000, "1234") gives score "5000" and pwd "1234" under id
                // "safe_coin_out". BankDeposit with (5000) gives only score, under "safe_coin_in".
                result.Add("pwd", list[1].ToString());
                break;

            case NetMessageType.BankCheckPassStatus:
                break;

            case NetMessageType.BankQuery:
                break;

            // Two enum values share this body and build the same field from list[0]. Their tables
            // differ only in "type": "safe_pwd_modify" for the bank and "sec_pwd_modify" for the
            // lobby.
            case NetMessageType.BankQuickModifyPass:
            case NetMessageType.LobbyQuickModifyPass:
                result.Add("pwd", list[0].ToString());
                break;

            case NetMessageType.SystemConfig:
                break;

            //----------------------------------------------------------------------------------//
            case NetMessageType.BatteryBuy:
                // BatteryBuy and BatteryExchange send the same battery_type key from list[0].
                // BatteryBuyByPriceId sends price_id instead, as BuyWeaponView does.
                result.Add("battery_type", list[0].ToString());
                break;

            case NetMessageType.BatteryBuyByPriceId:
                result.Add("price_id", list[0].ToString());
                break;

            case NetMessageType.BatteryExchange:
                result.Add("battery_type", list[0].ToString());
                break;

            // MarketExchange reads five positional arguments, list[0] through list[4], in the
            // order name, phone, qq, id_card, item_type. Passing four or fewer throws before the
            // table is returned.
            case NetMessageType.MarketExchange:
                result.Add("name", list[0].ToString());
                result.Add("phone", list[1].ToString());
                result.Add("qq", list[2].ToString());
                result.Add("id_card", list[3].ToString());
                result.Add("item_type", list[4].ToString());
                break;

            case NetMessageType.GetBriberyPrize:
                break;

            case NetMessageType.PromoEventsInit:
                break;

            case NetMessageType.PromoEventDraw:
                // PromoEventDraw and PromoEventAction send the same event_id field and differ only
                // in id; PromoEventUpdate sends none.
                result.Add("event_id", list[0].ToString());
                break;

            case NetMessageType.PromoEventAction:
                result.Add("event_id", list[0].ToString());
                break;

            case NetMessageType.PromoEventUpdate:  // 该消息同PromoEventAction差不多一样，但是该消息定义成直接刷新而Action需要提示。
                break;

            case NetMessageType.SollaRenBuy:
                // SollaRenBuy and SollaRenIosPayMoney both start with order_id at list[0]; the iOS
                // variant adds two more fields from list[1] and list[2].
                result.Add("order_id", list[0].ToString());
                break;

            case NetMessageType.GetHelpCoin:
                // GetHelpCoin reuses the key token, the same key the token logins use, but under
                // id "receive_help_coin".
                result.Add("token", list[0].ToString());
                break;

            case NetMessageType.GetVipDayPrize:
                break;
            case NetMessageType.GetVipUpPrize:
                break;

            case NetMessageType.PKMatchCheckTickets:
                break;
            case NetMessageType.PKMatchSignup:
                // PKMatchSignup and PKSignupCancel share room_type at list[0]; the cancel also
                // needs list[1].
                result.Add("room_type", list[0].ToString());                            // 6为renjiangpk，7为hufapk
                break;
            case NetMessageType.PKUserJoinReady:
                break;
			// 取消匹配
			case NetMessageType.PKSignupCancel:
				result.Add("room_type", list[0].ToString());		// 6为renjiangpk，7为hufapk
				// wait_long_enough is list[1].ToString(). A bool argument would be sent as "True"
				// or "False", so the numeric form noted here needs an int or string argument.
				result.Add("wait_long_enough", list[1].ToString());		// 1表示对方等待时间足够长了
				break;
			// 获取市场皮肤信息
			case NetMessageType.GetWeaponViewMarket:
				break;
			// 获取玩家拥有的皮肤信息
			case NetMessageType.GetUserOwnWeaponViewList:
				break;
			// 购买皮肤
			case NetMessageType.BuyWeaponView:
				// price_id comes from list[0]; it is the same key as in BatteryBuyByPriceId, but
				// under id "skin_buy".
				result.Add("price_id", list[0].ToString());
				break;
			// 切换皮肤
			case NetMessageType.ChangeWeaponView:
				// skin_pojo_id is taken from list[0] and sent under id "skin_change".
				result.Add("skin_pojo_id", list[0].ToString());
				break;
            case NetMessageType.PKSkillUse:
                // PKSkillUse needs the skill name and a user id, whereas SkillUse and SkillCancel
                // send a single skill_type.
                result.Add("skill_name", list[0].ToString());
                result.Add("user_id", list[1].ToString());
                break;

            // 鱼牌贮奖池请求数据
            case NetMessageType.JackPool:
                // The field name equals the message id here: both are "jackpot_pool".
                result.Add("jackpot_pool", list[0].ToString());
                break;
            case NetMessageType.FishPoolInit:
                break;
            case NetMessageType.FishPoolAction:
                // FishPoolAction reads three arguments: fry id, a value and an action type.
                // FishPoundNew later sends fry_id alone, under "fry_new_use".
                result.Add("fry_id", list[0].ToString());
                result.Add("value", list[1].ToString());
                result.Add("action_type", list[2].ToString());
                break;
			// 宝箱宝藏活动
			case NetMessageType.CheckEventBoxStatus:
				break;
			case NetMessageType.OpenEventBox:
				// chests_id comes from list[0] and is sent under "chests_open";
				// CheckEventBoxStatus sends only headers.
				result.Add("chests_id", list[0].ToString());
				break;

			case NetMessageType.EquipTorpedo:
				// EquipTorpedo sends item_id plus device_flag from list[1], under id
				// "item_device"; both arguments are required.
				result.Add("item_id", list[0].ToString());
				result.Add("device_flag", list[1].ToString());
				break;

			case NetMessageType.FishPoolUpgrade:
				break;

			//---------------< （心跳）ping 服务器 >-------------------//
			case NetMessageType.Ping:
				// The ping sends only the header fields, type "ping" and ACTION_NAME
				// "USER_ACTION", which makes it the smallest request.
				break;

			//---------------< 鱼币兑换 >-------------------//
			case NetMessageType.ItemExchangeQuery:
				result.Add("item_id", list[0].ToString());
				break;

			case NetMessageType.ItemExchange:
				// ItemExchange needs three arguments: item id, name and telephone.
				// ItemExchangeQuery sends only the item id, and the two list requests send
				// nothing.
				result.Add("item_id", list[0].ToString());
				result.Add("name", list[1].ToString());
				result.Add("telephone", list[2].ToString());
				break;

			case NetMessageType.ItemExchangeList:
				break;

            case NetMessageType.ItemExchangeShopList:
                break;

			//--------------< 养鱼 >-------------------//
			// 初始化数据
			case NetMessageType.FishPoundInit:
				break;

			// 放入新的鱼
			case NetMessageType.FishPoundNew:
				// The fish pound cases split by target. FishPoundNew sends fry_id, while FeedOne
				// and Sale send user_fry_id, so the new-fish call and the per-fish calls take
				// different kinds of id.
				result.Add("fry_id", list[0].ToString());
				break;

			// 手动喂鱼
			case NetMessageType.FishPoundFeedOne:
				result.Add("user_fry_id", list[0].ToString());
				break;

			// 自动喂鱼
			case NetMessageType.FishPoundFeedAll:
				break;

			// 销售自己的鱼
			case NetMessageType.FishPoundSale:
				result.Add("user_fry_id", list[0].ToString());
				break;

			// 升级鱼池
			case NetMessageType.FishPoundUpgrade:
				break;

			//-----------< 技能取消 >--------//
			case NetMessageType.SkillCancel:
				// SkillCancel mirrors SkillUse: the same skill_type key from list[0], under id
				// "skill_cancel".
				result.Add("skill_type", list[0].ToString());
				break;

			//------< 7天新手许愿承诺 >-------//
			case NetMessageType.NewbeePromotionInit:
				break;

			case NetMessageType.NewbeePromotionOpera:
				// seven_event_id comes from list[0], under id "seven_oper"; NewbeePromotionInit
				// sends only headers.
				result.Add("seven_event_id", list[0].ToString());
				break;

            //---------< 进入房间检测 >---------//
			case NetMessageType.IntoShipCheck:
				// This carries the same field as IntoShip, but with id "check_into_ship" and
				// action "USER_ACTION".
				result.Add("room_type", list[0].ToString());
				break;

            //---------< 切换场景检测 >---------//
			// 从大厅切换到其他场景之前都需检测（非大厅切换到大厅除外）
			case NetMessageType.SwitchSceneNotify:		
				break;

            //--------< 支付接口 >--------//
            case NetMessageType.SollaRenIosPayMoney:
                // list[1] fills transction_id and list[2] fills transction_data; all three
                // arguments are required.
                result.Add("order_id", list[0].ToString());
                result.Add("transction_id", list[1].ToString());
                result.Add("transction_data", list[2].ToString());
                break;

            // 获取物品列表
            case NetMessageType.SollaRenGoodsList:
                // SollaRenGoodsList and SollaRenGetOrder share the first three arguments: game_id,
                // mid and version. The fourth is verify_code for the list and goods_id for the
                // order, and the order also needs a fifth, paytype.
                result.Add("game_id", list[0].ToString());
                result.Add("mid", list[1].ToString());
                result.Add("version", list[2].ToString());
                result.Add("verify_code", list[3].ToString());
                break;

            // 获取订单
            case NetMessageType.SollaRenGetOrder:
                result.Add("game_id", list[0].ToString());
                result.Add("mid", list[1].ToString());
                result.Add("version", list[2].ToString());
                result.Add("goods_id", list[3].ToString());
                result.Add("paytype", list[4].ToString());
                break;

            // 进入小游戏
            case NetMessageType.SmallGameInto:
                // game_type comes from list[0]. SmallGameInto is in the "SAMLL_GAME_ACTION" group
                // set in getMessageId, along with the slot machine, shark, ravine and jinhua
                // cases, but not the laba ones.
                result.Add("game_type", list[0].ToString());
                break;

            // 离开小游戏
            case NetMessageType.SmallGameLeft:
                break;

            // 小游戏押注
            case NetMessageType.SmallGameSlotMachinesBet:
                // The slot machine bet sends bet_type and worth_type. The shark and ravine bets
                // below use bet_type with bet_value, and the laba bet sends bet_type alone.
                result.Add("bet_type", list[0].ToString());
                result.Add("worth_type", list[1].ToString());
                break;

            // 小游戏取消押注
            case NetMessageType.SmallGameSlotMachinesBetCancel:
                break;

            case NetMessageType.SmallGameSlotMachinesInit:
                break;

            // 魅力兑换
            case NetMessageType.BankCharmDial:
                // BankCharmDial sends charm and pwd; CharmGift needs four arguments, with the
                // password last.
                result.Add("charm", list[0].ToString());
                result.Add("pwd", list[1].ToString());
                break;

            // 魅力赠送
            case NetMessageType.CharmGift:
                // Order matters here: receiver puid, gift id, count, then password at list[3].
                result.Add("receive_puid", list[0].ToString());
                result.Add("gift_id", list[1].ToString());
                result.Add("num", list[2].ToString());
                result.Add("pwd", list[3].ToString());
                break;

            // 实名制绑定微信
            case NetMessageType.BindWechatState:
                break;

            // 简化快速注册
            case NetMessageType.SimplifyFastRegister:
                // SimplifyFastRegister reads mobile, pwd and code from list[0] to list[2]; its id
                // is "up_user".
                result.Add("mobile", list[0].ToString());
                result.Add("pwd", list[1].ToString());
                result.Add("code", list[2].ToString());
                break;

            // 获取富豪排行榜
            case NetMessageType.UserExpandRank:
                // sort_type comes from list[0], under id "userExpend_rank".
                result.Add("sort_type", list[0].ToString());
                break;

            // 获取二级密码状态
            case NetMessageType.SollaRenGetSecondPasswordStatus:
                break;

            // 设置二级密码
            case NetMessageType.SollaRenSetSecondPassword:
                result.Add("password", list[0].ToString());
                break;

            // 修改二级密码
            case NetMessageType.SollaRenChangeSecondPassword:
                // The old password comes first and the new one second. Swapping the arguments
                // swaps the fields, because nothing here checks them.
                result.Add("old_password", list[0].ToString());
                result.Add("new_password", list[1].ToString());
                break;
            case NetMessageType.OpenJPStar:
                // open_index comes from list[0]; UpdateJPStar sends only headers.
                result.Add("open_index", list[0].ToString());
                break;
            case NetMessageType.UpdateJPStar:
                break;
            // 获取礼包计算状态
            case NetMessageType.RechargePackage:
                break;

            case NetMessageType.SevenDialInit:
                // SevenDialInit sends two version fields, dial_version then doc_version.
                // OfflineSalingInit sends doc_version alone, and NewVipDoc sends version.
                result.Add("dial_version", list[0].ToString());
                result.Add("doc_version", list[1].ToString());
                break;
            case NetMessageType.SevenDialStatus:
                break;
            case NetMessageType.SevenDialRoll:
                // cost comes from list[0], under id "seven_dial_roll".
                result.Add("cost", list[0].ToString());
                break;
            case NetMessageType.SevenDialMakeup:
                // The key is signIn_time, with a capital I, taken from list[0] and sent under id
                // "seven_dial_makeUp".
                result.Add("signIn_time", list[0].ToString());
                break;
            case NetMessageType.SevenDialOpenSeven:
                break;
            case NetMessageType.SevenDialOpenLast:
                break;

            case NetMessageType.UserOffTable:
                break;
            case NetMessageType.UserBackTable:
                break;

            case NetMessageType.SmallGameLabaInit:
                break;
            case NetMessageType.SmallGameLabaBet:
                // SmallGameLabaBet sends only bet_type. Its id is "smallGame_laba_start", and its
                // action stays "USER_ACTION".
                result.Add("bet_type", list[0].ToString());
                break;

            case NetMessageType.OfflineSalingInit:
                result.Add("doc_version", list[0].ToString());
                break;
            case NetMessageType.OfflineSalingSet:
                result.Add("id", list[0].ToString());
                // OfflineSalingSet needs two arguments: id at list[0] and every_switch at list[1].
                result.Add("every_switch",list[1].ToString());
                break;

            //------------< small game shark >----------//
            // 鲨鱼游戏初始化
            case NetMessageType.SmallGameSharkInit:
                break;
            // 鲨鱼游戏下注
            case NetMessageType.SmallGameSharkBet:
                // Example: SmallGameSharkBet with (3, 100) gives bet_type "3" and bet_value "100",
                // under type "shark_bet" and ACTION_NAME "SAMLL_GAME_ACTION".
                result.Add("bet_type", list[0].ToString());
                result.Add("bet_value", list[1].ToString());
                break;
            // 鲨鱼梭哈
            case NetMessageType.SmallGameSharkBetAll:
                // The all-in bet sends one field, bet_content, built from list[0].ToString()
                // alone.
                result.Add("bet_content", list[0].ToString());
                break;
            // 鲨鱼上庄
            case NetMessageType.SmallGameSharkBanker:
                break;

            //-------------< small game ravine >-------//
            // 8把梭哈初始化
            case NetMessageType.SmallGameRavineInit:
                break;
            case NetMessageType.SmallGameRavineBet:
                // This uses the same keys and order as the shark bet, sent under "ravine_bet".
                result.Add("bet_type", list[0].ToString());
                result.Add("bet_value", list[1].ToString());
                break;
            case NetMessageType.SmallGameRavineBanker:
                break;

            // 获取房间对应人数
            case NetMessageType.GameUserCount:
                // GameUserCount takes a main type and then a sub type, both required.
                result.Add("main_type", list[0].ToString());
                result.Add("sub_type", list[1].ToString());
                break;
            case NetMessageType.GetBCYUrl:
                // GetBCYUrl sends action_type, a key FishPoolAction also uses; the two are told
                // apart only by "type".
                result.Add("action_type", list[0].ToString());
                break;

            //-------------< jinhua bomb >-------//
            case NetMessageType.SmallGameJinhuaInit:
                break;
            case NetMessageType.SmallGameJinhuaBet:
                // The jinhua bet keys are bet_code and bet_coin, unlike the bet_type and bet_value
                // pair of the shark and ravine games. Its ids begin with "bomb_".
                result.Add("bet_code", list[0].ToString());
                result.Add("bet_coin",list[1].ToString());
                break;
            case NetMessageType.SmallGameJinhuaBanker:
                break;

            //------------------与天同享------------------------------//
            case NetMessageType.BCYCourse:
                
                // BCYCourse sends only headers, under id "bcy_course_active".
                break;

            //-------------------新手任务之签到------------------------//
            // 初始化
            case NetMessageType.TaskInit:
                break;

            // 领取
            case NetMessageType.TaskDraw:
                // task_id comes from list[0], under id "task_receive"; TaskInit sends only
                // headers.
                result.Add("task_id", list[0].ToString());
                break;

            //------------------新版VIP-----------------------//
            case NetMessageType.NewVipData:
                break;
            case NetMessageType.NewVipRec:
                // NewVipRec sends rec_type and NewVipDoc sends version, both from list[0];
                // NewVipData sends only headers.
                result.Add("rec_type", list[0].ToString());
                break;
            case NetMessageType.NewVipDoc:
                result.Add("version", list[0].ToString());
                break;

            // Types with no case here, such as DailyDialRoll, TomorrowPrizeDraw or WeekCardStatus,
            // land here and return with only type and ACTION_NAME. A type unknown to getMessageId
            // also lands here, carrying a null type.
            default:
                break;
        }
        //--------------------------------------<End message details>----------------------------------------------//

        return result;
    }

    /// <summary>
    /// Describe the message type that map with the special net msg defined in 端游服务器
    /// </summary>
    /// <returns>The message identifier.</returns>
    /// <param name="type">Message type. from section NetMessageType</param>
    /// <param name="action">Action msg type</param> action
    public static string getMessageId(NetMessageType type, out string action)
    {
        // result stays null unless a case assigns it; only the default branch leaves it null,
        // after logging.
        string result = null;
        // The out parameter is set first so every path, including default, returns an action. Most
        // cases keep this value; only the ship and small-game cases replace it.
        action = "USER_ACTION"; // default action

        switch (type)
        {
            //------------< user account >------------//
            case NetMessageType.TokenLogin:
                // Both token logins share "check_token"; their tables differ only by the game_id
                // field.
                result = "check_token";
                break;

            case NetMessageType.TokenLoginDroid:
                result = "check_token";
                break;

            case NetMessageType.Login:
                result = "login";
                break;

            case NetMessageType.IntoShip:
                result = "into_ship";
                // IntoShip and LeftShip are the only cases that set "SHIP_ACTION".
                action = "SHIP_ACTION";
                break;

            case NetMessageType.GetUserInfo:
                result = "get_user_info";
                break;

            //---------------------< shoot msg >------------------//
            // 锁港
            case NetMessageType.LockFish:
                result = "lock_fish";
                break;

            // 狂怒射击
            case NetMessageType.RageFire:
                result = "rage_fire";
                break;

            // 射击
            case NetMessageType.Shoot:
                result = "shoot";
                break;

            // 发射炮弹
            case NetMessageType.ShootTorpedo:
                result = "shoot_torpedo";
                break;

            //-----------------< hit fish msg >------------------//
            case NetMessageType.BulletHit:	// hit 指令对应原游戏中的命中信息(综合)
                // Bullet hits go out as "hit", while torpedo hits use their own two ids.
                result = "hit";
                break;

            case NetMessageType.TorpedoHit:
                result = "hit_torpedo";
                break;

            case NetMessageType.TorpedoHitSingle:
                result = "hit_torpedo_single";
                break;

            //---------------------< battery msg >------------------//
            case NetMessageType.BatteryUpgrade:
                result = "battery_upgrade";
                break;

            //------------------< item msg >---------------------------//
            case NetMessageType.ItemList:
                result = "user_item_list";
                break;

            //-------------------< ship sys msg >--------------------//
            case NetMessageType.LeftShip:
                result = "left_ship";
                action = "SHIP_ACTION";
                break;

            //------------------< fishing lottery msg >----------------//
            case NetMessageType.Lottery:
                result = "lottery";
                break;

            //------------------< recharge msg >----------------//
            case NetMessageType.Buy:
                result = "buy";
                break;

            //-----------------< pvp msg >--------------------//
            // send pk matching request
            case NetMessageType.SignUpPvp:
                result = "signup_pvp";
                break;

            // send grand pk matching request
            case NetMessageType.SignUpGrand:
                result = "signup_grand";
                break;

            // send pk request cancel
            case NetMessageType.SignUpCancel:
                result = "signup_pvp_cancel";
                break;

            //-----------------< mail msg >--------------------//
            case NetMessageType.MailList:
                result = "mail_list";
                break;

            case NetMessageType.PvpGrandQuery:
                result = "pvp_grand_query";
                break;

            case NetMessageType.MailRead:
                result = "mail_read";
                break;

            case NetMessageType.MailGet:
                result = "mail_get";
                break;

            case NetMessageType.MailDelete:
                // MailDelete maps to "mail_remove". Wire names do not always match enum names, so
                // trace a request by its string as well as its enum value.
                result = "mail_remove";
                break;

            case NetMessageType.MailSend:
                result = "mail_send";
                break;

            //------------------< item msg >--------------------------//
            case NetMessageType.ItemSale:
                result = "item_sale";
                break;

            case NetMessageType.ItemGive:
                result = "item_give";
                break;

            case NetMessageType.UserGiveList:
                result = "user_give_list";
                break;

            //-------------------< Skill msg >-------------------------//
            case NetMessageType.SkillUse:
                result = "skill_use";
                break;

            case NetMessageType.GetOnlinePrize:
                result = "online_prize_get";
                break;

            //------------------< chat msg >-----------------------//
            case NetMessageType.Chat:
                result = "chat";
                break;
            //------------------< board msg >---------------------//
            case NetMessageType.TopBoardDay:
                result = "top_day";
                break;
            //------------------< profile msg >-----------------//
            case NetMessageType.UserInfoUpdate:
                // UserInfoUpdate is sent as "name_ico_update", the id for the name and avatar
                // fields built for it.
                result = "name_ico_update";
                break;

            //------------------< friends system msg >-------------------------------//
            case NetMessageType.UserRequestList:
                result = "friend_req_list";
                break;
            case NetMessageType.UserFriendsList:
                result = "friend_list";
                break;
            case NetMessageType.UserAddFriend:
                result = "friend_add";
                break;
            case NetMessageType.UserRemoveFriend:
                result = "friend_remove";
                break;
            case NetMessageType.UserRequestDeal:
                result = "friend_req_deal";
                break;
            case NetMessageType.UserFindUser:
                result = "find_userInfo";
                break;

            //-------------------------< EvroTix msg >---------------------//
            case NetMessageType.EvroTixOrder:
                result = "evrotix_order"; // obsolete
                break;

            // 充值接口
            case NetMessageType.EvroTixBuy:
                result = "evrotix_buy";
                break;

            case NetMessageType.RoomCount:
                result = "room_count";
                break;

            case NetMessageType.EvroTixUpdatePassword:
                result = "password_update";
                break;

            //------------------------------< task sign >------------------------------//
            case NetMessageType.TaskSign:
                result = "newtask";
                break;
            case NetMessageType.SkillInfo:
                // SkillInfo has an id here but no case in getMessageHashtable, so its request
                // carries only the headers.
                result = "skill_info";  // obsolete
                break;

            //----------------------< world speaker >--------------------------------//
            case NetMessageType.WorldSpeaker:
                // WorldSpeaker is sent as "laba", a different request from the small-game laba ids
                // further down.
                result = "laba";
                break;

            //----------------------< Activity logic >-------------------------------//
            case NetMessageType.OpenPackage:
                result = "open_gift";
                break;

            //------------------------< bank >---------------------------------------//
            case NetMessageType.BankJoin:
                result = "safe_join";
                break;

            case NetMessageType.BankLeave:
                result = "safe_left";
                break;

            case NetMessageType.BankDeposit:
                result = "safe_coin_in";
                break;

            case NetMessageType.BankDraw:
                result = "safe_coin_out";
                break;

            case NetMessageType.BankCheckPassStatus:
                result = "safe_pwd_state";
                break;

            case NetMessageType.BankQuery:
                result = "safe_coin_query";
                break;

            case NetMessageType.BankQuickModifyPass:
                // The bank and lobby password changes share their fields but differ here: this one
                // is "safe_pwd_modify", and LobbyQuickModifyPass is "sec_pwd_modify".
                result = "safe_pwd_modify";
                break;

            case NetMessageType.SystemConfig:
                result = "system_config";
                break;

            //------------------------------------------------------------------------//
            case NetMessageType.BatteryBuy:
                result = "battery_buy";
                break;

            case NetMessageType.BatteryBuyByPriceId:
                result = "battery_buy_by_price_id";
                break;

            case NetMessageType.BatteryExchange:
                result = "battery_exchange";
                break;

            case NetMessageType.MarketExchange:
                result = "market_exchange";
                break;

            case NetMessageType.GetBriberyPrize:
                result = "bribery_receive";
                break;

            // DailyDialStatus and DailyDialRoll appear only here; getMessageHashtable builds them
            // through its default branch, with no fields.
            case NetMessageType.DailyDialStatus:
                result = "get_login_dial_status";
                break;

            case NetMessageType.DailyDialRoll:
                result = "login_dial_roll";
                break;

            case NetMessageType.PromoEventsInit:
                result = "promo_events_init";
                break;

            case NetMessageType.PromoEventDraw:
                result = "promo_event_draw";
                break;

            case NetMessageType.PromoEventAction:
                result = "promo_event_action";
                break;

            case NetMessageType.PromoEventUpdate:
                result = "promo_event_update";
                break;
            case NetMessageType.GetHelpCoin:
                result = "receive_help_coin";
                break;
            case NetMessageType.SollaRenBuy:
                result = "sollaren_buy";
                break;
            case NetMessageType.GetVipDayPrize:
                result = "cl_rec_day_vip";
                break;
            case NetMessageType.GetVipUpPrize:
                result = "cl_rec_vip_up";
                break;
            case NetMessageType.RoomCountNew:
                result = "room_count_new";
                break;
            case NetMessageType.PKMatchCheckTickets:
                result = "pk_match_check_ticket";
                break;
            case NetMessageType.PKMatchSignup:
                result = "pk_match_apply";
                break;
            case NetMessageType.PKUserJoinReady:
                result = "pk_match_ready";
                break;
            // 取消匹配
            case NetMessageType.PKSignupCancel:
                result = "pk_match_cancel";
                break;
            // 获取市场皮肤信息
            case NetMessageType.GetWeaponViewMarket:
                // The WeaponView enum values all map to ids containing "skin".
                result = "shop_skin_list";
                break;
            // 获取玩家拥有的皮肤信息
            case NetMessageType.GetUserOwnWeaponViewList:
                result = "user_skin_list";
                break;
            // 购买皮肤
            case NetMessageType.BuyWeaponView:
                result = "skin_buy";
                break;
            // 切换皮肤
            case NetMessageType.ChangeWeaponView:
                result = "skin_change";
                break;
            case NetMessageType.PKSkillUse:
                result = "pk_skill_use";
                break;

            // 鱼牌贮奖池请求数据
            case NetMessageType.JackPool:
                result = "jackpot_pool";
                break;
            case NetMessageType.FishPoolInit:
                result = "fry_init";
                break;
            case NetMessageType.FishPoolAction:
                result = "fry_oper";
                break;
			// 宝箱宝藏活动
			case NetMessageType.CheckEventBoxStatus:
				result = "chests_activity";
				break;
			case NetMessageType.OpenEventBox:
				result = "chests_open";
				break;
			case NetMessageType.EquipTorpedo:
				result = "item_device";
				break;
			case NetMessageType.FishPoolUpgrade:
				result = "fishpond_upgrade";
				break;
			//------------< （心跳）ping 服务器 >-----------//
			case NetMessageType.Ping:
				result = "ping";
				break;
			//------------< 鱼币兑换 >-------//
			case NetMessageType.ItemExchangeQuery:
				result = "check_exchange_item";
				break;
			case NetMessageType.ItemExchange:
				result = "item_exchange";
				break;
			case NetMessageType.ItemExchangeList:
				result = "my_exchange_list";
				break;
            case NetMessageType.ItemExchangeShopList:
                result = "exchange_list";
                break;
			//------------< 养鱼相关 >-------//
			// 初始化数据
			case NetMessageType.FishPoundInit:
				result = "fry_new_init";
				break;
			// 放入新的鱼
			case NetMessageType.FishPoundNew:
				result = "fry_new_use";
				break;
			// 手动喂鱼
			case NetMessageType.FishPoundFeedOne:
				result = "fry_new_feed_one";
				break;
			// 自动喂鱼
			case NetMessageType.FishPoundFeedAll:
				result = "fry_new_feed_all";
				break;
			// 销售自己的鱼
			case NetMessageType.FishPoundSale:
				result = "fry_new_sale";
				break;
			// 升级鱼池
			case NetMessageType.FishPoundUpgrade:
				result = "fishpond_new_upgrade";
				break;
			//-----------< 技能取消 >--------//
			case NetMessageType.SkillCancel:
				result = "skill_cancel";
				break;

			//------< 7天新手许愿承诺 >-------//
			case NetMessageType.NewbeePromotionInit:
				result = "seven_init";
				break;
			case NetMessageType.NewbeePromotionOpera:
				result = "seven_oper";
				break;

			//---------< 进入房间检测 >---------//
			case NetMessageType.IntoShipCheck:
				result = "check_into_ship";
				break;
            //---------< 切换场景检测 >---------//
			case NetMessageType.SwitchSceneNotify:
				result = "switch_scence_notify";
				break;

            //--------< 支付接口 >--------//
            case NetMessageType.SollaRenIosPayMoney:
                result = "sollaren_ios_pay_money";
                break;

            // 获取物品列表
            case NetMessageType.SollaRenGoodsList:
                result = "sollaren_goods_list";
                break;

            // 获取订单
            case NetMessageType.SollaRenGetOrder:
                result = "sollaren_get_order";
                break;

            //-----------< 小游戏 >--------//
            // 进入小游戏
            case NetMessageType.SmallGameInto:
                // Small-game cases set action "SAMLL_GAME_ACTION" exactly as written. That string
                // goes into ACTION_NAME, so changing it changes every small-game request.
                result = "samllGame_into";
                action = "SAMLL_GAME_ACTION";
                break;
            // 离开小游戏
            case NetMessageType.SmallGameLeft:
                result = "smallGame_left";
                action = "SAMLL_GAME_ACTION";
                break;
            // 小游戏下注
            case NetMessageType.SmallGameSlotMachinesBet:
                // The slot machine cases use generic "smallGame_bet_" names rather than a
                // slot-specific prefix.
                result = "smallGame_bet_put";
                action = "SAMLL_GAME_ACTION";
                break;
            // 小游戏取消下注
            case NetMessageType.SmallGameSlotMachinesBetCancel:
                result = "smallGame_bet_cancel";
                action = "SAMLL_GAME_ACTION";
                break;
            // 小游戏初始化
            case NetMessageType.SmallGameSlotMachinesInit:
                result = "smallGame_bet_init";
                action = "SAMLL_GAME_ACTION";
                break;
            // 魅力兑换
            case NetMessageType.BankCharmDial:
                result = "charm_dial";
                break;
            // 魅力赠送
            case NetMessageType.CharmGift:
                result = "charm_gift";
                break;

            // This is the lobby variant of the quick password change; it builds the same fields as
            // BankQuickModifyPass.
            case NetMessageType.LobbyQuickModifyPass:
                result = "sec_pwd_modify";
                break;
            // 微信绑定状态
            case NetMessageType.BindWechatState:
                // BindWechatState is sent as "is_bind_wx3D" with no fields.
                result = "is_bind_wx3D";
                break;
            // 简化快速注册
            case NetMessageType.SimplifyFastRegister:
                result = "up_user";
                break;
            // 获取富豪排行榜
            case NetMessageType.UserExpandRank:
                result = "userExpend_rank";
                break;
            // 获取二级密码状态
            case NetMessageType.SollaRenGetSecondPasswordStatus:
                result = "get_secondary_password_status";
                break;
            // 设置二级密码
            case NetMessageType.SollaRenSetSecondPassword:
                result = "set_secondary_password";
                break;
            // 修改二级密码
            case NetMessageType.SollaRenChangeSecondPassword:
                result = "update_secondary_password";
                break;
            // 礼包状态
            case NetMessageType.RechargePackage:
                result = "recharge_package_info";
                break;
            // 开炮及一次性炮皮肤信息
            case NetMessageType.OpenJPStar:
                result = "jp_star_open";
                break;
            case NetMessageType.UpdateJPStar:
                result = "jp_star_update_info";
                break;
            #region 七天乐
            case NetMessageType.SevenDialInit:
                result = "seven_dial_init";
                break;
            case NetMessageType.SevenDialStatus:
                result = "seven_dial_status";
                break;
            case NetMessageType.SevenDialRoll:
                result = "seven_dial_roll";
                break;
            case NetMessageType.SevenDialMakeup:
                result = "seven_dial_makeUp";
                break;
            case NetMessageType.SevenDialOpenSeven:
                result = "seven_dial_open_seven";
                break;
            case NetMessageType.SevenDialOpenLast:
                result = "seven_dial_open_last";
                break;
            #endregion

            #region 离桌托管
            case NetMessageType.UserOffTable:
                result = "user_off_table";
                break;
            case NetMessageType.UserBackTable:
                result = "user_back_table";
                break;
            #endregion

            #region 小游戏2
            // The laba cases leave the action at "USER_ACTION", while the slot machine, shark,
            // ravine and jinhua cases all set "SAMLL_GAME_ACTION".
            case NetMessageType.SmallGameLabaInit:
                result = "smallGame_laba_init";
                break;
            case NetMessageType.SmallGameLabaBet:
                result = "smallGame_laba_start";
                break;
            #endregion

            #region 新人离线托管
            case NetMessageType.OfflineSalingInit:
                result = "offby_init";
                break;
            case NetMessageType.OfflineSalingSet:
                result = "offby_setting";
                break;
            #endregion

            //----------< 鲨鱼 2015.9.14 >----------//
            case NetMessageType.SmallGameSharkInit:
                result = "shark_init";
                action = "SAMLL_GAME_ACTION";
                break;
            case NetMessageType.SmallGameSharkBet:
                result = "shark_bet";
                action = "SAMLL_GAME_ACTION";
                break;
            case NetMessageType.SmallGameSharkBetAll:
                result = "shark_bet_all";
                action = "SAMLL_GAME_ACTION";
                break;
            case NetMessageType.SmallGameSharkBanker:
                result = "shark_banker";
                action = "SAMLL_GAME_ACTION";
                break;

            //---------< 8把梭哈 >----------//
            case NetMessageType.SmallGameRavineInit:
                result = "ravine_init";
                action = "SAMLL_GAME_ACTION";
                break;
            case NetMessageType.SmallGameRavineBet:
                result = "ravine_bet";
                action = "SAMLL_GAME_ACTION";
                break;
            case NetMessageType.SmallGameRavineBanker:
                result = "ravine_banker";
                action = "SAMLL_GAME_ACTION";
                break;

            // 获取房间人数     2015.10.19
            case NetMessageType.GameUserCount:
                result = "game_user_count";
                break;

            //----------< 与天同享 >----------//
            case NetMessageType.GetBCYUrl:
                result = "get_bcy_url";
                break;
            
            // 地主斗牛，小游戏4 游戏小游戏4
            case NetMessageType.SmallGameJinhuaInit:
                // The jinhua enum values map to ids starting with "bomb_" and join the small-game
                // action group.
                result = "bomb_init";
                action = "SAMLL_GAME_ACTION";
                break;
            case NetMessageType.SmallGameJinhuaBet:
                result = "bomb_bet";
                action = "SAMLL_GAME_ACTION";
                break;
            case NetMessageType.SmallGameJinhuaBanker:
                result = "bomb_banker";
                action = "SAMLL_GAME_ACTION";
                break;
            case NetMessageType.BCYCourse:
                result = "bcy_course_active";
                break;

            // 新手任务之签到
            case NetMessageType.TaskInit:
                result = "task_init";
                break;

            // 领取
            case NetMessageType.TaskDraw:
                result = "task_receive";
                break;

            // 领取与明日先得
            case NetMessageType.TomorrowPrizeStatus:
                // TomorrowPrizeStatus, TomorrowPrizeDraw and WeekCardStatus have ids but no field
                // case, so they are sent with headers only.
                result = "tomorrow_prize";
                break;

            // 领取与明日先得
            case NetMessageType.TomorrowPrizeDraw:
                result = "tomorrow_receive";
                break;

            // 周卡状态
            case NetMessageType.WeekCardStatus:
                result = "week_card_status";
                break;

            // 新版VIP
            case NetMessageType.NewVipData:
                result = "newVip_data";
                break;
            case NetMessageType.NewVipRec:
                result = "newVip_rec";
                break;
            case NetMessageType.NewVipDoc:
                result = "newVip_doc";
                break;

            //----------------< if errer >-------------------//
            default:
                // This is reached only for an enum value with no case above. The method logs and
                // still returns normally, so callers get a null id and action "USER_ACTION" rather
                // than an exception.
                UnityEngine.Debug.Log("[PostOffice] Msgout Fail with Wrong Message Type!");
                break;
        }

        // Returns the wire name, or null from default; getMessageHashtable stores it as is under
        // "type".
        return result;
    }

}
