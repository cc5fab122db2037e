-- Question bank of one book (tkinfo.db in the book's folder), from the queries in DataApi.cs.
-- question.ipad holds the question's layout JSON (read as QUESTION.ucontent).
CREATE TABLE question (id INTEGER PRIMARY KEY, typecode TEXT, easylevel INTEGER, answermode INTEGER, ipad TEXT, platform TEXT, state INTEGER);
CREATE TABLE testcentre_q (testcentreid INTEGER, qid INTEGER);
