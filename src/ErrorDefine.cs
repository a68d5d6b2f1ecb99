/// <summary>
/// Each block starts at an explicit value, and each later member counts up by one. For example,
/// LOGIN_SERVER_DOWN = 51 makes SOCKET_SERVER_TIMEOUT 58. Inserting a member inside a block shifts
/// every later code in that block.
/// </summary>
public enum ErrorDefine
{
    //------------------------ 公用 00~50 */
    SUCCESS = 0,

    /// <summary>
    /// 系统内部错误
    /// </summary>
    SYSTEM,

    /// <summary>
    /// 错误的参数
    /// </summary>
    WRONG_PARAM,

    /// <summary>
    /// 金币不足
    /// </summary>
    LESS_COIN,

    /// <summary>
    /// 钻石不足
    /// </summary>
    LESS_DIAMOND,

    /// <summary>
    /// 物品不足
    /// </summary>
    LESS_ITEM,

    /// <summary>
    /// WRONG_COPY is 6, one past LESS_ITEM at 5.
    /// </summary>
    WRONG_COPY,

    /// <summary>
    /// UNKNOW_ERROR is 7. LESS_VERSION follows at 8 and NO_COMMAND_LINE_ARGS at 9, well below the
    /// login block's 51.
    /// </summary>
    UNKNOW_ERROR,

    /// <summary>
    /// 客户端版本过低
    /// </summary>
    LESS_VERSION,

    /// <summary>
    /// 客户端没有启动参数
    /// </summary>
    NO_COMMAND_LINE_ARGS,

    //-------------------------- 20140913 升级新需求 【1】登录 ----------------//

    //-------------------------------------- 登陆 51 ~ 70 */

    /// <summary>
    /// 登陆服务器无法获取登陆资格(正式游戏前有关闭)
    /// </summary>
    LOGIN_SERVER_DOWN = 51,

    /// <summary>
    /// 登陆服务器数据库或某个设置错误，http出错
    /// </summary>
    LOGIN_SERVER_ERROR,

    /// <summary>
    /// 用户名密码不符合或用户名不存在
    /// </summary>
    LOGIN_NAME_PASS_MISSMATCH,

    /// <summary>
    /// 密码错误警告
    /// </summary>
    LOGIN_WRONG_FIRST_WARNING,

    /// <summary>
    /// 密码错误警报
    /// </summary>
    LOGIN_WRONG_SECOND_WARNING,

    /// <summary>
    /// 需要短信验证登录
    /// </summary>
    NEED_SMS_LOGIN,

    /// <summary>
    /// 登录流程设定时间,流程重新发起
    /// </summary>
    TOKEN_TIME_OUT,

    /// <summary>
    /// 登录游戏超时
    /// </summary>
    SOCKET_SERVER_TIMEOUT,

    //-------------------------------------- 注册 71 ~ 90 */
    /// <summary>
    /// 名字重复了
    /// </summary>
    REGISTER_SAME_NAME = 71,

    /// <summary>
    /// 密码长度不符合
    /// </summary>
    REGISTER_PASSWORD_LENGTH,

    /// <summary>
    /// 游客不能修改密码
    /// </summary>
    VISITOR_CAN_NOT_MODIFY_PASSWORD,

    /// <summary>
    /// 微信用户不能修改游戏账号
    /// </summary>
    WECHAT_CAN_NOT_MODIFY_PASSWORD,

    //-------------------------------------- 微信登陆 101 ~ 110 */
    WECHAT_AUTH_FAIL = 101,

    /// <summary>
    /// WECHAT_AUTH_CACEL is 102, one past the explicit WECHAT_AUTH_FAIL = 101.
    /// </summary>
    WECHAT_AUTH_CACEL,

    /// <summary>
    /// WECHAT_AUTH_TIMEOUT is 103 and WECHAT_AUTH_CANNOTSTART is 104, leaving 105 to 110 unused
    /// before QQ starts at 111.
    /// </summary>
    WECHAT_AUTH_TIMEOUT,

