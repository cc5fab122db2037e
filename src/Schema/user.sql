-- User database (Config.UserDbFile), from the queries in DataApi.cs and DataPushALL.cs.
-- Inserts are positional: keep the column order.
CREATE TABLE user_version (uid INTEGER, version INTEGER);
CREATE TABLE user_edu_info (id INTEGER PRIMARY KEY, uid INTEGER, booksid INTEGER, curpage INTEGER, isuse INTEGER, version INTEGER);
CREATE TABLE user_meta_info (id INTEGER PRIMARY KEY, uid INTEGER, booksid INTEGER, metaid INTEGER, istest INTEGER, is_review INTEGER, level INTEGER, task_num INTEGER, award TEXT, last_great_time TEXT, acount INTEGER, ecount INTEGER, ocount INTEGER);
CREATE TABLE user_question_count (id INTEGER PRIMARY KEY, uid INTEGER, qid INTEGER, testcenterid INTEGER, metaid INTEGER, booksid INTEGER, lasttime TEXT);
CREATE TABLE user_question_log (id INTEGER PRIMARY KEY, uid INTEGER, booksid INTEGER, type TEXT, taskid INTEGER, unitid INTEGER, metaid INTEGER, testcentreid INTEGER, qid INTEGER, consume INTEGER, right INTEGER, answer TEXT, answerData TEXT, score INTEGER, reason INTEGER, state INTEGER, ctime TEXT);
CREATE TABLE user_meta_task_log (id INTEGER PRIMARY KEY, uid INTEGER, booksid INTEGER, metaid INTEGER, start_level INTEGER, finish_level INTEGER, consume INTEGER, ctime TEXT);
CREATE TABLE use_log (id INTEGER PRIMARY KEY, uid INTEGER, booksid INTEGER, consume INTEGER, version TEXT, platform TEXT, deviceid TEXT, ip TEXT, ctime TEXT, etime TEXT);
CREATE TABLE user_guide (id INTEGER PRIMARY KEY, uid INTEGER, subject_type TEXT, ctime TEXT);
