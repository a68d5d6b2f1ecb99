// Stand-in for the game's servers: the login server and the account/charge web services over HTTP.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;

namespace GameServer
{
    internal class LoginHttp
    {
        readonly Server srv;
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string> auths = new Dictionary<string, string>();

        public LoginHttp(Server s, int port)
        {
            srv = s;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        public void Stop() { try { listener.Close(); } catch (Exception) { } }

        void OnContext(IAsyncResult ar)
        {
            HttpListenerContext c;
            try { c = listener.EndGetContext(ar); listener.BeginGetContext(OnContext, null); }
            catch (Exception) { return; }
            string body, kind = "application/json";
            try
            {
                NameValueCollection q = HttpUtility.ParseQueryString(c.Request.Url.Query);
                if (c.Request.HttpMethod == "POST")
                    using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8))
                        q.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
                string path = c.Request.Url.AbsolutePath.Trim('/');
                if (path.EndsWith("XmlUrl")) kind = "text/xml";
                lock (srv.Gate) body = Answer(path, q, ref kind);
            }
            catch (Exception e) { body = null; Console.WriteLine("[SERVER] http failed: " + e.Message); }
            try
            {
                c.Response.StatusCode = body == null ? 404 : 200;
                c.Response.ContentType = kind + "; charset=utf-8";
                byte[] data = Encoding.UTF8.GetBytes(body ?? "not found");
                c.Response.ContentLength64 = data.Length;
                c.Response.OutputStream.Write(data, 0, data.Length);
                c.Response.Close();
            }
            catch (Exception) { }
        }

        static string J(object o) { return JsonConvert.SerializeObject(o); }

        string Answer(string path, NameValueCollection q, ref string kind)
        {
            switch (path)
            {
                case "VersionXmlUrl": return srv.Data.VersionXml(srv);
                case "SettingsXmlUrl": return srv.Data.SettingsXml();
                case "getLoginNotice":
                    return J(new { flag = 1, content = "欢迎来到渔场！本地服务器运行中，共 " + srv.Users.Count + " 位渔友。", showCount = 1, version = 1, newFlag = 0 });
                case "login":
                case "login_pc": return Login(q);
                case "get_yh_auth":
                    string t = Guid.NewGuid().ToString("N");
                    auths[t] = null;
                    return J(new { url = srv.Web + "yh_auth?token=" + t + "&type=" + q["type"], token = t, status = 0 });
                case "yh_auth":
                    // The sign-in page: opening it is the user agreeing, so the poll below succeeds.
                    if (q["token"] == null || !auths.ContainsKey(q["token"])) return "-1|unknown token";
                    // Here the token is granted just by opening this page, with no sign-in and no
                    // credentials checked. A real third-party authorization page asks the user to
                    // sign in before it vouches for the token.
                    auths[q["token"]] = "yh" + q["type"] + "_" + q["token"].Substring(0, 8);
                    kind = "text/plain";
                    return "1|ok";
                case "while_openId":
                    string id;
                    if (q["token"] == null || !auths.TryGetValue(q["token"], out id)) return J(new { status = -5 });
                    if (id == null) return J(new { status = -3 });
                    return J(new { status = 0, obj = new { accessToken = q["token"], expiresIn = 7200, nickName = "渔友" + id.Substring(id.Length - 4), platUniqueId = id } });
                case "MobileLoginUrl": kind = "text/plain"; return SendCode(q);
                case "YKBindUrl": return YKBindCode(q);
                case "IdVerifyUrl": return IdVerify(q);
                case "GetPhoneNumberUrl":
                    User pu = srv.Users.ByPuid(q["userid"]);
                    return J(new { phonenum = pu == null ? "" : pu.Phone ?? "", bind = pu != null && pu.Phone != null ? 1 : 0 });
                case "BindPhoneUrl":
                    User bu = srv.Users.ByPuid(q["userID"]);
                    string code;
                    if (bu == null) return J(new { content = "用户不存在", result = false });
                    if (q["phonenum"] == null || !srv.Users.PhoneCodes.TryGetValue(q["phonenum"], out code) || code != q["code"])
                        return J(new { content = "验证码错误", result = false });
                    srv.Users.PhoneCodes.Remove(q["phonenum"]);
                    bu.Phone = q["phonenum"];
                    return J(new { content = "绑定成功", result = true });
                case "ModifyUserInfoUrl":
                    kind = "text/plain";
                    User mu = srv.Users.ByName(q["account"]);
                    if (mu == null) return "-1|用户不存在";
                    if (q["type"] == "3")
                    {
                        if (!Users.SameMd5(q["pwd"], mu.PassMd5)) return "-1|原密码错误";
                        mu.PassMd5 = q["param"];
                        return "1|登录密码修改成功";
                    }
                    if (mu.SecondPassMd5 != null && !Users.SameMd5(q["pwd"], mu.SecondPassMd5)) return "-1|原二级密码错误";
                    mu.SecondPassMd5 = q["param"];
                    return "1|二级密码修改成功";
                case "ScanDirectUrl":
                    // A phone's scan of a PC's code: the key names the PC client and the game id it signs in as.
                    string[] scan = ScanKey(q["key"]);
                    if (scan == null) return J(new { code = -1, msg = "二维码无效" });
                    srv.PcLogins[scan[0]] = scan[1];
                    return J(new { code = 0, msg = "电脑端已登录" });
                case "UnionChargeUrl": return Charge(q);
                case "MobileIosRechargeUrl_v5":
                case "TencentRechargeUrl":
                    Order o;
                    string oid = q["orderid"] ?? q["billno"];
                    if (oid == null || !srv.Orders.TryGetValue(oid, out o)) return J(new { code = -1, msg = "订单不存在" });
                    return o.Paid ? J(new { code = 0, msg = "支付成功" }) : J(new { code = -1, msg = "订单未支付" });
            }
            return null;
        }

