using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// Categories of articles by Type: 1 announcements, 3 articles, 4 help.
	/// </summary>
	public class ArticleCategoryDB
	{
		/// <summary>The categories of a type that are shown in the navigation (inNav 1) or not (0), in their order.</summary>
		public OleDbDataReader GetArticleCategorys(int type, int inNav)
		{
			return DbHelper.ExecuteReader("SELECT ArticleCategoryID, CategoryName, Url, NewWindow, Number, Sort FROM ArticleCategory WHERE Type=? AND InNav=? ORDER BY Sort, ArticleCategoryID", type, inNav);
		}
	}
}
