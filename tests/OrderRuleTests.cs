/*
 * Unit tests for the order, currency and review data classes and for the payment-gateway signing
 * helpers. They run against the shared "Rules" database fixture. Order inserts raw rows so each
 * test can set exact amounts, dates and cancel flags. The sales and count tests read their
 * baselines before inserting anything, so they hold however many rows other tests have left in the
 * shared database.
 */
using System;
using cn.com.chinabank.CBSecurity;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	[Collection("Rules")]
	public class OrderRuleTests
	{
		/// <summary>
		/// The fixture is shared with every test in the "Rules" collection, so rows added here stay
		/// visible to the others.
		/// </summary>
		private RulesFixture db;

		public OrderRuleTests(RulesFixture db)
		{
			this.db = db;
		}

		private int Order(decimal total, decimal advance, DateTime date, bool cancelled = false)
		{
			// Writes the date as "yyyy-MM-dd HH:mm:ss" text and gets the new OrderID back from
			// last_insert_rowid() in the same call. Every row uses member 1 and order number R6.
			return Convert.ToInt32(db.Sql("INSERT INTO Orders (OrderNo, MemberID, TotalPrice, AdvancePayment, OrderDate, IsCancelled) VALUES ('R6', 1, ?, ?, ?, ?); SELECT last_insert_rowid()",
				total, advance, date.ToString("yyyy-MM-dd HH:mm:ss"), cancelled));
		}

		[Fact]
		public void GatewaysAreSignedWithTheKeyByMD5()
		{
			// getMD5 returns uppercase hex. The next line shows that verifyMD5 still accepts the
			// same hash in lowercase, so the comparison ignores case.
			Assert.Equal("900150983CD24FB0D6963F7D28E17F72", MD5Util.getMD5("abc"));
			Assert.True(MD5Util.verifyMD5("abc", "900150983cd24fb0d6963f7d28e17f72"));
			Assert.False(MD5Util.verifyMD5("abd", "900150983CD24FB0D6963F7D28E17F72"));

			string url = new OnlinePayments().GetAliPayUrl("2088", "key", "0001", "订单：A1的费用", "body", "A1", "99.00", "0.00", "0.00", 7);
			Assert.StartsWith(OnlinePayments.AliPayGateway + "?_input_charset=utf-8&body=body&discount=0.00&extra_common_param=7&", url);
			// The signed text is the query up to "&sign=", unescaped, so the subject is compared
			// as the Chinese text rather than its percent-encoding.
			string query = url.Substring(url.IndexOf('?') + 1);
			string signed = Uri.UnescapeDataString(query.Substring(0, query.IndexOf("&sign=")));
			Assert.Contains("&out_trade_no=A1&partner=2088&payment_type=0001&price=99.00&", signed);
			Assert.Contains("&subject=订单：A1的费用", signed);
			// The signature is the 32-character MeltaRoMD5 of the sorted parameter string with the
			// key appended, and sign_type is always last. Changing only the key on the next line
			// must change the URL.
			Assert.EndsWith("&sign=" + new MeltaRoMD5().MD5Encrypt(signed + "key", 32) + "&sign_type=MD5", url);
			Assert.NotEqual(url, new OnlinePayments().GetAliPayUrl("2088", "other", "0001", "订单：A1的费用", "body", "A1", "99.00", "0.00", "0.00", 7));
		}

		[Fact]
		public void OrdersKeepTheirAmountsAndPaymentsAreLogged()
		{
			OrderDB orders = new OrderDB();
			int id = Order(88.80m, 8.80m, DateTime.Now);
			OrderDetails order = orders.GetOrderDetails(id);
			// The amount left to pay is the total minus the advance: 88.80 − 8.80 = 80.00.
			Assert.Equal(80.00m, order.TotalPrice - order.AdvancePayment);
			Assert.Equal(0, order.PayStatus);
			Assert.Equal("R6", orders.GetOrderNo(id));

			// Paying twice keeps status 2 and appends each note to Memo in call order. It never
			// replaces the earlier note.
			orders.UpdateOrderPayStatus(id, 2, "first<br>");
			orders.UpdateOrderPayStatus(id, 2, "second<br>");
			Assert.Equal(2, orders.GetOrderDetails(id).PayStatus);
			Assert.Equal("first<br>second<br>", db.Sql("SELECT Memo FROM Orders WHERE OrderID=?", id));
		}

		[Fact]
		public void DaysAndHoursSumTheirOrdersButNotCancelledOnes()
		{
			OrderDB orders = new OrderDB();
			DateTime day = DateTime.Today.AddDays(-5);
			// Baselines are read first so that rows from other tests sharing the database don't
			// affect the deltas.
			int count = orders.GetOrderCount(5);
			decimal sales = orders.GetSellTotal(5), hour = orders.GetTimeSellTotal(14), nextHour = orders.GetTimeSellTotal(15);

			Order(10.10m, 0m, day.AddHours(14));
			// 14:59 still falls in hour 14, and the 5 advance does not reduce sales. Hour 14 gains
			// 10.10 + 20.20 = 30.30.
			Order(20.20m, 5m, day.AddHours(14).AddMinutes(59));
			// The cancelled 500 order must be left out of both the count and the sums.
			Order(500m, 0m, day.AddHours(14), true);
			// This order is dated one day earlier, so it adds nothing to day 5. It still adds 1 to
			// hour 15, because hourly totals span every date.
			Order(1m, 0m, day.AddDays(-1).AddHours(15));

			Assert.Equal(count + 2, orders.GetOrderCount(5));
			Assert.Equal(sales + 30.30m, orders.GetSellTotal(5));
			Assert.Equal(hour + 30.30m, orders.GetTimeSellTotal(14));
			Assert.Equal(nextHour + 1m, orders.GetTimeSellTotal(15));
		}

		[Fact]
		public void OneCurrencyIsTheDefault()
		{
			CurrencyDB currencies = new CurrencyDB();
			int usd = currencies.AddCurrency("美元", "USD", "U.S.＄", 0.14m, false);
			Assert.Equal(0.14m, currencies.GetCurrencyDetails(usd).Rate);
			currencies.SetDefaultCurrency(usd);
			Assert.Equal("U.S.＄", currencies.GetDefaultCurrencySign());
			Assert.Equal(1, Convert.ToInt32(db.Sql("SELECT COUNT(*) FROM Currency WHERE IsDefault=1")));
			// Currency 1 is made the default again before the new one is deleted, so tests sharing
			// the database still see "￥" as the sign.
			currencies.SetDefaultCurrency(1);
			currencies.DeleteCurrency(usd);
			Assert.Equal("￥", currencies.GetDefaultCurrencySign());
		}

		[Fact]
		public void MessagesWithoutReplyAreCounted()
		{
			OrderReviewDB reviews = new OrderReviewDB();
			int waiting = reviews.GetOrderReviewsNoReply();
			db.Sql("INSERT INTO OrderReviews (OrderID, MemberID, Body, Reply) VALUES (1, 1, 'where?', '')");
			int id = Convert.ToInt32(db.Sql("SELECT MAX(OrderReviewID) FROM OrderReviews"));
			Assert.Equal(waiting + 1, reviews.GetOrderReviewsNoReply());
			// Filling in a reply takes the message out of the no-reply count, which the test
			// compares against the baseline read at the start.
			reviews.UpdateOrderReview(id, "where?", "on its way");
			Assert.Equal(waiting, reviews.GetOrderReviewsNoReply());
		}
	}
}