        string Login(NameValueCollection q)
        {
            string name = q["user_name"], pass = q["password"], plat = q["plat_type"] ?? "1", loginType = q["loginType"] ?? "0";
            if (string.IsNullOrEmpty(name)) return J(new { status = -7, desc = "请输入账号" });
            User u;
            if (loginType == "1" || loginType == "2")
            {
                // The PK/master server login with the cross-server pass the first login handed out.
                u = srv.Users.ById(name);
                if (u == null || u.CrossPass == null || u.CrossPass != pass) return J(new { status = -20, desc = "跨服登录信息已失效" });
            }
            else if (User.IsGuest(plat))
            {
                // A guest is its device: found by the device id (mac) among the guests of its platform, else made anew.
                u = srv.Users.All.FirstOrDefault(x => x.PlatType == plat && x.Udid != null && x.Udid == q["mac"]) ?? srv.Users.Create(name, pass, plat, q["nickname"], srv.Data);
                u.Udid = u.Udid ?? q["mac"];
            }
            else if (plat == "1")
            {
                u = srv.Users.ByName(name);
                if (u == null) return J(new { status = -3, desc = "账号或密码错误" });
                if (!Users.SameMd5(Users.Md5(pass), u.PassMd5))
                {
                    u.Fails++;
                    int st = u.Fails == 1 ? -3 : u.Fails == 2 ? -5 : u.Fails == 3 ? -6 : -30;
                    return J(new { status = st, desc = "账号或密码错误" });
                }
            }
            else if (plat == "2")
            {
                string phone = q["nickname"], code;
                u = srv.Users.ByName(name) ?? srv.Users.ByPhone(phone);
                if (u == null) return J(new { status = -7, desc = "账号不存在" });
                if (phone == null || !srv.Users.PhoneCodes.TryGetValue(phone, out code) || code != pass) return J(new { status = -7, desc = "验证码错误" });
                srv.Users.PhoneCodes.Remove(phone);
            }
            else
            {
                // Platform sign-ins (WeChat, QQ, SDKs): the open id is the account, vouched for by the sign-in.
                u = srv.Users.ByName(name);
                // No token or signature from the platform is checked here. An unknown open id, or
                // one held by another platform type, makes a new account on the spot. A real
                // platform sign-in verifies the open id with the platform first.
                if (u == null || u.PlatType != plat) u = srv.Users.Create(name, pass, plat, q["nickname"], srv.Data);
            }
            u.Fails = 0;
            u.PkServer = loginType == "1";
            u.Token = Guid.NewGuid().ToString("N");
            u.CrossPass = u.CrossPass ?? Guid.NewGuid().ToString("N");
            return J(new
            {
                status = 0, desc = "", token = u.Token, loginname = u.Name, loginip = "127.0.0.1", ipcheck = "0", puid = u.Puid,
                reg_time = u.Registered.ToString("yyyy-MM-dd HH:mm:ss"), loginType = loginType, room_pwd = "", room_token_type = 0,
                info = new { jettyPort = "", serverName = "local", socketIp = "127.0.0.1", socketPort = srv.TcpPort.ToString(), webSocketPort = "" },
                second_login = new { user_name = u.Id, password = u.CrossPass, nickname = u.Nick, plat_type = u.PlatType }
            });
        }

