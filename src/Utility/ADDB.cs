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
