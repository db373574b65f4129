using System;
using System.Collections;
using System.Data;

namespace MeltaRo.Utility
{
	/// <summary>
	/// The software catalogue: downloadable items, each in a SoftCategory.
	/// </summary>
	public class SoftInfoDB
	{
		/// <summary>
		/// Items whose name holds keyword (null or "" = all), in categoryID or a category below it
		/// (0 = all), at most top rows (0 = all), ordered by orderBy (an "Order By ..." clause).
		/// </summary>
		public DataSet SearchSoftwares(string keyword, int categoryID, int top, string orderBy)
		{
			ArrayList values = new ArrayList();
			values.Add("%" + (keyword == null ? "" : keyword) + "%");
			string sql = "SELECT s.SoftID, s.SoftName, s.Version, s.CategoryID, c.CategoryName, s.IsCommend, s.AddTime FROM SoftInfo s LEFT JOIN SoftCategory c ON s.CategoryID=c.CategoryID WHERE s.SoftName LIKE ?";
			if (categoryID != 0)
			{
				ArrayList branch = CategoryDB.Branch(DbHelper.ExecuteTable("SELECT CategoryID, ParentID FROM SoftCategory"), categoryID);
				sql += " AND s.CategoryID IN (" + Placeholders(branch.Count) + ")";
				values.AddRange(branch);
			}
			sql += " " + orderBy;
			if (top > 0)
			{
				sql += " LIMIT ?";
				values.Add(top);
			}
			return DbHelper.ExecuteDataSet(sql, values.ToArray());
		}

		private static string Placeholders(int count)
		{
			string marks = "";
			for (int i = 0; i < count; i++)
				marks += (i == 0 ? "?" : ",?");
			return marks;
		}

		public void DeleteSoftInfo(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM SoftInfo WHERE SoftID=?", id);
		}
	}
}
