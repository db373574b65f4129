using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class CompanyInfoCatDetails
	{
		public int CompanyInfoCatID;
		public string CategoryName = "";
	}

	/// <summary>
	/// The categories of the company information pages. The pages pass 1, 1 for Sort and InNav.
	/// </summary>
	public class CompanyInfoCatDB
	{
		public void AddCompanyInfoCat(string name, int sort, int inNav)
		{
			DbHelper.ExecuteNonQuery("INSERT INTO CompanyInfoCat (CategoryName, Sort, InNav) VALUES (?,?,?)", name, sort, inNav);
		}

		public void UpdateCompanyInfoCat(int id, string name, int sort, int inNav)
		{
			DbHelper.ExecuteNonQuery("UPDATE CompanyInfoCat SET CategoryName=?, Sort=?, InNav=? WHERE CompanyInfoCatID=?", name, sort, inNav, id);
		}

		public void DeleteCompanyInfoCat(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM CompanyInfoCat WHERE CompanyInfoCatID=?", id);
		}

		public CompanyInfoCatDetails GetCompanyInfoCatDetails(int id)
		{
			CompanyInfoCatDetails cat = new CompanyInfoCatDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT CompanyInfoCatID, CategoryName FROM CompanyInfoCat WHERE CompanyInfoCatID=?", id);
			if (reader.Read())
			{
				cat.CompanyInfoCatID = reader.GetInt32(0);
				cat.CategoryName = reader["CategoryName"].ToString();
			}
			reader.Close();
			return cat;
		}

		public OleDbDataReader GetCompanyInfoCats()
		{
			return DbHelper.ExecuteReader("SELECT CompanyInfoCatID, CategoryName, Sort, InNav FROM CompanyInfoCat ORDER BY Sort, CompanyInfoCatID");
		}
	}
}
