// Stand-in for the app's server (stubs/Server): the answers to each request id of RequestPort, computed from the state.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using F = System.Collections.Generic.Dictionary<string, string>;

namespace Server
{
    public partial class ServerHost
    {
        static readonly Dictionary<string, Func<ServerHost, F, string>> handlers = new Dictionary<string, Func<ServerHost, F, string>>
        {
            { "NETWORT_PORTLIST", (h, f) => h.PortList(Get(f, "version")) },
            { "LOGIN_LOGIN", (h, f) => h.Login(f) },
            { "LOGIN_GETTOVERDUE", (h, f) => h.Me(f) == null ? Fail("请先登录") : Ok(new { ocode = h.Me(f).ocode }) },
            { "LOGIN_CHECKNEWPASSWORD", (h, f) => Ok(new { status = h.Acc(Get(f, "phone")) == null ? 0 : h.Acc(Get(f, "phone")).cpassword != "" ? 1 : 2 }) },
            { "LOGIN_REGISTERVERIFYCODE", (h, f) => h.Acc(Get(f, "phone")) != null ? Fail("该手机号已注册") : h.Sms(Get(f, "phone")) },
            { "LOGIN_FORGETPWDVERIFYCODE", (h, f) => h.Acc(Get(f, "phone")) == null ? Fail("此手机号码未注册") : h.Sms(Get(f, "phone")) },
            { "VERIFICATION_CODE", (h, f) => { if (!h.CodeOk(f)) return Fail("验证码错误"); h.st.verified.Remove(Get(f, "phone")); h.st.verified.Add(Get(f, "phone")); return Ok(new { phone = Get(f, "phone") }); } },
            // a phone not registered yet (registration) gets a blank user
            { "LOGIN_GETUSERINFO", (h, f) => !h.CodeOk(f) ? Fail("验证码错误") : Ok(h.Acc(Get(f, "phone")) == null
                ? new { cookie = "", uid = "", uinfo = h.UInfo(new Account()), guinfo = new { e1 = "", e2 = "" } } : h.LoginInfo(h.Acc(Get(f, "phone")))) },
            { "LOGIN_REGISTER", (h, f) => h.Register(f) },
            { "LOGIN_FORGETPWD", (h, f) => h.SetPassword(f, false) },
            { "LOGIN_CREGISTER", (h, f) => h.SetPassword(f, true) },
            { "LOGIN_CFORGETPWD", (h, f) => h.SetPassword(f, true) },
            { "USERINFO_UPDATE", (h, f) => h.UpdateInfo(f) },
            { "USERINFO_STATISTICS", (h, f) => h.Me(f) == null ? Fail("请先登录") : Ok(h.LearnState(h.Me(f).uid, int.Parse(Get(f, "booksid")))) },
            { "USEREDUINFO_INIT", (h, f) => h.Me(f) == null ? Fail("请先登录") : Ok(h.EduInfo(h.Me(f))) },
            { "USELOG_INDEX", (h, f) => h.Me(f) == null ? Fail("请先登录") : Ok(h.UseTime(h.Me(f).uid, int.Parse(Get(f, "booksid")))) },
            { "USELOG_RECORD", (h, f) => h.Note(f, "use", "", Get(f, "type")) },
            { "USER_FEEDBACK", (h, f) => h.Note(f, "feedback", Get(f, "pid"), Get(f, "content")) },
            { "QUESTION_WRONGQ", (h, f) => h.Note(f, "redo", "", Get(f, "jtext")) },
            { "USER_DOGUIDE", (h, f) => { if (h.Me(f) == null) return Fail("请先登录"); h.Me(f).guide = 1; return Ok(new { guide = 1 }); } },
            { "QUESTION_MARKWRONGQ", (h, f) => h.MarkWrong(f) },
            { "QUESTION_WRONGLIST", (h, f) => h.Me(f) == null ? Fail("请先登录")
                : Ok(h.User(h.Me(f).uid).USERQUESTIONLOG.Where(l => l.booksid.ToString() == Get(f, "booksid") && l.metaid.ToString() == Get(f, "metaid")).ToArray()) },
            { "USERVERSION_UPDATE", (h, f) => h.Push(int.Parse(Get(f, "uid")), int.Parse(Get(f, "version")), Get(f, "jtext")) },
        };

        Account Acc(string phone) { return st.accounts.FirstOrDefault(a => a.phone == phone); }

