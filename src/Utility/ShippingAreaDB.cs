using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class ShippingAreaDetails
	{
		public int ShippingAreaID;
		public string Name = "";
		public string Code = "";
		public int ParentID;
		public string Description = "";
	}

	/// <summary>
	/// Shipping areas in two levels: top-level areas (ParentID 0, e.g. provinces) and their sub-areas (cities).
	/// </summary>
	public class ShippingAreaDB
	{
		/// <summary>Returns the new area's ID.</summary>
		public int AddShippingArea(string name, string code, int parentID, string description)
		{
			return DbHelper.Insert("INSERT INTO ShippingArea (Name, Code, ParentID, Description) VALUES (?,?,?,?)", name, code, parentID, description);
		}

		/// <summary>The area goes with its sub-areas and the formulas set for them.</summary>
		public void DeleteShippingArea(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM ShippingPrice WHERE ShippingAreaID IN (SELECT ShippingAreaID FROM ShippingArea WHERE ShippingAreaID=? OR ParentID=?)", id, id);
			DbHelper.ExecuteNonQuery("DELETE FROM ShippingArea WHERE ShippingAreaID=? OR ParentID=?", id, id);
		}

		public ShippingAreaDetails GetShippingAreaDetails(int id)
		{
			ShippingAreaDetails area = new ShippingAreaDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM ShippingArea WHERE ShippingAreaID=?", id);
			if (reader.Read())
			{
				area.ShippingAreaID = (int)reader["ShippingAreaID"];
				area.Name = reader["Name"].ToString();
				area.Code = reader["Code"].ToString();
				area.ParentID = (int)reader["ParentID"];
				area.Description = reader["Description"].ToString();
			}
			reader.Close();
			return area;
		}

		public string GetShippingAreaName(int id)
		{
			object name = DbHelper.ExecuteScalar("SELECT Name FROM ShippingArea WHERE ShippingAreaID=?", id);
			return name == null ? "" : name.ToString();
		}

		public int GetSubAreaCount(int id)
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM ShippingArea WHERE ParentID=?", id);
		}

		/// <summary>ShippingAreaID, Name, Code, ParentID, Description of the areas under parentID (0: the top level).</summary>
		public OleDbDataReader GetSubAreas(int parentID)
		{
			return DbHelper.ExecuteReader("SELECT ShippingAreaID, Name, Code, ParentID, Description FROM ShippingArea WHERE ParentID=? ORDER BY ShippingAreaID", parentID);
		}

		/// <summary>ShippingAreaID, Name, ParentID of the sub-areas of areaID.</summary>
		public OleDbDataReader GetSubAreasForPrice(int areaID)
		{
			return DbHelper.ExecuteReader("SELECT ShippingAreaID, Name, ParentID FROM ShippingArea WHERE ParentID=? ORDER BY ShippingAreaID", areaID);
		}

		/// <summary>ShippingAreaID, Name of the top-level areas.</summary>
		public OleDbDataReader GetTopShippingAreas()
		{
			return DbHelper.ExecuteReader("SELECT ShippingAreaID, Name FROM ShippingArea WHERE ParentID=0 ORDER BY ShippingAreaID");
		}

		/// <summary>Returns the number of rows changed.</summary>
		public int UpdateShippingArea(int id, string name, string code, int parentID, string description)
		{
			return DbHelper.ExecuteNonQuery("UPDATE ShippingArea SET Name=?, Code=?, ParentID=?, Description=? WHERE ShippingAreaID=?", name, code, parentID, description, id);
		}
	}
}
