using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class ShippingDetails
	{
		public int ShippingID;
		public string Name = "";
		public string Price = "";
		public string Description = "";
	}

	/// <summary>
	/// Shipping methods, each with its default freight formula (Price).
	/// </summary>
	public class ShippingDB
	{
		/// <summary>Returns the new method's ID.</summary>
		public int AddShipping(string name, string price, string description)
		{
			return DbHelper.Insert("INSERT INTO Shipping (Name, Price, Description) VALUES (?,?,?)", name, price, description);
		}

		/// <summary>The method goes, and the area formulas set for it with it.</summary>
		public void DeleteShipping(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM ShippingPrice WHERE ShippingID=?", id);
			DbHelper.ExecuteNonQuery("DELETE FROM Shipping WHERE ShippingID=?", id);
		}

		public ShippingDetails GetShippingDetails(int id)
		{
			ShippingDetails shipping = new ShippingDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM Shipping WHERE ShippingID=?", id);
			if (reader.Read())
			{
				shipping.ShippingID = (int)reader["ShippingID"];
				shipping.Name = reader["Name"].ToString();
				shipping.Price = reader["Price"].ToString();
				shipping.Description = reader["Description"].ToString();
			}
			reader.Close();
			return shipping;
		}

		/// <summary>ShippingID, Name, Price, Description.</summary>
		public OleDbDataReader GetShippings()
		{
			return DbHelper.ExecuteReader("SELECT ShippingID, Name, Price, Description FROM Shipping ORDER BY ShippingID");
		}

		/// <summary>Returns the number of rows changed.</summary>
		public int UpdateShipping(int id, string name, string price, string description)
		{
			return DbHelper.ExecuteNonQuery("UPDATE Shipping SET Name=?, Price=?, Description=? WHERE ShippingID=?", name, price, description, id);
		}
	}
}
