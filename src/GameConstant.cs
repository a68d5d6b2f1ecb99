/*
 * Holds the game client's shared configuration as public static fields: service endpoints, bullet
 * suffixes, action identifiers, default lobby layouts as JSON text, store product IDs and small
 * string-keyed lookup tables. None of the fields is readonly, so any code can reassign them or
 * change their contents at runtime, and every later reader sees the change. The dictionary fields
 * need System.Collections.Generic.
 */
using System.Collections.Generic;

#region 游戏常量类
/// <summary>
/// Every member is static, so an instance of this class carries no state of its own.
/// </summary>
public class GameConstant
{
    //小游戏key
    public static string EVROTIX_SAMLLGAME_KEY = "YOUR_SMALLGAME_KEY";

    //小游戏喇叭前缀
    public static string EVROTIX_SMALLGAME_LABA_ADD = "http://laba.example/login/laba/Default3d.aspx";

    //安卓渠道色子充值地址
    public static string EVROTIX_ONLINE_CHARGE_URL_ANDROID = "http://api.example/Weixin/PayH5/Pay3DAndroid/pay.aspx";
    
    //渠道客服地址
    public static string EVROTIX_CUSTOMER_SERVICE_ADD = "http://cs.example/client_phone_new.aspx?type=button&uid=all&siteid=1&style=default&name=&qtype=&mobilephone=&cid=";    
    
    #region 炮弹前缀添加
    //炮弹前缀
	public static string[] BULLET_PREFIX_LIST = new string[]{"_a","_b","_c","_d","_e","_f"};
    #endregion

    #region 换水动作ID
    /// <summary>
    /// Each of these two identifiers has the same value as its own name's suffix, and they differ
    /// only in OFF versus BACK.
    /// </summary>
    public static string ACTION_ID_FOR_POST_USER_OFF_TABLE = "POST_USER_OFF_TABLE";
    public static string ACTION_ID_FOR_POST_USER_BACK_TABLE = "POST_USER_BACK_TABLE";
    #endregion

    #region 换炮动作ID
    //炮弹动作
    public static string ACTION_ID_FOR_BATTERY_FIRE = "ACTION_ID_FOR_BATTERY_FIRE_";
    #endregion
    
    #region 大厅布局
    /// <summary>
    /// Maps a string key to a JSON array of entries with the fields action, gameAddress, gameType,
    /// image, isMain, name and position. The keys "102", "106" and "107" hold identical text. The
    /// entries under "108" use action 6 with gameType 5, 6 and 4, and they are not stored in
    /// position order: position 0 comes last, so a consumer that needs that order must sort on
    /// position. Reading any other key through the indexer throws KeyNotFoundException, and
    /// TryGetValue avoids that.
    /// </summary>
    public static Dictionary<string, string> LOBBY_LAYOUT_DEFAULT = new Dictionary<string, string>
    {
          { "102","[{\"action\":3,\"gameAddress\":\"\",\"gameType\":-1,\"image\":\"http://download.example/image/yh/YHScenes_JD_C.png\",\"isMain\":1,\"name\":\"经典场\",\"position\":0},{\"action\":2,\"gameAddress\":\"\",\"gameType\":-1,\"image\":\"http://download.example/image/yh/YHScenes_PK_L.png\",\"isMain\":1,\"name\":\"PK赛\",\"position\":1},{\"action\":4,\"gameAddress\":\"\",\"gameType\":-1,\"image\":\"http://download.example/image/yh/YHScenes_JYHY_R.png\",\"isMain\":1,\"name\":\"菁英海域\",\"position\":2}]"},
          { "106","[{\"action\":3,\"gameAddress\":\"\",\"gameType\":-1,\"image\":\"http://download.example/image/yh/YHScenes_JD_C.png\",\"isMain\":1,\"name\":\"经典场\",\"position\":0},{\"action\":2,\"gameAddress\":\"\",\"gameType\":-1,\"image\":\"http://download.example/image/yh/YHScenes_PK_L.png\",\"isMain\":1,\"name\":\"PK赛\",\"position\":1},{\"action\":4,\"gameAddress\":\"\",\"gameType\":-1,\"image\":\"http://download.example/image/yh/YHScenes_JYHY_R.png\",\"isMain\":1,\"name\":\"菁英海域\",\"position\":2}]"},
          { "107","[{\"action\":3,\"gameAddress\":\"\",\"gameType\":-1,\"image\":\"http://download.example/image/yh/YHScenes_JD_C.png\",\"isMain\":1,\"name\":\"经典场\",\"position\":0},{\"action\":2,\"gameAddress\":\"\",\"gameType\":-1,\"image\":\"http://download.example/image/yh/YHScenes_PK_L.png\",\"isMain\":1,\"name\":\"PK赛\",\"position\":1},{\"action\":4,\"gameAddress\":\"\",\"gameType\":-1,\"image\":\"http://download.example/image/yh/YHScenes_JYHY_R.png\",\"isMain\":1,\"name\":\"菁英海域\",\"position\":2}]"},
          { "108","[{\"action\":6,\"gameAddress\":\"\",\"gameType\":5,\"image\":\"http://download.example/image/yh/YHScenes_JSYS_L.png\",\"isMain\":1,\"name\":\"金鲨银鲨\",\"position\":1},{\"action\":6,\"gameAddress\":\"\",\"gameType\":6,\"image\":\"http://download.example/image/yh/YHScenes_LG_R.png\",\"isMain\":1,\"name\":\"奇宝龙谷\",\"position\":2},{\"action\":6,\"gameAddress\":\"\",\"gameType\":4,\"image\":\"http://download.example/image/yh/YHScenes_XXL1_C.png\",\"isMain\":1,\"name\":\"水浒消消乐\",\"position\":0}]"}
    };
    #endregion
    
