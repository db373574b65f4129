using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class PaymentDetails
	{
		public string Name = "";
		public int InterfaceID;
		public string UserID = "";
		public string PrivateKey = "";
		public string SupportCoins = "";
		public string Description = "";
	}

	/// <summary>
	/// Payment methods. InterfaceID: 1 cash on delivery, 2 AliPay, 3 ChinaBank, 4 PayPal, 5 贝宝,
	/// 6 ChinaBank international, 7 99bill. UserID is the merchant ID (the e-mail for 4 and 5);
	/// SupportCoins the currency codes ("CNY,USD"); Status 1 in use, 0 not.
	/// </summary>
	public class PaymentDB
	{
		public OleDbDataReader GetPayments()
		{
			return DbHelper.ExecuteReader("SELECT PaymentID, Name, InterfaceID, UserID, SupportCoins, Description, Status FROM Payment ORDER BY PaymentID");
		}

		public PaymentDetails GetPaymentDetails(int id)
		{
			PaymentDetails payment = new PaymentDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM Payment WHERE PaymentID=?", id);
			if (reader.Read())
			{
				payment.Name = reader["Name"].ToString();
				payment.InterfaceID = (int)reader["InterfaceID"];
				payment.UserID = reader["UserID"].ToString();
				payment.PrivateKey = reader["PrivateKey"].ToString();
				payment.SupportCoins = reader["SupportCoins"].ToString();
				payment.Description = reader["Description"].ToString();
			}
			reader.Close();
			return payment;
		}

		/// <summary>The new payment method's ID.</summary>
		public int AddPayment(string name, int interfaceID, string userID, string privateKey, string supportCoins, string description, int status)
		{
			return DbHelper.Insert("INSERT INTO Payment (Name, InterfaceID, UserID, PrivateKey, SupportCoins, Description, Status) VALUES (?, ?, ?, ?, ?, ?, ?)",
				name, interfaceID, userID, privateKey, supportCoins, description, status);
		}

		/// <summary>The number of rows changed.</summary>
		public int UpdatePayment(int id, string name, int interfaceID, string userID, string privateKey, string supportCoins, string description)
		{
			return DbHelper.ExecuteNonQuery("UPDATE Payment SET Name=?, InterfaceID=?, UserID=?, PrivateKey=?, SupportCoins=?, Description=? WHERE PaymentID=?",
				name, interfaceID, userID, privateKey, supportCoins, description, id);
		}

		public void ChangePaymentStatus(int id, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE Payment SET Status=? WHERE PaymentID=?", status, id);
		}

		public void DeletePayment(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM Payment WHERE PaymentID=?", id);
		}
	}
}
