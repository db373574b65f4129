// Stand-in for System.Data.OleDb.OleDbCommand: see OleDbConnection.cs. Parameters are positional
// ('?' in order), as under Jet; "SELECT @@IDENTITY" asks SQLite for the last inserted row id.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbCommand : IDisposable
	{
		private OleDbConnection connection;
		private OleDbParameterCollection parameters = new OleDbParameterCollection();
		public string CommandText;

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			this.connection = connection;
		}

		public OleDbConnection Connection { get { return connection; } set { connection = value; } }

		public OleDbParameterCollection Parameters { get { return parameters; } }

		internal SqliteCommand Build()
		{
			string sql = CommandText.Replace("@@IDENTITY", "last_insert_rowid()");
			SqliteCommand cmd = new SqliteCommand(sql, connection.Inner);
			foreach (OleDbParameter p in parameters)
			{
				SqliteParameter sp = new SqliteParameter();
				object v = p.Value;
				// Decimals reach SQLite as double here, so digits past about fifteen can be lost;
				// the OleDb provider would pass them as Decimal.
				if (v is decimal) v = Convert.ToDouble((decimal)v);
				sp.Value = v == null ? DBNull.Value : v;
				cmd.Parameters.Add(sp);
			}
			return cmd;
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand cmd = Build()) return cmd.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			using (SqliteCommand cmd = Build()) return OleDbDataReader.Narrow(cmd.ExecuteScalar());
		}

		public OleDbDataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public OleDbDataReader ExecuteReader(CommandBehavior behavior)
		{
			return new OleDbDataReader(Build().ExecuteReader(behavior));
		}

		/// <summary>
		/// Dispose does nothing here, unlike OleDbCommand, which releases the command.
		/// </summary>
		public void Dispose() { }
	}

	public sealed class OleDbParameter
	{
		public string ParameterName;
		public object Value;

		public OleDbParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}
	}

	public sealed class OleDbParameterCollection : System.Collections.CollectionBase
	{
		public OleDbParameter AddWithValue(string name, object value)
		{
			OleDbParameter p = new OleDbParameter(name, value);
			List.Add(p);
			return p;
		}
	}
}
