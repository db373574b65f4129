// Stand-in for System.Data.OleDb (the Jet OLE DB provider is not to be had on Linux, and Mono's
// System.Data.OleDb throws NotImplementedException). Only the members that MeltaRo.Utility calls;
// the work is handed on to SQLite through Mono.Data.Sqlite. The Jet connection string is read for
// its Data Source, the file that SQLite opens.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : IDisposable
	{
		internal SqliteConnection Inner;

		public OleDbConnection(string connectionString)
		{
			string file = "";
			foreach (string part in connectionString.Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq > 0 && part.Substring(0, eq).Trim().ToLower() == "data source")
					file = part.Substring(eq + 1).Trim();
			}
			// a write-ahead log lets a page write while it still reads, as Jet does (Mono.Data.Sqlite
			// would otherwise set the journal back to "delete" on every open)
			Inner = new SqliteConnection("Data Source=" + file + ";Version=3;Pooling=False;Journal Mode=WAL");
		}

		public ConnectionState State { get { return Inner.State; } }

		public void Open()
		{
			Inner.Open();
			using (SqliteCommand c = new SqliteCommand("PRAGMA busy_timeout=10000", Inner))
				c.ExecuteNonQuery();
		}

		public void Close() { Inner.Close(); }

		public void Dispose() { Inner.Dispose(); }
	}
}
