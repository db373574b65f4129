using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// Products; CatProduct holds the categories each product is in.
	/// </summary>
	public class ProductDB
	{
		/// <summary>The products of a category that are not deleted.</summary>
		public DataTable GetCategoryProductsTable(int categoryID)
		{
			return DbHelper.ExecuteTable("SELECT p.ProductID, p.Name FROM Products p INNER JOIN CatProduct c ON p.ProductID=c.ProductID WHERE c.CategoryID=? AND p.Status>=0", categoryID);
		}

		public string GetProductName(int productID)
		{
			object name = DbHelper.ExecuteScalar("SELECT Name FROM Products WHERE ProductID=?", productID);
			return name == null ? "" : name.ToString();
		}
	}
}
