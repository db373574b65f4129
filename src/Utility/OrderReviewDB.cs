using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// The customers' messages about their orders, and the shop's replies (Reply, "" until answered).
	/// </summary>
	public class OrderReviewDB
	{
		/// <summary>Every message, newest first, with the member's name (MemberName).</summary>
		public DataTable GetOrderReviewsTable()
		{
			return DbHelper.ExecuteTable("SELECT r.OrderReviewID, r.OrderID, r.MemberID, r.Body, r.Reply, r.AddTime, m.Name AS MemberName"
				+ " FROM OrderReviews r LEFT JOIN Members m ON r.MemberID=m.MemberID ORDER BY r.OrderReviewID DESC");
		}

		/// <summary>A member's messages that have a reply: column 1 the OrderID, column 3 the message.</summary>
		public OleDbDataReader GetOrderReviewsReply(int memberID)
		{
			return DbHelper.ExecuteReader("SELECT OrderReviewID, OrderID, MemberID, Body, Reply, AddTime FROM OrderReviews"
				+ " WHERE MemberID=? AND IFNULL(Reply,'')<>'' ORDER BY OrderReviewID DESC", memberID);
		}

		/// <summary>How many messages have no reply yet.</summary>
		public int GetOrderReviewsNoReply()
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM OrderReviews WHERE IFNULL(Reply,'')=''");
		}

		public void UpdateOrderReview(int id, string body, string reply)
		{
			DbHelper.ExecuteNonQuery("UPDATE OrderReviews SET Body=?, Reply=? WHERE OrderReviewID=?", body, reply, id);
		}

		public void DeleteOrderReview(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM OrderReviews WHERE OrderReviewID=?", id);
		}
	}
}
