using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class ArticleCategoryDetails
	{
		public string CategoryName = "";
		public string Url = "";
		public bool NewWindow;
		public string CategoryAD = "";
		public int Number;
		public int Sort;
	}

	/// <summary>
	/// Categories of articles by Type: 1 announcements, 3 articles, 4 help. Number counts a
	/// category's articles, Sort orders the categories of a type, InNav 1 shows one in the navigation.
	/// </summary>
	public class ArticleCategoryDB
	{
		/// <summary>Adds a category after the last one of its type and returns its ID.</summary>
		public int AddArticleCategory(string name, int type, string url, bool newWindow, string readme, string categoryAD, int number, int inNav)
		{
			int sort = GetSort(type, "desc") + 1;
			return DbHelper.Insert("INSERT INTO ArticleCategory (CategoryName, Type, Url, NewWindow, Readme, CategoryAD, Number, Sort, InNav) VALUES (?,?,?,?,?,?,?,?,?)",
				name, type, url, newWindow, readme, categoryAD, number, sort, inNav);
		}

		public void UpdateArticleCategory(int id, string name, int type, string url, bool newWindow, string readme, string categoryAD, int number, int sort, int inNav)
		{
			DbHelper.ExecuteNonQuery("UPDATE ArticleCategory SET CategoryName=?, Type=?, Url=?, NewWindow=?, Readme=?, CategoryAD=?, Number=?, Sort=?, InNav=? WHERE ArticleCategoryID=?",
				name, type, url, newWindow, readme, categoryAD, number, sort, inNav, id);
		}

		/// <summary>Deletes the category (its articles are deleted first by the caller).</summary>
		public void DeleteArticleCategory(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM ArticleCategory WHERE ArticleCategoryID=?", id);
		}

		/// <summary>A category that is not there gives empty details.</summary>
		public ArticleCategoryDetails GetArticleCategoryDetails(int id)
		{
			ArticleCategoryDetails category = new ArticleCategoryDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM ArticleCategory WHERE ArticleCategoryID=?", id);
			if (reader.Read())
			{
				category.CategoryName = reader["CategoryName"].ToString();
				category.Url = reader["Url"].ToString();
				category.NewWindow = (bool)reader["NewWindow"];
				category.CategoryAD = reader["CategoryAD"].ToString();
				category.Number = (int)reader["Number"];
				category.Sort = (int)reader["Sort"];
			}
			reader.Close();
			return category;
		}

		/// <summary>The categories of a type that are shown in the navigation (inNav 1) or not (0), in their order.</summary>
		public OleDbDataReader GetArticleCategorys(int type, int inNav)
		{
			return DbHelper.ExecuteReader("SELECT ArticleCategoryID, CategoryName, Url, NewWindow, Number, Sort FROM ArticleCategory WHERE Type=? AND InNav=? ORDER BY Sort, ArticleCategoryID", type, inNav);
		}

		/// <summary>All categories of a type, in their order.</summary>
		public OleDbDataReader GetArticleCategorysByType(int type)
		{
			return DbHelper.ExecuteReader("SELECT ArticleCategoryID, CategoryName, Url, NewWindow, Number, Sort, InNav FROM ArticleCategory WHERE Type=? ORDER BY Sort, ArticleCategoryID", type);
		}

		/// <summary>The lowest ("asc") or highest ("desc") Sort among the categories of a type; 0 when there is none.</summary>
		public int GetSort(int type, string order)
		{
			return DbHelper.ExecuteInt("SELECT " + (order == "asc" ? "MIN" : "MAX") + "(Sort) FROM ArticleCategory WHERE Type=?", type);
		}

		/// <summary>Moves a category one place up ("U") or down ("D") among those of its type.</summary>
		public void ChangeSort(int id, string direction)
		{
			int type = DbHelper.ExecuteInt("SELECT Type FROM ArticleCategory WHERE ArticleCategoryID=?", id);
			DataTable categories = DbHelper.ExecuteTable("SELECT ArticleCategoryID FROM ArticleCategory WHERE Type=? ORDER BY Sort, ArticleCategoryID", type);
			int count = categories.Rows.Count;
			int[] ids = new int[count];
			int at = -1;
			for (int i = 0; i < count; i++)
			{
				ids[i] = (int)categories.Rows[i]["ArticleCategoryID"];
				if (ids[i] == id)
					at = i;
			}
			int other = direction == "U" ? at - 1 : (direction == "D" ? at + 1 : -1);
			if (at < 0 || other < 0 || other >= count)
				return;
			ids[at] = ids[other];
			ids[other] = id;
			// the categories of the type are numbered 1, 2, ... in their new order
			for (int i = 0; i < count; i++)
				DbHelper.ExecuteNonQuery("UPDATE ArticleCategory SET Sort=? WHERE ArticleCategoryID=?", i + 1, ids[i]);
		}

		/// <summary>Shows a category in the navigation (status 1) or hides it (0).</summary>
		public void ChangeInNavStatus(int id, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE ArticleCategory SET InNav=? WHERE ArticleCategoryID=?", status, id);
		}

		/// <summary>Adds delta to the category's article count.</summary>
		public void UpdateArticleCategoryNumber(int id, int delta)
		{
			DbHelper.ExecuteNonQuery("UPDATE ArticleCategory SET Number=Number+? WHERE ArticleCategoryID=?", delta, id);
		}
	}
}
