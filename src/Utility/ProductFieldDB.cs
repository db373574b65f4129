using System;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class ProductFieldDetails
	{
		public int ProductFieldID;
		public string FieldName = "";
		/// <summary>The values to choose from, ','-joined.</summary>
		public string FieldValues = "";
	}

	/// <summary>
	/// The custom fields (attributes such as colour or size) that categories give their products.
	/// </summary>
	public class ProductFieldDB
	{
		public OleDbDataReader GetProductFields()
		{
			return DbHelper.ExecuteReader("SELECT ProductFieldID, FieldName, FieldValues FROM ProductFields ORDER BY ProductFieldID");
		}

		public ProductFieldDetails GetProductFieldDetails(int id)
		{
			ProductFieldDetails field = new ProductFieldDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT ProductFieldID, FieldName, FieldValues FROM ProductFields WHERE ProductFieldID=?", id);
			if (reader.Read())
			{
				field.ProductFieldID = (int)reader["ProductFieldID"];
				field.FieldName = reader["FieldName"].ToString();
				field.FieldValues = reader["FieldValues"].ToString();
			}
			reader.Close();
			return field;
		}

		public string GetProductFieldValues(int id)
		{
			object values = DbHelper.ExecuteScalar("SELECT FieldValues FROM ProductFields WHERE ProductFieldID=?", id);
			return values == null ? "" : values.ToString();
		}

		public bool IsProductFieldExist(int id)
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM ProductFields WHERE ProductFieldID=?", id) > 0;
		}
	}
}
