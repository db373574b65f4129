// Stand-in for System.Data.OleDb.OleDbDataAdapter: see OleDbConnection.cs. Fill builds the
// columns from the reader's field types and copies the rows.
using System;
using System.Data;

namespace System.Data.OleDb
{
	public sealed class OleDbDataAdapter
	{
		private OleDbCommand command;

		public OleDbDataAdapter(OleDbCommand selectCommand) { command = selectCommand; }

		public int Fill(DataSet dataSet)
		{
			DataTable table = new DataTable("Table");
			int n = Fill(table);
			dataSet.Tables.Add(table);
			return n;
		}

		public int Fill(DataTable table)
		{
			bool opened = command.Connection.State != ConnectionState.Open;
			if (opened) command.Connection.Open();
			try
			{
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					int count = reader.FieldCount;
					System.Collections.ArrayList rows = new System.Collections.ArrayList();
					while (reader.Read())
					{
						object[] values = new object[count];
						reader.GetValues(values);
						rows.Add(values);
					}
					for (int i = 0; i < count; i++)
					{
						Type type = null;
						if (reader.GetDataTypeName(i) != "")
							type = reader.GetFieldType(i);
						foreach (object[] values in rows)
							if (type == null && values[i] != DBNull.Value)
								type = values[i].GetType();
						// Columns are always added here, so filling a table that already has them
						// throws, where OleDbDataAdapter would match them by name.
						table.Columns.Add(reader.GetName(i), type == null ? typeof(string) : type);
					}
					foreach (object[] values in rows)
						table.Rows.Add(values);
					return rows.Count;
				}
			}
			finally
			{
				if (opened) command.Connection.Close();
			}
		}
	}
}
