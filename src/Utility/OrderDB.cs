using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class OrderDetails
	{
		public int OrderID;
		public string OrderNo = "";
		public int MemberID;
		public string BuyerName = "";
		public string BuyerAddress = "";
		public string BuyerPostalcode = "";
		public string BuyerPhone = "";
		public string BuyerEmail = "";
		public int ShippingID;
		public int PaymentType;
		public decimal TotalPrice;
		public decimal AdvancePayment;
		public bool IsConfirmed;
		public int PayStatus;
		public int ShippingStatus;
		public bool IsFinished;
		public bool IsCancelled;
	}

	/// <summary>
	/// Orders, their items (OrderProducts) and the options chosen for each item (OrderProductItems).
	/// PaymentType is the order's PaymentID; PayStatus 0 is unpaid, 2 paid. The sales figures leave
	/// cancelled orders out.
	/// </summary>
	public class OrderDB
	{
		public OrderDetails GetOrderDetails(int orderID)
		{
			OrderDetails order = new OrderDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM Orders WHERE OrderID=?", orderID);
			if (reader.Read())
			{
				order.OrderID = (int)reader["OrderID"];
				order.OrderNo = reader["OrderNo"].ToString();
				order.MemberID = (int)reader["MemberID"];
				order.BuyerName = reader["BuyerName"].ToString();
				order.BuyerAddress = reader["BuyerAddress"].ToString();
				order.BuyerPostalcode = reader["BuyerPostalcode"].ToString();
				order.BuyerPhone = reader["BuyerPhone"].ToString();
				order.BuyerEmail = reader["BuyerEmail"].ToString();
				order.ShippingID = (int)reader["ShippingID"];
				order.PaymentType = (int)reader["PaymentType"];
				order.TotalPrice = (decimal)reader["TotalPrice"];
				order.AdvancePayment = (decimal)reader["AdvancePayment"];
				order.IsConfirmed = (bool)reader["IsConfirmed"];
				order.PayStatus = (int)reader["PayStatus"];
				order.ShippingStatus = (int)reader["ShippingStatus"];
				order.IsFinished = (bool)reader["IsFinished"];
				order.IsCancelled = (bool)reader["IsCancelled"];
			}
			reader.Close();
			return order;
		}

		public string GetOrderNo(int orderID)
		{
			object orderNo = DbHelper.ExecuteScalar("SELECT OrderNo FROM Orders WHERE OrderID=?", orderID);
			return orderNo == null ? "" : orderNo.ToString();
		}

		/// <summary>The latest orders, newest first.</summary>
		public OleDbDataReader GetNewOrders(int top)
		{
			return DbHelper.ExecuteReader("SELECT * FROM Orders ORDER BY OrderDate DESC, OrderID DESC LIMIT ?", top);
		}

		/// <summary>An order's items: OrderProductID, OrderID, ProductID, ProductName, Price, Quantity, IsDiscount (1 or 0).</summary>
		public OleDbDataReader GetOrderItems(int orderID)
		{
			return DbHelper.ExecuteReader("SELECT OrderProductID, OrderID, ProductID, ProductName, Price, Quantity, IsDiscount"
				+ " FROM OrderProducts WHERE OrderID=? ORDER BY OrderProductID", orderID);
		}

		/// <summary>The options chosen for one item: column 4 the option, column 5 its extra charge.</summary>
		public OleDbDataReader GetOrderProductItems(int orderProductID)
		{
			return DbHelper.ExecuteReader("SELECT OrderProductItemID, OrderProductID, OrderID, FieldName, ItemName, AddPrice"
				+ " FROM OrderProductItems WHERE OrderProductID=? ORDER BY OrderProductItemID", orderProductID);
		}

		public DataTable GetOrdersTable(int memberID)
		{
			return DbHelper.ExecuteTable("SELECT * FROM Orders WHERE MemberID=? ORDER BY OrderID DESC", memberID);
		}

		public DataTable GetOrdersTable(string orderNo)
		{
			return DbHelper.ExecuteTable("SELECT * FROM Orders WHERE OrderNo=? ORDER BY OrderID DESC", orderNo);
		}

		public DataTable GetOrdersTable(int memberID, string orderNo)
		{
			return DbHelper.ExecuteTable("SELECT * FROM Orders WHERE MemberID=? AND OrderNo=? ORDER BY OrderID DESC", memberID, orderNo.Trim());
		}

		/// <summary>Sets the pay status and adds memo to the order's memo.</summary>
		public void UpdateOrderPayStatus(int orderID, int payStatus, string memo)
		{
			DbHelper.ExecuteNonQuery("UPDATE Orders SET PayStatus=?, Memo=IFNULL(Memo,'')||? WHERE OrderID=?", payStatus, memo, orderID);
		}

		/// <summary>The orders placed on the day day days before today (0 = today), cancelled ones left out.</summary>
		public int GetOrderCount(int day)
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Orders WHERE date(OrderDate)=? AND IsCancelled=0", Day(day));
		}

		/// <summary>The turnover of that day: the total of its orders, cancelled ones left out.</summary>
		public decimal GetSellTotal(int day)
		{
			return Sum(DbHelper.ExecuteScalar("SELECT SUM(TotalPrice) FROM Orders WHERE date(OrderDate)=? AND IsCancelled=0", Day(day)));
		}

		/// <summary>The turnover of every order placed in the hour hour (0 to 23) of its day, cancelled ones left out.</summary>
		public decimal GetTimeSellTotal(int hour)
		{
			return Sum(DbHelper.ExecuteScalar("SELECT SUM(TotalPrice) FROM Orders WHERE CAST(strftime('%H', OrderDate) AS INTEGER)=? AND IsCancelled=0", hour));
		}

		private static string Day(int day)
		{
			return DateTime.Today.AddDays(-day).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
		}

		// SUM over DECIMAL comes back as a double, or null when no order counts
		private static decimal Sum(object total)
		{
			return (total == null || total == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(total), 2);
		}
	}
}
