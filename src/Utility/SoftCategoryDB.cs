using System;
using System.Data;

namespace MeltaRo.Utility
{
	/// <summary>
	/// The categories of the software catalogue, a tree like the product categories.
	/// </summary>
	public class SoftCategoryDB
	{
		/// <summary>The categories in tree order with their Depth; showRoot keeps the top level.</summary>
		public DataTable GetSortCategories(bool showRoot)
		{
			DataTable tree = CategoryDB.SortTree(DbHelper.ExecuteTable("SELECT CategoryID, CategoryName, ParentID, Sort, 0 AS Depth FROM SoftCategory ORDER BY Sort, CategoryID"));
			if (!showRoot)
				for (int i = tree.Rows.Count - 1; i >= 0; i--)
					if ((int)tree.Rows[i]["Depth"] == 0)
						tree.Rows.RemoveAt(i);
			return tree;
		}
	}
}
