/*
 * Collects one user's rows from several tables of the local SQLite user database, posts them as
 * JSON to the version-update endpoint, and then rewrites local tables from the server's reply.
 * Each push first reads or creates the user's row in user_version, then fills the shared all
 * container table by table, serializes it, and sends it with the version and uid in the query
 * string. On a reply without error, user_edu_info, user_meta_info and user_guide are replaced by
 * the returned arrays, the three log tables are emptied for that user, and user_version is raised
 * when the server reports a higher number. Both push methods yield on a WWW request, so they must
 * run as Unity coroutines, and both close the connection and call onSuccess after a network error
 * as well as after success.
 */
using System;
using UnityEngine;
using System.Collections;
using LitJson;
using Mono.Data.Sqlite;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using ICSharpCode.SharpZipLib.Zip;
/// <summary>
///   定版选课后将上一版本数据全部提交
/// </summary>
public class DataPushALL 
{
    /// <summary>
    /// Local data version of the user, read from user_version by the first step of a push and then
    /// sent in the URL and compared with the server's version. A value still 0 after that read is
    /// taken as no row, and a row with version 1 is created.
    /// </summary>
    private int version;//版本
    /// <summary>
    /// Ends as the booksid of the last user_edu_info row read with isuse equal to 1; rows with
    /// other isuse values leave it unchanged.
    /// </summary>
    private int booksid;
    /// <summary>
    /// Mono.Data.Sqlite connection-string prefix; Config.UserDbFile is appended to it to open the
    /// database file.
    /// </summary>
    private string PlatformPath = "URI=file:";//路径
    /// <summary>
    /// Rebuilt by each push from the endpoint for Config.USERVERSION_UPDATE plus the version and
    /// uid query parameters, so it only holds the last request's address.
    /// </summary>
    private string Url = string.Empty;//根据具体url定制发送具体请求
    /// <summary>
    /// user_edu_info
    /// </summary>
    public class USEREDUINFO
    {
        /// <summary>
        /// Row shape of user_edu_info. JsonMapper.ToJson writes these public fields under their own
        /// names, so renaming one changes the key in the pushed JSON, and the reply's rows are read
        /// back by the same names.
        /// </summary>
        public int id;
        public int uid;
        public int booksid;
        public int curpage;
        public int isuse;
        public int version;
    }
    /// <summary>
    /// user_unit_info
    /// </summary>
    public class USERUNITINFO
    {
        public int id;
        public int uid;
        public int booksid;
        public int unitid;
        public int task_num;
    }
    /// <summary>
    /// user_unit_task_log
    /// </summary>
    public class USERUNITTASKLOG
    {
        public int id;
        public int uid;
        public int booksid;
        public int unitid;
        public int metaid;
        public int level;
        public int consume;
        /// <summary>
        /// Kept as text: read with GetString and pushed as is, with no date parsing.
        /// </summary>
        public string ctime;
    }
    /// <summary>
    /// user_meta_info
    /// </summary>
    public class USERMETAINFO
    {
        /// <summary>
        /// Row shape of user_meta_info; the reply's USERMETAINFO rows are written back in this
        /// field order, award and last_great_time as quoted text and the rest as integers.
        /// </summary>
        public int id;
        public int uid;
        public int booksid;
        public int metaid;
        public int istest;
        public int is_review;
        public int level;
        public int task_num;
        public string award;
        public string last_great_time;
        public int acount;
        public int ecount;
        public int ocount;
    }
    /// <summary>
    /// user_meta_task_log
    /// </summary>
    public class USERMETATASKLOG
    {
        /// <summary>
        /// Row shape of user_meta_task_log; these rows are only pushed, and after a successful
        /// reply the user's rows in that table are deleted rather than replaced.
        /// </summary>
        public int id;
        public int uid;
        public int booksid;
        public int metaid;
        public int start_level;
        public int finish_level;
        public int consume;
        public string ctime;
    }
    /// <summary>
    /// user_question_log
    /// </summary>
    public class USERQUESTIONLOG
    {
        /// <summary>
        /// Row shape of user_question_log, the widest table pushed; like the other log tables it is
        /// emptied for the user after a successful reply and never rewritten from it.
        /// </summary>
        public int id;
        public int uid;
        public int booksid;
        public string type;
        public int taskid;
        public int unitid;
        public int metaid;
        public int testcentreid;
        public int qid;
        public int consume;
        public int right;
        public string answer;
        public string answerData;
        public int score;
        public int reason;
        public int state;
        public string ctime;
    }
    /// <summary>
    /// use_log
    /// </summary>
    public class USELOG
    {
        public int id;
        public int uid;
        public int booksid;
        public int consume;
        /// <summary>
        /// Text here, unlike the integer version fields of the other row types, because it is read
        /// with GetString.
        /// </summary>
        public string version;
        public string platform;
        public string deviceid;
        public string ip;
        public string ctime;
        public string etime;
    }
    /// <summary>
    /// user_guide
    /// </summary>
    public class USERGUIDE
    {
        /// <summary>
        /// Row shape of user_guide, the only table besides user_edu_info and user_meta_info that
        /// the reply rewrites.
        /// </summary>
        public int id;
        public int uid;
        public string subject_type;
        public string ctime;
    }

