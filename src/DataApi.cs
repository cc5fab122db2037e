/*
 * Reads and writes one user's learning data in three SQLite files. One is a per-book info database
 * (units, meta, testcentre, books), one is a per-book question bank (testcentre_q, question), and
 * one is a shared user database (progress, logs, guides). Each public method opens its own
 * DbAccess connections from Config paths, runs SQL built from strings, copies rows into plain
 * objects or counters, closes the connections and usually clears the connection pool before
 * returning JSON, an int or a string. Newbook, or Home on a first visit, seeds the user_meta_info
 * and user_question_count rows. The question pickers then read and stamp lasttime, while
 * AddQuestionlog, MarkQuestion and ChangeMeta record results that Home and GetqCount count later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using Mono.Data.Sqlite;
using LitJson;
using DataModel;


/// <summary>
/// Each public method works on its own: it takes ids, opens fresh connections and closes them
/// before returning. The only state kept between calls is UNITLIST, QUESTIONLIST, the two award
/// lists and the onSuccess field. GetBookName and GetBookUpdate return IEnumerator, so they only
/// run when driven as coroutines, for example through StartCoroutine.
/// </summary>
public class DataApi :MonoBehaviour  
{
	/*============数据库接口============*/
	public  VoidDelegate onSuccess ;
	/// <summary>
	/// Prefix that turns each Config database file path into the SQLite connection string given to
	/// DbAccess; for example, a path /x/user.db becomes URI=file:/x/user.db.
	/// </summary>
	string PlatformPath="URI=file:";
	
	/// <summary>
	/// Home appends one UnitMetaAll per active unit of the book here and returns the whole list
	/// serialized as JSON.
	/// </summary>
	public List<UnitMetaAll> UNITLIST = new List<UnitMetaAll>();
	/// <summary>
	/// Row shape of the question table as handed back to callers in JSON. ucontent is read from the
	/// column named ipad; every other field comes from the column of the same name.
	/// </summary>
	public class QUESTION
	{
		public int id;
		public string typecode;
		public int easylevel;
		public int answermode;
		public string ucontent;
		public string platform;
		public int state;
	}
	/// <summary>
	/// Shared scratch list. Taskquestion_test_all, Questiobyid, Taskquestion and
	/// GetquestionBytestid each add QUESTION rows, serialize the list and clear it before
	/// returning, so it is empty between those calls as long as none of them throws.
	/// </summary>
	public List<QUESTION> QUESTIONLIST = new List<QUESTION>();
	/// <summary>
	/// Callback shape for GetBookUpdate. The bool says whether the listed version differs from the
	/// one passed in, and the int carries the listed version, or 0 when the book list text is
	/// empty.
	/// </summary>
	public delegate void VoidDelegate(bool Updatetips,int newV);
	/// <summary>
	/// Every award image file name found by AwardNameList; Getaward falls back to picking from here
	/// when no narrower choice is left.
	/// </summary>
	List<string> AwardListsize=new List<string>();
	/// <summary>
	/// Working copy of AwardListsize from which Getaward removes the awards the user already holds.
	/// </summary>
	List<string> AwardList=new List<string>();
	/// <summary>
	/// Each call builds a new, separate instance, so the lists above are not shared between callers
	/// that obtain the object this way.
	/// </summary>
	public static DataApi getInstance(){
		return new DataApi();
	}
	void Start(){
	}
	/// <summary>
	/// Draws one button on each GUI pass; clicking it runs Taskquestion_test with fixed ids and
	/// discards the returned string.
	/// </summary>
	void OnGUI(){
		if (GUILayout.Button ("sdfsaf")) {
			Taskquestion_test(3366,24,756);

		}
	}

	/// <summary>
	/// 获取主页面信息
	/// </summary>
	/// <returns>主页面JSON信息</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="bookid">Bookid.</param>
	public string Home(int uid,int bookid)
	{
		// Builds the home page data for a book. It first makes sure the user has
		// user_question_count rows for the book, then walks the units, their meta entries and the
		// user's stats for each meta, and returns UNITLIST as JSON. Three connections stay open
		// together because rows read from the book and question-bank files drive queries against
		// the user file.
		int count = 0;



		string bookDBPath = Config.getBookinfoDbFile (bookid);
		Debug.Log ("bookDBPath:"+bookDBPath);
		// Each DbAccess wraps one database file; the book and question-bank files are chosen per
		// book id, while the user file is shared by all books.
		DbAccess bookManger = new DbAccess(PlatformPath+bookDBPath);
		string userDBPath = Config.UserDbFile;
		DbAccess userManger = new DbAccess(PlatformPath+userDBPath);



		string dbTkPath=Config.getTkinfoDbFile(bookid);
		DbAccess tkManger = new DbAccess(PlatformPath+dbTkPath);

	// Zero rows for this user and book means question progress was never seeded, and that count
	// alone decides whether the seeding loop below runs.
	string sql1 = "SELECT count(*) FROM user_question_count  WHERE "
	+ " booksid=" + bookid + " AND uid = " + uid;



		using (SqliteDataReader data = userManger.ExecuteQuery (sql1)) {
			while(data.Read ()){
				     // count(*) yields exactly one row, so this assigns once. Elsewhere the same
				     // read-until-done pattern keeps the last row's value and leaves the default
				     // (usually 0) when no row comes back.
				     count= data.GetInt32(data.GetOrdinal("count(*)"));
			}
			data.Close();
		}
		Debug.Log ("tmp_count :" + count);

		if(count==0){
			// Seeding: for each active test centre of the book, every question listed for it in
			// testcentre_q gets a user_question_count row, unless the user already has one for the
			// same qid, meta and test centre.
			string sql2 = "SELECT id,metaid FROM testcentre Where state='0' AND booksid="+bookid;
			using (SqliteDataReader  data=bookManger.ExecuteQuery(sql2)) {
				while(data.Read ()){
		
					int metaid=data.GetInt32(data.GetOrdinal("metaid"));
					int testcenterid=data.GetInt32(data.GetOrdinal("id"));
                    string sql=  "SELECT qid FROM testcentre_q Where testcentreid=" + testcenterid;
                    Debug.Log(sql);
                    using (SqliteDataReader data1 = tkManger.ExecuteQuery(sql)) {
						while(data1.Read()){

							int qid = data1.GetInt32(data1.GetOrdinal("qid"));
							int tmp_id=0;
							string sql3 = "SELECT id FROM user_question_count Where "+
								"uid="+uid+" AND qid="+qid+" AND metaid="+metaid+" AND testcenterid="+testcenterid;
							using (SqliteDataReader data2 = userManger.ExecuteQuery(sql3)) {
								while(data2.Read ()){
									tmp_id=data2.GetInt32(data2.GetOrdinal("id"));
								}
								data2.Close();
							}
							// An existing row is left untouched, so running the seeding again does
							// not add a second row for the same question, meta and centre.
							if(tmp_id>0){
								Debug.Log ("already have tmp_id1:"+tmp_id);
								continue;
							}else{
								// Values are positional: auto id (null), uid, qid, test centre id,
								// metaid, book id, then the zero timestamp as quoted SQL text. The
								// pickers read that zero lasttime as "never served".
								userManger.InsertInto("user_question_count", new string[]{"null",uid.ToString(),qid.ToString(),
									testcenterid.ToString(),metaid.ToString(),bookid.ToString(),
									"'0000-00-00 00:00:00'"});
							}

						}
						data1.Close();

					}


				}
				data.Close ();
			}
		}

		// Units are read in their sort order, and each collects its active meta rows, also in sort
		// order, so the JSON keeps the book's own layout.
		string sql5 = "SELECT id,booksid,title,beginpage,endpage FROM unit Where state = '0' AND booksid="+ bookid + " order by sort"; 

		string sql6 = String.Empty;
		string sql7 = String.Empty;



		Debug.Log ("sql:" + sql5);
		using (SqliteDataReader data=bookManger.ExecuteQuery(sql5)) {
			while(data.Read ()){


				UnitMetaAll unit = new UnitMetaAll ();

				// Numeric ids and page numbers are turned into strings because the UnitMetaAll and
				// Meta fields assigned here hold strings.
				unit.id=data.GetInt32(data.GetOrdinal("id")).ToString();
				unit.bookid=data.GetInt32(data.GetOrdinal("booksid")).ToString();
				unit.title=data.GetString(data.GetOrdinal("title"));
				unit.beginpage=data.GetInt32(data.GetOrdinal("beginpage")).ToString();
				unit.endpage=data.GetInt32(data.GetOrdinal("endpage")).ToString();


				// Only active (state '0') meta rows of this unit are loaded; inactive ones never
				// reach the JSON.
				sql6="SELECT id,booksid,unitid,title,about,beginpage,parent,children,sort,icon FROM meta Where"+
					" unitid="+unit.id+"  AND state = '0' order by sort"; 

				using(SqliteDataReader data1=bookManger.ExecuteQuery(sql6)){

					while(data1.Read ()){
						Meta met= new Meta();

						met.id=data1.GetInt32(data1.GetOrdinal("id")).ToString();;
						met.bookid=data1.GetInt32(data1.GetOrdinal("booksid")).ToString();
						met.unitid=data1.GetInt32(data1.GetOrdinal("unitid")).ToString();
						met.title=data1.GetString(data1.GetOrdinal("title"));
						met.about=data1.GetString(data1.GetOrdinal("about"));
						met.beginpage=data1.GetInt32(data1.GetOrdinal("beginpage")).ToString();
						// The parent column reaches the caller under the name higher.
						met.higher=data1.GetString(data1.GetOrdinal("parent"));
						met.icon=data1.GetString(data1.GetOrdinal("icon"));

						// Per-meta user stats. If the user has no user_meta_info row for this
						// meta, the Meta keeps its default values, and none of the error counts or
						// the forget level below are computed.
						sql7=("SELECT istest,is_review,level,task_num,award,last_great_time,acount,ecount,ocount  FROM user_meta_info Where uid="+uid+" AND metaid="+met.id); 
						using(SqliteDataReader data2=userManger.ExecuteQuery(sql7)){

							while(data2.Read ()){
								met.isTest=data2.GetInt32(data2.GetOrdinal("istest"));
								met.isReview=data2.GetInt32(data2.GetOrdinal("is_review"));
								met.level=data2.GetInt32(data2.GetOrdinal("level"));
								met.taskNum=data2.GetInt32(data2.GetOrdinal("task_num"));
								met.award=data2.GetString(data2.GetOrdinal("award"));
								// acount, ecount and ocount are stored base counts; the three
								// queries below add live counts from user_question_log on top of
								// them.
								met.errProblemNum=data2.GetInt32(data2.GetOrdinal("acount"));
								met.noSolveErrProblem=data2.GetInt32(data2.GetOrdinal("ecount"));
								met.solveErrProblem=data2.GetInt32(data2.GetOrdinal("ocount"));


								int acount1=0;
								int ecount1=0;
								int ocount1=0;
								// All wrong answers (right = '0') for this meta add to
								// errProblemNum; for example, a stored acount of 2 plus 3 wrong
								// log rows gives 5.
								string sql10="SELECT count(*)  FROM user_question_log Where "
									+"uid="+uid+" AND metaid="+met.id+" AND right='0'"; 
								using(SqliteDataReader data3=userManger.ExecuteQuery(sql10)){
									while(data3.Read ()){
										acount1=data3.GetInt32(data3.GetOrdinal("count(*)"));
									}
									data3.Close();
								}
								met.errProblemNum=met.errProblemNum+acount1;


								// Wrong answers whose reason is still 0 add to noSolveErrProblem.
								string sql11="SELECT count(*)  FROM user_question_log Where "
									+"uid="+uid+" AND metaid="+met.id+" AND right='0' AND "+ 
										" reason='0'"; 
								using(SqliteDataReader data4=userManger.ExecuteQuery(sql11)){
									while(data4.Read ()){
										ecount1=data4.GetInt32(data4.GetOrdinal("count(*)"));
									}
									data4.Close();
								}
								met.noSolveErrProblem=met.noSolveErrProblem+ecount1;
								// Wrong answers with a reason above 0, the values MarkQuestion
								// writes, add to solveErrProblem. For non-null reasons, these two
								// live counts together equal the wrong-answer count above.
								string sql12="SELECT count(*)  FROM user_question_log Where "
									+"uid="+uid+" AND metaid="+met.id+" AND right='0' AND "+ 
										" reason > '0'"; 
								using(SqliteDataReader data5=userManger.ExecuteQuery(sql12)){
									while(data5.Read ()){
										ocount1=data5.GetInt32(data5.GetOrdinal("count(*)"));
									}
									data5.Close();
								}
								met.solveErrProblem=met.solveErrProblem+ocount1;


								// Only the first ten characters, the yyyy-MM-dd part, of
								// last_great_time are kept, so the day difference below ignores
								// the time of day.
								string curTime = data2.GetString(data2.GetOrdinal("last_great_time"));
								if (curTime != string.Empty) {
									curTime = curTime.Substring (0, 10);
								}
								// final stays 1 when last_great_time still holds the zero date,
								// because the day calculation below is skipped then.
								int final = 1;
								string theData=DateTime.Now.ToString("yyyy-MM-dd");

								//获取两个时间之间相差的天数 
								if (curTime !="0000-00-00") {
									// Whole days between that date and today; for example, dates
									// 12 days apart give final = 12.
									DateTime StartTime = Convert.ToDateTime(curTime);
									DateTime StopTime = Convert.ToDateTime(theData); 
									TimeSpan ts= StopTime.Subtract( StartTime);
									final=ts.Days;

								}

								// The forget level decays linearly over 30 days. A final of 12
								// gives 1 - 12/30 = 0.6, and 30 gives 0. A final of 31 or more
								// sets isSpiderweb to 1 with forgetLevel 0. Zero or fewer days
								// (today or a later date) keeps forgetLevel at 1. The zero-date
								// path, with final 1, gives about 0.967.
								if (final > 0) {
									if(final > 30) {
										met.isSpiderweb = 1;
										met.forgetLevel = 0;
									} else {
										met.isSpiderweb = 0;
										// The d suffix makes this a floating-point division; with
										// integer division, 12/30 would be 0 and every level under
										// 30 days would read as 1.
										met.forgetLevel = 1- final/30d;
									}
								} else {
									met.isSpiderweb = 0;
									met.forgetLevel = 1;
								}

							}
							data2.Close();
						}




						unit.metaData.Add(met);

					}
					data1.Close();
				}
				// The unit is added after all its metas are attached, so each unit in the JSON
				// carries its complete meta list.
				UNITLIST.Add (unit); 
			}
			data.Close();
		}
		// All three connections are closed and the pool is cleared before serializing, so no
		// pooled connection keeps the database files open after the call.
		bookManger.CloseSqlConnection();
		userManger.CloseSqlConnection();
		tkManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
		return JsonMapper.ToJson (UNITLIST);
	
	}


	/// <summary>
	/// 是否是新书/书更新
	/// </summary>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="version">Version.</param>
	public void Newbook(int uid,int booksid,int version)
	{
		// Registers a book for a user or switches to it, keeping user_edu_info's isuse at 1 only
		// on the chosen book's row. Three cases follow from the user's existing row for this book:
		// it exists and the passed version is not newer (just switch), it is missing (create and
		// seed), or it holds an older version (upgrade and reseed).
		int tmp_bookid=0,tmp_uid=0,tmp_version=0,
		tmp_id=0;
		string bookdbpath = Config.getBookinfoDbFile (booksid);
		DbAccess bookManger = new DbAccess(PlatformPath+bookdbpath);

		string dbTkPath=Config.getTkinfoDbFile(booksid);
		DbAccess tkManger = new DbAccess(PlatformPath+dbTkPath);

		string userdbpath = Config.UserDbFile;
		DbAccess userManger = new DbAccess(PlatformPath+userdbpath);

		// Finds the user's row for this book; with several rows the last one read wins. tmp_uid
		// stays 0 when no row exists, and that is what selects the creation branch.
		SqliteDataReader data=userManger.SelectWhere("user_edu_info", new string[]{"id","uid","booksid","version"}, new string[]{"uid","booksid"}, new string[]{"=","="}, new string[]{uid.ToString(),booksid.ToString()});
		while(data.Read ()){
			tmp_bookid=data.GetInt32(data.GetOrdinal("booksid"));
			tmp_uid=data.GetInt32(data.GetOrdinal("uid"));
			tmp_version=data.GetInt32(data.GetOrdinal("version"));
			tmp_id=data.GetInt32(data.GetOrdinal("id"));
			Debug.Log ("bookid:"+tmp_bookid+"uid:"+tmp_uid);
		}
		data.Close();
		// Existing row with a version at least as new as the one passed: isuse is cleared on every
		// book of the user first and then set on this row. The reverse order would clear the flag
		// just set.
		if (tmp_uid >0&&version<=tmp_version) {
			Debug.Log ("bookid");
			userManger.UpdateInto("user_edu_info", new string[]{"isuse"}, new string[]{"0"}, "uid", uid.ToString());
			userManger.UpdateInto("user_edu_info", new string[]{"isuse"}, new string[]{"1"}, "id", tmp_id.ToString());
		} else if(tmp_uid==0){
			int user_count = 0;
			//检测符合条件的数据是否存在
			string sql0="SELECT count(*) FROM user_edu_info WHERE uid="+uid;
			using (SqliteDataReader datatmp = userManger.ExecuteQuery (sql0))
			{
				while(datatmp.Read ())
				{
					user_count=datatmp.GetInt32(datatmp.GetOrdinal("count(*)"));
				}
				datatmp.Close();
			}
			// Other books of the user are switched off only when the user already has rows, so a
			// user's first book skips that update.
			if(user_count>0){
				Debug.Log("update user_edu_info update user_edu_info");
				userManger.UpdateInto("user_edu_info", new string[]{"isuse"}, new string[]{"0"}, "uid", uid.ToString());
			}

			//计算总共有多少页
			int all_page = 0;
			// Total page count of the book, read from books.pages, or 0 if that row is missing; it
			// is stored as the fourth value of the new row.
			string sql="SELECT pages from books WHERE id = "+booksid;
			using(SqliteDataReader data1=bookManger.ExecuteQuery(sql)){

				while(data1.Read()){
					all_page= data1.GetInt32(data1.GetOrdinal("pages"));
				}
				data1.Close();
			}

			// Positional values: auto id, uid, book id, page count, the in-use flag 1 and the
			// passed version, so this new row becomes the user's current book.
			userManger.InsertInto("user_edu_info", new string[]{"null",uid.ToString(),booksid.ToString(),all_page.ToString(),
				"1",version.ToString()});
			// Every active meta of the book gets a user_meta_info row unless the user already has
			// one. The row holds zeroed counters, an empty award and the zero timestamp, and Home,
			// AddMetaTask, ChangeMeta and GetqCount later read or update it.
			string sql1="SELECT id,booksid,unitid FROM meta Where state='0' AND booksid="
					+booksid+" order by id";
			using(SqliteDataReader data2=bookManger.ExecuteQuery(sql1)){
				while(data2.Read()){

					int metaid=data2.GetInt32(data2.GetOrdinal("id"));
					int tmp_metainfoid=0;

					string sql4="SELECT id FROM user_meta_info Where"+
					" uid="+uid+" AND booksid="+booksid+" AND metaid="+metaid; 

					using(SqliteDataReader data4=userManger.ExecuteQuery(sql4)){

						while(data4.Read ()){
							tmp_metainfoid=data4.GetInt32(data4.GetOrdinal("id"));
						}
						data4.Close();
					}
					if(tmp_metainfoid>0){
						continue;
					}else{
						userManger.InsertInto("user_meta_info", new string[]{"null",uid.ToString(),booksid.ToString(),metaid.ToString(),
							"0","0","0","0","''","'0000-00-00 00:00:00'","0","0","0" });
					}
				}
				data2.Close();
			}
			//检测是否有数据(userquestionCount)


			string sql2="SELECT id,metaid FROM testcentre Where state='0' AND  booksid="+booksid;
			// Seeds user_question_count with the same check-then-insert steps Home uses on a first
			// visit, so questions already present are skipped.
			using (SqliteDataReader  data2=bookManger.ExecuteQuery(sql2)) {
				while(data2.Read ()){

					int metaid=data2.GetInt32(data2.GetOrdinal("metaid"));
					int testcenterid=data2.GetInt32(data2.GetOrdinal("id"));
					string sql3="SELECT qid FROM testcentre_q Where testcentreid="+
						testcenterid;
					using (SqliteDataReader data3 = tkManger.ExecuteQuery(sql3)) {
						while(data3.Read()){

							int qid = data3.GetInt32(data3.GetOrdinal("qid"));
							int id=0;
							string sql4="SELECT id FROM user_question_count Where "+
									"uid="+uid+" AND qid="+qid+" AND metaid="+metaid+" AND testcenterid="+testcenterid;
							using (SqliteDataReader data4 = userManger.ExecuteQuery(sql4)) {
								while(data4.Read ()){
									id=data4.GetInt32(data4.GetOrdinal("id"));
								}
								data4.Close();
							}
							if(id>0){
								continue;
							}else{
								userManger.InsertInto("user_question_count", new string[]{"null",uid.ToString(),qid.ToString(),
								testcenterid.ToString(),metaid.ToString(),booksid.ToString(),
								"'0000-00-00 00:00:00'"});
							}

						}
						data3.Close();

					}


				}
				data2.Close ();
			}


		} else if (version>tmp_version) {

			//之前的停用
			userManger.UpdateInto("user_edu_info", new string[]{"isuse"}, new string[]{"0"}, "uid", uid.ToString());

			//计算总共有多少页
			int all_page = 0;
			// Upgrade branch: the page count is read again so that the existing row can be
			// refreshed instead of inserting a second row for the book.
			string sql="SELECT pages from books WHERE id = "+booksid;
			using(SqliteDataReader data1=bookManger.ExecuteQuery(sql)){

				while(data1.Read ()){
					all_page= data1.GetInt32(data1.GetOrdinal("pages"));
				}
				data1.Close();
			}

			// The existing row (tmp_id) is switched back on and gets the new version; curpage is
			// set to the page count read just above.
			userManger.UpdateInto("user_edu_info", new string[]{"isuse","curpage","version"},
				new string[]{"1",all_page.ToString(),version.ToString()}, "id", tmp_id.ToString());

			// Metas that are new in this version get user_meta_info rows; metas the user already
			// had keep their counters, level and award.
			string sql1="SELECT id,booksid,unitid FROM meta Where state='0' AND booksid="
				+booksid+" order by id";
			using(SqliteDataReader data2=bookManger.ExecuteQuery(sql1)){
				while(data2.Read()){

					int metaid=data2.GetInt32(data2.GetOrdinal("id"));
					int tmp_metainfoid=0;


					string sql4="SELECT id FROM user_meta_info Where"+
						" uid="+uid+" AND booksid="+booksid+" AND metaid="+metaid; 

					using(SqliteDataReader data4=userManger.ExecuteQuery(sql4)){

						while(data4.Read ()){
							tmp_metainfoid=data4.GetInt32(data4.GetOrdinal("id"));
						}
						data4.Close();
					}
					if(tmp_metainfoid>0){
						continue;
					}else{
						userManger.InsertInto("user_meta_info", new string[]{"null",uid.ToString(),booksid.ToString(),metaid.ToString(),
							"0","0","0","0","''","'0000-00-00 00:00:00'","0","0","0" });
					}

				}
				data2.Close();
			}
			//清除之前测试的记录
			string sqlQ="DELETE  FROM user_question_count WHERE uid="+uid+" AND booksid = "+booksid;
			// All question progress for this user and book is dropped before reseeding, so every
			// question of the new version starts as never served. The existence check below then
			// only matters for a question listed more than once under the same test centre.
			userManger.ExecuteQuery(sqlQ);
			//检测是否有数据(userquestionCount)

			string sql2="SELECT id,metaid FROM testcentre Where state='0' AND booksid="+booksid;
			using (SqliteDataReader  data2=bookManger.ExecuteQuery(sql2)) {
				while(data2.Read ()){

					int metaid=data2.GetInt32(data2.GetOrdinal("metaid"));
					int testcenterid=data2.GetInt32(data2.GetOrdinal("id"));
					string sql3="SELECT qid FROM testcentre_q Where testcentreid="+
						testcenterid;
					using (SqliteDataReader data3 = tkManger.ExecuteQuery(sql3)) {
						while(data3.Read()){

							int qid = data3.GetInt32(data3.GetOrdinal("qid"));

							//如果已经有重复数据就不执行插入操作
							int id=0;
							string sql4="SELECT id FROM user_question_count Where "+
								"uid="+uid+" AND qid="+qid+" AND metaid="+metaid+" AND testcenterid="+testcenterid;
							using (SqliteDataReader data4 = userManger.ExecuteQuery(sql4)) {
								while(data4.Read ()){
									id=data4.GetInt32(data4.GetOrdinal("id"));
								}
								data4.Close();
							}
							if(id>0){
								continue;
							}else{
								userManger.InsertInto("user_question_count", new string[]{"null",uid.ToString(),qid.ToString(),
									testcenterid.ToString(),metaid.ToString(),booksid.ToString(),
									"'0000-00-00 00:00:00'"});
							}



						}
						data3.Close();

					}


				}
				data2.Close ();
			}
		}
		// All three connections are closed whichever branch ran, including the case where no
		// branch ran.
		bookManger.CloseSqlConnection();
		userManger.CloseSqlConnection();
		tkManger.CloseSqlConnection ();
		SqliteConnection.ClearAllPools();
	}

	/// <summary>
	/// 任务题测试接口 测试
	/// </summary>
	/// <returns>The question test.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="metaid">Metaid.</param>
	public string Taskquestion_test(int uid,int booksid,int metaid)
	{
		// Returns the ids of all questions under every test centre of the meta as one
		// comma-separated string, such as 7,9,12, or an empty string when there are none; nothing
		// is written to any database.
		Debug.Log ("metaid: "+metaid.ToString());
		string dbTkPath=Config.getTkinfoDbFile(booksid);
		DbAccess tkManger = new DbAccess(PlatformPath+dbTkPath);
		Debug.Log("tkDBPath: "+dbTkPath);
		string bookdbpath = Config.getBookinfoDbFile (booksid);
		DbAccess bookManger = new DbAccess(PlatformPath+bookdbpath);
		Debug.Log ("bookdbpath: "+bookdbpath);
		string task="";
		int sum = 0;

		string sql = "SELECT id FROM testcentre where metaid = "+metaid+" AND booksid="+booksid;
		using (SqliteDataReader data1 = bookManger.ExecuteQuery (sql)) {
			while(data1.Read ())
			{
				int testcenterid = data1.GetInt32(data1.GetOrdinal("id"));

				string sql1 = "SELECT qid FROM testcentre_q where testcentreid = "+testcenterid ;
				using (SqliteDataReader data2 = tkManger.ExecuteQuery (sql1)) {
					while(data2.Read ())
					{
						int qid = data2.GetInt32(data2.GetOrdinal("qid"));
						// sum only tells the first id apart from the others, so the string never
						// starts with a comma.
						if(sum!=0){
							task=task+","+qid.ToString();
						}
						else{
							task = qid.ToString();
						}
						sum++;
					}
					data2.Close();
				}
			}
			data1.Close ();
		}
		tkManger.CloseSqlConnection ();
		bookManger.CloseSqlConnection();
		return task;
	}

	/// <summary>
	/// 任务题测试接口
	/// </summary>
	/// <returns>The question test.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="metaid">Metaid.</param>
	public string Taskquestion_test_all(int uid,int booksid,int metaid)
	{
		// Same walk as Taskquestion_test, but it loads each question's row from the question table
		// and returns the rows as a JSON array of QUESTION objects, built in QUESTIONLIST.
		string dbTkPath=Config.getTkinfoDbFile(booksid);
		DbAccess tkManger = new DbAccess(PlatformPath+dbTkPath);
		string bookdbpath = Config.getBookinfoDbFile (booksid);
		DbAccess bookManger = new DbAccess(PlatformPath+bookdbpath);

		string sql = "SELECT id FROM testcentre where metaid = "+metaid+" AND booksid="+booksid;
		using (SqliteDataReader data1 = bookManger.ExecuteQuery (sql)) {
			while(data1.Read ())
			{
				int testcenterid = data1.GetInt32(data1.GetOrdinal("id"));

				string sql1 = "SELECT qid FROM testcentre_q where testcentreid = "+testcenterid ;
				using (SqliteDataReader data2 = tkManger.ExecuteQuery (sql1)) {
					while(data2.Read ())
					{
						int qid = data2.GetInt32(data2.GetOrdinal("qid"));


						// One lookup per qid; a qid with no row in the question table adds nothing
						// to the result.
						string sql2 = "SELECT * FROM question where id  = "+qid;
						using (SqliteDataReader data3 = tkManger.ExecuteQuery (sql2)) {
							while(data3.Read ())
							{

								QUESTION question= new QUESTION();
								question.id=data3.GetInt32(data3.GetOrdinal("id"));
								question.typecode=data3.GetString(data3.GetOrdinal("typecode"));
								question.easylevel=data3.GetInt32(data3.GetOrdinal("easylevel"));
								question.answermode=data3.GetInt32(data3.GetOrdinal("answermode"));
								question.ucontent=data3.GetString(data3.GetOrdinal("ipad"));
								question.platform=data3.GetString(data3.GetOrdinal("platform"));
								question.state=data3.GetInt32(data3.GetOrdinal("state"));

								 QUESTIONLIST.Add(question);

							}
							data3.Close();
						}
					}
					data2.Close();
				}
			}
			data1.Close ();
		}

		tkManger.CloseSqlConnection ();
		bookManger.CloseSqlConnection();
		// The list is serialized before it is cleared, so the returned JSON keeps the rows while
		// the shared list is empty again for the next caller.
		String finaldata = JsonMapper.ToJson(QUESTIONLIST);
		QUESTIONLIST.Clear();
		return finaldata;
	}
	/// <summary>
	/// 根据题目ID获取题目
	/// </summary>
	/// <returns>The questiobyid.</returns>
	/// <param name="qid">Qid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="metaid">Metaid.</param>
	public string Questiobyid(int qid,int booksid,int metaid)
	{
		// Returns a JSON array holding the question row for this id, or an empty array if there is
		// none. Only the question-bank file is opened, and the question is not marked as served.
		QUESTION question= new QUESTION();

		string dbTkPath=Config.getTkinfoDbFile(booksid);
		DbAccess tkManger = new DbAccess(PlatformPath+dbTkPath);
		string sql = "SELECT id FROM testcentre where metaid = "+metaid+" AND booksid="+booksid;
		string sql2 = "SELECT * FROM question where id  = "+qid;

		using (SqliteDataReader questions2 = tkManger.ExecuteQuery (sql2)) {
			while(questions2.Read ())
			{
				question.id=questions2.GetInt32(questions2.GetOrdinal("id"));
				question.typecode=questions2.GetString(questions2.GetOrdinal("typecode"));
				question.easylevel=questions2.GetInt32(questions2.GetOrdinal("easylevel"));
				question.answermode=questions2.GetInt32(questions2.GetOrdinal("answermode"));
				question.ucontent=questions2.GetString(questions2.GetOrdinal("ipad"));
				question.platform=questions2.GetString(questions2.GetOrdinal("platform"));
				question.state=questions2.GetInt32(questions2.GetOrdinal("state"));

				QUESTIONLIST.Add(question);
			}
			questions2.Close();
		}
		tkManger.CloseSqlConnection ();
		String finaldata = JsonMapper.ToJson(QUESTIONLIST);
		QUESTIONLIST.Clear();
		return finaldata;


	}
	/// <summary>
	/// Maps a question id to its meta. It takes the test centre that lists the qid in testcentre_q
	/// (the last row read if several do), then reads that centre's metaid from the book file. It
	/// returns 0 when the second lookup finds no row.
	/// </summary>
	public int MetaByqid(int qid,int booksid)
	{
		int testcenterid=0;
		int metaid = 0;
		string dbTkPath=Config.getTkinfoDbFile(booksid);
		DbAccess tkManger = new DbAccess(PlatformPath+dbTkPath);
		string dbBookPath=Config.getBookinfoDbFile(booksid);
		DbAccess bookManger = new DbAccess(PlatformPath+dbBookPath);


		string sql2 ="SELECT testcentreid from testcentre_q WHERE qid="+qid;
		using (SqliteDataReader question = tkManger.ExecuteQuery (sql2)) {
			while(question.Read ())
			{
				testcenterid=question.GetInt32(question.GetOrdinal("testcentreid"));
			}
			question.Close();
		}

		string sql3 ="SELECT metaid from testcentre WHERE id="+testcenterid+" limit 1";
		using (SqliteDataReader question1 = bookManger.ExecuteQuery (sql3)) {
			while(question1.Read ())
			{
				metaid=question1.GetInt32(question1.GetOrdinal("metaid"));
			}
			question1.Close();
		}
		tkManger.CloseSqlConnection();
		bookManger.CloseSqlConnection();

		return metaid;
	}
	/// <summary>
	/// 任务主页面 任务内题按 最久未学习规则选取5道题
	/// </summary>
	/// <returns>The question.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="bookid">Bookid.</param>
	/// <param name="metaid">Metaid.</param>
	public string Taskquestion(int uid,int bookid,int metaid)
	{
		// Picks up to five questions of a meta for a task, preferring ones never served (lasttime
		// still the zero timestamp) and then the ones served longest ago. The chosen ids are
		// joined into task, their rows are loaded from the question bank, each is stamped with the
		// current time and the rows are returned as JSON.
		string task= String.Empty;
		int ncount= 0;
		// Maps each test centre id to the number of its unseen questions to take.
		Dictionary<int, int> testIddict=new Dictionary<int, int>();

		string dbTkPath=Config.getTkinfoDbFile(bookid);
		DbAccess tkManger = new DbAccess(PlatformPath+dbTkPath);

		string dbBookPath=Config.getBookinfoDbFile(bookid);
		DbAccess bookManger = new DbAccess(PlatformPath+dbBookPath);

		string dbUserPath=Config.UserDbFile;
		DbAccess userManger = new DbAccess(PlatformPath+dbUserPath);

			//检测user_question_count是否有未做过的题
		string sql = "SELECT count(*) FROM user_question_count where uid="+uid+" AND metaid = "+metaid+" AND lasttime = '0000-00-00 00:00:00'" ;
		Debug.Log (sql);
		// ncount is the number of unseen questions of this meta for the user, and the four
		// branches below split on it: more than five, exactly five, one to four, or none.
		using (SqliteDataReader question = userManger.ExecuteQuery (sql)) {
			while(question.Read ())
			{
				ncount= question.GetInt32(question.GetOrdinal("count(*)"));
				Debug.Log ("count" + ncount);
			}
			question.Close();
		}

			// More than five unseen: the five slots are shared among test centres in proportion to
			// their unseen counts, and Round decides each share.
			if (ncount > 5) {
				int total=0;
				// Groups come back largest first; the shortfall branch gives its extra slots to
				// whichever key testIddict yields first.
				string sql4 = "SELECT count(*),testcenterid FROM user_question_count where uid="+uid+" AND lasttime = '0000-00-00 00:00:00' AND metaid = "+metaid+" group by testcenterid order by count(*) desc";
				using (SqliteDataReader question = userManger.ExecuteQuery (sql4)) {
					while(question.Read ())
					{
						 int tmpcount = question.GetInt32(question.GetOrdinal("count(*)"));
						int tmpid = question.GetInt32(question.GetOrdinal("testcenterid"));
						// Share = Round(count / ncount * 5); for example, ncount 10 with centres
						// holding 6 and 4 unseen gives shares 3 and 2, total 5.
						testIddict.Add(tmpid,Round ((float)tmpcount /(float)ncount * 5));
						total+=Round ((float)tmpcount /(float)ncount * 5);

					}
					question.Close();
				}
				Debug.Log ("csum  "+total);

				int recordqcount=0;
				// Shares summing to five or more become per-centre limits, and recordqcount stops
				// task at five ids. For example, ncount 12 from three centres of 4 gives 4/12*5 ≈
				// 1.67 each, rounded to 2, so the total is 6 and only the first five ids read are
				// kept.
				if(total>=5){

					foreach (KeyValuePair<int,int> pair in testIddict) {
						Debug.Log (pair.Key +"  "+ pair.Value);

						string sql5 = "SELECT qid FROM user_question_count where uid="+uid+" AND testcenterid = "+pair.Key+" AND lasttime = '0000-00-00 00:00:00' limit "+pair.Value;
						using (SqliteDataReader question = userManger.ExecuteQuery (sql5)) {
							while(question.Read ())
							{
								int qid = question.GetInt32(question.GetOrdinal("qid"));
								Debug.Log (qid);
								if(recordqcount<5){
									if(recordqcount==0){
										task=qid.ToString();
									}else{
										task = task+","+qid;
									}
									
								}
								Debug.Log (task);
								recordqcount++;
							}
							question.Close();
						}



					}
				}else if(total<5){
					// Shares summing below five: the missing slots go to the first centre
					// enumerated. For example, ncount 7 from centres of 3, 2 and 2 gives shares 2,
					// 1 and 1 (total 4), so the first limit becomes 2 + 1 = 3 and five ids are
					// taken.
					int recordmax=5-total;
					int countmax=0;

					foreach (KeyValuePair<int,int> pair in testIddict) {
						Debug.Log (pair.Key +"  "+ pair.Value);
						int recordabc=0;
						if(countmax==0){
							recordabc=pair.Value+recordmax;
						}else{
							recordabc=pair.Value;
						}
						string sql7 = "SELECT qid FROM user_question_count where uid="+uid+" AND testcenterid = "+pair.Key+" AND lasttime = '0000-00-00 00:00:00' limit "+recordabc;
						Debug.Log(sql7);
						using (SqliteDataReader question = userManger.ExecuteQuery (sql7)) {
							while(question.Read ())
							{
								int qid = question.GetInt32(question.GetOrdinal("qid"));
								if(recordqcount<5){
									if(recordqcount==0){
										task=qid.ToString();
									}else{
										task = task+","+qid;
									}

								}
								Debug.Log (task);
								recordqcount++;
							}
							question.Close();
						}
						countmax++;



					}
				}
		}else if(ncount == 5){
			//ncount = 5 说明没做过题
			string sql5 = "SELECT qid FROM user_question_count where uid="+uid+" AND metaid = "+metaid+" AND lasttime = '0000-00-00 00:00:00' limit 5" ;


			Debug.Log (sql);
			// Exactly five unseen questions: all of them are taken, and the served ones are not
			// needed.
			int recordqcount=0;
			using (SqliteDataReader question = userManger.ExecuteQuery (sql5)) {
				while(question.Read ())
				{
					int qid = question.GetInt32(question.GetOrdinal("qid"));
					if(recordqcount<5){
						if(recordqcount==0){
							task=qid.ToString();
						}else{
							task = task+","+qid;
						}

					}
					Debug.Log (task);
					recordqcount++;
				}
				question.Close();
			}

		}else if(ncount<5&&ncount>0){
			//ncount>0 and < 5 这种情况下 先取未做过的题 不足的从做过的题里按最久未做补齐
			int undoNum=5-ncount;
			// One to four unseen: all ncount unseen ids come first, then the 5 - ncount questions
			// served longest ago fill the rest. For example, ncount 2 takes 2 unseen plus the 3
			// oldest by lasttime.
			string sql5 = "SELECT qid FROM user_question_count where uid="+uid+" AND metaid = "+metaid+" AND lasttime = '0000-00-00 00:00:00' limit "+ncount;
			Debug.Log(sql);
			int recordqcount=0;
			using (SqliteDataReader question = userManger.ExecuteQuery (sql5)) {
				while(question.Read ())
				{
					int qid = question.GetInt32(question.GetOrdinal("qid"));
					if(recordqcount==0){
						task=qid.ToString();
					}else{
						task = task+","+qid;
					}
					Debug.Log (task);

					recordqcount++;
				}
				question.Close();
			}
			// lasttime is stored as yyyy-MM-dd HH:mm:ss text, so ordering it as text also puts the
			// oldest first.
			string sql6 = "SELECT qid FROM user_question_count where uid="+uid+" AND lasttime <> '0000-00-00 00:00:00' AND metaid = "+metaid
				+" ORDER by lasttime limit "+undoNum;

			Debug.Log (sql6);
			using (SqliteDataReader question = userManger.ExecuteQuery (sql6)) {
				while(question.Read ())
				{
					int qid = question.GetInt32(question.GetOrdinal("qid"));

					// task already holds at least one id here because ncount is above 0, so the
					// leading comma always joins two ids.
					task = task+","+qid;

					Debug.Log (task);
				}
				question.Close();
			}

		}else {
			//所有题都做过
			string sql5=String.Empty;

			// No unseen question is left, so questions served before are reused, oldest first.
			int counttmp = 0;
			string sql6 = "SELECT count(*) FROM user_question_count where uid="+uid+" AND metaid = "+metaid ;
			using (SqliteDataReader question = userManger.ExecuteQuery (sql6)) {
				while(question.Read ())
				{
					counttmp= question.GetInt32(question.GetOrdinal("count(*)"));
				}
				question.Close();
			}
			//做过的题目数大于 测试最低数 就执行随机取值 否则就取所有题目
			if(counttmp-10>0){
				// With more than ten questions in the meta, the window of five oldest starts at a
				// random offset from 0 to 4 (Random.Range with int bounds excludes the upper one),
				// so repeated tasks vary. With ten or fewer, the five oldest are taken.
				sql5 = "SELECT qid FROM user_question_count where uid="+uid+" AND metaid = "+metaid
				+ " ORDER by lasttime limit 5 OFFSET "+UnityEngine.Random.Range(0,5);
			}else{
				sql5 = "SELECT qid FROM user_question_count where uid="+uid+" AND metaid = "+metaid
				+ " ORDER by lasttime limit  5" ;
					
			}
			Debug.Log(sql5);
			using (SqliteDataReader question = userManger.ExecuteQuery (sql5)) {
				int recordqcount = 0;
				while(question.Read ())
				{
					int qid = question.GetInt32(question.GetOrdinal("qid"));
					if(recordqcount==0){
						task=qid.ToString();
					}else{
						task = task+","+qid;
					}
					recordqcount++;
				}
				question.Close();
			}
		}
			//获取这五个题目
		Debug.Log (task);
		// Loads at most five question rows for the chosen ids; rows come back in the database's
		// order, not necessarily the order of the ids in task.
		string sql8="SELECT * FROM question where id  in ("+task+") limit 5";
		using (SqliteDataReader question = tkManger.ExecuteQuery (sql8)) {
			while(question.Read ())
			{
				QUESTION tmpquestion= new QUESTION();
				tmpquestion.id=question.GetInt32(question.GetOrdinal("id"));
				tmpquestion.typecode=question.GetString(question.GetOrdinal("typecode"));
				tmpquestion.easylevel=question.GetInt32(question.GetOrdinal("easylevel"));
				tmpquestion.answermode=question.GetInt32(question.GetOrdinal("answermode"));
				tmpquestion.ucontent=question.GetString(question.GetOrdinal("ipad"));
				tmpquestion.platform=question.GetString(question.GetOrdinal("platform"));
				tmpquestion.state=question.GetInt32(question.GetOrdinal("state"));

				QUESTIONLIST.Add(tmpquestion);
				Debug.Log (tmpquestion.id);
				//更新题目时间
				string sql9="update user_question_count set lasttime = '"+System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"' where uid = "+uid.ToString()+" AND qid="+tmpquestion.id.ToString();
				userManger.ExecuteQuery(sql9);
				Debug.Log (sql9);
			}
			question.Close();
		}
		tkManger.CloseSqlConnection ();
		bookManger.CloseSqlConnection();
		userManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
		String finaldata = JsonMapper.ToJson(QUESTIONLIST);
		QUESTIONLIST.Clear();

		return finaldata;
	}
	/// <summary>
	/// 四舍五入法
	/// </summary>
	/// <returns>The round.</returns>
	/// <param name="d">D.</param>
	public int Round(float d)
	{
		// Rounds half up at the first decimal. d is first rounded to one decimal away from zero;
		// if that decimal digit, read as the last character of d1 * 10 printed as text, is 5 or
		// more, the value is raised by 0.5 and truncated, otherwise Math.Round to a whole number
		// is used. For example, 2.46 becomes 2.5 with digit 5, so the result is 3; 2.44 becomes
		// 2.4 with digit 4, so Math.Round gives 2.
		float d1=(float)Math.Round(d, 1,MidpointRounding.AwayFromZero);
		if (int.Parse((d1 * 10).ToString().Substring((d1 * 10).ToString().Length-1,1)) >= 5)
		{
			
			d1 = (float)(d1 + 0.5);
			
			return (int) d1;
		}
		return (int) Math.Round(d, 0);
	}
	/// <summary>
	/// 显示听读课程当前页
	/// </summary>
	/// <returns>The page.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	public int ShowPage(int uid,int booksid)
	{
		// Reads curpage from the user's row for this book; the result is 0 when no row exists, and
		// with several rows the last one read wins.
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);
		int page = 0;
		SqliteDataReader userManger=overallManger.SelectWhere("user_edu_info", new string[]{"curpage"}, new string[]{"uid","booksid"}, new string[]{"=","="}, new string[]{uid.ToString(),booksid.ToString()});
		while(userManger.Read ()){
			page = userManger.GetInt32(userManger.GetOrdinal("curpage"));
		}
		userManger.Close();
		overallManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
		return page;
	}

	/// <summary>
	/// 改变当前听读页
	/// </summary>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="curpage">Curpage.</param>
	public void ChangePage(int uid,int booksid,int curpage)
	{
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);
		// curpage is written as quoted text, and every row of this user and book is updated.
		string sql = "update user_edu_info set curpage = '"+curpage+"' where uid = "+uid+" AND booksid="+booksid;
		overallManger.ExecuteQuery (sql);
		overallManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
	}

	/// <summary>
	/// 检测新功能是否使用过
	/// </summary>
	/// <returns>The guide.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="type">Type.</param>
	public int CheckGuide(int uid,string type)
	{
		// Reports whether the user has already seen the guide of this type. It returns the
		// existing row id, or 0 after inserting a new row stamped with the current time, so the
		// first call for a uid and type returns 0 and later calls return the stored id.
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);
		int id = 0;
		SqliteDataReader userManger=overallManger.SelectWhere("user_guide", new string[]{"id"}, new string[]{"uid","subject_type"}, new string[]{"=","="}, new string[]{uid.ToString(),type});
		while(userManger.Read ()){
			id = userManger.GetInt32(userManger.GetOrdinal("id"));
		}
		userManger.Close();
		if (id == 0) {
			overallManger.InsertInto("user_guide",new string[]{"null",uid.ToString(),"'"+EscapeSql(type)+"'","'"+System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"'"});
		}
		overallManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
		return id;
	}

	/// <summary>
	/// 更新新功能使用情况
	/// </summary>
	/// <param name="uid">Uid.</param>
	/// <param name="type">Type.</param>
	public void UpdateGuide(int uid,string type)
	{

		// Same insert-if-missing as CheckGuide, but nothing is returned, so calling it after
		// CheckGuide for the same uid and type adds no row.
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);
		int id = 0;
		SqliteDataReader userManger=overallManger.SelectWhere("user_guide", new string[]{"id"}, new string[]{"uid","subject_type"}, new string[]{"=","="}, new string[]{uid.ToString(),type});
		while(userManger.Read ()){
			id = userManger.GetInt32(userManger.GetOrdinal("id"));
		}
		if (id == 0) {
			overallManger.InsertInto("user_guide",new string[]{"null",uid.ToString(),"'"+EscapeSql(type)+"'","'"+System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"'"});
		}
		userManger.Close();
		overallManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
	}

	

	/// <summary>
	/// 添加单题完成记录
	/// </summary>
	/// <returns>The questionlog.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="type">任务类型</param>
	/// <param name="taskid">任务的ID 任务类型不是买个知识点的是0</param>
	/// <param name="qid">Qid.</param>
	/// <param name="consume">耗时</param>
	/// <param name="right">对错 1为对 0为错</param>
	/// <param name="answer">填入答案.</param>
	/// <param name="answerData">清除数据.</param>
	public int AddQuestionlog(int uid,int booksid,string type,int taskid,int qid,int consume,int right,string answer,string answerData)
	{
		// Records one answer. The question's test centre comes from user_question_count, and
		// metaid and unitid come from that centre in the book file; then a user_question_log row
		// is inserted and its id is read back. The ids stay 0 when a lookup finds nothing, and -1
		// is returned if the new row cannot be found again.
		int testcenterid =0;
		int metaid = 0;
		int unitid = 0;
		int qlogid = -1;

		string dbBookPath = Config.UserDbFile;
		DbAccess userDBManger = new DbAccess(PlatformPath+dbBookPath);

		string bookDBapth = Config.getBookinfoDbFile(booksid);
		DbAccess bookDBManger = new DbAccess(PlatformPath+bookDBapth);

		// With several matching rows, the last test centre read wins.
		SqliteDataReader data0 = userDBManger.SelectWhere("user_question_count", new string[]{"testcenterid"}, new string[]{"qid","booksid","uid"}, new string[]{"=","=","="}, new string[]{qid.ToString(),booksid.ToString(),uid.ToString()});
		while(data0.Read ()){
			testcenterid = data0.GetInt32(data0.GetOrdinal("testcenterid"));
		}
		data0.Close();

		// The centre is matched on both id and book id, so a centre from another book is not
		// picked up.
		SqliteDataReader data1 = bookDBManger.SelectWhere("testcentre", new string[]{"metaid","unitid"}, new string[]{"id","booksid"}, new string[]{"=","="}, new string[]{testcenterid.ToString(),booksid.ToString()});
		while(data1.Read ()){
			metaid = data1.GetInt32(data1.GetOrdinal("metaid"));
			unitid = data1.GetInt32(data1.GetOrdinal("unitid"));
		}
		data1.Close();

		// The timestamp string is taken once because it is both stored as ctime and used below to
		// find the new row. The match is to the second, so if two answers to the same question
		// land in the same second, the last row read wins.
		string t = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		// Text values are escaped for quoted SQL literals; the three 0 values between answerData
		// and the time are initial values for columns this insert does not name.
		userDBManger.InsertInto("user_question_log", new string[]{"null",uid.ToString(),booksid.ToString(),"'"+EscapeSql(type)+"'",taskid.ToString(),unitid.ToString(),
			metaid.ToString(),testcenterid.ToString(),qid.ToString(),consume.ToString(),right.ToString(),"'"+EscapeSql(answer)+"'","'"+EscapeSql(answerData)+"'","0"
			,"0","0","'"+t+"'"});

		SqliteDataReader data2 = userDBManger.SelectWhere("user_question_log", new string[]{"id"}, new string[]{"uid","booksid","ctime","qid"}, new string[]{"=","=","=","="}, new string[]{uid.ToString(),booksid.ToString(),t,qid.ToString()});
		while(data2.Read ()){
			qlogid = data2.GetInt32(data2.GetOrdinal("id"));
		}
		data2.Close();
		userDBManger.CloseSqlConnection();
		bookDBManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
		return qlogid;
	}

	/// <summary>
	/// 用来改变metaInfo信息
	/// </summary>
	/// <param name="uid">Uid.</param>
	/// <param name="metaid">Metaid.</param>
	/// <param name="cols">Cols需要改变的列名 可以是多个.</param>
	/// <param name="colsvalues">Colsvalues需要改变的列名对应的值.</param>
	public void ChangeMeta(int uid, int metaid,string[] cols,string[] colsvalues)
	{
		string dbUserPath = Config.UserDbFile;
		DbAccess userDBManger = new DbAccess(PlatformPath+dbUserPath);

		// Builds one UPDATE from parallel arrays, setting cols[i] to colsvalues[i]; for example,
		// cols {level, award} and values {2, a.png} give SET level = '2', award ='a.png'. Values
		// are quoted and escaped, while column names are used as passed. The loop runs over
		// colsvalues, so cols needs at least as many entries, and both arrays need at least one.
		string sql = "UPDATE user_meta_info SET "+cols[0]+" = '"+EscapeSql(colsvalues[0])+"'";
		for(int i=1;i<colsvalues.Length;i++)
		{
			sql = sql+", "+cols[i]+" ='"+EscapeSql(colsvalues[i])+"'";
		}
		sql = sql+" WHERE uid = "+uid+" AND metaid = "+metaid;
		userDBManger.ExecuteQuery(sql);
		userDBManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
	}

	/// <summary>
	/// 转义SQL字符串中的单引号
	/// </summary>
	/// <returns>The escaped value.</returns>
	/// <param name="value">Value.</param>
	static string EscapeSql(string value)
	{
		// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
		// it's becomes it''s. null stays null, and the callers' string concatenation then turns it
		// into the empty literal ''.
		return value == null ? null : value.Replace("'", "''");
	}

	/// <summary>
	/// 每次给任务增加耗时记录
	/// </summary>
	/// <returns>The meta task.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="metaid">Metaid.</param>
	/// <param name="start_level">Start level.</param>
	/// <param name="finish_level">Finish level.</param>
	/// <param name="consume">为耗时.</param>
	public int AddMetaTask(int uid,int booksid,int metaid,int start_level,int finish_level,int consume)
	{
		// Logs one task run and counts it. It inserts a user_meta_task_log row, reads back the
		// newest id for this user, book and meta, then raises task_num in user_meta_info by one.
		// It returns that log id, or 0 if none is found.
		string dbUserPath = Config.UserDbFile;
		DbAccess userDBManger = new DbAccess(PlatformPath+dbUserPath);
		int id = 0;
		int task_num = 0;
		userDBManger.InsertInto("user_meta_task_log", new string[]{"null",uid.ToString(),booksid.ToString(),metaid.ToString(),start_level.ToString(),
			finish_level.ToString(),consume.ToString(),"'"+System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"'"});
		// Ordering by id descending with limit 1 picks the row just inserted, assuming ids grow
		// with each insert.
		string sql1 = "SELECT id from user_meta_task_log WHERE uid="+uid+" AND booksid="+booksid +" AND metaid="+metaid+"  order by id desc limit 1";
		Debug.Log(sql1);
		SqliteDataReader data = userDBManger.ExecuteQuery(sql1);
		while(data.Read ()){
			id = data.GetInt32(data.GetOrdinal("id"));
		}
		data.Close();

		// task_num is read and written back plus one in two separate steps. Without a
		// user_meta_info row it starts from 0, and the UPDATE below then matches nothing.
		SqliteDataReader data1 = userDBManger.SelectWhere("user_meta_info", new string[]{"task_num"}, new string[]{"uid","metaid"}, new string[]{"=","="}, new string[]{uid.ToString(),metaid.ToString()});
		while(data1.Read ()){
			task_num = data1.GetInt32(data1.GetOrdinal("task_num"));
		}
		data1.Close();
		task_num++;
		string sql = "update user_meta_info set task_num = '"+task_num+"' where uid = "+uid+" AND metaid="+metaid;
		Debug.Log(sql);
		userDBManger.ExecuteQuery (sql);
		userDBManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools(); 
		Debug.Log (id);
		return id;
	}

	/// <summary>
	/// 记录用户学习时间
	/// </summary>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="consume">Consume 作用时间单位是 ms.</param>
	/// <param name="version">Version.</param>
	/// <param name="platform">Platform 设备说明  Android/iphone/iad.</param>
	/// <param name="deviceid">Deviceid(设备id).</param>
	/// <param name="ip">IP.</param>
	/// <param name="ctime">Ctime 开始时间(YYYY-MM-DD HH:MM:SS).</param>
	/// <param name="etime">Etime 结束时间(YYYY-MM-DD HH:MM:SS).</param>
	public void AddUselog(int uid,int booksid,int consume,string version,string platform,
		string deviceid,string ip,string ctime,string etime)
	{
		// Appends one usage record; every text argument, including ctime and etime, is escaped and
		// stored as passed, so their format is up to the caller.
		string dbUserPath = Config.UserDbFile;
		DbAccess userDBManger = new DbAccess(PlatformPath+dbUserPath);
		userDBManger.InsertInto("use_log", new string[]{"null",uid.ToString(),booksid.ToString(),consume.ToString(),
			"'"+EscapeSql(version)+"'","'"+EscapeSql(platform)+"'","'"+EscapeSql(deviceid)+"'","'"+EscapeSql(ip)+"'","'"+EscapeSql(ctime)+"'","'"+EscapeSql(etime)+"'"});
		userDBManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
	}
	/// <summary>
	/// 获取书名
	/// </summary>
	/// <returns>The book name.</returns>
	/// <param name="booksid">Booksid.</param>
	/// <param name="bookname">Bookname.</param>
	public IEnumerator  GetBookName(int booksid,UILabel bookname){
		// Coroutine: loads the local book list JSON through a file URL and waits for it. It then
		// sets the label, after a back-arrow prefix, to the publisher, subject, grade and book
		// name joined together for each entry whose booksid parses to the given id. A booksid that
		// is not numeric makes int.Parse throw.
		WWW FILEwww = new WWW("file:///" + Config.BookListPath);
		yield return FILEwww;
		JsonData jd=LitJson.JsonMapper.ToObject(FILEwww.text);

		
		// The books are expected as an array under the data key; that part is turned back into
		// JSON text so LitJson can map it onto a BookCaseInfo array.
		DataModel.BookCaseInfo[]  books =	LitJson.JsonMapper.ToObject<DataModel.BookCaseInfo[]>(jd["data"].ToJson ()); 
		
		foreach(DataModel.BookCaseInfo book in books){
			if(int.Parse( book.booksid)==booksid){
				bookname.text="  <  "+book.publisher+book.subject+book.gradeName+book.bookName;
			}
		}




	}
	/// <summary>
	/// 检测书本是否需要更新
	/// </summary>
	/// <param name="booksid">Booksid.</param>
	public IEnumerator  GetBookUpdate(int booksid,int _nversion,VoidDelegate onSuccess){
		// Coroutine that reports through the passed callback, which hides the field of the same
		// name. Empty list text gives (false, 0). Otherwise each matching book gives (true, listed
		// version) when its nversion differs from _nversion, for example 3 against 2, and (false,
		// listed version) when they are equal. If no book matches, the callback is never called.
		WWW FILEwww = new WWW("file:///" + Config.BookListPath);
		yield return FILEwww;
		if(string.IsNullOrEmpty(FILEwww.text)){
			onSuccess(false,0);
		}else{
			JsonData jd=LitJson.JsonMapper.ToObject(FILEwww.text);
			
			
			DataModel.BookCaseInfo[]  books =	LitJson.JsonMapper.ToObject<DataModel.BookCaseInfo[]>(jd["data"].ToJson ()); 
			
			foreach(DataModel.BookCaseInfo book in books){
				if(int.Parse( book.booksid)==booksid){
					if(int.Parse(book.nversion)!=_nversion){
						onSuccess(true,int.Parse(book.nversion));
					}else{
						onSuccess(false,int.Parse(book.nversion));
					}
					
						
				}
			}
		}
		


		
	}
	/// <summary>
	/// 获取header文件中的奖励图片 根据情况返回奖励
	/// </summary>
	private void AwardNameList(){
		// Clearing first keeps repeated calls from listing the same file twice.
		AwardListsize.Clear();
		// Every file name in the award folder counts as one available award image, except the
		// archive award.zip that HmoePage downloads and unpacks there.
		DirectoryInfo folder = new DirectoryInfo(Config.AwardAssestPath);
		foreach (FileInfo file in folder.GetFiles()) {
			if (file.Name == "award.zip") {
				continue;
			}
			AwardListsize.Add(file.Name);
		}
		// AwardList starts as a copy, so Getaward can remove owned awards from it without
		// shrinking AwardListsize.
		AwardList=new List<string>(AwardListsize);
	}
	
	
	
	
	
	
	/// <summary>
	/// 产品端判断显示奖励  传入用户id 和奖励库  判断当前结束的任务是否有奖励  如果有则返回header内的奖励图片名称
	/// </summary>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="metaid">Metaid.</param>
	public string Getaward(int uid,int booksid,int metaid)
	{
		// Chooses an award image for a finished task, preferring ones the user has not received
		// yet. Awards already stored in user_meta_info for this book are collected, the award
		// folder is rescanned, and a random pick is made.
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);
		List<string> mHasGetAward =new List<string>();
		string sql = "SELECT award FROM user_meta_info where uid = "+uid+" AND booksid="+booksid+" AND award IS NOT NULL AND award <> '' ";
		Debug.Log (sql);
		SqliteDataReader data = overallManger.ExecuteQuery(sql);
		while(data.Read ())
		{
			mHasGetAward.Add(data.GetString(data.GetOrdinal("award")));

		}
		data.Close();

		AwardNameList();
		string str=string.Empty;
		
		// Owned names are removed from AwardList only when the user holds between one award and as
		// many awards as there are images. For example, images a, b and c with b owned leave a and
		// c to pick from. Holding none, or more than there are images, picks from all images.
		if(mHasGetAward.Count<=AwardListsize.Count && mHasGetAward.Count>0){
			
			
			for(int j=0;j<mHasGetAward.Count;j++){
				for(int i=0;i<AwardList.Count;i++){
					if(mHasGetAward[j]==AwardList[i]){
						AwardList.RemoveAt(i);
						if(i>0){
							i--;
						}else{
							i=0;
						}
					}
				}
			}
			// If every image is already owned, any image may be given again.
			if(AwardList.Count>0){
				// Random.Range with int bounds excludes the upper bound, so the index stays inside
				// the list.
				str = AwardList[UnityEngine.Random.Range(0, AwardList.Count)];
			}else{
				str =  AwardListsize[UnityEngine.Random.Range(0,AwardListsize.Count)];
			}
			
			
		}else{
			str =  AwardListsize[UnityEngine.Random.Range(0,AwardListsize.Count)];
		}
		overallManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
		return str;

	}

	/// <summary>
	/// 根据测试中心的ID进行出题  每次出一道
	/// </summary>
	/// <returns>The questionby testcenterid.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="qid">Qid.</param>
	public string GetquestionBytestid(int uid,int booksid,int qid)
	{
		// Serves one question from the same test centre as the given qid: the next never-served
		// one if there is one, otherwise the one served longest ago. The chosen question is
		// stamped with the current time and returned as a one-item JSON array, and the qid
		// parameter is reused to hold the chosen id.
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);
		string dbTkPath=Config.getTkinfoDbFile(booksid);
		DbAccess tkManger = new DbAccess(PlatformPath+dbTkPath);
		string task= String.Empty;
		int ncount= 0;
		//先获取要出题的测试中心id
		int testcenterid = 0;
		// The centre comes from the last matching user_question_count row; without one it stays 0,
		// and the queries below then find nothing, which yields an empty array.
		SqliteDataReader data = overallManger.SelectWhere("user_question_count", new string[]{"testcenterid"}, new string[]{"qid","booksid","uid"}, new string[]{"=","=","="}, new string[]{qid.ToString(),booksid.ToString(),uid.ToString()});
		while(data.Read ()){
			testcenterid = data.GetInt32(data.GetOrdinal("testcenterid"));
		}
		data.Close();
		string sql = "SELECT count(*) FROM user_question_count where uid = "+uid+" AND testcenterid = "+testcenterid+" AND lasttime = '0000-00-00 00:00:00'";
		using (SqliteDataReader question = overallManger.ExecuteQuery (sql)) {
			while(question.Read ())
			{
				ncount= question.GetInt32(question.GetOrdinal("count(*)"));
				Debug.Log ("count" + ncount);
			}
			question.Close();
		}
		if (ncount > 0) {

			// limit 1 takes a single unseen question of the centre, in the database's row order.
			sql = "SELECT qid FROM user_question_count where uid = "+uid+" AND testcenterid = "+testcenterid+" AND lasttime = '0000-00-00 00:00:00' limit 1";
			using (SqliteDataReader question = overallManger.ExecuteQuery (sql)) {
				while(question.Read ())
				{
					qid = question.GetInt32(question.GetOrdinal("qid"));
					task = "SELECT * FROM question where id  ="+qid;
					using (SqliteDataReader questions = tkManger.ExecuteQuery (task)) {
						while(questions.Read ())
						{
							QUESTION tmpquestion= new QUESTION();
							tmpquestion.id=questions.GetInt32(questions.GetOrdinal("id"));
							tmpquestion.typecode=questions.GetString(questions.GetOrdinal("typecode"));
							tmpquestion.easylevel=questions.GetInt32(questions.GetOrdinal("easylevel"));
							tmpquestion.answermode=questions.GetInt32(questions.GetOrdinal("answermode"));
							tmpquestion.ucontent=questions.GetString(questions.GetOrdinal("ipad"));
							tmpquestion.platform=questions.GetString(questions.GetOrdinal("platform"));
							tmpquestion.state=questions.GetInt32(questions.GetOrdinal("state"));
							
							QUESTIONLIST.Add(tmpquestion);
							Debug.Log (tmpquestion.id);
							//更新题目时间
							string sql8="update user_question_count set lasttime = '"+System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"' where uid = "+uid.ToString()+" AND qid="+tmpquestion.id.ToString();
							overallManger.ExecuteQuery(sql8);
							Debug.Log (sql8);
						}
						questions.Close();
					}

				}
				question.Close();
			}
		} else {

			// Every question of the centre has been served, so ordering by the lasttime text
			// yields the one served longest ago.
			sql="SELECT qid FROM user_question_count where uid = "+uid+" AND testcenterid = "+testcenterid+" order by lasttime limit 1";
			using (SqliteDataReader question = overallManger.ExecuteQuery (sql)) {
				while(question.Read ())
				{
					qid = question.GetInt32(question.GetOrdinal("qid"));
					task = "SELECT * FROM question where id  ="+qid;
					using (SqliteDataReader questions = tkManger.ExecuteQuery (task)) {
						while(questions.Read ())
						{
							QUESTION tmpquestion= new QUESTION();
							tmpquestion.id=questions.GetInt32(questions.GetOrdinal("id"));
							tmpquestion.typecode=questions.GetString(questions.GetOrdinal("typecode"));
							tmpquestion.easylevel=questions.GetInt32(questions.GetOrdinal("easylevel"));
							tmpquestion.answermode=questions.GetInt32(questions.GetOrdinal("answermode"));
							tmpquestion.ucontent=questions.GetString(questions.GetOrdinal("ipad"));
							tmpquestion.platform=questions.GetString(questions.GetOrdinal("platform"));
							tmpquestion.state=questions.GetInt32(questions.GetOrdinal("state"));
							
							QUESTIONLIST.Add(tmpquestion);
							Debug.Log (tmpquestion.id);
							//更新题目时间
							string sql8="update user_question_count set lasttime = '"+System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"' where uid = "+uid.ToString()+" AND qid="+tmpquestion.id.ToString();
							overallManger.ExecuteQuery(sql8);
							Debug.Log (sql8);
						}
						questions.Close();
					}
				}
				question.Close();
			}
		}
		overallManger.CloseSqlConnection ();
		tkManger.CloseSqlConnection ();
		SqliteConnection.ClearAllPools();
		// Serialized before clearing, as in the other question methods, so the shared list is
		// empty again after the call.
		String finaldata = JsonMapper.ToJson(QUESTIONLIST);
		QUESTIONLIST.Clear();
		return finaldata;
	}
	/// <summary>
	/// 标记题目 1 为马虎 2为不会 3为知识性问题需要变更
	/// </summary>
	/// <param name="uid">Uid.</param>
	/// <param name="id">Identifier.</param>
	/// <param name="reason">Reason.</param>
	public void MarkQuestion(int uid,int id, int reason)
	{
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);

		// id is a user_question_log id, the value AddQuestionlog returns. The stored reason feeds
		// the reason-based counts in Home and GetqCount: 0 counts as unsolved, above 0 as solved.
		overallManger.UpdateInto("user_question_log", new string[]{"reason"}, new string[]{reason.ToString()}, "id", id.ToString());
		overallManger.CloseSqlConnection();
	}

	/// <summary>
	/// 快速复习框--获取快速复习
	/// </summary>
	/// <returns>The review.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Booksid.</param>
	/// <param name="metaid">Metaid.</param>
	public string QuickReview(int uid,int booksid ,int metaid)
	{
		string bookDBPath = Config.getBookinfoDbFile(booksid);
		DbAccess bookManger = new DbAccess(PlatformPath+bookDBPath);
		string data = String.Empty;
		// Returns the review text of this meta from the book file, or an empty string when no
		// matching row exists.
		SqliteDataReader mid = bookManger.SelectWhere("meta", new string[]{"review"}, new string[]{"booksid","id"}, new string[]{"=","="}, new string[]{booksid.ToString(),metaid.ToString()});
		while(mid.Read ())
		{
			data = mid.GetString( mid.GetOrdinal("review"));

		}
		mid.Close();
		bookManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
		return data;
	} 

	/// <summary>
	/// 获取用户当前正在使用的书籍ID
	/// </summary>
	/// <returns>The booksid.</returns>
	/// <param name="uid">Uid.</param>
	public int CurBooksid(int uid) {
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);
		int currentBooksid = 0;


		// Returns the book whose user_edu_info row has isuse 1; Newbook turns the flag off on the
		// user's other books when it switches. The result is 0 if no row is flagged, and with
		// several flagged rows the last one read wins.
		SqliteDataReader curDBknowledge = overallManger.SelectWhere("user_edu_info", new string[]{"booksid"}, new string[]{"uid","isuse"}, new string[]{"=","="}, new string[]{uid.ToString(),"1"});
		while (curDBknowledge.Read ()) {
			currentBooksid = curDBknowledge.GetInt32 (curDBknowledge.GetOrdinal ("booksid"));
		}
		curDBknowledge.Close ();

		overallManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
		Debug.Log(currentBooksid);
		return currentBooksid;
	}

	/// <summary>
	/// 检测当前正在使用的书籍的版本
	/// </summary>
	/// <returns>The booksversion.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="booksid">Current 书本版本号（taskUI中的 dbVersion）.</param>
	public int CurBooksversion(int uid,int booksid)
	{
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);
		int version = 0;

		// Version stored for this user and book, the same value Newbook compares a passed version
		// against; 0 when there is no row.
		SqliteDataReader curDBknowledge = overallManger.SelectWhere("user_edu_info", new string[]{"version"}, new string[]{"uid","booksid"}, new string[]{"=","="}, new string[]{uid.ToString(),booksid.ToString()});
		while (curDBknowledge.Read ()) {
			version = curDBknowledge.GetInt32 (curDBknowledge.GetOrdinal ("version"));
		}
		curDBknowledge.Close ();
		overallManger.CloseSqlConnection();
		Debug.Log(version);
		return version;

	}


	/// <summary>
	/// 传入uid得到用户所有书籍ID
	/// </summary>
	/// <returns>The books.</returns>
	/// <param name="uid">Uid.</param>
	public List<int> UserBooksid(int uid) {
		//读取user表
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);
		List<int> usebid = new List<int>();


		// One entry per user_edu_info row of the user, in read order; the list is empty when the
		// user has none.
		SqliteDataReader curknowledge2 = overallManger.SelectWhere("user_edu_info", new string[]{"booksid"}, new string[]{"uid"}, new string[]{"="}, new string[]{uid.ToString()});
		while (curknowledge2.Read()) {
			int bookid = curknowledge2.GetInt32(curknowledge2.GetOrdinal("booksid"));
			usebid.Add(bookid);
		}
		curknowledge2.Close();
		overallManger.CloseSqlConnection();
		SqliteConnection.ClearAllPools();
		return usebid; 
	}

	/// <summary>
	/// 根据用uid ，metaid ，booksid 得到用户错题数
	/// </summary>
	/// <returns>The qcount.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="metaid">Metaid.</param>
	/// <param name="booksid">Booksid.</param>
	public string GetqCount(int uid,int metaid,int booksid)
	{
		string userDBPath = Config.UserDbFile;
		DbAccess overallManger = new DbAccess(PlatformPath+userDBPath);
		int acount = 0;
		int ecount = 0;
		int ocount = 0;

		// Stored base counts; all three stay 0 without a user_meta_info row, and the result is
		// then just the counts from the log.
		SqliteDataReader mid = overallManger.SelectWhere("user_meta_info", new string[]{"acount","ecount","ocount"}, new string[]{"uid","metaid","booksid"}, new string[]{"=","=","="}, new string[]{uid.ToString(),metaid.ToString(),booksid.ToString()});
		while(mid.Read ())
		{
			acount = mid.GetInt32( mid.GetOrdinal("acount"));
			ecount = mid.GetInt32( mid.GetOrdinal("ecount"));
			ocount = mid.GetInt32( mid.GetOrdinal("ocount"));
		}
		mid.Close();

		// The stored counters from user_meta_info are increased by live counts from
		// user_question_log, as in Home: all wrong answers, wrong answers with reason 0, and wrong
		// answers with a reason above 0. The result is the string "acount,ecount,ocount", for
		// example "4,1,2".
		string sql = "SELECT count(*) FROM user_question_log  WHERE right=0 AND   booksid="+booksid
			+" AND uid = "+uid+" AND metaid ="+metaid;
		using (SqliteDataReader data0=overallManger.ExecuteQuery(sql)) {
			while(data0.Read ()){
				acount=data0.GetInt32(data0.GetOrdinal("count(*)"))+acount;
			}
			data0.Close ();
		}

		string sql1 = "SELECT count(*) FROM user_question_log  WHERE right=0 AND reason=0 AND  booksid="+booksid
			+" AND uid = "+uid+" AND metaid ="+metaid;
		using (SqliteDataReader data1=overallManger.ExecuteQuery(sql1)) {
			while(data1.Read ()){
				ecount=data1.GetInt32(data1.GetOrdinal("count(*)"))+ecount;
			}
			data1.Close ();
		}

		string sql2="SELECT count(*) FROM user_question_log  WHERE right=0 AND reason > 0 AND  booksid="+booksid
			+" AND uid = "+uid+" AND metaid ="+metaid;

		using (SqliteDataReader data2=overallManger.ExecuteQuery(sql2)) {
			while(data2.Read ()){
				ocount=data2.GetInt32(data2.GetOrdinal("count(*)"))+ocount;
			}
			data2.Close ();
		}
		overallManger.CloseSqlConnection();
		return acount+","+ecount+","+ocount;
	}

}
