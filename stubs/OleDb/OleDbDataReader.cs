// Stand-in for System.Data.OleDb.OleDbDataReader: see OleDbConnection.cs. It derives from
// DbDataReader, so grids bind it through DbEnumerator. It reads its rows at once and lets SQLite's
// reader (and, with CommandBehavior.CloseConnection, its connection) go, so that a page may change
// rows while it still reads others, as under Jet. SQLite's 64-bit integers come back as Int32 and
// its doubles in DECIMAL columns as Decimal, as Jet gives them for this schema.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbDataReader : DbDataReader
	{
		private string[] names;
		private string[] typeNames;
		private Type[] types;
		private ArrayList rows = new ArrayList();
		private object[] row;
		private int position = -1;
		private bool closed;

		internal OleDbDataReader(SqliteDataReader inner)
		{
			int count = inner.FieldCount;
			names = new string[count];
			typeNames = new string[count];
			types = new Type[count];
			for (int i = 0; i < count; i++)
			{
				names[i] = inner.GetName(i);
				typeNames[i] = inner.GetDataTypeName(i);
				if (typeNames[i] != "")
					types[i] = Narrow(inner.GetFieldType(i));
			}
			while (inner.Read())
			{
				object[] values = new object[count];
				for (int i = 0; i < count; i++)
				{
					object v = Narrow(inner.GetValue(i));
					if (v is double && types[i] == typeof(decimal)) v = Convert.ToDecimal(v);
					if (types[i] == null && v != DBNull.Value) types[i] = v.GetType();
					values[i] = v;
				}
				rows.Add(values);
			}
			for (int i = 0; i < count; i++)
				if (types[i] == null) types[i] = typeof(string);
			inner.Close();
		}

		internal static object Narrow(object v)
		{
			if (v is long) return (int)(long)v;
			return v;
		}

		private static Type Narrow(Type t)
		{
			return t == typeof(long) ? typeof(int) : t;
		}

		public override Type GetFieldType(int i) { return types[i]; }
		/// <summary>
		/// Before the first Read, row is null, so the getters throw NullReferenceException here
		/// rather than the InvalidOperationException of OleDbDataReader.
		/// </summary>
		public override object GetValue(int i) { return row[i]; }

		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++) values[i] = row[i];
			return n;
		}

		public override object this[int i] { get { return row[i]; } }
		public override object this[string name] { get { return row[GetOrdinal(name)]; } }
		public override int FieldCount { get { return names.Length; } }
		public override bool HasRows { get { return rows.Count > 0; } }
		public override bool IsClosed { get { return closed; } }
		public override int RecordsAffected { get { return -1; } }
		public override int Depth { get { return 0; } }

		public override bool Read()
		{
			// Read on a closed reader returns false here, where OleDbDataReader throws
			// InvalidOperationException.
			if (closed || position + 1 >= rows.Count) return false;
			row = (object[])rows[++position];
			return true;
		}

		public override bool NextResult() { return false; }
		public override void Close() { closed = true; }
		public override string GetName(int i) { return names[i]; }

		public override int GetOrdinal(string name)
		{
			for (int i = 0; i < names.Length; i++)
				if (String.Compare(names[i], name, true) == 0) return i;
			throw new IndexOutOfRangeException(name);
		}

		public override string GetDataTypeName(int i) { return typeNames[i]; }
		public override bool IsDBNull(int i) { return row[i] == DBNull.Value; }
		public override int GetInt32(int i) { return Convert.ToInt32(row[i]); }
		public override long GetInt64(int i) { return Convert.ToInt64(row[i]); }
		public override short GetInt16(int i) { return Convert.ToInt16(row[i]); }
		public override string GetString(int i) { return (string)row[i]; }
		public override decimal GetDecimal(int i) { return Convert.ToDecimal(row[i]); }
		public override double GetDouble(int i) { return Convert.ToDouble(row[i]); }
		public override float GetFloat(int i) { return Convert.ToSingle(row[i]); }
		public override bool GetBoolean(int i) { return Convert.ToBoolean(row[i]); }
		public override DateTime GetDateTime(int i) { return Convert.ToDateTime(row[i]); }
		public override byte GetByte(int i) { return Convert.ToByte(row[i]); }
		public override char GetChar(int i) { return Convert.ToChar(row[i]); }
		public override Guid GetGuid(int i) { return (Guid)row[i]; }
		/// <summary>
		/// GetBytes and GetChars throw NotSupportedException here; OleDbDataReader copies the
		/// field's bytes or characters.
		/// </summary>
		public override long GetBytes(int i, long o, byte[] b, int bo, int l) { throw new NotSupportedException(); }
		public override long GetChars(int i, long o, char[] b, int bo, int l) { throw new NotSupportedException(); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this, true); }
		/// <summary>
		/// GetSchemaTable throws here instead of describing the columns as OleDbDataReader does.
		/// </summary>
		public override DataTable GetSchemaTable() { throw new NotSupportedException(); }
	}
}
