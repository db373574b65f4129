using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class LinkDetails
	{
		public int LinkID;
		public string Name = "";
		public string Url = "";
		public string Remark = "";
		public string Logo = "";
		public DateTime AddTime;
		public int Sort;
		public bool Home;
		public bool Passed;
	}

	/// <summary>
	/// Friend links. A link awaits approval until Passed; the lists are ordered by Sort, smallest first.
	/// </summary>
	public class LinkDB
	{
		/// <summary>The condition on Passed for a list type: "pass" approved, "nopass" awaiting approval, else all.</summary>
		private static string TypeFilter(string type)
		{
			if (type == "pass") return " WHERE Passed=1";
			if (type == "nopass") return " WHERE Passed=0";
			return "";
		}

		/// <summary>A new link goes to the end of the order.</summary>
		public int AddLink(string name, string url, string remark, string logo, DateTime addTime, bool home, bool passed)
		{
			int sort = DbHelper.ExecuteInt("SELECT MAX(Sort) FROM Link") + 1;
			return DbHelper.Insert("INSERT INTO Link (Name, Url, Remark, Logo, AddTime, Sort, Home, Passed) VALUES (?,?,?,?,?,?,?,?)",
				name, url, remark, logo, addTime, sort, home, passed);
		}

		public int UpdateLink(int id, string name, string url, string remark, string logo, DateTime addTime, int sort, bool home, bool passed)
		{
			return DbHelper.ExecuteNonQuery("UPDATE Link SET Name=?, Url=?, Remark=?, Logo=?, AddTime=?, Sort=?, Home=?, Passed=? WHERE LinkID=?",
				name, url, remark, logo, addTime, sort, home, passed, id);
		}

		public void DeleteLink(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM Link WHERE LinkID=?", id);
		}

		/// <summary>An absent link gives empty details.</summary>
		public LinkDetails GetLinkDetails(int id)
		{
			LinkDetails link = new LinkDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT LinkID, Name, Url, Remark, Logo, AddTime, Sort, Home, Passed FROM Link WHERE LinkID=?", id);
			if (reader.Read())
			{
				link.LinkID = reader.GetInt32(0);
				link.Name = reader["Name"].ToString();
				link.Url = reader["Url"].ToString();
				link.Remark = reader["Remark"].ToString();
				link.Logo = reader["Logo"].ToString();
				link.AddTime = (DateTime)reader["AddTime"];
				link.Sort = reader.GetInt32(6);
				link.Home = reader.GetBoolean(7);
				link.Passed = reader.GetBoolean(8);
			}
			reader.Close();
			return link;
		}

		public OleDbDataReader GetLinks(string type)
		{
			return DbHelper.ExecuteReader("SELECT LinkID, Name, Url, Remark, Logo, AddTime, Sort, Home, Passed FROM Link" + TypeFilter(type) + " ORDER BY Sort, LinkID");
		}

		/// <summary>The smallest ("asc") or largest ("desc") Sort in a list type; 0 for an empty list.</summary>
		public int GetSort(string type, string order)
		{
			return DbHelper.ExecuteInt("SELECT " + (order == "desc" ? "MAX" : "MIN") + "(Sort) FROM Link" + TypeFilter(type));
		}

		/// <summary>
		/// Moves a link up ("U") or down ("D") in its list (approved or awaiting approval) by trading
		/// places with its neighbour there; the first stays first going up, the last stays last going down.
		/// </summary>
		public void ChangeSort(int id, string type)
		{
			LinkDetails link = GetLinkDetails(id);
			if (link.LinkID == 0) return;
			string neighbour = type == "U"
				? "SELECT LinkID, Sort FROM Link WHERE Passed=? AND Sort<? ORDER BY Sort DESC LIMIT 1"
				: "SELECT LinkID, Sort FROM Link WHERE Passed=? AND Sort>? ORDER BY Sort ASC LIMIT 1";
			OleDbDataReader reader = DbHelper.ExecuteReader(neighbour, link.Passed, link.Sort);
			if (reader.Read())
			{
				int otherID = reader.GetInt32(0), otherSort = reader.GetInt32(1);
				reader.Close();
				DbHelper.ExecuteNonQuery("UPDATE Link SET Sort=? WHERE LinkID=?", otherSort, id);
				DbHelper.ExecuteNonQuery("UPDATE Link SET Sort=? WHERE LinkID=?", link.Sort, otherID);
			}
			else
				reader.Close();
		}

		/// <summary>Approves (1) a link or sends it back to await approval (0).</summary>
		public void ChangeInNavStatus(int id, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE Link SET Passed=? WHERE LinkID=?", status == 1, id);
		}

		/// <summary>Shows (1) a link on the home page or not (0).</summary>
		public void ChangeInNavHome(int id, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE Link SET Home=? WHERE LinkID=?", status == 1, id);
		}
	}
}