    /// <summary>
    /// 无法拉起微信授权
    /// </summary>
    WECHAT_AUTH_CANNOTSTART,

    //-------------------------------------- QQ登陆 111 ~ 130 */
    QQ_AUTH_FAIL = 111,

    /// <summary>
    /// QQ_AUTH_CACEL is 112. This block repeats the WeChat order, offset by 10.
    /// </summary>
    QQ_AUTH_CACEL,

    /// <summary>
    /// QQ_AUTH_TIMEOUT is 113 and QQ_AUTH_CANNOTSTART is 114. Members added here must stay below
    /// 121, or they silently share a value with PLAT_AUTH_FAIL.
    /// </summary>
    QQ_AUTH_TIMEOUT,

    /// <summary>
    /// 无法拉起QQ授权
    /// </summary>
    QQ_AUTH_CANNOTSTART,

    //-------------------------------------- 平台登陆 121 ~ 130 */
    PLAT_AUTH_FAIL = 121,

    /// <summary>
    /// PLAT_AUTH_CACEL is 122, in the same fail, cancel, timeout, cannot-start order as WeChat and
    /// QQ.
    /// </summary>
    PLAT_AUTH_CACEL,

    /// <summary>
    /// PLAT_AUTH_TIMEOUT is 123 and PLAT_AUTH_CANNOTSTART is 124. More than six new members here
    /// would reach 131 and share FORK_AUTH_FAIL's value.
    /// </summary>
    PLAT_AUTH_TIMEOUT,

    /// <summary>
    /// 无法拉起平台授权
    /// </summary>
    PLAT_AUTH_CANNOTSTART,

    //-------------------------------------- 渠道登陆 131 ~ 140 */
    FORK_AUTH_FAIL = 131,

    /// <summary>
    /// FORK_AUTH_CANCEL is 132. The payment block that follows runs from 151 to 164 under a single
    /// explicit start.
    /// </summary>
    FORK_AUTH_CANCEL,

    //-------------------------------------- 充值 151 ~ 180 */

    /// <summary>
    /// 充值失败
    /// </summary>
    PAY_MONEY_FAIL = 151,

    /// <summary>
    /// 充值取消
    /// </summary>
    PAY_MONEY_CANCEL,

    /// <summary>
    /// 充值成功
    /// </summary>
    PAY_MONEY_DONE,

    /// <summary>
    /// Web充值中
    /// </summary>
    PAY_MONEY_INPROGRESS,

    /// <summary>
    /// 充值超时,Action关闭
    /// </summary>
    PAY_MONEY_TIMEOUT,

    /// <summary>
    /// Activity关闭
    /// </summary>
    PAY_MONEY_CLOSE,

    /// <summary>
    /// Web充值剩余请求次数为0，请求关闭
    /// </summary>
    PAY_MONEY_WEB_FINISH,

    /// <summary>
    /// 无法拉起充值
    /// </summary>
    PAY_MONEY_CANNOTSTART,

    /// <summary>
    /// 游客关闭充值
    /// </summary>
    PAY_MONEY_CLOSE_FOR_GUEST,

    /// <summary>
    /// 不支持IOS充值
    /// </summary>
    PAY_MONEY_NOT_SUPPORT_IOS,

    /// <summary>
    /// 第三方返回错误代码，无法判断订单状态，需要去查询订单情况
    /// </summary>
    PAY_MONEY_UNKNOW_RESULT,

    /// <summary>
    /// H5充值返回的5126错误，需要切换充值方式重发
    /// </summary>
    PAY_MONEY_5126_FAIL,

    /// <summary>
    /// 超时了
    /// </summary>
    UNION_GOODS_GET_GOODS_TIMEOUT,

    /// <summary>
    ///  由于可以透支，所以sdk成功后需要判断金额是否到账，如果没有到账则返回：充值完成，等待金币到账(Copy-201)
    /// </summary>
    PAY_MONEY_LESS_COIN,