        // The account whose login cookie the request carries (form field COOK).
        Account Me(F f)
        {
            int uid;
            return st.cookies.TryGetValue(Get(f, "COOK"), out uid) ? st.accounts.FirstOrDefault(a => a.uid == uid) : null;
        }

        UserData User(int uid)
        {
            UserData u = st.users.FirstOrDefault(x => x.uid == uid);
            if (u == null) st.users.Add(u = new UserData { uid = uid });
            return u;
        }

        string PortList(string version)
        {
            List<object> api = new List<object>();
            foreach (string id in handlers.Keys)
                api.Add(new { id = id, name = id.ToLower(), desc = "", url = baseUrl + "/index.php?r=" + id });
            Version v;
            bool old = Version.TryParse(version, out v) && v < new Version(st.app.version);
            string f = baseUrl + "/files/";
            return Ok(new {
                api = api,
                app = new { forced = old ? st.app.forced : "", link = st.app.link, title = st.app.title, text = st.app.text },
                img = new { tipsTop = f + "tipsTop.png", tipsBottom = f + "tipsBottom.png" },
                text = new { privacy = st.privacy, about = st.about },
                start = new { userapi = f + "userapi.db", awardvs = st.awardvs, awardzip = f + "award.zip" } });
        }

        object UInfo(Account a) { return new { nickname = a.nickname, sex = a.sex, realname = a.realname, avatar = a.avatar }; }

        // A new session: the cookie the app sends back as COOK.
        object LoginInfo(Account a)
        {
            string cookie = Guid.NewGuid().ToString("N");
            st.cookies[cookie] = a.uid;
            return new { cookie = cookie, uid = a.uid.ToString(), uinfo = UInfo(a), guinfo = new { e1 = "", e2 = "" } };
        }

        string Login(F f)
        {
            Account a = Acc(Get(f, "phone"));
            string pw = Get(f, "password");
            if (a == null) return Fail("9999");
            if (pw == "" || (pw != a.password && pw != a.cpassword)) return Fail("手机号或密码错误");
            return Ok(LoginInfo(a));
        }

        // The SMS code: made here, printed on the console in place of a text message.
        string Sms(string phone)
        {
            string code = rnd.Next(100000, 1000000).ToString();
            st.codes[phone] = code;
            Console.WriteLine("SMS to " + phone + ": verification code " + code);
            return Ok(new { phone = phone });
        }

        bool CodeOk(F f)
        {
            string phone = Get(f, "phone"), code = Get(f, "verifycode");
            return code != "" && st.codes.ContainsKey(phone) && st.codes[phone] == code;
        }

        string Register(F f)
        {
            string phone = Get(f, "phone"), pw = Get(f, "password");
            if (!CodeOk(f)) return Fail("验证码错误");
            if (Acc(phone) != null) return Fail("该手机号已注册");
            if (pw.Length < 6) return Fail("仅支持6~20个字母和数字");
            Account a = new Account { uid = st.nextUid++, phone = phone, password = pw };
            st.accounts.Add(a);
            return Ok(new { uid = a.uid.ToString() });
        }

        // LOGIN_FORGETPWD sets the parent's password; LOGIN_CREGISTER and LOGIN_CFORGETPWD set the
        // picture password (and name, nickname, avatar when sent). Allowed with the SMS code, with
        // the account's own login cookie, or (the app sends no code on that step) a first picture
        // password after the phone's code was checked by VERIFICATION_CODE.
        string SetPassword(F f, bool picture)
        {
            Account a = Acc(Get(f, "phone"));
            if (a == null) return Fail("此手机号码未注册");
            if (!CodeOk(f) && Me(f) != a && !(picture && a.cpassword == "" && st.verified.Contains(a.phone))) return Fail("验证码错误");
            if (picture) st.verified.Remove(a.phone);
            string pw = Get(f, "password");
            if (picture ? pw.Length < 3 : pw.Length < 6) return Fail("密码格式错误");
            if (picture) a.cpassword = pw; else a.password = pw;
            if (Get(f, "realname") != "") a.realname = Get(f, "realname");
            if (Get(f, "nickname") != "") a.nickname = Get(f, "nickname");
            if (Get(f, "avatar") != "") a.avatar = Get(f, "avatar");
            return Ok(LoginInfo(a));
        }

