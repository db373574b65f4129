using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class AdvancePaymentDetails
	{
		public int PaymentID;
		public int MemberID;
		public decimal AdvancePayment;
		public string Remark = "";
		public string DoPeople = "";
		public DateTime AddTime;
	}

	/// <summary>
	/// Deposits ("advance payments") that the shop records for its members. The member's balance is
	/// Members.AdvancePayment, which the pages change through MemberDB.UpdateMemberAdvancePayment.
	/// </summary>
	public class AdvancePaymentDB
	{
		private const string Select = "SELECT a.PaymentID, a.MemberID, m.Name, a.AdvancePayment, a.Remark, a.DoPeople, a.AddTime FROM AdvancePayments a LEFT JOIN Members m ON a.MemberID=m.MemberID";

		/// <summary>doPeople is the name of whoever recorded it.</summary>
		public void AddAdvancePayment(int memberID, decimal amount, string remark, string doPeople, DateTime addTime)
		{
			DbHelper.ExecuteNonQuery("INSERT INTO AdvancePayments (MemberID, AdvancePayment, Remark, DoPeople, AddTime) VALUES (?,?,?,?,?)",
				memberID, amount, remark, doPeople, addTime);
		}

		public void DeleteAdvancePayment(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM AdvancePayments WHERE PaymentID=?", id);
		}

		public AdvancePaymentDetails GetAdvancePaymentDetails(int id)
		{
			AdvancePaymentDetails payment = new AdvancePaymentDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM AdvancePayments WHERE PaymentID=?", id);
			if (reader.Read())
			{
				payment.PaymentID = (int)reader["PaymentID"];
				payment.MemberID = (int)reader["MemberID"];
				payment.AdvancePayment = (decimal)reader["AdvancePayment"];
				payment.Remark = reader["Remark"].ToString();
				payment.DoPeople = reader["DoPeople"].ToString();
				payment.AddTime = (DateTime)reader["AddTime"];
			}
			reader.Close();
			return payment;
		}

		/// <summary>Every deposit, newest first: PaymentID, MemberID, Name (the member's), AdvancePayment, Remark, DoPeople, AddTime.</summary>
		public DataTable GetPaymentsTable()
		{
			return DbHelper.ExecuteTable(Select + " ORDER BY a.PaymentID DESC");
		}

		/// <summary>One member's deposits, as GetPaymentsTable().</summary>
		public DataTable GetPaymentsTable(int memberID)
		{
			return DbHelper.ExecuteTable(Select + " WHERE a.MemberID=? ORDER BY a.PaymentID DESC", memberID);
		}
	}
}
