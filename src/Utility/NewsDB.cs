using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// News items, in categories of their own (NewsCategory).
	/// </summary>
	public class NewsDB
	{
		/// <summary>
		/// News with the keyword in the title, of one category (0 for all), the first top (0 for all),
		/// in the order that orderBy ("Order By ...") gives.
		/// </summary>
		public DataSet SearchNews(string keyword, int categoryID, int top, string orderBy)
		{
			string sql = "SELECT ArticleID, Title, CategoryID, CategoryName, AddTime, Writer, IsTop, IsBest, Hits FROM News WHERE Title LIKE ? AND (?=0 OR CategoryID=?) " + orderBy;
			if (top > 0)
				sql += " LIMIT " + top;
			return DbHelper.ExecuteDataSet(sql, "%" + keyword + "%", categoryID, categoryID);
		}

		/// <summary>The picture of the category's latest news item that has one, or "".</summary>
		public string GetNewsImage(int categoryID)
		{
			object image = DbHelper.ExecuteScalar("SELECT images FROM News WHERE CategoryID=? AND images<>'' ORDER BY IsTop DESC, ArticleID DESC LIMIT 1", categoryID);
			return image == null ? "" : image.ToString();
		}

		/// <summary>The ID of the news item whose picture GetNewsImage gives.</summary>
		public int GetNewsID(int categoryID)
		{
			return DbHelper.ExecuteInt("SELECT ArticleID FROM News WHERE CategoryID=? AND images<>'' ORDER BY IsTop DESC, ArticleID DESC LIMIT 1", categoryID);
		}
	}
}
