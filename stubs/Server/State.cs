// Stand-in for the app's server (stubs/Server): its state, kept as state.json in the data folder.
using System.Collections.Generic;

namespace Server
{
    public class Account
    {
        public int uid;
        public string phone, password = "", cpassword = "", realname = "", nickname = "", sex = "", avatar = "t01", ocode = "0";
        public int guide;
    }

    // The rows of the user database, as DataPushALL uploads them.
    public class EduRow { public int id, uid, booksid, curpage, isuse, version; }
    public class MetaRow
    {
        public int id, uid, booksid, metaid, istest, is_review, level, task_num;
        public string award = "", last_great_time = "";
        public int acount, ecount, ocount;
    }
    public class GuideRow { public int id, uid; public string subject_type = "", ctime = ""; }
    public class QLogRow
    {
        public int id, uid, booksid;
        public string type = "";
        public int taskid, unitid, metaid, testcentreid, qid, consume, right;
        public string answer = "", answerData = "";
        public int score, reason, state;
        public string ctime = "";
    }
    public class TaskRow { public int id, uid, booksid, metaid, start_level, finish_level, consume; public string ctime = ""; }
    public class UseRow { public int id, uid, booksid, consume; public string version = "", platform = "", deviceid = "", ip = "", ctime = "", etime = ""; }

    public class PushAll
    {
        public List<EduRow> USEREDUINFO = new List<EduRow>();
        public List<MetaRow> USERMETAINFO = new List<MetaRow>();
        public List<TaskRow> USERMETATASKLOG = new List<TaskRow>();
        public List<QLogRow> USERQUESTIONLOG = new List<QLogRow>();
        public List<UseRow> USELOG = new List<UseRow>();
        public List<GuideRow> USERGUIDE = new List<GuideRow>();
    }

    // A note the app sent: a usage record (type "1"/"2"), a feedback text, a redone question.
    public class Note { public int uid; public string kind = "", pid = "", text = "", ctime = ""; }

    public class UserData : PushAll
    {
        public int uid, version, prepage;
    }

    public class AppInfo
    {
        // An app older than version gets the update prompt with forced.
        public string version = "1.0.0", forced = "1", link = "http://127.0.0.1/app", title = "发现新版本", text = "请更新到最新版本。";
    }

    public class State
    {
        public int nextUid = 1, nextId = 1, awardvs = 1;
        public AppInfo app = new AppInfo();
        public string privacy = "隐私政策：本应用只在本机和它的服务器上保存你的学习记录。";
        public string about = "关于我们：一个陪孩子学数学的应用。";
        public Dictionary<string, int> nversion = new Dictionary<string, int>();
        public List<Account> accounts = new List<Account>();
        public Dictionary<string, string> codes = new Dictionary<string, string>();
        public List<string> verified = new List<string>();
        public Dictionary<string, int> cookies = new Dictionary<string, int>();
        public List<UserData> users = new List<UserData>();
        public List<Note> notes = new List<Note>();
    }
}
