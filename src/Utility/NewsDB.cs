using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class NewsDetails
	{
		public string Title = "";
		public string Content = "";
		public int CategoryID;
		public string images = "";
		public string Writer = "";
		public string ArticleFrom = "";
		public string Keys = "";
		public bool IsTop;
		public bool IsBest;
	}

	/// <summary>
	/// News items, in categories of their own (NewsCategory).
	/// </summary>
	public class NewsDB
	{
		private const string Columns = "Title, Content, CategoryID, ClassID, CategoryName, images, AddTime, Writer, ArticleFrom, Hits, Keys, IsPass, IsDelete, IsTop, IsActive, Editor, IsBest, IsComment, Sort";

		/// <summary>Adds a news item; the values come in the order of the News table's columns.</summary>
		public int AddNews(string title, string content, int categoryID, int classID, string categoryName, string images, DateTime addTime, string writer, string articleFrom, int hits, string keys, bool isPass, bool isDelete, bool isTop, bool isActive, string editor, bool isBest, bool isComment, int sort)
		{
			return DbHelper.Insert("INSERT INTO News (" + Columns + ") VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
				title, content, categoryID, classID, categoryName, images, addTime, writer, articleFrom, hits, keys, isPass, isDelete, isTop, isActive, editor, isBest, isComment, sort);
		}

		public void UpdateNews(int id, string title, string content, int categoryID, int classID, string categoryName, string images, DateTime addTime, string writer, string articleFrom, int hits, string keys, bool isPass, bool isDelete, bool isTop, bool isActive, string editor, bool isBest, bool isComment, int sort)
		{
			DbHelper.ExecuteNonQuery("UPDATE News SET " + Columns.Replace(",", "=?,") + "=? WHERE ArticleID=?",
				title, content, categoryID, classID, categoryName, images, addTime, writer, articleFrom, hits, keys, isPass, isDelete, isTop, isActive, editor, isBest, isComment, sort, id);
		}

		public void DeleteNews(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM News WHERE ArticleID=?", id);
		}

		/// <summary>A news item that is not there gives empty details.</summary>
		public NewsDetails GetNewsDetails(int id)
		{
			NewsDetails news = new NewsDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM News WHERE ArticleID=?", id);
			if (reader.Read())
			{
				news.Title = reader["Title"].ToString();
				news.Content = reader["Content"].ToString();
				news.CategoryID = (int)reader["CategoryID"];
				news.images = reader["images"].ToString();
				news.Writer = reader["Writer"].ToString();
				news.ArticleFrom = reader["ArticleFrom"].ToString();
				news.Keys = reader["Keys"].ToString();
				news.IsTop = (bool)reader["IsTop"];
				news.IsBest = (bool)reader["IsBest"];
			}
			reader.Close();
			return news;
		}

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
