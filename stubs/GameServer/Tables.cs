// Stand-in for the game's servers: the game tables, read from the client's own data files (src/Resources/Database).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    internal class Tables
    {
        public class Fish { public string Id; public int Value; }
        public class Scene { public int Min, Max, Ratio; public bool Pk, Pvp; }
        public class Item { public string Name; public int Sale; public bool CanSale, CanGive; }
        public class Good { public int goodsid; public string iosItemid; public int price; public string priceView; public int coin; public string coinView; public int freeCoin; public string freeView; }

        public readonly List<Fish> Fishes = new List<Fish>();
        public readonly Dictionary<string, int> Paths = new Dictionary<string, int>();
        public readonly Dictionary<int, Scene> Scenes = new Dictionary<int, Scene>();
        public readonly Dictionary<string, Item> Items = new Dictionary<string, Item>();
        public readonly List<Good> Goods = new List<Good>(), DiamondGoods = new List<Good>();
        public readonly Dictionary<string, int> PkSkills = new Dictionary<string, int>();
        public string Version = "1", ScanKey = "";
        JObject db = new JObject();

        /// <summary>Reads Resources/Database/GameDatabase.json and PackageSetting.json beside the program.</summary>
        public static Tables Load()
        {
            var t = new Tables();
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Database");
            string gd = Path.Combine(dir, "GameDatabase.json"), ps = Path.Combine(dir, "PackageSetting.json");
            if (File.Exists(gd)) t.db = JObject.Parse(File.ReadAllText(gd));
            JToken b = t.db["branchDatabase"] ?? new JObject();
            foreach (JToken f in Arr(b["fishInfoes"])) t.Fishes.Add(new Fish { Id = (string)f["id"], Value = (int)f["value"] });
            foreach (JToken p in Arr(t.db["pathInfoes"])) t.Paths[(string)p["id"]] = Math.Max(1, Arr(p["assignList"]).Count());
            foreach (JToken s in Arr(t.db["sceneInfoes"]))
                t.Scenes[(int)s["type"]] = new Scene { Min = (int)s["minGunValue"], Max = (int)s["maxGunValue"], Ratio = (int)s["gunRatio"], Pvp = (bool)s["isPvpScene"], Pk = (bool)s["isPKScene"] };
            foreach (JToken i in Arr(t.db["itemInfoes"]))
                t.Items[(string)i["id"]] = new Item { Name = (string)i["name"], Sale = (int)i["saleValue"], CanSale = (bool)i["isCanSale"], CanGive = (bool)i["isCanGive"] };
            foreach (JToken k in Arr(t.db["pkSkillInfoes"])) t.PkSkills[(string)k["id"]] = (int)k["batteryEffectType"];
            if (File.Exists(ps))
            {
                JToken branch = JObject.Parse(File.ReadAllText(ps))["MainBranchSetting"];
                t.Version = (string)branch["iosNowVersion"] ?? t.Version;
                t.ScanKey = (string)Arr(branch["serverSettingList"]).FirstOrDefault(x => (string)x["id"] == "ScanDirectKey")?["desc"] ?? t.ScanKey;
                t.Goods.AddRange(Arr(branch["androidGoodsList"]).Select(ToGood));
                t.DiamondGoods.AddRange(Arr(branch["diamondGoodsList"]).Select(ToGood));
            }
            return t;
        }

        static IEnumerable<JToken> Arr(JToken t) { return t as JArray ?? new JArray(); }

        static Good ToGood(JToken g)
        {
            return new Good
            {
                goodsid = int.Parse((string)g["goodsId"]), iosItemid = (string)g["iosItemId"], price = (int)g["rmbValue"], priceView = (string)g["rmbDesc"],
                coin = (int)g["coinValue"], coinView = (string)g["coinDesc"], freeCoin = (int)g["freeCoinValue"], freeView = (string)g["freeCoinDesc"]
            };
        }

        JToken Branch(string key) { return db["branchDatabase"] == null ? null : db["branchDatabase"][key]; }

        public Item ItemInfo(string id) { Item i; return id != null && Items.TryGetValue(id, out i) ? i : null; }
        public string ItemName(string id) { Item i = ItemInfo(id); return i == null ? id : i.Name; }

        /// <summary>The skins (weapon views): id, battery index, base view or not, version.</summary>
        public IEnumerable<JToken> Views { get { return Arr(Branch("weaponViewInfoes")); } }
        public JToken View(string id) { return Views.FirstOrDefault(v => (string)v["id"] == id); }
        public string DefaultSkin(int battery)
        {
            JToken v = Views.FirstOrDefault(x => (bool)x["isBaseView"] && (int)x["relatedToBatteryIndex"] == battery);
            return v == null ? "WS" + battery : (string)v["id"];
        }

        public JToken Battery(int index) { return Arr(Branch("batteryInfoes")).FirstOrDefault(x => (int)x["index"] == index); }

        /// <summary>The battery that a shop price id belongs to, with that price.</summary>
        public JToken BatteryPrice(string priceId, out JToken battery)
        {
            foreach (JToken o in Arr(Branch("batteryInfoes")))
                foreach (JToken p in Arr(o["buyPrice"]))
                    if ((string)p["price_id"] == priceId) { battery = o; return p; }
            battery = null;
            return null;
        }

        /// <summary>The upgrade that starts from this max gun value: {needGunValue, needDiamond, resultGunValue, coinPrize}, or null at the top.</summary>
        public JToken Upgrade(int gunValue) { return Arr(db["weaponUpgradeInfoes"]).FirstOrDefault(x => (int)x["needGunValue"] == gunValue); }

        public long LevelExp(int level)
        {
            JToken max = db["levelMaxDefine"];
            if (max != null && level >= (int)max["maxLevel"]) return 0;
            JToken l = Arr(db["levelUpgradeInfoes"]).FirstOrDefault(x => (int)x["index"] == level);
            return l == null ? 0 : (long)l["exp"];
        }

        public KeyValuePair<string, int>[] LevelPrize(int level)
        {
            JToken l = Arr(db["levelUpgradeInfoes"]).FirstOrDefault(x => (int)x["index"] == level - 1);
            return l == null ? new KeyValuePair<string, int>[0] : Counts(l["prize"]);
        }

        public static KeyValuePair<string, int>[] Counts(JToken list) { return Arr(list).Select(x => new KeyValuePair<string, int>((string)x["id"], (int)x["count"])).ToArray(); }

        public JToken Vip(int index) { return Arr(db["vipInfoes"]).FirstOrDefault(x => (int)x["index"] == index); }
        public int VipFor(int rmb) { return Arr(db["vipInfoes"]).Where(x => (int)x["chargeNeed"] <= rmb).Select(x => (int)x["index"]).DefaultIfEmpty(0).Max(); }
        public int VipNeed(int vip) { JToken v = Vip(vip); return v == null ? 0 : (int)v["chargeNeed"]; }

        public JToken Pvp(int index) { return Arr(db["pvpSignUpInfoes"]).FirstOrDefault(x => (int)x["index"] == index); }
        public JToken PvpOfRoom(int type) { return Arr(db["pvpSignUpInfoes"]).FirstOrDefault(x => (int)x["type"] == type); }
        public JToken Mart(int index) { return Arr(db["martItemInfoes"]).FirstOrDefault(x => (int)x["index"] == index); }
        public JToken Lottery(int index) { return Arr(db["lotteryInfoes"]).FirstOrDefault(x => (int)x["index"] == index); }

        // The rooms (scene types) where the client seats robots in empty seats: the middle and pro rooms.
        static readonly int[] RobotRooms = { 2, 3 };

        public string VersionXml(Server srv)
        {
            string login = srv.Web;
            var x = new StringBuilder("<update>");
            foreach (var kv in new Dictionary<string, string>
            {
                { "domain", "127.0.0.1" }, { "version", Version }, { "sdkversion", Version }, { "activeloginnotice", "true" }, { "dailydialinterface", "0" },
                { "frozengunvalue", "0" }, { "allowsystembroadcastinlobby", "true" }, { "openmasterinew", "true" }, { "openmasteriinew", "true" }, { "bank", "true" },
                { "bankcooldownduration", "3" }, { "itemexchange", "true" }, { "androidmarketexchange", "true" }, { "maxrobotcount", "2" }, { "publicloginserver", login },
                { "robotsystemsetting", string.Join(",", RobotRooms.Select(r => r + "|1")) },
            }) x.Append('<').Append(kv.Key).Append('>').Append(SecurityElement.Escape(kv.Value)).Append("</").Append(kv.Key).Append('>');
            x.Append("<fork><ori><dailydialA>true</dailydialA><scancode>false</scancode><promoevents>true</promoevents><eventbox>true</eventbox></ori></fork>");
            x.Append("<publicloginserverbackup><loginserver>").Append(login).Append("</loginserver></publicloginserverbackup>");
            x.Append("<publicgameserver><gameserver>127.0.0.1</gameserver></publicgameserver>");
            return x.Append("</update>").ToString();
        }

        /// <summary>The online settings: the same tables as the data file, in the form GameDatabase.Set*Info reads.</summary>
        public string SettingsXml()
        {
            var parts = new Dictionary<string, object>
            {
                { "pvpinfoes", new { signUpInfoes = db["pvpSignUpInfoes"], gameInfoes = db["pvpGameInfoes"] } },
                { "lotteryinfoes", new { lotteryInfoes = db["lotteryInfoes"] } },
                { "batteryupgradeinfo", new { weaponUpgradeInfoList = db["weaponUpgradeInfoes"] } },
                { "userlevelinfo", new { list = db["levelUpgradeInfoes"] } },
                { "newvipinfo", new { vipInfoList = db["vipInfoes"] } },
                { "iteminfoes", new { list = db["itemInfoes"] } },
                { "weaponview", new { list = Branch("weaponViewInfoes") } },
                { "pkskillinfoes", new { list = db["pkSkillInfoes"] } },
            };
            var x = new StringBuilder("<settings><newbeegift>COIN|" + Users.StartCoins + ",DIAMOND|" + Users.StartDiamonds + "</newbeegift><prediamondcostcoin>1600</prediamondcostcoin>");
            if (db.Count > 0)
                foreach (var kv in parts) x.Append('<').Append(kv.Key).Append('>').Append(SecurityElement.Escape(JsonConvert.SerializeObject(kv.Value))).Append("</").Append(kv.Key).Append('>');
            return x.Append("</settings>").ToString();
        }
    }
}
