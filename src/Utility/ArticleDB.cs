using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class ArticleDetails
	{
		public int ArticleID;
		public string Title = "";
		public string Content = "";
		public int ArticleCategoryID;
		public DateTime AddTime;
	}

	/// <summary>
	/// Articles, announcements (category 1) and help pages share this table; the category's Type tells them apart.
	/// </summary>
	public class ArticleDB
	{
		public int AddArticle(string title, string content, int categoryID, DateTime addTime)
		{
			return DbHelper.Insert("INSERT INTO Articles (Title, Content, ArticleCategoryID, AddTime) VALUES (?,?,?,?)", title, content, categoryID, addTime);
		}

		public void DeleteArticle(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM Articles WHERE ArticleID=?", id);
		}

		/// <summary>An article that is not there gives empty details.</summary>
		public ArticleDetails GetArticleDetails(int id)
		{
			ArticleDetails article = new ArticleDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM Articles WHERE ArticleID=?", id);
			if (reader.Read())
			{
				article.ArticleID = (int)reader["ArticleID"];
				article.Title = reader["Title"].ToString();
				article.Content = reader["Content"].ToString();
				article.ArticleCategoryID = (int)reader["ArticleCategoryID"];
				article.AddTime = (DateTime)reader["AddTime"];
			}
			reader.Close();
			return article;
		}

		private const string ListSql = "SELECT a.ArticleID, a.Title, a.ArticleCategoryID, c.CategoryName, a.AddTime FROM Articles a INNER JOIN ArticleCategory c ON a.ArticleCategoryID=c.ArticleCategoryID WHERE c.Type=? AND (?=0 OR a.ArticleCategoryID=?) AND a.Title LIKE ? ORDER BY a.ArticleID ";

		/// <summary>The articles of a category type, of one category (0 for all) and with the keyword in the title.</summary>
		public OleDbDataReader GetArticles(string keyword, int categoryID, int type, string order)
		{
			return DbHelper.ExecuteReader(ListSql + (order == "asc" ? "ASC" : "DESC"), type, categoryID, categoryID, "%" + keyword + "%");
		}

		public DataTable GetArticlesTable(string keyword, int categoryID, int type, string order)
		{
			return DbHelper.ExecuteTable(ListSql + (order == "asc" ? "ASC" : "DESC"), type, categoryID, categoryID, "%" + keyword + "%");
		}

		public OleDbDataReader GetArticlesByCategoryID(int categoryID)
		{
			return DbHelper.ExecuteReader("SELECT ArticleID, Title FROM Articles WHERE ArticleCategoryID=?", categoryID);
		}

		/// <summary>Counts each category's articles again.</summary>
		public void ResetAllCategory()
		{
			DbHelper.ExecuteNonQuery("UPDATE ArticleCategory SET Number=(SELECT COUNT(*) FROM Articles WHERE Articles.ArticleCategoryID=ArticleCategory.ArticleCategoryID)");
		}

		public void UpdateArticle(int id, string title, string content, int categoryID, DateTime addTime)
		{
			DbHelper.ExecuteNonQuery("UPDATE Articles SET Title=?, Content=?, ArticleCategoryID=?, AddTime=? WHERE ArticleID=?", title, content, categoryID, addTime, id);
		}
	}
}
