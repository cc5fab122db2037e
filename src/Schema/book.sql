-- Book database of one book (bookinfo.db in the book's folder), from the queries in DataApi.cs.
CREATE TABLE books (id INTEGER PRIMARY KEY, pages INTEGER);
CREATE TABLE unit (id INTEGER PRIMARY KEY, booksid INTEGER, title TEXT, beginpage INTEGER, endpage INTEGER, sort INTEGER, state INTEGER);
CREATE TABLE meta (id INTEGER PRIMARY KEY, booksid INTEGER, unitid INTEGER, title TEXT, about TEXT, beginpage INTEGER, parent TEXT, children TEXT, sort INTEGER, icon TEXT, review TEXT, state INTEGER);
CREATE TABLE testcentre (id INTEGER PRIMARY KEY, booksid INTEGER, unitid INTEGER, metaid INTEGER, state INTEGER);