        /// <summary>"client id|game id|time" from the key GameCenter makes (EncryptIssue.DES3Encrypt with ScanDirectKey); null if it can't be read.</summary>
        string[] ScanKey(string key)
        {
            try
            {
                byte[] k = MD5.HashData(Encoding.UTF8.GetBytes(srv.Data.ScanKey));
                using (TripleDES des = TripleDES.Create())
                {
                    des.Key = [.. k, .. k[..8]];
                    string[] p = Encoding.UTF8.GetString(des.DecryptEcb(Convert.FromBase64String(key), PaddingMode.PKCS7)).Split('|');
                    return p.Length == 3 && p[0].Length > 0 ? p : null;
                }
            }
            catch (Exception) { return null; }
        }

        string SendCode(NameValueCollection q)
        {
            string phone = q["phone"];
            if (string.IsNullOrEmpty(phone) || phone.Length < 8) return "-1|手机号码不正确";
            User u = q["type"] == "3" ? srv.Users.ByPuid(q["uid"]) : srv.Users.ByName(q["uid"]);
            if (u == null) return "-1|账号不存在";
            User owner = srv.Users.ByPhone(phone);
            if (q["type"] == "3" ? owner != null : u.Phone != phone) return q["type"] == "3" ? "-1|该手机已绑定其他账号" : "-1|手机号与账号不符";
            string code = srv.Rand.Next(100000, 1000000).ToString();
            srv.Users.PhoneCodes[phone] = code;
            // The verification code is only written to the console, so a tester reads it from the
            // server output. No text message reaches the phone, unlike a real SMS service.
            Console.WriteLine("[SERVER] SMS to " + phone + ": " + code);
            return "1|验证码已发送";
        }

        // The guest-upgrade code (up_user takes it), signed md5(uid + phone + key) with the key the client holds.
        string YKBindCode(NameValueCollection q)
        {
            if (!Users.SameMd5(q["md5"], Users.Md5(q["uid"] + q["phone"] + "YK_BIND_KEY_PLACEHOLDER"))) return J(new { code = "sign", msg = "签名错误" });
            string sent = SendCode(q);
            return J(new { code = sent.StartsWith("1|") ? "ok" : "fail", msg = sent.Substring(sent.IndexOf('|') + 1) });
        }

        // The ID check (userid alone: has the user verified?) and its submit (name and 18-digit resident ID).
        string IdVerify(NameValueCollection q)
        {
            User u = srv.Users.ByPuid(q["userid"]);
            string id = (q["certid"] ?? "").ToUpperInvariant();
            if (u == null) return J(new { code = "fail", msg = "用户不存在" });
            if (q["certid"] == null) return J(u.IdCard != null ? new { code = "ok", msg = "已实名认证" } : new { code = "none", msg = "未实名认证" });
            int[] w = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
            bool digits = id.Length == 18 && id.Take(17).All(ch => ch >= '0' && ch <= '9');
            if (string.IsNullOrWhiteSpace(q["name"]) || !digits || id[17] != "10X98765432"[Enumerable.Range(0, 17).Sum(i => (id[i] - '0') * w[i]) % 11])
                return J(new { code = "fail", msg = "姓名与身份证号不符" });
            u.IdName = q["name"];
            u.IdCard = id;
            return J(new { code = "ok", msg = "实名认证成功" });
        }

        string Charge(NameValueCollection q)
        {
            if (q["act"] == "configs")
                return J(new { code = 0, msg = "", status = 0, data = srv.Data.Goods, remark = "" });
            Tables.Good g = srv.Data.Goods.Find(x => x.goodsid.ToString() == q["goodsid"]);
            User u = srv.Users.ByPuid(q["usrid"]);
            if (g == null || u == null) return J(new { code = -1, msg = g == null ? "商品不存在" : "用户不存在" });
            Order o = Commands.NewOrder(srv, u, null, g.price, false);
            return J(new { code = 0, msg = "", data = new { orderid = o.Id, retun_url = srv.Web + "pay?order=" + o.Id, coin = o.Coin, rmb = o.Rmb, sign = "", transid = o.Id } });
        }
    }
}
