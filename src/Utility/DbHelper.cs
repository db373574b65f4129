using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// Opens the shop database and runs one statement on it. Values go in as parameters ('?', in order).
	/// </summary>
	public class DbHelper
	{
		public static string ConnectionString
		{
			get
			{
				return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AppDomain.CurrentDomain.BaseDirectory
					+ ConfigurationSettings.AppSettings["MDBpath"];
			}
		}

		private static OleDbCommand Command(string sql, object[] values)
		{
			OleDbCommand command = new OleDbCommand(sql, new OleDbConnection(ConnectionString));
			for (int i = 0; i < values.Length; i++)
				command.Parameters.AddWithValue("@p" + i, values[i]);
			return command;
		}

		/// <summary>A reader on its own connection, which closes with it.</summary>
		public static OleDbDataReader ExecuteReader(string sql, params object[] values)
		{
			OleDbCommand command = Command(sql, values);
			command.Connection.Open();
			return command.ExecuteReader(CommandBehavior.CloseConnection);
		}

		public static int ExecuteNonQuery(string sql, params object[] values)
		{
			OleDbCommand command = Command(sql, values);
			command.Connection.Open();
			try
			{
				return command.ExecuteNonQuery();
			}
			finally
			{
				command.Connection.Close();
			}
		}

		public static object ExecuteScalar(string sql, params object[] values)
		{
			OleDbCommand command = Command(sql, values);
			command.Connection.Open();
			try
			{
				return command.ExecuteScalar();
			}
			finally
			{
				command.Connection.Close();
			}
		}

		/// <summary>Runs an INSERT and returns the new row's ID.</summary>
		public static int Insert(string sql, params object[] values)
		{
			OleDbCommand command = Command(sql, values);
			command.Connection.Open();
			try
			{
				command.ExecuteNonQuery();
				command.CommandText = "SELECT @@IDENTITY";
				command.Parameters.Clear();
				return Convert.ToInt32(command.ExecuteScalar());
			}
			finally
			{
				command.Connection.Close();
			}
		}

		public static DataTable ExecuteTable(string sql, params object[] values)
		{
			DataTable table = new DataTable();
			new OleDbDataAdapter(Command(sql, values)).Fill(table);
			return table;
		}

		public static DataSet ExecuteDataSet(string sql, params object[] values)
		{
			DataSet set = new DataSet();
			new OleDbDataAdapter(Command(sql, values)).Fill(set);
			return set;
		}

		/// <summary>The first row's first value as an int; 0 when there is none.</summary>
		public static int ExecuteInt(string sql, params object[] values)
		{
			object scalar = ExecuteScalar(sql, values);
			return (scalar == null || scalar == DBNull.Value) ? 0 : Convert.ToInt32(scalar);
		}
	}
}
