using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class NewsCategoryDetails
	{
		public string CategoryName = "";
		public bool IsActive;
		public string Readme = "";
	}

	/// <summary>
	/// The news categories, a tree: ParentID 0 is the top level, Depth the level (0 at the top),
	/// Sort the order among siblings. News items keep their category's name (News.CategoryName).
	/// </summary>
	public class NewsCategoryDB
	{
		/// <summary>Adds a category as the last child of parentID (0: top level) and returns its ID.</summary>
		public int AddNewsCategory(string name, int parentID, bool isActive, string readme)
		{
			int depth = parentID == 0 ? 0 : DbHelper.ExecuteInt("SELECT Depth FROM NewsCategory WHERE CategoryID=?", parentID) + 1;
			int sort = DbHelper.ExecuteInt("SELECT MAX(Sort) FROM NewsCategory WHERE ParentID=?", parentID) + 1;
			return DbHelper.Insert("INSERT INTO NewsCategory (CategoryName, ParentID, Depth, Sort, IsActive, Readme) VALUES (?,?,?,?,?,?)",
				name, parentID, depth, sort, isActive, readme);
		}

		/// <summary>Deletes the category and every category under it.</summary>
		public void DeleteNewsCategory(int id)
		{
			foreach (int child in Children(id))
				DeleteNewsCategory(child);
			DbHelper.ExecuteNonQuery("DELETE FROM NewsCategory WHERE CategoryID=?", id);
		}

		public NewsCategoryDetails GetNewsCategoryDetails(int id)
		{
			NewsCategoryDetails category = new NewsCategoryDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT CategoryName, IsActive, Readme FROM NewsCategory WHERE CategoryID=?", id);
			if (reader.Read())
			{
				category.CategoryName = reader["CategoryName"].ToString();
				category.IsActive = (bool)reader["IsActive"];
				category.Readme = reader["Readme"].ToString();
			}
			reader.Close();
			return category;
		}

		public int GetParentID(int id)
		{
			return DbHelper.ExecuteInt("SELECT ParentID FROM NewsCategory WHERE CategoryID=?", id);
		}

		/// <summary>
		/// The categories in tree order: each one followed by those under it, siblings by Sort.
		/// Without showRoot the top-level categories are left out (those under them stay).
		/// </summary>
		public DataTable GetSortCategories(bool showRoot)
		{
			DataTable all = DbHelper.ExecuteTable("SELECT CategoryID, CategoryName, ParentID, Depth, Sort, IsActive, Readme FROM NewsCategory ORDER BY Sort, CategoryID");
			DataTable sorted = all.Clone();
			AddBranch(all, sorted, 0, showRoot, new Hashtable());
			return sorted;
		}

		private static void AddBranch(DataTable all, DataTable sorted, int parentID, bool showRoot, Hashtable seen)
		{
			foreach (DataRow row in all.Select("ParentID=" + parentID, "Sort, CategoryID"))
			{
				int id = (int)row["CategoryID"];
				if (seen.Contains(id))
					continue;
				seen[id] = true;
				if (showRoot || parentID != 0)
					sorted.ImportRow(row);
				AddBranch(all, sorted, id, showRoot, seen);
			}
		}

		/// <summary>Sets the Depth of the category and of every category under it from where it now stands (0: all).</summary>
		public void ResetAllNewsCategories(int id)
		{
			if (id == 0)
			{
				foreach (int top in Children(0))
					ResetAllNewsCategories(top);
				return;
			}
			int parentID = GetParentID(id);
			int depth = parentID == 0 ? 0 : DbHelper.ExecuteInt("SELECT Depth FROM NewsCategory WHERE CategoryID=?", parentID) + 1;
			SetDepth(id, depth, new Hashtable());
		}

		private void SetDepth(int id, int depth, Hashtable seen)
		{
			if (seen.Contains(id))
				return;
			seen[id] = true;
			DbHelper.ExecuteNonQuery("UPDATE NewsCategory SET Depth=? WHERE CategoryID=?", depth, id);
			foreach (int child in Children(id))
				SetDepth(child, depth + 1, seen);
		}

		private static ArrayList Children(int id)
		{
			ArrayList children = new ArrayList();
			foreach (DataRow row in DbHelper.ExecuteTable("SELECT CategoryID FROM NewsCategory WHERE ParentID=?", id).Rows)
				children.Add((int)row["CategoryID"]);
			return children;
		}

		/// <summary>Renames, re-sorts and (de)activates a category; its news take the new name.</summary>
		public void UpdateNewsCategory(int id, string name, int sort, bool isActive)
		{
			DbHelper.ExecuteNonQuery("UPDATE NewsCategory SET CategoryName=?, Sort=?, IsActive=? WHERE CategoryID=?", name, sort, isActive, id);
			DbHelper.ExecuteNonQuery("UPDATE News SET CategoryName=? WHERE CategoryID=?", name, id);
		}

		/// <summary>
		/// Changes a category and moves it under parentID (not under itself or a category below it:
		/// then it keeps its place); ResetAllNewsCategories then sets the depths.
		/// </summary>
		public void UpdateNewsCategoryInfo(int id, string name, int parentID, bool isActive, string readme)
		{
			for (int above = parentID; above != 0; above = GetParentID(above))
				if (above == id)
				{
					parentID = GetParentID(id);
					break;
				}
			DbHelper.ExecuteNonQuery("UPDATE NewsCategory SET CategoryName=?, ParentID=?, IsActive=?, Readme=? WHERE CategoryID=?", name, parentID, isActive, readme, id);
			DbHelper.ExecuteNonQuery("UPDATE News SET CategoryName=? WHERE CategoryID=?", name, id);
		}
	}
}
