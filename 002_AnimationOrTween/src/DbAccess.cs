/*
 * Opens a sqlite file under Application.persistentDataPath and runs SQL that it puts together from
 * table names, column lists and where clauses as strings. Values are bound as parameters named
 * @p0, @p1 and so on. Every other method uses _connection, so OpenDB must be called first, and
 * CloseSqlConnection sets the connection back to null. Commands that return no rows are disposed
 * here. The query methods hand back an open SqliteDataReader, which the caller has to dispose.
 */
using System.IO;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// A thin wrapper over a sqlite database file in Application.persistentDataPath. Values go into
/// the SQL it builds as parameters; a where clause is passed through as the caller wrote it.
/// </summary>
public class DbAccess
{
	private SqliteConnection _connection;

	public void OpenDB(string file)
	{
		// CreateDirectory does nothing if the folder already exists. It makes sure the folder is
		// there before sqlite creates the file in it.
		Directory.CreateDirectory(Application.persistentDataPath);
		var path = Path.Combine(Application.persistentDataPath, file);
		_connection = new SqliteConnection("URI=file:" + path);
		_connection.Open();
	}

	public void CloseSqlConnection()
	{
		if (_connection != null)
		{
			_connection.Close();
			_connection.Dispose();
			_connection = null;
		}
	}

	public void CloseSqlConnections()
	{
		CloseSqlConnection();
		// Also clears Mono.Data.Sqlite's connection pools, so pooled connections to the file are
		// released as well as this one.
		SqliteConnection.ClearAllPools();
	}

	private SqliteCommand CreateCommand(string query, string[] values)
	{
		var command = _connection.CreateCommand();
		command.CommandText = query;
		if (values != null)
		{
			for (int i = 0; i < values.Length; i++)
			{
				// A null value is bound as DBNull, so it is stored as SQL NULL. The names @p0, @p1
				// and so on match the placeholders that Parameters writes.
				command.Parameters.Add(new SqliteParameter("@p" + i, (object) values[i] ?? System.DBNull.Value));
			}
		}
		return command;
	}

	private static string Parameters(int from, int count, string[] columns)
	{
		var builder = new StringBuilder();
		for (int i = 0; i < count; i++)
		{
			if (i > 0)
			{
				builder.Append(", ");
			}
			if (columns != null)
			{
				builder.Append(columns[i]).Append("=");
			}
			builder.Append("@p").Append(from + i);
		}
		return builder.ToString();
	}

	private static string Where(string where)
	{
		// A null or empty where adds nothing, so the statement covers every row of the table.
		return string.IsNullOrEmpty(where) ? string.Empty : " WHERE " + where;
	}

	public void Execute(string query)
	{
		using (var command = CreateCommand(query, null))
		{
			command.ExecuteNonQuery();
		}
	}

	public SqliteDataReader ExecuteQuery(string query)
	{
		// The command is not disposed here, because the reader it returns still needs it.
		return CreateCommand(query, null).ExecuteReader();
	}

	public void BeginTransaction()
	{
		// Pairs with EndTransaction, which commits; no rollback is offered.
		Execute("BEGIN TRANSACTION");
	}

	public void EndTransaction()
	{
		Execute("COMMIT");
	}

	public void SafeCreateTable(string table, string[] columns, string[] types)
	{
		var builder = new StringBuilder("CREATE TABLE IF NOT EXISTS ").Append(table).Append(" (");
		for (int i = 0; i < columns.Length; i++)
		{
			// types is read by the same index as columns, so it must be at least as long.
			builder.Append(i > 0 ? ", " : string.Empty).Append(columns[i]).Append(" ").Append(types[i]);
		}
		Execute(builder.Append(")").ToString());
	}

	public int RecordsCount(string table, string where = null)
	{
		using (var command = CreateCommand("SELECT COUNT(*) FROM " + table + Where(where), null))
		{
			// COUNT(*) comes back as a 64-bit value, which is converted to int.
			return System.Convert.ToInt32(command.ExecuteScalar());
		}
	}

	/// <summary>
	/// One value a column, in the table's column order.
	/// </summary>
	public void InsertInto(string table, string[] values)
	{
		var query = "INSERT INTO " + table + " VALUES (" + Parameters(0, values.Length, null) + ")";
		using (var command = CreateCommand(query, values))
		{
			command.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// A null where updates every row.
	/// </summary>
	public void Update(string table, string[] columns, string[] values, string where)
	{
		// values pair with columns by position: columns[i] is set to @pi, which CreateCommand
		// binds to values[i].
		var query = "UPDATE " + table + " SET " + Parameters(0, columns.Length, columns) + Where(where);
		using (var command = CreateCommand(query, values))
		{
			command.ExecuteNonQuery();
		}
	}

	public void DeleteWhere(string table, string where)
	{
		Execute("DELETE FROM " + table + Where(where));
	}

	public SqliteDataReader ReadFullTable(string table)
	{
		return ExecuteQuery("SELECT * FROM " + table);
	}

	public SqliteDataReader ReadFullTableOrderedBy(string table, string column)
	{
		return ExecuteQuery("SELECT * FROM " + table + " ORDER BY " + column);
	}

	public SqliteDataReader SelectAllWhere(string table, string where)
	{
		return ExecuteQuery("SELECT * FROM " + table + Where(where));
	}

	/// <summary>
	/// An empty list of columns selects every column.
	/// </summary>
	public SqliteDataReader SelectWhere(string table, string where, string[] columns)
	{
		var selected = columns.Length == 0 ? "*" : string.Join(", ", columns);
		return ExecuteQuery("SELECT " + selected + " FROM " + table + Where(where));
	}
}
