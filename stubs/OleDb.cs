// Stand-in for the Jet OLE DB provider (System.Data.OleDb), which exists only on Windows.
// It holds only the members that the forms call and hands the work on to SQLite through
// Mono.Data.Sqlite: the file named by Data Source in the connection string is an SQLite database.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		internal SqliteConnection Sqlite;

		public OleDbConnection(string connectionString)
		{
			var builder = new System.Data.Common.DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			// Native SQLite does not see MONO_IOMAP, so the Windows backslashes become '/'.
			string file = ((string)builder["Data Source"]).Replace('\\', '/');
			Sqlite = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString());
		}
		public void Open() { Sqlite.Open(); }
		public void Close() { Sqlite.Close(); }
	}

	public class OleDbCommand
	{
		internal SqliteCommand Sqlite;

		public OleDbCommand(string sql, OleDbConnection connection)
		{
			Sqlite = new SqliteCommand(sql, connection.Sqlite);
			Parameters = new OleDbParameterCollection(Sqlite);
		}
		public OleDbParameterCollection Parameters { get; private set; }
		public int ExecuteNonQuery() { return Sqlite.ExecuteNonQuery(); }
	}

	public class OleDbParameterCollection
	{
		SqliteCommand command;

		internal OleDbParameterCollection(SqliteCommand command) { this.command = command; }

		// "?" markers bind by position, as in OLE DB, so the name is not matched.
		public void AddWithValue(string name, object value)
		{
			command.Parameters.Add(new SqliteParameter { Value = value });
		}
	}

	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand { get; set; }
		public OleDbCommand DeleteCommand { get; set; }

		public int Fill(DataSet dataSet, string tableName)
		{
			return new SqliteDataAdapter(SelectCommand.Sqlite).Fill(dataSet, tableName);
		}
	}
}
