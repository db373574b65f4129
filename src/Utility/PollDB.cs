using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class PollDetails
	{
		public int PollID;
		public string Title = "";
		public string Items = "";
		public bool Multiple;
		public bool inIndex;
	}

	/// <summary>
	/// Polls. Items holds the choices separated by a carriage return ("\r"), VoteResult the votes of
	/// each choice in the same order, separated by commas ("0,0,0").
	/// </summary>
	public class PollDB
	{
		public void AddPoll(string title, string items, string result, bool multiple, bool inIndex)
		{
			DbHelper.ExecuteNonQuery("INSERT INTO Poll (Title, Items, VoteResult, Multiple, inIndex) VALUES (?,?,?,?,?)", title, items, result, multiple, inIndex);
		}

		public void UpdatePoll(int id, string title, string items, string result, bool multiple, bool inIndex)
		{
			DbHelper.ExecuteNonQuery("UPDATE Poll SET Title=?, Items=?, VoteResult=?, Multiple=?, inIndex=? WHERE PollID=?", title, items, result, multiple, inIndex, id);
		}

		public void DeletePoll(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM Poll WHERE PollID=?", id);
		}

		/// <summary>An absent poll gives empty details.</summary>
		public PollDetails GetPollDetails(int id)
		{
			PollDetails poll = new PollDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT PollID, Title, Items, Multiple, inIndex FROM Poll WHERE PollID=?", id);
			if (reader.Read())
			{
				poll.PollID = reader.GetInt32(0);
				poll.Title = reader["Title"].ToString();
				poll.Items = reader["Items"].ToString();
				poll.Multiple = reader.GetBoolean(3);
				poll.inIndex = reader.GetBoolean(4);
			}
			reader.Close();
			return poll;
		}

		/// <summary>The newest poll first.</summary>
		public OleDbDataReader GetPolls()
		{
			return DbHelper.ExecuteReader("SELECT PollID, Title, Items, VoteResult, Multiple, inIndex FROM Poll ORDER BY PollID DESC");
		}

		/// <summary>Lets voters tick several choices (1) or one (0).</summary>
		public void UpdatePollMultiple(int id, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE Poll SET Multiple=? WHERE PollID=?", status == 1, id);
		}

		/// <summary>Shows the poll on the home page (1) or not (0).</summary>
		public void UpdatePollinIndex(int id, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE Poll SET inIndex=? WHERE PollID=?", status == 1, id);
		}
	}
}
