/*
 * Reads and writes the Members table through DbHelper, one statement per call, each on its own
 * connection. MemberDetails carries one row, which GetMemberDetails fills and leaves at its
 * defaults when the ID is absent. AddMember, MemberLogin and the password-taking UpdateMember hash
 * a plain password with MeltaRoMD5.MD5Encrypt(…, 16) themselves, while AddMemberPassEncrypted,
 * UpdatePW and UpdateMemberForUpi store a hash the caller made. The member lists leave out Status
 * -1 rows. UpdateMemberAdvancePayment moves the deposit balance by a signed amount inside the SQL,
 * while the full UpdateMember overwrites it.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// One Members row as GetMemberDetails reads it. When no row matches, MemberID stays 0, the
	/// strings stay empty, GroupId stays "0" and the dates stay DateTime.MinValue.
	/// </summary>
	public class MemberDetails
	{
		public int MemberID;
		public string Name = "";
		/// <summary>
		/// Holds the stored 16-digit hash, never the typed password.
		/// </summary>
		public string Password = "";
		public string Email = "";
		public bool HideEmail;
		/// <summary>
		/// Group "0" is the ordinary members, as GetMembersByGroupID and UpdateMemberGroupID use
		/// it.
		/// </summary>
		public string GroupId = "0";
		public string Remarks = "";
		public DateTime AddDate;
		public string QQ = "";
		public string ICQ = "";
		public string MSN = "";
		public string Question = "";
		public string Answer = "";
		public bool Sex;
		public DateTime Birthday;
		public string Realname = "";
		public DateTime LastLog;
		public int LogTimes;
		public string Photo = "";
		public string Introduction = "";
		/// <summary>
		/// The deposit balance, which UpdateMemberAdvancePayment moves by a signed amount.
		/// </summary>
		public decimal AdvancePayment;
		public int Score;
		/// <summary>
		/// Only a member whose Status is 1 can log in through MemberLogin.
		/// </summary>
		public int Status;
	}

	/// <summary>
	/// Members. Passwords are stored as MeltaRoMD5.MD5Encrypt(password, 16); Status 1 is active, 0 locked, -1 deleted.
	/// </summary>
	public class MemberDB
	{
		public MemberDetails GetMemberDetails(int memberID)
		{
			MemberDetails member = new MemberDetails();
			// SELECT * is read by column name below, so the order of the table's columns does not
			// matter.
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM Members WHERE MemberID=?", memberID);
			if (reader.Read())
			{
				member.MemberID = (int)reader["MemberID"];
				member.Name = reader["Name"].ToString();
				member.Password = reader["Password"].ToString();
				member.Email = reader["Email"].ToString();
				member.HideEmail = (bool)reader["HideEmail"];
				member.GroupId = reader["GroupId"].ToString();
				member.Remarks = reader["Remarks"].ToString();
				member.AddDate = (DateTime)reader["AddDate"];
				member.QQ = reader["QQ"].ToString();
				member.ICQ = reader["ICQ"].ToString();
				member.MSN = reader["MSN"].ToString();
				member.Question = reader["Question"].ToString();
				member.Answer = reader["Answer"].ToString();
				member.Sex = (bool)reader["Sex"];
				member.Birthday = (DateTime)reader["Birthday"];
				member.Realname = reader["Realname"].ToString();
				member.LastLog = (DateTime)reader["LastLog"];
				member.LogTimes = (int)reader["LogTimes"];
				member.Photo = reader["Photo"].ToString();
				member.Introduction = reader["Introduction"].ToString();
				member.AdvancePayment = (decimal)reader["AdvancePayment"];
				member.Score = (int)reader["Score"];
				member.Status = (int)reader["Status"];
			}
			// Closing the reader also closes its connection, because ExecuteReader opened it with
			// CommandBehavior.CloseConnection.
			reader.Close();
			return member;
		}

		/// <summary>0 when no member has that name.</summary>
		public int GetMemberIDByName(string name)
		{
			// When several members share the name, the ID from the first row returned comes back.
			return DbHelper.ExecuteInt("SELECT MemberID FROM Members WHERE Name=?", name);
		}

		public string GetMemberNameByMemberID(int memberID)
		{
			object name = DbHelper.ExecuteScalar("SELECT Name FROM Members WHERE MemberID=?", memberID);
			// A null result means no row. A NULL name comes back as DBNull, whose ToString gives
			// "", so both cases end as an empty string.
			return name == null ? "" : name.ToString();
		}

		public bool MemberNameExist(string name)
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Members WHERE Name=?", name) > 0;
		}

		/// <summary>
		/// The member's ID when the name and password fit an active member, else 0. The visit is counted.
		/// </summary>
		public int MemberLogin(string name, string password)
		{
			// The typed password is hashed the same way as at registration, so it can be compared
			// with the stored hash in SQL; MD5Encrypt keeps hex digits 8 to 23 of the 32.
			string hash = new MeltaRoMD5().MD5Encrypt(password, 16);
			// Status=1 keeps locked (0) and deleted (-1) members out. No match gives 0 through
			// ExecuteInt.
			int memberID = DbHelper.ExecuteInt("SELECT MemberID FROM Members WHERE Name=? AND Password=? AND Status=1", name, hash);
			// Only a successful login stamps LastLog and adds one to LogTimes; a failed one writes
			// nothing.
			if (memberID > 0)
				DbHelper.ExecuteNonQuery("UPDATE Members SET LastLog=?, LogTimes=LogTimes+1 WHERE MemberID=?", DateTime.Now, memberID);
			return memberID;
		}

		/// <summary>Adds a member whose password is already hashed.</summary>
		public int AddMemberPassEncrypted(string name, string password, string email, bool hideEmail, string groupID, string remarks, DateTime addDate, string qq, string icq, string msn, string question, string answer, bool sex, DateTime birthday, string realname, DateTime lastLog, int logTimes, string photo, string introduction, decimal advancePayment, int score, int status)
		{
			// Insert reads @@IDENTITY on the same connection right after the INSERT, so the result
			// is the new MemberID.
			return DbHelper.Insert("INSERT INTO Members (Name, Password, Email, HideEmail, GroupId, Remarks, AddDate, QQ, ICQ, MSN, Question, Answer, Sex, Birthday, Realname, LastLog, LogTimes, Photo, Introduction, AdvancePayment, Score, Status) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
				name, password, email, hideEmail, groupID, remarks, addDate, qq, icq, msn, question, answer, sex, birthday, realname, lastLog, logTimes, photo, introduction, advancePayment, score, status);
		}

		/// <summary>Sets the password (already hashed), question and answer of the named member.</summary>
		public void UpdateMemberForUpi(string name, string password, string answer, string question, string icq, string msn, string qq)
		{
			// The row is matched by Name, so every member holding that name is changed.
			DbHelper.ExecuteNonQuery("UPDATE Members SET Password=?, Answer=?, Question=?, ICQ=?, MSN=?, QQ=? WHERE Name=?",
				password, answer, question, icq, msn, qq, name);
		}

		public void UpdateMember(int memberID, string answer, string question, string icq, string msn, string qq, string email)
		{
			DbHelper.ExecuteNonQuery("UPDATE Members SET Answer=?, Question=?, ICQ=?, MSN=?, QQ=?, Email=? WHERE MemberID=?",
				answer, question, icq, msn, qq, email, memberID);
		}

		public void UpdateMemberStatus(int memberID, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE Members SET Status=? WHERE MemberID=?", status, memberID);
		}

		/// <summary>Adds a member; the password is stored hashed.</summary>
		public int AddMember(string name, string password, string email, bool hideEmail, string groupID, string remarks, DateTime addDate, string qq, string icq, string msn, string question, string answer, bool sex, DateTime birthday, string realname, DateTime lastLog, int logTimes, string photo, string introduction, decimal advancePayment, int score, int status)
		{
			// The hash is made here, then AddMemberPassEncrypted writes the row, so both add paths
			// store the same form.
			return AddMemberPassEncrypted(name, new MeltaRoMD5().MD5Encrypt(password, 16), email, hideEmail, groupID, remarks, addDate, qq, icq, msn, question, answer, sex, birthday, realname, lastLog, logTimes, photo, introduction, advancePayment, score, status);
		}

		/// <summary>Whether another member than memberID has that name.</summary>
		public bool MemberNameExist(string name, int memberID)
		{
			// Leaving memberID out lets an edit keep the member's own name without it counting as
			// taken.
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Members WHERE Name=? AND MemberID<>?", name, memberID) > 0;
		}

		public bool MemberEmailExist(string email)
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Members WHERE Email=?", email) > 0;
		}

		/// <summary>Whether another member than memberID has that e-mail address.</summary>
		public bool MemberEmailExist(string email, int memberID)
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Members WHERE Email=? AND MemberID<>?", email, memberID) > 0;
		}

		/// <summary>
		/// The members (deleted ones left out) whose field holds keyword, in groupID ("0": every group), newest first.
		/// field is one of Name, Email, Realname, QQ, MSN, ICQ; any other searches the name.
		/// </summary>
		public DataSet GetMembers(string keyword, string field, string groupID)
		{
			// field is joined into the SQL text, because a column name cannot be passed as a
			// parameter. The switch lets only the listed names through and turns anything else
			// into Name.
			switch (field)
			{
				case "Name": case "Email": case "Realname": case "QQ": case "MSN": case "ICQ": break;
				default: field = "Name"; break;
			}
			// keyword is wrapped in % for a contains match ("li" becomes "%li%"). groupID goes in
			// twice because each ? takes its own value in order. "0" makes the first test true, so
			// every group matches.
			return DbHelper.ExecuteDataSet("SELECT MemberID, Name, Email, GroupId, Realname, QQ, AdvancePayment, Score, LogTimes, LastLog, AddDate, Status FROM Members"
				+ " WHERE Status<>-1 AND " + field + " LIKE ? AND (?='0' OR GroupId=?) ORDER BY MemberID DESC",
				"%" + keyword + "%", groupID, groupID);
		}

		/// <summary>MemberID and Name of the members (deleted ones left out) of a group; "0" is the ordinary members.</summary>
		public DataSet GetMembersByGroupID(string groupID)
		{
			// Here "0" is compared as a real group value, so only ordinary members come back, not
			// every group as in GetMembers.
			return DbHelper.ExecuteDataSet("SELECT MemberID, Name FROM Members WHERE Status<>-1 AND GroupId=? ORDER BY Name", groupID);
		}

		/// <summary>The ten newest members (deleted ones left out).</summary>
		public DataTable GetTop10Members()
		{
			return DbHelper.ExecuteTable("SELECT MemberID, Name, Email, AdvancePayment, Score, LogTimes, LastLog, AddDate FROM Members WHERE Status<>-1 ORDER BY MemberID DESC LIMIT 10");
		}

		/// <summary>Saves a member with a new password, which is stored hashed.</summary>
		public void UpdateMember(int memberID, string name, string password, string email, bool hideEmail, string groupID, string remarks, DateTime addDate, string qq, string icq, string msn, string question, string answer, bool sex, DateTime birthday, string realname, DateTime lastLog, int logTimes, string photo, string introduction, int score, decimal advancePayment, int status)
		{
			// Saves the other fields first, then UpdatePW writes the new hash. In both
			// UpdateMember overloads score comes before advancePayment, the reverse of AddMember.
			UpdateMember(memberID, name, email, hideEmail, groupID, remarks, addDate, qq, icq, msn, question, answer, sex, birthday, realname, lastLog, logTimes, photo, introduction, score, advancePayment, status);
			UpdatePW(memberID, new MeltaRoMD5().MD5Encrypt(password, 16));
		}

		/// <summary>Saves a member, keeping the password.</summary>
		public void UpdateMember(int memberID, string name, string email, bool hideEmail, string groupID, string remarks, DateTime addDate, string qq, string icq, string msn, string question, string answer, bool sex, DateTime birthday, string realname, DateTime lastLog, int logTimes, string photo, string introduction, int score, decimal advancePayment, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE Members SET Name=?, Email=?, HideEmail=?, GroupId=?, Remarks=?, AddDate=?, QQ=?, ICQ=?, MSN=?, Question=?, Answer=?, Sex=?, Birthday=?, Realname=?, LastLog=?, LogTimes=?, Photo=?, Introduction=?, Score=?, AdvancePayment=?, Status=? WHERE MemberID=?",
				name, email, hideEmail, groupID, remarks, addDate, qq, icq, msn, question, answer, sex, birthday, realname, lastLog, logTimes, photo, introduction, score, advancePayment, status, memberID);
		}

		/// <summary>Sets the password, already hashed.</summary>
		public void UpdatePW(int memberID, string password)
		{
			DbHelper.ExecuteNonQuery("UPDATE Members SET Password=? WHERE MemberID=?", password, memberID);
		}

		/// <summary>Adds amount (negative to take it off) to the member's deposit balance.</summary>
		public void UpdateMemberAdvancePayment(int memberID, decimal amount)
		{
			// The sum is computed in the SQL statement, so the balance is never read into C#
			// first. For example, 100 with amount -30 becomes 70.
			DbHelper.ExecuteNonQuery("UPDATE Members SET AdvancePayment=AdvancePayment+? WHERE MemberID=?", amount, memberID);
		}

		/// <summary>Moves the members of a group back to the ordinary members (group "0").</summary>
		public void UpdateMemberGroupID(string groupID)
		{
			// Members already in group "0" match too and stay as they are.
			DbHelper.ExecuteNonQuery("UPDATE Members SET GroupId='0' WHERE GroupId=?", groupID);
		}

		public void UpdateMemberGroupID(int memberID, string groupID)
		{
			DbHelper.ExecuteNonQuery("UPDATE Members SET GroupId=? WHERE MemberID=?", groupID, memberID);
		}
	}
}