    //-------------------------------------- 匹配系统 201 ~ 220 */

    /// <summary>
    /// PVP不是报名时间
    /// </summary>
    SIGNUP_PVP_WROING_TIME = 201,

    /// <summary>
    /// PVP报名金币不足
    /// </summary>
    SIGNUP_PVP_LESS_COIN,

    /// <summary>
    /// 大奖赛报名时间不符合
    /// </summary>
    SIGNUP_GRAND_WROND_TIME,

    /// <summary>
    /// 大奖赛报名金币不足
    /// </summary>
    SIGNUP_GRAND_LESS_COIN,

    /// <summary>
    /// 大奖赛不再开启
    /// </summary>
    SIGNUP_GRAND_SERVER_CLOSE,

    //-------------------------------------- 好友处理 211 ~ 220 */

    /// <summary>
    /// 发送好友请求过于频繁
    /// </summary>
    ADD_FRIEND_TOUCH_LIMIT = 211,

    /// <summary>
    /// 发送好友请求错误的puid
    /// </summary>
    ADD_FRIEND_WRONG_PUID,

    /// <summary>
    /// 已经是好友
    /// </summary>
    ADD_FRIEND_ALREADY_FRIEND,

    /// <summary>
    /// 已经发送型邀请,在等待对方答复
    /// </summary>
    ADD_FRIEND_ALREADY_INVITED,

    /// <summary>
    /// 处理好友请求过于频繁
    /// </summary>
    DEAL_REQUEST_TOUCH_LIMIT,

    /// <summary>
    /// 对方处理好友请求过于频繁
    /// </summary>
    DEAL_REQUEST_TOUCH_OTHER_LIMIT,

    //-------------------------------------- 背包处理 221 ~ 230 */
    /// <summary>
    /// 出售使用的物品不足
    /// </summary>
    ITEM_SALE_LESS_ITEM = 221,

    /// <summary>
    /// 赠送物品错误的puid
    /// </summary>
    ITEM_GIVE_WRONG_PUID,

    /// <summary>
    /// 赠送物品不足
    /// </summary>
    ITEM_GIVE_LESS_ITEM,

    /// <summary>
    /// 赠送物品时金币不足
    /// </summary>
    ITEM_GIVE_LESS_COIN,

    //-------------------------------------- 炮台处理 231 ~ 240 */
    /// <summary>
    /// 炮台升级时钻石不足
    /// </summary>
    BATTERY_UPGRADE_LESS_DIAMOND = 231,

    /// <summary>
    /// 购买炮台时钻石不足
    /// </summary>
    BATTERY_BUY_LESS_DIAMOND,

    //-------------------------------------- 邮箱处理 241 ~ 250 */
    /// <summary>
    /// 给邮箱发送错误的puid
    /// </summary>
    MAIL_SEND_WRONG_PUID = 241,

    //-------------------------------------- 战斗技能 251 ~ 260 */
    /// <summary>
    /// 战斗技能不足
    /// </summary>
    SKILL_USE_LESS_DIAMOND = 251,

    //-------------------------------------- 喇叭 261 ~ 270 */
    /// <summary>
    /// 喇叭不足
    /// </summary>
    WORLD_SPEAKER_LESS_DIAMOND = 261,

    /// <summary>
    /// 大奖赛时喇叭关闭
    /// </summary>
    WORLD_SPEAKER_SERVER_CLOSE,

    /// <summary>
    /// 单房间喇叭发送次数过多
    /// </summary>
    WORLD_SPEAKER_TIMES_LIMITS,

    /// <summary>
    /// 喇叭冷却中
    /// </summary>
    WORLD_SPEAKER_ON_COOLDOWN,

    //-------------------------------------- 奖券卡包 271 ~ 280 */

    /// <summary>
    /// 错误的礼券,请确认后扫入
    /// </summary>
    OPEN_PACKAGE_WRONG_CODE = 271,

