using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class MemberGroupDetails
	{
		public int GroupID;
		public string GroupName = "";
		/// <summary>The share of the price a member of the group pays, in per cent: "95" is 9.5 折.</summary>
		public string Discount = "";
	}

	/// <summary>
	/// Member groups. Members name their group in Members.GroupId; "0" is the ordinary members, who belong to none.
	/// </summary>
	public class MemberGroupDB
	{
		/// <summary>GroupID, GroupName, Discount of every group.</summary>
		public OleDbDataReader GetMemberGroups()
		{
			return DbHelper.ExecuteReader("SELECT GroupID, GroupName, Discount FROM MemberGroups ORDER BY GroupID");
		}

		public MemberGroupDetails GetMemberGroupDetails(int id)
		{
			MemberGroupDetails group = new MemberGroupDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT GroupID, GroupName, Discount FROM MemberGroups WHERE GroupID=?", id);
			if (reader.Read())
			{
				group.GroupID = (int)reader["GroupID"];
				group.GroupName = reader["GroupName"].ToString();
				group.Discount = reader["Discount"].ToString();
			}
			reader.Close();
			return group;
		}

		public void AddMemberGroup(string name, string discount)
		{
			DbHelper.ExecuteNonQuery("INSERT INTO MemberGroups (GroupName, Discount) VALUES (?,?)", name, discount);
		}

		public void UpdateMemberGroup(int id, string name, string discount)
		{
			DbHelper.ExecuteNonQuery("UPDATE MemberGroups SET GroupName=?, Discount=? WHERE GroupID=?", name, discount, id);
		}

		public void DeleteMemberGroup(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM MemberGroups WHERE GroupID=?", id);
		}

		/// <summary>How many members (deleted ones left out) the group has.</summary>
		public int GetMemberCount(int groupID)
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Members WHERE Status<>-1 AND GroupId=?", groupID.ToString());
		}
	}
}
