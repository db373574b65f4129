using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class FavoriteDetails
	{
		public int FavoriteID;
		public int MemberID;
		public int ProductID;
		public DateTime AddTime;
	}

	/// <summary>
	/// The products members keep in their favourites.
	/// </summary>
	public class FavoriteDB
	{
		/// <summary>Empties every member's favourites.</summary>
		public void DeleteFavorite()
		{
			DbHelper.ExecuteNonQuery("DELETE FROM Favorites");
		}

		public void DeleteFavorite(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM Favorites WHERE FavoriteID=?", id);
		}

		public void DeleteFavoriteByProductID(int productID)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM Favorites WHERE ProductID=?", productID);
		}

		public FavoriteDetails GetFavoriteDetails(int id)
		{
			FavoriteDetails favorite = new FavoriteDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM Favorites WHERE FavoriteID=?", id);
			if (reader.Read())
			{
				favorite.FavoriteID = (int)reader["FavoriteID"];
				favorite.MemberID = (int)reader["MemberID"];
				favorite.ProductID = (int)reader["ProductID"];
				favorite.AddTime = (DateTime)reader["AddTime"];
			}
			reader.Close();
			return favorite;
		}

		public DataTable GetFavoritesTable(int memberID)
		{
			return DbHelper.ExecuteTable("SELECT f.FavoriteID, f.ProductID, p.Name, p.MemberPrice, p.ThumbnailImg, f.AddTime FROM Favorites f INNER JOIN Products p ON f.ProductID=p.ProductID WHERE f.MemberID=? ORDER BY f.FavoriteID DESC", memberID);
		}
	}
}
