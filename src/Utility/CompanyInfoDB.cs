using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class CompanyInfoDetails
	{
		public int CompanyInfoID;
		public string InfoTitle = "";
		public string InfoContent = "";
		public int CompanyInfoCatID;
	}

	/// <summary>
	/// Company information pages ("about us" and the like), each in a category. The pages pass 1, 1
	/// for Sort and InNav.
	/// </summary>
	public class CompanyInfoDB
	{
		public int AddCompanyInfo(string title, string content, int catID, int sort, int inNav)
		{
			return DbHelper.Insert("INSERT INTO CompanyInfo (InfoTitle, InfoContent, CompanyInfoCatID, Sort, InNav) VALUES (?,?,?,?,?)", title, content, catID, sort, inNav);
		}

		public void UpdateCompanyInfo(int id, string title, string content, int catID, int sort, int inNav)
		{
			DbHelper.ExecuteNonQuery("UPDATE CompanyInfo SET InfoTitle=?, InfoContent=?, CompanyInfoCatID=?, Sort=?, InNav=? WHERE CompanyInfoID=?", title, content, catID, sort, inNav, id);
		}

		public void DeleteCompanyInfo(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM CompanyInfo WHERE CompanyInfoID=?", id);
		}

		public CompanyInfoDetails GetCompanyInfoDetails(int id)
		{
			CompanyInfoDetails info = new CompanyInfoDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT CompanyInfoID, InfoTitle, InfoContent, CompanyInfoCatID FROM CompanyInfo WHERE CompanyInfoID=?", id);
			if (reader.Read())
			{
				info.CompanyInfoID = reader.GetInt32(0);
				info.InfoTitle = reader["InfoTitle"].ToString();
				info.InfoContent = reader["InfoContent"].ToString();
				info.CompanyInfoCatID = reader.GetInt32(3);
			}
			reader.Close();
			return info;
		}

		/// <summary>The pages of one category.</summary>
		public OleDbDataReader GetCompanyInfos(int catID)
		{
			return DbHelper.ExecuteReader("SELECT CompanyInfoID, InfoTitle, CompanyInfoCatID FROM CompanyInfo WHERE CompanyInfoCatID=? ORDER BY Sort, CompanyInfoID", catID);
		}

		/// <summary>Every page with its category's name.</summary>
		public DataTable GetCompanyInfosTable()
		{
			return DbHelper.ExecuteTable("SELECT i.CompanyInfoID, i.InfoTitle, i.CompanyInfoCatID, c.CategoryName FROM CompanyInfo i LEFT JOIN CompanyInfoCat c ON i.CompanyInfoCatID=c.CompanyInfoCatID ORDER BY i.CompanyInfoCatID, i.Sort, i.CompanyInfoID");
		}
	}
}