    /// <summary>
    /// Filled by the read steps of a push and serialized whole as the request body.
    /// </summary>
    public All all = new All();
    /// <summary>
    /// Payload shape: JsonMapper.ToJson turns it into one object whose keys are the list field
    /// names, for example {"USEREDUINFO":[...],...,"USERGUIDE":[...]}, each list becoming an array
    /// of row objects.
    /// </summary>
    public class All
    {
        /// <summary>
        /// The reply is read with the same key names, USEREDUINFO, USERMETAINFO and USERGUIDE, so
        /// these three field names also govern how the response is matched.
        /// </summary>
        public List<USEREDUINFO> USEREDUINFO = new List<USEREDUINFO>();
        public List<USERUNITINFO> USERUNITINFO = new List<USERUNITINFO>();
        public List<USERUNITTASKLOG> USERUNITTASKLOG = new List<USERUNITTASKLOG>();
        public List<USERMETAINFO> USERMETAINFO = new List<USERMETAINFO>();
        public List<USERMETATASKLOG> USERMETATASKLOG = new List<USERMETATASKLOG>();
        public List<USERQUESTIONLOG> USERQUESTIONLOG = new List<USERQUESTIONLOG>();
        public List<USELOG> USELOG = new List<USELOG>();
        public List<USERGUIDE> USERGUIDE = new List<USERGUIDE>();
    }
    /// <summary>
    /// Callback type for onSuccess; it takes nothing and returns nothing, so the callback is the
    /// same call after success and after a network error.
    /// </summary>
    public delegate void VoidDelegate();
    //数据PUSH
    public IEnumerator DataPush(int uid, VoidDelegate onSuccess)
    {
        // Opens the user database with the connection string built from PlatformPath and the
        // configured file; the same DbAccess serves every read, delete, insert and update below
        // and is closed only near the end.
        string appDBPath = Config.UserDbFile;
        DbAccess db = new DbAccess(PlatformPath + appDBPath);
        // Time.time logged here and after the request measures how long the reads and the round
        // trip take.
        Debug.Log(Time.time);
        // Reads the user's version first, because it goes into the URL and is compared with the
        // server's version after the reply.
        using (SqliteDataReader sqReader = db.SelectWhere("user_version",
            new string[] { "uid", "version" }, new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            // If several rows match, the last one read sets the version.
            while (sqReader.Read())
            {
                this.version = sqReader.GetInt32(sqReader.GetOrdinal("version"));
                // Reassigns uid from the row; the row was selected by this uid, so the value used
                // by the later queries stays the same.
                uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                Debug.Log("version" + this.version);
            }
            // Example: a user pushing for the first time has no user_version row, so version stays
            // 0, a row (uid, 1) is inserted and 1 is sent.
            if (this.version == 0)
            {
                // Values are passed positionally with no column names, uid first and version
                // second.
                db.InsertInto("user_version", new string[] { uid.ToString(), "1" });
                this.version = 1;
            }
            sqReader.Close();
        }
        // Each table below is read with the same pattern: select this user's rows, copy each
        // column by name through GetOrdinal, so the order of the column list does not matter, and
        // append the row object to its list in all.
        using (SqliteDataReader sqReader = db.SelectWhere("user_edu_info",
            new string[] { "id", "uid", "booksid", "curpage", "isuse", "version" }, new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                // Logs the booksid field as it stands before this row is examined.
                Debug.Log("uid:" + uid + "  booksid:" + booksid);
                USEREDUINFO ui = new USEREDUINFO();
                ui.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                ui.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                ui.booksid = sqReader.GetInt32(sqReader.GetOrdinal("booksid"));
                ui.curpage = sqReader.GetInt32(sqReader.GetOrdinal("curpage"));
                ui.isuse = sqReader.GetInt32(sqReader.GetOrdinal("isuse"));
                ui.version = sqReader.GetInt32(sqReader.GetOrdinal("version"));
                // Only a row flagged isuse 1 updates the field; with several such rows the last
                // one read is kept.
                if (ui.isuse == 1)
                {
                    booksid = ui.booksid;
                }
                all.USEREDUINFO.Add(ui);
            }
            sqReader.Close();
        }
        // Meta rows are pushed and, after a successful reply, replaced by the server's
        // USERMETAINFO array.
        using (SqliteDataReader sqReader = db.SelectWhere("user_meta_info",
            new string[] { "id", "uid", "booksid", "metaid", "istest", "is_review", "level", "task_num", "award", "last_great_time", "acount", "ecount", "ocount" }, 
            new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                USERMETAINFO uti = new USERMETAINFO();
                uti.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                uti.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                uti.booksid = sqReader.GetInt32(sqReader.GetOrdinal("booksid"));
                uti.metaid = sqReader.GetInt32(sqReader.GetOrdinal("metaid"));
                uti.istest = sqReader.GetInt32(sqReader.GetOrdinal("istest"));
                uti.is_review = sqReader.GetInt32(sqReader.GetOrdinal("is_review"));
                uti.level = sqReader.GetInt32(sqReader.GetOrdinal("level"));
                uti.task_num = sqReader.GetInt32(sqReader.GetOrdinal("task_num"));
                // award and last_great_time are read as text; they are written back later as
                // quoted SQL strings.
                uti.award = sqReader.GetString(sqReader.GetOrdinal("award"));
                uti.last_great_time = sqReader.GetString(sqReader.GetOrdinal("last_great_time"));
                uti.acount = sqReader.GetInt32(sqReader.GetOrdinal("acount"));
                uti.ecount = sqReader.GetInt32(sqReader.GetOrdinal("ecount"));
                uti.ocount = sqReader.GetInt32(sqReader.GetOrdinal("ocount"));
                all.USERMETAINFO.Add(uti);
            }
            sqReader.Close();
        }
        // Log rows are collected for the push; after a successful reply they are deleted locally
        // rather than rewritten.
        using (SqliteDataReader sqReader = db.SelectWhere("user_meta_task_log",
            new string[] { "id", "uid", "booksid", "metaid", "start_level", "finish_level", "consume", "ctime" },
            new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                USERMETATASKLOG umtl = new USERMETATASKLOG();
                umtl.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                umtl.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                umtl.booksid = sqReader.GetInt32(sqReader.GetOrdinal("booksid"));
                umtl.metaid = sqReader.GetInt32(sqReader.GetOrdinal("metaid"));
                umtl.start_level = sqReader.GetInt32(sqReader.GetOrdinal("start_level"));
                umtl.finish_level = sqReader.GetInt32(sqReader.GetOrdinal("finish_level"));
                umtl.consume = sqReader.GetInt32(sqReader.GetOrdinal("consume"));
                umtl.ctime = sqReader.GetString(sqReader.GetOrdinal("ctime"));
                all.USERMETATASKLOG.Add(umtl);
            }
            sqReader.Close();
        }
        // Question log rows carry mixed text and integer columns; type, answer, answerData and
        // ctime are read as strings, the rest as integers.
        using (SqliteDataReader sqReader = db.SelectWhere("user_question_log",
            new string[] { "id", "uid", "booksid", "type", "taskid", "unitid", "metaid", 
                "testcentreid", "qid", "consume", "right", "answer", "answerData", "score", "reason", "state", "ctime" }, 
            new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                USERQUESTIONLOG uql = new USERQUESTIONLOG();
                uql.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                uql.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                uql.booksid = sqReader.GetInt32(sqReader.GetOrdinal("booksid"));
                uql.type = sqReader.GetString(sqReader.GetOrdinal("type"));
                uql.taskid = sqReader.GetInt32(sqReader.GetOrdinal("taskid"));
                uql.unitid = sqReader.GetInt32(sqReader.GetOrdinal("unitid"));
                uql.metaid = sqReader.GetInt32(sqReader.GetOrdinal("metaid"));
                uql.testcentreid = sqReader.GetInt32(sqReader.GetOrdinal("testcentreid"));
                uql.qid = sqReader.GetInt32(sqReader.GetOrdinal("qid"));
                uql.consume = sqReader.GetInt32(sqReader.GetOrdinal("consume"));
                uql.right = sqReader.GetInt32(sqReader.GetOrdinal("right"));
                uql.answer = sqReader.GetString(sqReader.GetOrdinal("answer"));
                uql.answerData = sqReader.GetString(sqReader.GetOrdinal("answerData"));
                uql.score = sqReader.GetInt32(sqReader.GetOrdinal("score"));
                uql.reason = sqReader.GetInt32(sqReader.GetOrdinal("reason"));
                uql.state = sqReader.GetInt32(sqReader.GetOrdinal("state"));
                uql.ctime = sqReader.GetString(sqReader.GetOrdinal("ctime"));
                all.USERQUESTIONLOG.Add(uql);
            }
            sqReader.Close();
        }
        // Use log rows are pushed and then emptied for the user once a reply arrives without
        // error.
        using (SqliteDataReader sqReader = db.SelectWhere("use_log",
            new string[] { "id", "uid", "booksid", "consume", "version", "platform", "deviceid", "ip", "ctime", "etime" }, 
            new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                USELOG ul = new USELOG();
                ul.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                ul.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                ul.booksid = sqReader.GetInt32(sqReader.GetOrdinal("booksid"));
                ul.consume = sqReader.GetInt32(sqReader.GetOrdinal("consume"));
                ul.version = sqReader.GetString(sqReader.GetOrdinal("version"));
                ul.platform = sqReader.GetString(sqReader.GetOrdinal("platform"));
                ul.deviceid = sqReader.GetString(sqReader.GetOrdinal("deviceid"));
                ul.ip = sqReader.GetString(sqReader.GetOrdinal("ip"));
                ul.ctime = sqReader.GetString(sqReader.GetOrdinal("ctime"));
                ul.etime = sqReader.GetString(sqReader.GetOrdinal("etime"));
                all.USELOG.Add(ul);
            }
            sqReader.Close();
        }
        // Guide rows are pushed and, after a successful reply, replaced by the server's USERGUIDE
        // array.
        using (SqliteDataReader sqReader = db.SelectWhere("user_guide",
            new string[] { "id", "uid", "subject_type", "ctime" }, 
            new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                USERGUIDE ug = new USERGUIDE();
                ug.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                ug.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                ug.subject_type = sqReader.GetString(sqReader.GetOrdinal("subject_type"));
                ug.ctime = sqReader.GetString(sqReader.GetOrdinal("ctime"));
                all.USERGUIDE.Add(ug);
            }
            sqReader.Close();
        }
        // Serializes every list in all, including any list left empty, into the single JSON text
        // sent in the form.
        string json = JsonMapper.ToJson(all);
        // Example: for version 3 and uid 7 this appends "&version=3&uid=7" to the endpoint URL
        // returned by RequestPort.getUrl; the parameters are joined with & only.
        this.Url = RequestPort.getUrl(Config.USERVERSION_UPDATE) + "&version=" + this.version + "&uid=" + uid;
        Debug.Log(this.Url);
        WWWForm form = new WWWForm();
        // The JSON goes in the POST body under the form field jtext, not in the URL.
        form.AddField("jtext", json);
        Debug.Log(Time.time);
        // Passing a WWWForm makes this a POST request.
        WWW www = new WWW(this.Url, form);
        // Suspends the coroutine until the request finishes; nothing below runs until then.
        yield return www;
        // Only a reply with no error text leads to local changes; on a network error the pushed
        // rows stay in the database and the code goes straight to closing the connection.
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Debug.Log(Time.time);
            // The reply must be a JSON object; parsing other text throws, which ends the coroutine
            // before the connection is closed or onSuccess runs.
            JsonData jarr = JsonMapper.ToObject(www.text);
            // The server's version is taken as text and parsed, so it works whether the JSON holds
            // a number or a numeric string.
            int serverVersion = int.Parse(jarr["version"].ToString());
            // Only when the reply carries an array under this key are the user's local rows
            // replaced; otherwise the table is left as it was.
            if (jarr["USEREDUINFO"].IsArray && jarr["USEREDUINFO"] != null)
            {
                // Deletes before inserting, so an empty array leaves the user with no
                // user_edu_info rows at all.
                db.Delete("user_edu_info", new string[] { "uid" }, new string[] { uid.ToString() });
                for (int i = 0; i < jarr["USEREDUINFO"].Count; i++)
                {
                    // Each value goes through IntValue, so a non-integer in the reply throws and
                    // stops the rewrite part way, after the delete has already run.
                    db.InsertInto("user_edu_info", new string[]{
                    IntValue(jarr["USEREDUINFO"][i]["id"]),
                    IntValue(jarr["USEREDUINFO"][i]["uid"]),
                    IntValue(jarr["USEREDUINFO"][i]["booksid"]),
                    IntValue(jarr["USEREDUINFO"][i]["curpage"]),
                    IntValue(jarr["USEREDUINFO"][i]["isuse"]),
                    IntValue(jarr["USEREDUINFO"][i]["version"])
                    });
                }
            }
            if (jarr["USERMETAINFO"].IsArray && jarr["USERMETAINFO"] != null)
            {
                db.Delete("user_meta_info", new string[] { "uid" }, new string[] { uid.ToString() });
                for (int i = 0; i < jarr["USERMETAINFO"].Count; i++)
                {
                    // InsertInto receives only values, so this order is what maps them to columns;
                    // strings are wrapped in single quotes with inner quotes doubled, for example
                    // it's becomes 'it''s'.
                    db.InsertInto("user_meta_info", new string[]{
                    IntValue(jarr["USERMETAINFO"][i]["id"]),
                    IntValue(jarr["USERMETAINFO"][i]["uid"]),
                    IntValue(jarr["USERMETAINFO"][i]["booksid"]),
                    IntValue(jarr["USERMETAINFO"][i]["metaid"]),
                    IntValue(jarr["USERMETAINFO"][i]["istest"]),
                    IntValue(jarr["USERMETAINFO"][i]["is_review"]),
                    IntValue(jarr["USERMETAINFO"][i]["level"]),
                    IntValue(jarr["USERMETAINFO"][i]["task_num"]),
                    "'"+jarr["USERMETAINFO"][i]["award"].ToString().Replace("'", "''")+"'",
                    "'"+jarr["USERMETAINFO"][i]["last_great_time"].ToString().Replace("'", "''")+"'",
                    IntValue(jarr["USERMETAINFO"][i]["acount"]),
                    IntValue(jarr["USERMETAINFO"][i]["ecount"]),
                    IntValue(jarr["USERMETAINFO"][i]["ocount"])
                    });
                }
            }
            // Same replace-on-array rule for the guide table: an array, even an empty one, clears
            // the user's rows first.
            if (jarr["USERGUIDE"].IsArray && jarr["USERGUIDE"] != null)
            {
                db.Delete("user_guide", new string[] { "uid" }, new string[] { uid.ToString() });
                for (int i = 0; i < jarr["USERGUIDE"].Count; i++)
                {
                    // Same positional insert as above: two integers, then two quoted strings.
                    db.InsertInto("user_guide", new string[]{
                    IntValue(jarr["USERGUIDE"][i]["id"]),
                    IntValue(jarr["USERGUIDE"][i]["uid"]),
                    "'"+jarr["USERGUIDE"][i]["subject_type"].ToString().Replace("'", "''")+"'",
                    "'"+jarr["USERGUIDE"][i]["ctime"].ToString().Replace("'", "''")+"'"
                    });
                }
            }
            // The three log tables are emptied for the user after any reply without error,
            // whatever the reply holds; their rows went out in this request and are not sent back.
            db.Delete("user_question_log", new string[] { "uid" }, new string[] { uid.ToString() });
            db.Delete("user_meta_task_log", new string[] { "uid" }, new string[] { uid.ToString() });
            db.Delete("use_log", new string[] { "uid" }, new string[] { uid.ToString() });
            // Example: local 3 and server 4 updates the row to 4; a server value of 3 or less
            // leaves the local version as is.
            if (this.version < serverVersion)
            {
                // Updates only the version column of the row whose uid matches; the row exists
                // because the first step created it if missing.
                db.UpdateInto("user_version", new string[] { "version" }, new string[] { serverVersion.ToString() }, "uid", uid.ToString());
            }
        }
        // Reached after both success and network error, so the connection is closed on both paths.
        db.CloseSqlConnection();
        // Waits one frame before the callback runs.
        yield return 0;
        Debug.Log(Time.time);
        // onSuccess is called even when the request failed; a null callback is skipped.
        if (onSuccess != null)
        {
            onSuccess();
        }
    }
    //新增一个用作SSO判断过来PUSH的数据方法
    public IEnumerator DataPush_sso(int uid, VoidDelegate onSuccess)
    {
        // Same read, push and rewrite steps as DataPush, except that the URL carries type=bak, no
        // timing is logged, and a network error is handled by an early exit.
        string appDBPath = Config.UserDbFile;
        DbAccess db = new DbAccess(PlatformPath + appDBPath);
        // As in DataPush, the version is read first because the URL and the later comparison both
        // need it.
        using (SqliteDataReader sqReader = db.SelectWhere("user_version",
            new string[] { "uid", "version" }, new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                this.version = sqReader.GetInt32(sqReader.GetOrdinal("version"));
                uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                Debug.Log("version" + this.version);
            }
            // Same first-push rule: a missing row makes the version 1 and stores it.
            if (this.version == 0)
            {
                db.InsertInto("user_version", new string[] { uid.ToString(), "1" });
                this.version = 1;
            }
            sqReader.Close();
        }
        // From here the tables are read exactly as in DataPush, each row appended to the same all
        // container.
        using (SqliteDataReader sqReader = db.SelectWhere("user_edu_info",
            new string[] { "id", "uid", "booksid", "curpage", "isuse", "version" }, new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                Debug.Log("uid:" + uid + "  booksid:" + booksid);
                USEREDUINFO ui = new USEREDUINFO();
                ui.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                ui.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                ui.booksid = sqReader.GetInt32(sqReader.GetOrdinal("booksid"));
                ui.curpage = sqReader.GetInt32(sqReader.GetOrdinal("curpage"));
                ui.isuse = sqReader.GetInt32(sqReader.GetOrdinal("isuse"));
                ui.version = sqReader.GetInt32(sqReader.GetOrdinal("version"));
                if (ui.isuse == 1)
                {
                    booksid = ui.booksid;
                }
                all.USEREDUINFO.Add(ui);
            }
            sqReader.Close();
        }
        // Meta rows, with award and last_great_time as text.
        using (SqliteDataReader sqReader = db.SelectWhere("user_meta_info",
            new string[] { "id", "uid", "booksid", "metaid", "istest", "is_review", "level", "task_num", "award", "last_great_time", "acount", "ecount", "ocount" },
            new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                USERMETAINFO uti = new USERMETAINFO();
                uti.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                uti.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                uti.booksid = sqReader.GetInt32(sqReader.GetOrdinal("booksid"));
                uti.metaid = sqReader.GetInt32(sqReader.GetOrdinal("metaid"));
                uti.istest = sqReader.GetInt32(sqReader.GetOrdinal("istest"));
                uti.is_review = sqReader.GetInt32(sqReader.GetOrdinal("is_review"));
                uti.level = sqReader.GetInt32(sqReader.GetOrdinal("level"));
                uti.task_num = sqReader.GetInt32(sqReader.GetOrdinal("task_num"));
                uti.award = sqReader.GetString(sqReader.GetOrdinal("award"));
                uti.last_great_time = sqReader.GetString(sqReader.GetOrdinal("last_great_time"));
                uti.acount = sqReader.GetInt32(sqReader.GetOrdinal("acount"));
                uti.ecount = sqReader.GetInt32(sqReader.GetOrdinal("ecount"));
                uti.ocount = sqReader.GetInt32(sqReader.GetOrdinal("ocount"));
                all.USERMETAINFO.Add(uti);
            }
            sqReader.Close();
        }
        using (SqliteDataReader sqReader = db.SelectWhere("user_meta_task_log",
            new string[] { "id", "uid", "booksid", "metaid", "start_level", "finish_level", "consume", "ctime" },
            new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                USERMETATASKLOG umtl = new USERMETATASKLOG();
                umtl.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                umtl.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                umtl.booksid = sqReader.GetInt32(sqReader.GetOrdinal("booksid"));
                umtl.metaid = sqReader.GetInt32(sqReader.GetOrdinal("metaid"));
                umtl.start_level = sqReader.GetInt32(sqReader.GetOrdinal("start_level"));
                umtl.finish_level = sqReader.GetInt32(sqReader.GetOrdinal("finish_level"));
                umtl.consume = sqReader.GetInt32(sqReader.GetOrdinal("consume"));
                umtl.ctime = sqReader.GetString(sqReader.GetOrdinal("ctime"));
                all.USERMETATASKLOG.Add(umtl);
            }
            sqReader.Close();
        }
        // Question log rows, pushed and then emptied locally after a reply without error.
        using (SqliteDataReader sqReader = db.SelectWhere("user_question_log",
            new string[] { "id", "uid", "booksid", "type", "taskid", "unitid", "metaid", 
                "testcentreid", "qid", "consume", "right", "answer", "answerData", "score", "reason", "state", "ctime" },
            new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                USERQUESTIONLOG uql = new USERQUESTIONLOG();
                uql.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                uql.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                uql.booksid = sqReader.GetInt32(sqReader.GetOrdinal("booksid"));
                uql.type = sqReader.GetString(sqReader.GetOrdinal("type"));
                uql.taskid = sqReader.GetInt32(sqReader.GetOrdinal("taskid"));
                uql.unitid = sqReader.GetInt32(sqReader.GetOrdinal("unitid"));
                uql.metaid = sqReader.GetInt32(sqReader.GetOrdinal("metaid"));
                uql.testcentreid = sqReader.GetInt32(sqReader.GetOrdinal("testcentreid"));
                uql.qid = sqReader.GetInt32(sqReader.GetOrdinal("qid"));
                uql.consume = sqReader.GetInt32(sqReader.GetOrdinal("consume"));
                uql.right = sqReader.GetInt32(sqReader.GetOrdinal("right"));
                uql.answer = sqReader.GetString(sqReader.GetOrdinal("answer"));
                uql.answerData = sqReader.GetString(sqReader.GetOrdinal("answerData"));
                uql.score = sqReader.GetInt32(sqReader.GetOrdinal("score"));
                uql.reason = sqReader.GetInt32(sqReader.GetOrdinal("reason"));
                uql.state = sqReader.GetInt32(sqReader.GetOrdinal("state"));
                uql.ctime = sqReader.GetString(sqReader.GetOrdinal("ctime"));
                all.USERQUESTIONLOG.Add(uql);
            }
            sqReader.Close();
        }
        using (SqliteDataReader sqReader = db.SelectWhere("use_log",
            new string[] { "id", "uid", "booksid", "consume", "version", "platform", "deviceid", "ip", "ctime", "etime" },
            new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                USELOG ul = new USELOG();
                ul.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                ul.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                ul.booksid = sqReader.GetInt32(sqReader.GetOrdinal("booksid"));
                ul.consume = sqReader.GetInt32(sqReader.GetOrdinal("consume"));
                ul.version = sqReader.GetString(sqReader.GetOrdinal("version"));
                ul.platform = sqReader.GetString(sqReader.GetOrdinal("platform"));
                ul.deviceid = sqReader.GetString(sqReader.GetOrdinal("deviceid"));
                ul.ip = sqReader.GetString(sqReader.GetOrdinal("ip"));
                ul.ctime = sqReader.GetString(sqReader.GetOrdinal("ctime"));
                ul.etime = sqReader.GetString(sqReader.GetOrdinal("etime"));
                all.USELOG.Add(ul);
            }
            sqReader.Close();
        }
        using (SqliteDataReader sqReader = db.SelectWhere("user_guide",
            new string[] { "id", "uid", "subject_type", "ctime" },
            new string[] { "uid" },
            new string[] { "=" }, new string[] { uid.ToString() }))
        {
            while (sqReader.Read())
            {
                USERGUIDE ug = new USERGUIDE();
                ug.id = sqReader.GetInt32(sqReader.GetOrdinal("id"));
                ug.uid = sqReader.GetInt32(sqReader.GetOrdinal("uid"));
                ug.subject_type = sqReader.GetString(sqReader.GetOrdinal("subject_type"));
                ug.ctime = sqReader.GetString(sqReader.GetOrdinal("ctime"));
                all.USERGUIDE.Add(ug);
            }
            sqReader.Close();
        }
        // Same JSON body as DataPush, sent under the same form field.
        string json = JsonMapper.ToJson(all);
        // Same parameters as DataPush plus type=bak, the only difference in what is sent; for
        // example version 2 and uid 7 give "&version=2&uid=7&type=bak".
        this.Url = RequestPort.getUrl(Config.USERVERSION_UPDATE) + "&version=" + this.version + "&uid=" +uid+"&type=bak";
        Debug.Log(this.Url);
        WWWForm form = new WWWForm();
        form.AddField("jtext", json);

        // A POST request because a form is attached.
        WWW www = new WWW(this.Url, form);
        // Suspends until the request completes.
        yield return www;

        // As in DataPush, a failed request replaces nothing (the rows stay for a later push) and
        // the callback still runs.
        if (!string.IsNullOrEmpty(www.error))
        {
            // Closes the connection before leaving, so the early exit ends in the same state as
            // the normal path.
            db.CloseSqlConnection();
            if (onSuccess != null)
            {
                onSuccess();
            }
            // Ends the coroutine here; none of the rewrite steps below run.
            yield break;
        }
        // Unlike DataPush, isDone is not checked; a reply without error text is parsed directly,
        // and text that is not a JSON object throws here.
        JsonData jarr = JsonMapper.ToObject(www.text);
        int serverVersion = int.Parse(jarr["version"].ToString());
        // Same replace-on-array rule as in DataPush: an array, even an empty one, clears the
        // user's rows first.
        if (jarr["USEREDUINFO"].IsArray && jarr["USEREDUINFO"] != null)
        {
            db.Delete("user_edu_info", new string[] {"uid"},new string[]{uid.ToString()});
            for (int i = 0; i < jarr["USEREDUINFO"].Count; i++)
            {
                db.InsertInto("user_edu_info", new string[]{
                    IntValue(jarr["USEREDUINFO"][i]["id"]),
                    IntValue(jarr["USEREDUINFO"][i]["uid"]),
                    IntValue(jarr["USEREDUINFO"][i]["booksid"]),
                    IntValue(jarr["USEREDUINFO"][i]["curpage"]),
                    IntValue(jarr["USEREDUINFO"][i]["isuse"]),
                    IntValue(jarr["USEREDUINFO"][i]["version"])
                    });
            }
        }
        if (jarr["USERMETAINFO"].IsArray && jarr["USERMETAINFO"] != null)
        {
            db.Delete("user_meta_info", new string[] { "uid" }, new string[] { uid.ToString() });
            for (int i = 0; i < jarr["USERMETAINFO"].Count; i++)
            {
                // Values in positional order, with award and last_great_time as quoted strings and
                // the rest normalized by IntValue.
                db.InsertInto("user_meta_info", new string[]{
                    IntValue(jarr["USERMETAINFO"][i]["id"]),
                    IntValue(jarr["USERMETAINFO"][i]["uid"]),
                    IntValue(jarr["USERMETAINFO"][i]["booksid"]),
                    IntValue(jarr["USERMETAINFO"][i]["metaid"]),
                    IntValue(jarr["USERMETAINFO"][i]["istest"]),
                    IntValue(jarr["USERMETAINFO"][i]["is_review"]),
                    IntValue(jarr["USERMETAINFO"][i]["level"]),
                    IntValue(jarr["USERMETAINFO"][i]["task_num"]),
                    "'"+jarr["USERMETAINFO"][i]["award"].ToString().Replace("'", "''")+"'",
                    "'"+jarr["USERMETAINFO"][i]["last_great_time"].ToString().Replace("'", "''")+"'",
                    IntValue(jarr["USERMETAINFO"][i]["acount"]),
                    IntValue(jarr["USERMETAINFO"][i]["ecount"]),
                    IntValue(jarr["USERMETAINFO"][i]["ocount"])
                    });
            }
        }
        if (jarr["USERGUIDE"].IsArray && jarr["USERGUIDE"] != null)
        {
            db.Delete("user_guide", new string[] { "uid" }, new string[] { uid.ToString() });
            for (int i = 0; i < jarr["USERGUIDE"].Count; i++)
            {
                // Two integers, then subject_type and ctime as quoted strings with inner quotes
                // doubled.
                db.InsertInto("user_guide", new string[]{
                    IntValue(jarr["USERGUIDE"][i]["id"]),
                    IntValue(jarr["USERGUIDE"][i]["uid"]),
                    "'"+jarr["USERGUIDE"][i]["subject_type"].ToString().Replace("'", "''")+"'",
                    "'"+jarr["USERGUIDE"][i]["ctime"].ToString().Replace("'", "''")+"'"
                    });
            }
        }
        // Log tables are emptied after every reply that had no error.
        db.Delete("user_question_log", new string[] { "uid" }, new string[] { uid.ToString() });
        db.Delete("user_meta_task_log", new string[] { "uid" }, new string[] { uid.ToString() });
        db.Delete("use_log", new string[] { "uid" }, new string[] { uid.ToString() });
        // Raises the local version only when the server's is higher, as in DataPush.
        if (this.version < serverVersion)
        {
            db.UpdateInto("user_version", new string[] { "version" }, new string[] { serverVersion.ToString() }, "uid", uid.ToString());
        }
        // Closes the connection on the normal path; the early exit closed it above.
        db.CloseSqlConnection();
        // Waits one frame before the callback.
        yield return 0;
        if (onSuccess != null)
        {
            onSuccess();
        }
    }

    /// <summary>
    /// Normalizes a JSON value to the decimal text of an int for use in an insert. Example: a
    /// number 42 or the string "42" both give "42"; "4.5" or a value beyond the int range throws,
    /// and nothing is written for that row.
    /// </summary>
    private static string IntValue(JsonData value)
    {
        // Invariant culture on both sides keeps parsing and formatting independent of the device
        // locale, so the result is plain digits with an optional leading minus.
        return int.Parse(value.ToString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }
}
