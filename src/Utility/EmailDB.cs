using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class EmailDetails
	{
		public int EmailID;
		public int Type;
		/// <summary>The template's HTML (the pages spell it Centent).</summary>
		public string Centent = "";
	}

	/// <summary>
	/// The mail templates, one per type: 1 registration, 2 forgotten password, 3 order, 4 stock
	/// warning, 5 message feedback.
	/// </summary>
	public class EmailDB
	{
		public void AddEmail(int type, string content)
		{
			DbHelper.ExecuteNonQuery("INSERT INTO Email (Type, Content) VALUES (?, ?)", type, content);
		}

		/// <summary>The template of the type; an empty one when there is none yet.</summary>
		public EmailDetails GetEmailDetails(int type)
		{
			EmailDetails email = new EmailDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT EmailID, Type, Content FROM Email WHERE Type=?", type);
			if (reader.Read())
			{
				email.EmailID = reader.GetInt32(0);
				email.Type = reader.GetInt32(1);
				email.Centent = reader[2].ToString();
			}
			reader.Close();
			return email;
		}

		public int GetEmailIDCount(int type)
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Email WHERE Type=?", type);
		}

		public void UpdateEmail(int type, string content)
		{
			DbHelper.ExecuteNonQuery("UPDATE Email SET Content=? WHERE Type=?", content, type);
		}
	}
}
