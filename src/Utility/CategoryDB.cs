using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class CategoryDetails
	{
		public string Name = "";
		public string CustomField = "";
		public int ParentID;
		public int ProductPageSize;
		public bool InBar;
		public bool InNav;
		public string Logo = "";
		public string ProductAd = "";
		public string HeadAd = "";
		/// <summary>The category's own ID and the IDs of all categories below it, ','-joined.</summary>
		public string ChildIDs = "";
	}

	/// <summary>
	/// The product category tree. Each category has a parent (0 = top level) and a place (Sort,
	/// 1..n) among its siblings; ResetAllCategory works the places and child lists out again.
	/// </summary>
	public class CategoryDB
	{
		public int AddCategory(string name, string customField, int parentID, bool enabled, int orderValue,
			int productPageSize, bool inBar, bool inNav, string url, string logo, string productAd, string headAd,
			DateTime addTime, int deleted)
		{
			// an order value of 0 puts the new category after its siblings
			int sort = orderValue > 0 ? orderValue : DbHelper.ExecuteInt("SELECT MAX(Sort) FROM Category WHERE ParentID=?", parentID) + 1;
			return DbHelper.Insert("INSERT INTO Category (Name, CustomField, ParentID, Enabled, Sort, ProductPageSize, InBar, InNav, Url, Logo, ProductAd, HeadAd, AddTime, Deleted, ChildIDs) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,'')",
				name, customField, parentID, enabled, sort, productPageSize, inBar, inNav, url, logo, productAd, headAd, addTime, deleted);
		}

		/// <summary>
		/// Saves a category. The page passes 0 and false for the tree values (depth, places,
		/// children), which ResetAllCategory works out, so they are not written here; a category
		/// moved under another parent goes after its new siblings.
		/// </summary>
		public void UpdateCategory(int id, string name, string customField, int parentID, bool enabled, string imgMouseout,
			string imgMouseover, int productPageSize, int depth, int sort, int rootID, int childCount, bool hasChild,
			bool inBar, bool inNav, string url, string logo, string productAd, string headAd, DateTime updateTime, int deleted)
		{
			if (DbHelper.ExecuteInt("SELECT ParentID FROM Category WHERE CategoryID=?", id) != parentID)
				DbHelper.ExecuteNonQuery("UPDATE Category SET Sort=(SELECT IFNULL(MAX(Sort),0)+1 FROM Category WHERE ParentID=?) WHERE CategoryID=?", parentID, id);
			DbHelper.ExecuteNonQuery("UPDATE Category SET Name=?, CustomField=?, ParentID=?, Enabled=?, ImgMouseout=?, ImgMouseover=?, ProductPageSize=?, InBar=?, InNav=?, Url=?, Logo=?, ProductAd=?, HeadAd=?, UpdateTime=?, Deleted=? WHERE CategoryID=?",
				name, customField, parentID, enabled, imgMouseout, imgMouseover, productPageSize, inBar, inNav, url, logo, productAd, headAd, updateTime, deleted, id);
		}

		public CategoryDetails GetCategoryDetails(int id)
		{
			CategoryDetails category = new CategoryDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT Name, CustomField, ParentID, ProductPageSize, InBar, InNav, Logo, ProductAd, HeadAd, ChildIDs FROM Category WHERE CategoryID=?", id);
			if (reader.Read())
			{
				category.Name = reader["Name"].ToString();
				category.CustomField = reader["CustomField"].ToString();
				category.ParentID = (int)reader["ParentID"];
				category.ProductPageSize = (int)reader["ProductPageSize"];
				category.InBar = (bool)reader["InBar"];
				category.InNav = (bool)reader["InNav"];
				category.Logo = reader["Logo"].ToString();
				category.ProductAd = reader["ProductAd"].ToString();
				category.HeadAd = reader["HeadAd"].ToString();
				category.ChildIDs = reader["ChildIDs"].ToString();
			}
			reader.Close();
			return category;
		}

		/// <summary>Every category, [0] = CategoryID.</summary>
		public OleDbDataReader GetCategories()
		{
			return DbHelper.ExecuteReader("SELECT CategoryID, Name, ParentID FROM Category ORDER BY CategoryID");
		}

		/// <summary>
		/// The categories in tree order (each followed by its sub-categories, siblings by place),
		/// with their Depth (0 = top level). includeDisabled keeps disabled categories; front keeps
		/// only the active categories the storefront shows; catForCategoryListPage keeps only those
		/// in the category bar; a category these leave out takes its sub-categories with it.
		/// showRoot keeps the top-level rows. The rows are never paged here, so nopage changes nothing.
		/// </summary>
		public DataTable GetSortCategories(bool showRoot, bool includeDisabled, bool nopage, bool front, bool catForCategoryListPage)
		{
			DataTable all = DbHelper.ExecuteTable("SELECT CategoryID, Name, ParentID, Sort, ProductPageSize, InBar, InNav, IsShow, IsActive, Enabled, 0 AS Depth FROM Category ORDER BY Sort, CategoryID");
			DataTable tree = SortTree(all);
			for (int i = tree.Rows.Count - 1; i >= 0; i--)
			{
				DataRow row = tree.Rows[i];
				if (!includeDisabled && !(bool)row["Enabled"] || front && (!(bool)row["IsActive"] || !(bool)row["IsShow"])
					|| catForCategoryListPage && !(bool)row["InBar"])
					RemoveBranch(tree, i);
			}
			if (!showRoot)
				for (int i = tree.Rows.Count - 1; i >= 0; i--)
					if ((int)tree.Rows[i]["Depth"] == 0)
						tree.Rows.RemoveAt(i);
			return tree;
		}

		private static void RemoveBranch(DataTable tree, int index)
		{
			int depth = (int)tree.Rows[index]["Depth"];
			while (index + 1 < tree.Rows.Count && (int)tree.Rows[index + 1]["Depth"] > depth)
				tree.Rows.RemoveAt(index + 1);
			tree.Rows.RemoveAt(index);
		}

		/// <summary>
		/// The rows of a flat table (CategoryID, ParentID, Depth columns, rows already in sibling
		/// order) in tree order, each with its Depth filled in. Rows whose parent is missing count
		/// as top level.
		/// </summary>
		internal static DataTable SortTree(DataTable flat)
		{
			Hashtable ids = new Hashtable();
			foreach (DataRow row in flat.Rows)
				ids[(int)row["CategoryID"]] = row;
			DataTable tree = flat.Clone();
			foreach (DataRow row in flat.Rows)
				if (!ids.ContainsKey((int)row["ParentID"]))
					AddBranch(flat, tree, row, 0);
			return tree;
		}

		private static void AddBranch(DataTable flat, DataTable tree, DataRow row, int depth)
		{
			if (depth > flat.Rows.Count) return;
			DataRow copy = tree.Rows.Add(row.ItemArray);
			copy["Depth"] = depth;
			foreach (DataRow child in flat.Rows)
				if ((int)child["ParentID"] == (int)row["CategoryID"])
					AddBranch(flat, tree, child, depth + 1);
		}

		/// <summary>The category and every category below it (a table with CategoryID and ParentID).</summary>
		internal static ArrayList Branch(DataTable all, int id)
		{
			ArrayList branch = new ArrayList();
			branch.Add(id);
			for (int i = 0; i < branch.Count; i++)
				foreach (DataRow row in all.Rows)
					if ((int)row["ParentID"] == (int)branch[i] && !branch.Contains((int)row["CategoryID"]))
						branch.Add((int)row["CategoryID"]);
			return branch;
		}

		/// <summary>
		/// Works the tree out again after id's branch changed (a category added, moved or deleted
		/// under it): every category's place among its siblings becomes 1..n in the present order,
		/// and its child list is rebuilt.
		/// </summary>
		public void ResetAllCategory(int id)
		{
			DataTable all = DbHelper.ExecuteTable("SELECT CategoryID, ParentID FROM Category ORDER BY ParentID, Sort, CategoryID");
			int parentID = -1, sort = 0;
			foreach (DataRow row in all.Rows)
			{
				if ((int)row["ParentID"] != parentID)
				{
					parentID = (int)row["ParentID"];
					sort = 0;
				}
				sort++;
				string childIDs = String.Join(",", ToStrings(Branch(all, (int)row["CategoryID"])));
				DbHelper.ExecuteNonQuery("UPDATE Category SET Sort=?, ChildIDs=? WHERE CategoryID=?", sort, childIDs, (int)row["CategoryID"]);
			}
		}

		private static string[] ToStrings(ArrayList list)
		{
			string[] strings = new string[list.Count];
			for (int i = 0; i < list.Count; i++)
				strings[i] = list[i].ToString();
			return strings;
		}

		/// <summary>Removes a category with the categories below it, and their product links.</summary>
		public void DeleteCategory(int id)
		{
			ArrayList branch = Branch(DbHelper.ExecuteTable("SELECT CategoryID, ParentID FROM Category"), id);
			foreach (int categoryID in branch)
			{
				DbHelper.ExecuteNonQuery("DELETE FROM CatProduct WHERE CategoryID=?", categoryID);
				DbHelper.ExecuteNonQuery("DELETE FROM Category WHERE CategoryID=?", categoryID);
			}
		}

		/// <summary>Moves a category one place up ("U") or down ("D") among its siblings.</summary>
		public void ChangeCatSort(int id, string type)
		{
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT ParentID, Sort FROM Category WHERE CategoryID=?", id);
			if (!reader.Read())
			{
				reader.Close();
				return;
			}
			int parentID = (int)reader["ParentID"], sort = (int)reader["Sort"];
			reader.Close();
			string sql = type == "U"
				? "SELECT CategoryID, Sort FROM Category WHERE ParentID=? AND Sort<? ORDER BY Sort DESC LIMIT 1"
				: "SELECT CategoryID, Sort FROM Category WHERE ParentID=? AND Sort>? ORDER BY Sort LIMIT 1";
			DataTable other = DbHelper.ExecuteTable(sql, parentID, sort);
			if (other.Rows.Count > 0)
			{
				DbHelper.ExecuteNonQuery("UPDATE Category SET Sort=? WHERE CategoryID=?", (int)other.Rows[0]["Sort"], id);
				DbHelper.ExecuteNonQuery("UPDATE Category SET Sort=? WHERE CategoryID=?", sort, (int)other.Rows[0]["CategoryID"]);
			}
		}

		/// <summary>"hidden" for the up arrow of the first sibling and the down arrow of the last; else "visible".</summary>
		public string GetCatArrayVisibility(int sort, int parentID, string type)
		{
			string end = type == "U" ? "MIN" : "MAX";
			int endSort = DbHelper.ExecuteInt("SELECT " + end + "(Sort) FROM Category WHERE ParentID=?", parentID);
			return sort == endSort ? "hidden" : "visible";
		}

		public void ChangeInNavStatus(int id, bool v)
		{
			DbHelper.ExecuteNonQuery("UPDATE Category SET InNav=? WHERE CategoryID=?", v, id);
		}

		public void ChangeInBarStatus(int id, bool v)
		{
			DbHelper.ExecuteNonQuery("UPDATE Category SET InBar=? WHERE CategoryID=?", v, id);
		}

		public void ChangeIsShowStatus(int id, bool v)
		{
			DbHelper.ExecuteNonQuery("UPDATE Category SET IsShow=? WHERE CategoryID=?", v, id);
		}

		public void ChangeActiveStatus(int id, bool v)
		{
			DbHelper.ExecuteNonQuery("UPDATE Category SET IsActive=? WHERE CategoryID=?", v, id);
		}
	}
}
