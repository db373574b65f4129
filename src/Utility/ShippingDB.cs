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
	}
}