    /// <summary>
    /// 错误的礼券
    /// </summary>
    OPEN_PACKAGE_WRONG_CODE_WITH_CODE,

    /// <summary>
    /// 奖券系统出现未知错误
    /// </summary>
    OPEN_PACKAGE_SYSTEM_ERROR,

    /// <summary>
    /// 奖券系统出现未知错误
    /// </summary>
    OPEN_PACKAGE_SYSTEM_ERROR_WITH_CODE,

    /// <summary>
    /// 奖券之间互斥
    /// </summary>
    OPEN_PACKAGE_SAME_BATCH,

    /// <summary>
    /// 同批号的奖券只能使用一个
    /// </summary>
    OPEN_PACKAGE_SAME_BATCH_WITH_CODE,

    //-------------------------------------- 寄存 281 ~ 290 */
    /// <summary>
    /// 寄存冷却中
    /// </summary>
    BANK_ON_COOLDOWN = 281,

    //-------------------------------------- 兑换 291 ~ 300 */
    /// <summary>
    /// 兑换超过次数限制
    /// </summary>
    MARKET_EXCHANGE_TOUCH_LIMIT = 291,

    /// <summary>
    /// 兑换物品不足
    /// </summary>
    MARKET_EXCHANGE_LESS_ITEM,

    //-------------------------------------- 贿赂 301 ~ 310 */
    /// <summary>
    /// 已经获取了奖品，不能重复
    /// </summary>
    BRIBERY_PRIZE_ALREADY_GOT = 301,

    /// <summary>
    /// 贿赂时间长度不够
    /// </summary>
    BRIBERY_PRIZE_NOT_READY,

    /// <summary>
    /// 贿赂活动已经结束
    /// </summary>
    BRIBERY_PRIZE_EVENT_END,

    //-------------------------------------- 进入船坞 311 ~ 320 */
    /// <summary>
    /// 进入胜场过高
    /// </summary>
    INTO_SHIP_LOSE_MAX = 311,
    
    //-------------------------------------- 修改昵称 321 ~ 330 */
    /// <summary>
    /// 无法修改昵称
    /// </summary>
    MODIFY_NICKNAME_LESS_MONEY = 321,

    //-------------------------------------- 场次活动 331 ~ 340 */
    /// <summary>
    /// 活动已过期,请重新登陆刷新状态
    /// </summary>
    PROMO_EVENT_DRAW_AFTER_END = 331,

    //-------------------------- 20140919 升级新需求 【2】登录 -----------------//

    //-------------------------------------- 登陆独家 501 ~ 530 */
    /// <summary>
    /// 登陆服务器判定为失败
    /// </summary>
    LOGIN_EVROTIX_ERROR = 501,

    /// <summary>
    /// 取消了验证
    /// </summary>
    INROOM_EVROTIX_ERROR,

    /// <summary>
    /// 用户名密码不符合或微信用户不存在
    /// </summary>
    LOGIN_NAME_PASS_MISSMATCH_EVROTIX_WECHAT,

    /// <summary>
    /// LOGIN_NAME_PASS_MISSMATCH_EVROTIX_VISITOR is 504, counting up from LOGIN_EVROTIX_ERROR =
    /// 501.
    /// </summary>
    LOGIN_NAME_PASS_MISSMATCH_EVROTIX_VISITOR,

    /// <summary>
    /// LOGIN_NAME_PASS_MISSMATCH_EVROTIX_SMS is 505. LOGIN_AUTH_TIMEOUT and LOGIN_AUTH_FAIL follow
    /// at 506 and 507.
    /// </summary>
    LOGIN_NAME_PASS_MISSMATCH_EVROTIX_SMS,

    /// <summary>
    /// 授权操作超时
    /// </summary>
    LOGIN_AUTH_TIMEOUT,

    /// <summary>
    /// 授权操作失败
    /// </summary>
    LOGIN_AUTH_FAIL,

}