    /// <summary>
    /// Holds sixteen product IDs. Most end in "_3da", one adds "_zk", and the last two end in
    /// "_3d", so lookups must compare the exact strings. The array elements can be replaced in
    /// place.
    /// </summary>
    public static string[] EVROTIX_IOS_GOODS_ID_LIST = {
        "renminbi6a_3da",
        "renminbi12a_3da",
        "renminbi18a_3da",
        "renminbi30a_3da",
        "renminbi50a_3da",
        "renminbi60a_3da",
        "renminbi98a_3da",
        "renminbi108a_3da",
        "renminbi108a_3da_zk",
        "renminbi198a_3da",
        "renminbi298a_3da",
        "renminbi488a_3da",
        "renminbi998a_3da",
        "renminbi1998a_3da",
        "renminbi2998a_3d",
        "renminbi3998a_3d",
    };
   /// <summary>
   /// JSON text that pairs a package id with a product ID. Each "desc" must match an entry of
   /// EVROTIX_IOS_GOODS_ID_LIST character for character; for example, "397" maps to
   /// "renminbi108a_3da_zk".
   /// </summary>
   public static string EVROTIX_IOS_PACKAGE_ID_LIST = "{\"list\":[{\"id\":\"256\",\"desc\":\"renminbi12a_3da\"},{\"id\":\"257\",\"desc\":\"renminbi30a_3da\"},{\"id\":\"258\",\"desc\":\"renminbi60a_3da\"},{\"id\":\"259\",\"desc\":\"renminbi108a_3da\"},{\"id\":\"397\",\"desc\":\"renminbi108a_3da_zk\"}]}";
    
    /// <summary>
    /// Pairs two string keys with 0 and 1. Reading an absent key through the indexer throws.
    /// </summary>
    public static Dictionary<string, int> BOSS_COMMING_LIST = new Dictionary<string, int>
    {
        { "F101", 0 },
        { "F018", 1 }
    };
    
    /// <summary>
    /// Keys run from JPLOTTERY_1 to JPLOTTERY_5. Each value has one '@', so splitting "一星乐透免费抽奖@1次"
    /// on '@' gives the two parts "一星乐透免费抽奖" and "1次".
    /// </summary>
    public static Dictionary<string, string> NEW_VIP_JP_LOTTERY_TEXT = new Dictionary<string, string>
    {
        { "JPLOTTERY_1", "一星乐透免费抽奖@1次" },
        { "JPLOTTERY_2", "二星乐透免费抽奖@1次" },
        { "JPLOTTERY_3", "三星乐透免费抽奖@1次" },
        { "JPLOTTERY_4", "四星乐透免费抽奖@1次" },
        { "JPLOTTERY_5", "终极乐透免费抽奖@1次" }
    };
}
#endregion
