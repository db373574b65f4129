using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class ADDetails
	{
		public int ADID;
		public string Name = "";
		public string Content = "";
		public int ADWidth;
		public int ADHight;
		public int ADTop;
		public int ADLeft;
		public bool IsOpen;
		public int AdType;
	}

	/// <summary>
	/// Advertisements; AdType 1 fixed, 2 side, 3 custom.
	/// </summary>
	public class ADDB
	{
		public int AddAD(string name, string content, int width, int height, int top, int left, bool isOpen, int adType)
		{
			return DbHelper.Insert("INSERT INTO AD (Name, Content, ADWidth, ADHight, ADTop, ADLeft, IsOpen, AdType) VALUES (?,?,?,?,?,?,?,?)",
				name, content, width, height, top, left, isOpen, adType);
		}

		public int UpdateAD(int adID, string name, string content, int width, int height, int top, int left, bool isOpen)
		{
			return DbHelper.ExecuteNonQuery("UPDATE AD SET Name=?, Content=?, ADWidth=?, ADHight=?, ADTop=?, ADLeft=?, IsOpen=? WHERE ADID=?",
				name, content, width, height, top, left, isOpen, adID);
		}

		public void DeleteAD(int adID)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM AD WHERE ADID=?", adID);
		}

		/// <summary>Opens (1) or closes (0) an advertisement: only an open one is shown.</summary>
		public void ChangeInNavStatus(int adID, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE AD SET IsOpen=? WHERE ADID=?", status == 1, adID);
		}

		public OleDbDataReader GetADs(int adType)
		{
			return DbHelper.ExecuteReader("SELECT ADID, Name, IsOpen, AdType, ADWidth, ADHight, ADTop, ADLeft FROM AD WHERE AdType=? ORDER BY ADID", adType);
		}

		public ADDetails GetADDetails(int adID)
		{
			ADDetails ad = new ADDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM AD WHERE ADID=?", adID);
			if (reader.Read())
			{
				ad.ADID = (int)reader["ADID"];
				ad.Name = reader["Name"].ToString();
				ad.Content = reader["Content"].ToString();
				ad.ADWidth = (int)reader["ADWidth"];
				ad.ADHight = (int)reader["ADHight"];
				ad.ADTop = (int)reader["ADTop"];
				ad.ADLeft = (int)reader["ADLeft"];
				ad.IsOpen = (bool)reader["IsOpen"];
				ad.AdType = (int)reader["AdType"];
			}
			reader.Close();
			return ad;
		}
	}
}
