using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

/// <summary>
/// One open connection to a SQLite file ("URI=file:" + path). ExecuteQuery runs the given SQL as
/// it is; the table helpers build their SQL with the values as parameters.
/// </summary>
public class DbAccess
{
	private SqliteConnection dbConnection;

	public DbAccess(string connectionString)
	{
		dbConnection = new SqliteConnection(connectionString);
		dbConnection.Open();
	}

	public void CloseSqlConnection()
	{
		if (dbConnection != null)
			dbConnection.Close();
		dbConnection = null;
	}

	public SqliteDataReader ExecuteQuery(string sqlQuery)
	{
		SqliteCommand command = dbConnection.CreateCommand();
		command.CommandText = sqlQuery;
		return command.ExecuteReader();
	}

	/// <summary>Runs sql whose placeholders @p0, @p1, ... take values in order.</summary>
	private SqliteDataReader Execute(string sql, List<object> values)
	{
		SqliteCommand command = dbConnection.CreateCommand();
		command.CommandText = sql;
		for (int i = 0; i < values.Count; i++)
			command.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
		return command.ExecuteReader();
	}

	private static string Where(string[] cols, string[] operations, string[] values, List<object> args)
	{
		string sql = string.Empty;
		for (int i = 0; i < cols.Length; i++)
		{
			sql += (i == 0 ? " WHERE " : " AND ") + cols[i] + " " + (operations == null ? "=" : operations[i]) + " @p" + args.Count;
			args.Add(values[i]);
		}
		return sql;
	}

	/// <summary>
	/// Inserts one row, values in column order. The callers give each value as SQL text: null,
	/// a number, or a quoted string ('it''s'); each is passed on as a parameter of that value.
	/// </summary>
	public void InsertInto(string tableName, string[] values)
	{
		List<object> args = new List<object>();
		string sql = "INSERT INTO " + tableName + " VALUES (";
		for (int i = 0; i < values.Length; i++)
		{
			string v = values[i];
			if (v == null || v.ToLower() == "null")
				args.Add(DBNull.Value);
			else if (v.Length > 1 && v[0] == '\'' && v[v.Length - 1] == '\'')
				args.Add(v.Substring(1, v.Length - 2).Replace("''", "'"));
			else
				args.Add(v);
			sql += (i == 0 ? "@p" : ", @p") + i;
		}
		Execute(sql + ")", args).Close();
	}

	public void UpdateInto(string tableName, string[] cols, string[] colsvalues, string selectkey, string selectvalue)
	{
		List<object> args = new List<object>();
		string sql = "UPDATE " + tableName + " SET ";
		for (int i = 0; i < cols.Length; i++)
		{
			sql += (i == 0 ? "" : ", ") + cols[i] + " = @p" + args.Count;
			args.Add(colsvalues[i]);
		}
		sql += Where(new string[] { selectkey }, null, new string[] { selectvalue }, args);
		Execute(sql, args).Close();
	}

	public void Delete(string tableName, string[] cols, string[] colsvalues)
	{
		List<object> args = new List<object>();
		Execute("DELETE FROM " + tableName + Where(cols, null, colsvalues, args), args).Close();
	}

	public SqliteDataReader SelectWhere(string tableName, string[] items, string[] col, string[] operation, string[] values)
	{
		List<object> args = new List<object>();
		return Execute("SELECT " + string.Join(", ", items) + " FROM " + tableName + Where(col, operation, values, args), args);
	}
}
