using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// The block list of visitor IP addresses.
	/// </summary>
	public class FiltrateIPDB
	{
		public void AddFiltrateIP(string ip)
		{
			DbHelper.ExecuteNonQuery("INSERT INTO FiltrateIP (IP, AddTime) VALUES (?, ?)", ip, DateTime.Now);
		}

		public void DeleteFiltrateIP(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM FiltrateIP WHERE FiltrateIPID=?", id);
		}

		public OleDbDataReader GetFiltrateIPs()
		{
			return DbHelper.ExecuteReader("SELECT FiltrateIPID, IP, AddTime FROM FiltrateIP ORDER BY FiltrateIPID DESC");
		}
	}
}
