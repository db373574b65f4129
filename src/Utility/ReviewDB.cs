using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class ReviewDetails
	{
		public int ReviewID;
		public int ProductID;
		public int MemberID;
		public string Email = "";
		public string Body = "";
		public string Reply = "";
		public int Score;
		/// <summary>1 when the entry is approved (shown), else 0.</summary>
		public int Status;
		public DateTime AddTime;
	}

	/// <summary>
	/// Product reviews and guestbook entries, in one table: a guestbook entry has ProductID 0.
	/// An entry without a reply is awaiting an answer.
	/// </summary>
	public class ReviewDB
	{
		private const string Select = "SELECT ReviewID, ProductID, MemberID, Email, Body, Reply, Score, Status, AddTime FROM Reviews ";

		public void DeleteReview(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM Reviews WHERE ReviewID=?", id);
		}

		public DataTable GetGuest()
		{
			return DbHelper.ExecuteTable(Select + "WHERE ProductID=0 ORDER BY ReviewID DESC");
		}

		public int GetGuestNoReply()
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Reviews WHERE ProductID=0 AND (Reply IS NULL OR Reply='')");
		}

		public int GetProductReviewsNoReply()
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Reviews WHERE ProductID<>0 AND (Reply IS NULL OR Reply='')");
		}

		public DataTable GetProductReviewsTable()
		{
			return DbHelper.ExecuteTable(Select + "WHERE ProductID<>0 ORDER BY ReviewID DESC");
		}

		public ReviewDetails GetReviewDetails(int id)
		{
			ReviewDetails review = new ReviewDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader(Select + "WHERE ReviewID=?", id);
			if (reader.Read())
			{
				review.ReviewID = reader.GetInt32(0);
				review.ProductID = reader.GetInt32(1);
				review.MemberID = reader.GetInt32(2);
				review.Email = reader[3].ToString();
				review.Body = reader[4].ToString();
				review.Reply = reader[5].ToString();
				review.Score = reader.GetInt32(6);
				review.Status = reader.GetInt32(7);
				if (!reader.IsDBNull(8)) review.AddTime = reader.GetDateTime(8);
			}
			reader.Close();
			return review;
		}

		public void UpdateReview(int id, string body, string reply, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE Reviews SET Body=?, Reply=?, Status=? WHERE ReviewID=?", body, reply, status, id);
		}
	}
}
