// Stand-in for System.Data.OleDb.OleDbDataReader: see OleDbConnection.cs. It derives from
// DbDataReader, so grids bind it through DbEnumerator. SQLite's 64-bit integers come back as
// Int32 and its doubles in DECIMAL columns as Decimal, as Jet gives them for this schema.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbDataReader : DbDataReader
	{
		private SqliteDataReader inner;

		internal OleDbDataReader(SqliteDataReader inner) { this.inner = inner; }

		internal static object Narrow(object v)
		{
			if (v is long) return (int)(long)v;
			return v;
		}

		public override Type GetFieldType(int i)
		{
			Type t = inner.GetFieldType(i);
			if (t == typeof(long)) return typeof(int);
			return t;
		}

		public override object GetValue(int i)
		{
			object v = inner.GetValue(i);
			if (v is long) return (int)(long)v;
			if (v is double && GetFieldType(i) == typeof(decimal)) return Convert.ToDecimal(v);
			return v;
		}

		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++) values[i] = GetValue(i);
			return n;
		}

		public override object this[int i] { get { return GetValue(i); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override int FieldCount { get { return inner.FieldCount; } }
		public override bool HasRows { get { return inner.HasRows; } }
		public override bool IsClosed { get { return inner.IsClosed; } }
		public override int RecordsAffected { get { return inner.RecordsAffected; } }
		public override int Depth { get { return 0; } }
		public override bool Read() { return inner.Read(); }
		public override bool NextResult() { return inner.NextResult(); }
		public override void Close() { inner.Close(); }
		public override string GetName(int i) { return inner.GetName(i); }
		public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
		public override string GetDataTypeName(int i) { return inner.GetDataTypeName(i); }
		public override bool IsDBNull(int i) { return inner.IsDBNull(i); }
		public override int GetInt32(int i) { return Convert.ToInt32(inner.GetValue(i)); }
		public override long GetInt64(int i) { return Convert.ToInt64(inner.GetValue(i)); }
		public override short GetInt16(int i) { return Convert.ToInt16(inner.GetValue(i)); }
		public override string GetString(int i) { return (string)inner.GetValue(i); }
		public override decimal GetDecimal(int i) { return Convert.ToDecimal(inner.GetValue(i)); }
		public override double GetDouble(int i) { return Convert.ToDouble(inner.GetValue(i)); }
		public override float GetFloat(int i) { return Convert.ToSingle(inner.GetValue(i)); }
		public override bool GetBoolean(int i) { return Convert.ToBoolean(inner.GetValue(i)); }
		public override DateTime GetDateTime(int i) { return inner.GetDateTime(i); }
		public override byte GetByte(int i) { return Convert.ToByte(inner.GetValue(i)); }
		public override char GetChar(int i) { return Convert.ToChar(inner.GetValue(i)); }
		public override Guid GetGuid(int i) { return inner.GetGuid(i); }
		public override long GetBytes(int i, long o, byte[] b, int bo, int l) { return inner.GetBytes(i, o, b, bo, l); }
		public override long GetChars(int i, long o, char[] b, int bo, int l) { return inner.GetChars(i, o, b, bo, l); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this, true); }
		public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
	}
}
