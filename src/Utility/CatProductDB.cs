using System;

namespace MeltaRo.Utility
{
	/// <summary>
	/// Which categories each product is in (a product may be in several).
	/// </summary>
	public class CatProductDB
	{
		public bool IsCatProductExist(int categoryID, int productID)
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM CatProduct WHERE CategoryID=? AND ProductID=?", categoryID, productID) > 0;
		}
	}
}
