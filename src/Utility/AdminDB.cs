using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class AdminDetails
	{
		public int AdminID;
		public int MemberID;
		public int Flag;
		public string Power = "";
	}

	/// <summary>
	/// Administrators: a member with a level (Flag 3 is a super administrator) and the names of the powers they hold.
	/// </summary>
	public class AdminDB
	{
		public void AddAdmin(int flag, string power, int memberID)
		{
			DbHelper.ExecuteNonQuery("INSERT INTO Admins (Flag, Power, MemberID) VALUES (?,?,?)", flag, power, memberID);
		}

		public void DeleteAdmin(int adminID)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM Admins WHERE AdminID=?", adminID);
		}

		public int GetAdminCount(int memberID)
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Admins WHERE MemberID=?", memberID);
		}

		private AdminDetails ReadAdmin(OleDbDataReader reader)
		{
			AdminDetails admin = new AdminDetails();
			if (reader.Read())
			{
				admin.AdminID = (int)reader["AdminID"];
				admin.MemberID = (int)reader["MemberID"];
				admin.Flag = (int)reader["Flag"];
				admin.Power = reader["Power"].ToString();
			}
			reader.Close();
			return admin;
		}

		public AdminDetails GetAdminDetails(int adminID)
		{
			return ReadAdmin(DbHelper.ExecuteReader("SELECT * FROM Admins WHERE AdminID=?", adminID));
		}

		/// <summary>A member who is no administrator gets an empty Power.</summary>
		public AdminDetails GetAdminDetailsFromMemberID(int memberID)
		{
			return ReadAdmin(DbHelper.ExecuteReader("SELECT * FROM Admins WHERE MemberID=?", memberID));
		}

		public OleDbDataReader GetAdmins()
		{
			return DbHelper.ExecuteReader("SELECT AdminID, MemberID, Flag, Power FROM Admins ORDER BY AdminID");
		}

		public void UpdateAdminPower(int adminID, string power)
		{
			DbHelper.ExecuteNonQuery("UPDATE Admins SET Power=? WHERE AdminID=?", power, adminID);
		}
	}
}