        string UpdateInfo(F f)
        {
            Account a = Me(f);
            if (a == null) return Fail("请先登录");
            if (Get(f, "avatar") != "") a.avatar = Get(f, "avatar");
            if (Get(f, "nickname") != "") a.nickname = Get(f, "nickname");
            if (Get(f, "realname") != "") a.realname = Get(f, "realname");
            return Ok(UInfo(a));
        }

        string Note(F f, string kind, string pid, string text)
        {
            Account a = Me(f);
            if (a == null) return Fail("请先登录");
            st.notes.Add(new Note { uid = a.uid, kind = kind, pid = pid, text = text, ctime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            return Ok(new { count = st.notes.Count(n => n.uid == a.uid && n.kind == kind) });
        }

        string MarkWrong(F f)
        {
            Account a = Me(f);
            if (a == null) return Fail("请先登录");
            QLogRow l = User(a.uid).USERQUESTIONLOG.FirstOrDefault(x => x.id.ToString() == Get(f, "id"));
            if (l == null) return Fail("没有这道错题");
            l.reason = int.Parse(Get(f, "reason"));
            return Ok(new { id = l.id, reason = l.reason });
        }

        // The push: stores what the device uploads (rows of the same book/point/guide replace the
        // stored ones, logs are added under ids of the server's own), raises the version when
        // anything came, and answers with the user's rows as the server now holds them.
        string Push(int uid, int version, string jtext)
        {
            UserData u = User(uid);
            PushAll p = JsonMapper.ToObject<PushAll>(jtext);
            foreach (EduRow r in p.USEREDUINFO)
            {
                EduRow old = u.USEREDUINFO.FirstOrDefault(x => x.booksid == r.booksid);
                if (old != null && r.isuse == 1 && old.curpage != r.curpage) u.prepage = old.curpage;
                r.id = old != null ? old.id : st.nextId++;
                u.USEREDUINFO.Remove(old);
                u.USEREDUINFO.Add(r);
            }
            foreach (MetaRow r in p.USERMETAINFO)
            {
                MetaRow old = u.USERMETAINFO.FirstOrDefault(x => x.booksid == r.booksid && x.metaid == r.metaid);
                r.id = old != null ? old.id : st.nextId++;
                u.USERMETAINFO.Remove(old);
                u.USERMETAINFO.Add(r);
            }
            foreach (GuideRow r in p.USERGUIDE)
            {
                GuideRow old = u.USERGUIDE.FirstOrDefault(x => x.subject_type == r.subject_type);
                r.id = old != null ? old.id : st.nextId++;
                u.USERGUIDE.Remove(old);
                u.USERGUIDE.Add(r);
            }
            foreach (QLogRow r in p.USERQUESTIONLOG) { r.id = st.nextId++; u.USERQUESTIONLOG.Add(r); }
            foreach (TaskRow r in p.USERMETATASKLOG) { r.id = st.nextId++; u.USERMETATASKLOG.Add(r); }
            foreach (UseRow r in p.USELOG) { r.id = st.nextId++; u.USELOG.Add(r); }
            int n = p.USEREDUINFO.Count + p.USERMETAINFO.Count + p.USERGUIDE.Count + p.USERQUESTIONLOG.Count + p.USERMETATASKLOG.Count + p.USELOG.Count;
            u.version = Math.Max(u.version, version) + (n > 0 ? 1 : 0);
            // The mistake counters of each point are the server's count of its logs.
            foreach (MetaRow m in u.USERMETAINFO)
            {
                IEnumerable<QLogRow> wrong = u.USERQUESTIONLOG.Where(l => l.booksid == m.booksid && l.metaid == m.metaid && l.right == 0);
                m.acount = wrong.Count();
                m.ecount = wrong.Count(l => l.reason == 0);
                m.ocount = wrong.Count(l => l.reason > 0);
            }
            return JsonMapper.ToJson(new { version = u.version, USEREDUINFO = u.USEREDUINFO, USERMETAINFO = u.USERMETAINFO, USERGUIDE = u.USERGUIDE });
        }

        // Points of the book by the user's level (0 not tried, 2 tried, 3 reached, 4 excellent)
        // and the user's wrong answers by cause (0 not analysed, 1-4 as WrongTitle.cs numbers them).
        object LearnState(int uid, int booksid)
        {
            UserData u = User(uid);
            List<int> metas = booksid == Files.BookId ? Files.Book["metas"].Cast<JsonData>().Select(m => (int)m["id"]).ToList()
                : u.USERMETAINFO.Where(m => m.booksid == booksid).Select(m => m.metaid).ToList();
            List<int> levels = metas.Select(id => u.USERMETAINFO.Where(m => m.booksid == booksid && m.metaid == id).Select(m => m.level).FirstOrDefault()).ToList();
            List<QLogRow> wrong = u.USERQUESTIONLOG.Where(l => l.booksid == booksid && l.right == 0).ToList();
            int total = metas.Count, errs = wrong.Count;
            Func<int, int> lv = x => levels.Count(l => x == 2 ? l > 0 && l <= 2 : x == 0 ? l <= 0 : l == x);
            Func<int, int> rs = x => wrong.Count(l => l.reason == x);
            Func<int, int, double> pc = (a, b) => b == 0 ? 0 : Math.Round((double)a / b, 4);
            return new {
                totalCount = total, unLearning = lv(0), unDo = lv(2), complete = lv(3), great = lv(4),
                unDoPrecent = pc(lv(0), total), unCompletePrecent = pc(lv(2), total), completePrecent = pc(lv(3), total), greatPrecent = pc(lv(4), total),
                errProblemNum = errs, notUnderstandMeta = rs(1), notUnderstandMean = rs(2), calculateError = rs(3), uncarefulRead = rs(4), untreated = rs(0),
                notUnderstandMetaPrecent = pc(rs(1), errs), notUnderstandMeanPrecent = pc(rs(2), errs), calculateErrorPrecent = pc(rs(3), errs),
                uncarefulReadPrecent = pc(rs(4), errs), untreatedPrecent = pc(rs(0), errs) };
        }

        object EduInfo(Account a)
        {
            UserData u = User(a.uid);
            EduRow e = u.USEREDUINFO.FirstOrDefault(r => r.isuse == 1) ?? new EduRow();
            JsonData i = Files.Book["info"];
            bool sample = e.booksid == Files.BookId;
            return new {
                curpage = e.curpage, prepage = u.prepage, pages = sample ? (int)Files.Book["pages"] : 0,
                bookTitle = sample ? (string)i["publisher"] + (string)i["subject"] + (string)i["gradeName"] + (string)i["bookName"] : "",
                score = "", needGuide = a.guide == 1 ? 0 : 1 };
        }

        // Minutes of use per day (from the pushed use_log rows of the book, in seconds) for each month of this
        // year, the user's average per day of use and the average of all users.
        object UseTime(int uid, int booksid)
        {
            Func<IEnumerable<UseRow>, Dictionary<string, double>> perDay = rows => rows.Where(r => r.booksid == booksid && r.ctime.Length >= 10)
                .GroupBy(r => r.ctime.Substring(0, 10)).ToDictionary(g => g.Key, g => g.Sum(r => r.consume) / 60.0);
            Dictionary<string, double> mine = perDay(User(uid).USELOG);
            List<double> all = st.users.SelectMany(x => perDay(x.USELOG).Values).ToList();
            double userAvg = mine.Count == 0 ? 0 : Math.Round(mine.Values.Average(), 1), allAvg = all.Count == 0 ? 0 : Math.Round(all.Average(), 1);
            Func<double, int> height = m => (int)Math.Min(200, Math.Round(m * 4));
            DateTime now = DateTime.Now;
            object[][] log = new object[12][];
            for (int mo = 0; mo < 12; mo++)
            {
                log[mo] = new object[DateTime.DaysInMonth(now.Year, mo + 1)];
                for (int d = 0; d < log[mo].Length; d++)
                {
                    DateTime day = new DateTime(now.Year, mo + 1, d + 1);
                    string key = day.ToString("yyyy-MM-dd");
                    double m = mine.ContainsKey(key) ? mine[key] : 0;
                    log[mo][d] = new { date = key, day = d + 1, weekType = day.DayOfWeek == DayOfWeek.Saturday ? 1 : day.DayOfWeek == DayOfWeek.Sunday ? 2 : 0,
                        curDay = day == now.Date ? 1 : 0, height = height(m), high = m > allAvg ? 1 : 0 };
                }
            }
            return new { log = log, curMonth = now.Month - 1, userAvg = userAvg, countryAvg = allAvg, countryAvgHeight = height(allAvg) };
        }
    }
}
