/*
 * End-to-end tests that drive the site through a Browser and seed data directly with SQL through
 * the shared "Site" fixture. They cover the customer's checkout page and the payment form it
 * writes for each gateway, the PayPal cart postback and ChinaBank's payment notice. They also
 * cover the member order list and the admin message and sales pages. Helpers insert members,
 * payment methods and orders with exact amounts, then assertions read the rendered HTML or query
 * the database. The same database is shared, so tests use distinct names and order numbers, or
 * compare against baselines read beforehand.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using cn.com.chinabank.CBSecurity;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>The customer's order pages and the shop's order pages.</summary>
	[Collection("Site")]
	public class OrderTests
	{
		private SiteFixture site;

		public OrderTests(SiteFixture site)
		{
			this.site = site;
		}

		/// <summary>A member, signed in; its ID comes back in id.</summary>
		private Browser Member(string name, out int id)
		{
			// Stores the 16-character MeltaRoMD5 of "pw" as the password, so signing in with "pw"
			// succeeds. Then it signs in, asking to return to /templates.aspx.
			id = Convert.ToInt32(site.Sql("INSERT INTO Members (Name, Password, AddDate, Birthday, LastLog) VALUES (?, ?, '2026-01-01', '2026-01-01', '2026-01-01'); SELECT last_insert_rowid()",
				name, new MeltaRoMD5().MD5Encrypt("pw", 16)));
			Browser browser = site.NewBrowser();
			browser.SignIn(name, "pw", "/templates.aspx");
			return browser;
		}

		private int Payment(string name, int interfaceID, string userID, string key)
		{
			// InterfaceID decides which gateway form CheckoutSucc writes. These tests use 2, 3, 4,
			// 6 and 7, while the existing payment 1 is shown as cash on delivery.
			return Convert.ToInt32(site.Sql("INSERT INTO Payment (Name, InterfaceID, UserID, PrivateKey) VALUES (?, ?, ?, ?); SELECT last_insert_rowid()", name, interfaceID, userID, key));
		}

		private int Order(string orderNo, int memberID, int paymentID, decimal total, decimal advance, string date = null, bool cancelled = false)
		{
			// A null date means now, formatted as "yyyy-MM-dd HH:mm:ss" text like the other rows.
			return Convert.ToInt32(site.Sql("INSERT INTO Orders (OrderNo, MemberID, BuyerName, BuyerAddress, BuyerEmail, PaymentType, TotalPrice, AdvancePayment, OrderDate, IsCancelled)"
				+ " VALUES (?, ?, 'Li Lei', 'Road 1', 'li@example.com', ?, ?, ?, ?, ?); SELECT last_insert_rowid()",
				orderNo, memberID, paymentID, total, advance, date ?? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), cancelled));
		}

		private static string Field(string html, string name)
		{
			// Reads a hidden field written as name=X value='…'. When the field is absent, the
			// failed match gives an empty string rather than throwing.
			return Regex.Match(html, "name=" + name + " value='([^']*)'").Groups[1].Value;
		}

		[Fact]
		public void CheckoutSuccShowsTheOwnersOrderWithWhatIsLeftToPay()
		{
			int member;
			Browser buyer = Member("o6-buyer1", out member);
			int order = Order("O6-100", member, 1, 120.50m, 20m);
			// One discounted line of 2 × 50.25, with an XL option that adds 5.
			int item = Convert.ToInt32(site.Sql("INSERT INTO OrderProducts (OrderID, ProductName, Price, Quantity, IsDiscount) VALUES (?, 'T-shirt', 50.25, 2, 1); SELECT last_insert_rowid()", order));
			site.Sql("INSERT INTO OrderProductItems (OrderProductID, OrderID, FieldName, ItemName, AddPrice) VALUES (?, ?, 'Size', 'XL', 5)", item, order);

			string html = buyer.Get("/CheckoutSucc.aspx?OrderID=" + order);
			Assert.Contains("T-shirt", html);
			Assert.Contains("XL(Extra charge: 5 )", html);
			Assert.Contains("[Not confirmed][Not paid][Not shipped][Not finished]", html);
			Assert.Contains("Cash on delivery", html);
			// The amount due is the total minus the advance: 120.50 − 20 = 100.50.
			Assert.Contains("<b>￥100.50</b>", html);
			// Cash on delivery keeps the pay area hidden and writes no payment form.
			Assert.Contains("display:none", html);
			Assert.DoesNotContain("<form id=frmPay", html);
		}

		[Fact]
		public void CheckoutSuccWritesThePaymentFormOfEachGateway()
		{
			int member;
			Browser buyer = Member("o6-buyer2", out member);
			int order = Order("O6-AP", member, Payment("AliPay", 2, "p1", "k1"), 120m, 21m);
			string html = buyer.Get("/CheckoutSucc.aspx?OrderID=" + order);
			// Takes the whole gateway URL out of the form's unquoted action attribute.
			string url = Regex.Match(html, "action=(https://www.alipay.com/[^>]*)>").Groups[1].Value;
			// the order's own values, in the gateway's sorted order, signed with the partner's key
			string subject = "订单：O6-AP的费用";
			string signed = "_input_charset=utf-8&body=" + subject + "&discount=0.00&extra_common_param=" + order + "&logistics_fee=0.00&logistics_payment=SELLER_PAY"
				+ "&logistics_type=EXPRESS&out_trade_no=O6-AP&partner=p1&payment_type=0001&price=99.00&quantity=1&seller_id=p1&service=trade_create_by_buyer&subject=" + subject;
			Assert.Contains("&extra_common_param=" + order + "&", url);
			Assert.Contains("&out_trade_no=O6-AP&", url);
			Assert.Contains("&price=99.00&", url);
			// The expected signature is the lowercase MD5 of the sorted string followed by the key
			// k1. The price 99.00 is 120 − 21, the amount still owed.
			Assert.EndsWith("&sign=" + MD5Util.getMD5(signed + "k1").ToLower() + "&sign_type=MD5", url);

			order = Order("O6-CB", member, Payment("ChinaBank", 3, "m1", "key1"), 88.80m, 8.80m);
			html = buyer.Get("/CheckoutSucc.aspx?OrderID=" + order);
			Assert.Contains("action=https://pay3.chinabank.com.cn/PayGate", html);
			// The gateway is asked only for what is left: 88.80 − 8.80 = 80.00.
			Assert.Equal("80.00", Field(html, "v_amount"));
			Assert.EndsWith("/ChinaBankReceive.aspx?OrderID=" + order, Field(html, "v_url"));
			Assert.EndsWith("-" + order, Field(html, "v_oid"));
			// The signature input is the amount with a 0 appended ("80.000"), then the order id,
			// merchant id, return URL and key.
			Assert.Equal(MD5Util.getMD5("80.000" + Field(html, "v_oid") + "m1" + Field(html, "v_url") + "key1"), Field(html, "v_md5info"));

			html = buyer.Get("/CheckoutSucc.aspx?OrderID=" + Order("O6-CI", member, Payment("ChinaBank intl", 6, "m2", "key2"), 60m, 0m));
			// The international interface adds a fixed bankid field but is signed the same way as
			// interface 3.
			Assert.Equal("3D", Field(html, "bankid"));
			Assert.Equal(MD5Util.getMD5("60.000" + Field(html, "v_oid") + "m2" + Field(html, "v_url") + "key2"), Field(html, "v_md5info"));

			html = buyer.Get("/CheckoutSucc.aspx?OrderID=" + Order("O6-PP", member, Payment("PayPal", 4, "shop@example.com", ""), 50m, 0m));
			Assert.Contains("action=https://www.paypal.com/cgi-bin/webscr", html);
			Assert.Contains("name=business value=shop@example.com>", html);
			Assert.Contains("name=amount value=50.00>", html);

			html = buyer.Get("/CheckoutSucc.aspx?OrderID=" + Order("O6-99", member, Payment("99bill", 7, "b1", "bk1"), 70m, 0m));
			string merchantUrl = Field(html, "merchant_url");
			// The 99bill mac is the MD5 of a name=value chain that ends with the merchant key. It
			// uses the full 70.00 because there is no advance.
			Assert.Equal(MD5Util.getMD5("merchant_id=b1&orderid=O6-99&amount=70.00&merchant_url=" + merchantUrl + "&merchant_key=bk1"), Field(html, "mac"));
		}

		[Fact]
		public void CheckoutSuccRefusesOtherMembersAndVisitors()
		{
			int owner, other;
			Member("o6-owner", out owner);
			Browser stranger = Member("o6-stranger", out other);
			int order = Order("O6-SECRET", owner, 1, 10m, 0m);
			// Both a signed-in member who is not the owner and a browser with no session must get
			// the sign-in alert, and the order number must not leak.
			foreach (Browser browser in new Browser[] { stranger, site.NewBrowser() })
			{
				string html = browser.Get("/CheckoutSucc.aspx?OrderID=" + order);
				Assert.Contains("alert(\"Please sign in first\")", html);
				Assert.Contains("window.close()", html);
				Assert.DoesNotContain("O6-SECRET", html);
			}
		}

		[Fact]
		public void PayPalCartButtonSendsTheOrderAsACart()
		{
			int member;
			Browser buyer = Member("o6-buyer3", out member);
			int order = Order("O6-CART", member, Payment("PayPal cart", 4, "shop@example.com", ""), 30m, 5m);
			// Loads the page first so the postback carries its form state.
			buyer.Get("/CheckoutSucc.aspx?OrderID=" + order);
			string html = buyer.PostBack(button: "UploadCompleteCartButton1");
			// The cart form is written before the page's own <html>, so only that prefix is
			// checked.
			string cart = html.Substring(0, html.IndexOf("<html>"));
			Assert.Contains("value=\"_cart\"", cart);
			Assert.Contains("name=\"item_name_1\" value=\"OrderNo:O6-CART\"", cart);
			Assert.Contains("name=\"on0_1\" value=\"Member:o6-buyer3\"", cart);
			// The cart charges only what is still owed: 30 − 5 = 25.00.
			Assert.Contains("name=\"amount_1\" value=\"25.00\"", cart);
			Assert.Contains("name=\"custom\" value=\"" + order + "\"", cart);
			Assert.Contains("name=\"first_name\" value=\"Li Lei\"", cart);

			// no cart once signed out, nor for another member's order
			buyer.Get("/CheckoutSucc.aspx?OrderID=" + order);
			Browser visitor = site.NewBrowser();
			// The visitor posts the buyer's page but has no session. It must get a normal 200 page
			// without the cart.
			visitor.Url = buyer.Url;
			visitor.Html = buyer.Html;
			Assert.DoesNotContain("frmPayPalCart", visitor.PostBack(button: "UploadCompleteCartButton1"));
			Assert.Equal(200, visitor.Status);
			// Points the buyer's form at an order owned by member 1, so a signed-in member cannot
			// get a cart for someone else's order.
			buyer.Html = buyer.Html.Replace("OrderID=" + order + "\"", "OrderID=" + Order("O6-THEIRS", 1, 1, 30m, 0m) + "\"");
			Assert.DoesNotContain("frmPayPalCart", buyer.PostBack(button: "UploadCompleteCartButton1"));
		}

		[Fact]
		public void ChinaBankReceiveMarksAnOrderPaidOnlyWithItsSignature()
		{
			int payment = Payment("ChinaBank rcv", 3, "m3", "key3");
			int order = Order("O6-RCV", 1, payment, 88.80m, 8.80m);
			// first a notice signed for another order of the same amount
			string oid = "T-" + Order("O6-RCV2", 1, payment, 88.80m, 8.80m);
			Browser bank = site.NewBrowser();
			Func<string, string, string, string> receive = (status, amount, sign) => bank.Get("/ChinaBankReceive.aspx?OrderID=" + order
				+ "&v_oid=" + oid + "&v_pstatus=" + status + "&v_amount=" + amount + "&v_moneytype=0&v_md5str=" + (sign ?? MD5Util.getMD5(oid + status + amount + "0key3")));
			// The signature is valid but belongs to O6-RCV2, so it must be rejected for this
			// OrderID.
			Assert.Contains("MD5校验码错误！", receive("20", "80.00", null));
			oid = "T-" + order;

			// A signature computed over some other string is rejected.
			Assert.Contains("MD5校验码错误！", receive("20", "80.00", MD5Util.getMD5("T12080.000wrong")));
			// 88.80 is the full total, not the 80.00 still owed, so the signature built with it
			// fails the check.
			Assert.Contains("MD5校验码错误！", receive("20", "88.80", null));
			// Status 30 is answered as a failed payment, and none of these four notices changes
			// PayStatus from 0.
			Assert.Contains("支付失败!", receive("30", "80.00", null));
			Assert.Equal(0, Convert.ToInt32(site.Sql("SELECT PayStatus FROM Orders WHERE OrderID=?", order)));

			// Only a correctly signed notice with status 20 marks the order paid (2) and writes
			// the transaction number into Memo.
			Assert.Contains("支付成功!", receive("20", "80.00", null));
			Assert.Equal(2, Convert.ToInt32(site.Sql("SELECT PayStatus FROM Orders WHERE OrderID=?", order)));
			Assert.Contains("本次在线交易号:" + oid + ",", (string)site.Sql("SELECT Memo FROM Orders WHERE OrderID=?", order));
		}

		[Fact]
		public void MyOrdersListsTheMembersOrdersAndFindsOneByNumber()
		{
			int member, other;
			Browser buyer = Member("o6-buyer4", out member);
			Member("o6-other4", out other);
			site.Sql("INSERT INTO Shipping (Name) VALUES ('O6 Express')");
			int first = Order("O6-MY1", member, 1, 40m, 15m);
			Order("O6-MY2", member, 1, 12m, 0m);
			Order("O6-NOTMINE", other, 1, 1m, 0m);
			// Marks the first order confirmed and paid and gives it the newest shipping method, so
			// its row shows those values.
			site.Sql("UPDATE Orders SET ShippingID=(SELECT MAX(ShippingID) FROM Shipping), IsConfirmed=1, PayStatus=2 WHERE OrderID=?", first);

			string html = buyer.Get("/MyOrders.aspx");
			Assert.Contains("O6-MY2", html);
			Assert.DoesNotContain("O6-NOTMINE", html);
			// The shown amount is what remains after the advance: 40 − 15 = 25.00.
			Assert.Matches("O6-MY1</a></td><td>[^<]*</td><td>O6 Express</td><td>Cash on delivery</td><td>25.00</td><td>\\[Confirmed\\]\\[Paid\\]", html);

			html = buyer.Get("/MyOrders.aspx?OrderNo=O6-MY2");
			Assert.Contains("O6-MY2", html);
			Assert.DoesNotContain("O6-MY1", html);

			Browser visitor = site.NewBrowser();
			visitor.Get("/MyOrders.aspx");
			// Without a session the page redirects to the login page, with a ReturnUrl back to the
			// order list.
			Assert.Contains("Login.aspx?ReturnUrl=/MyOrders.aspx", visitor.Url);
		}

		[Fact]
		public void OrderReviewRepliesToEditsAndDeletesMessages()
		{
			int member;
			Member("o6-writer", out member);
			int order = Order("O6-MSG", member, 1, 5m, 0m);
			site.Sql("INSERT INTO OrderReviews (OrderID, MemberID, Body, Reply, AddTime) VALUES (?, ?, 'Where is my parcel?', '', datetime('now'))", order, member);
			int review = Convert.ToInt32(site.Sql("SELECT MAX(OrderReviewID) FROM OrderReviews"));

			Browser admin = site.NewBrowser();
			string html = admin.SignIn("admin", "admin", "/Admin/OrderReview.aspx");
			Assert.Contains("<td>O6-MSG</td><td>o6-writer</td>", html);
			// Acts on the first row, which the test relies on being the message it just added.
			admin.PostBack(eventTarget: admin.PostBackTarget("Reply / edit", 0));
			admin.PostBack(new Dictionary<string, string> { { admin.FieldName("txtBody"), "Where is my red parcel?" }, { admin.FieldName("txtReply"), "It left today" } },
				eventTarget: admin.PostBackTarget("Save", 0));
			Assert.Contains("It left today", admin.Html);
			Assert.Equal("It left today", site.Sql("SELECT Reply FROM OrderReviews WHERE OrderReviewID=?", review));
			Assert.Equal("Where is my red parcel?", site.Sql("SELECT Body FROM OrderReviews WHERE OrderReviewID=?", review));

			// Deleting removes the row from both the page and the table.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			Assert.DoesNotContain("O6-MSG", admin.Html);
			Assert.Equal(0, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM OrderReviews WHERE OrderReviewID=?", review)));
		}

		[Fact]
		public void SaleStateShowsTodayAndTheCharts()
		{
			Browser admin = site.NewBrowser();
			// Reads a bold label, skips the currency sign, strips thousands separators and parses
			// with the invariant culture.
			Func<string, decimal> label = id => decimal.Parse(Regex.Match(admin.Html, "id=\"" + id + "\"><b>[^0-9]*([0-9.,]+)</b>").Groups[1].Value.Replace(",", ""), Invariant);
			// Reads the value of one chart data row by its x label, a date or an hour such as
			// "9:00".
			Func<string, decimal> point = x => decimal.Parse(Regex.Match(admin.Html, "<tr><td>" + x + "</td><td>([0-9.]+)</td></tr>").Groups[1].Value, Invariant);
			// Posts the rblMode radio button. "1" switches to sales by day and "2" to sales by
			// hour.
			Action<string> mode = value => admin.PostBack(new Dictionary<string, string> { { "rblMode", value } }, eventTarget: "rblMode$" + value);
			string today = DateTime.Today.ToString("yyyy-MM-dd"), day = DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd");
			admin.SignIn("admin", "admin", "/Admin/SaleState.aspx");
			// Baselines for every figure are read before the orders are added, because other tests
			// share the database.
			decimal count = label("lblOrderCount"), total = label("lblSellTotal");
			Assert.Matches("id=\"lblSellTotal\"><b>￥[0-9,]+\\.[0-9]{2}</b>", admin.Html);
			mode("1");
			decimal daySales = point(day);
			mode("2");
			decimal hourSales = point("9:00");

			Order("O6-TODAY", 1, 1, 12.50m, 0m);
			// The cancelled order must not change any figure, and the earlier order lands three
			// days back at 09:30.
			Order("O6-CANCELLED", 1, 1, 1000m, 0m, null, true);
			Order("O6-EARLIER", 1, 1, 7.25m, 0m, day + " 09:30:00");
			admin.Get("/Admin/SaleState.aspx");
			Assert.Equal(count + 1, label("lblOrderCount"));
			Assert.Equal(total + 12.50m, label("lblSellTotal"));
			Assert.Contains("<th colspan=\"2\">OrderAnalysis</th>", admin.Html);
			// The default chart counts orders, so today's point grows by one, the same as the
			// order count.
			Assert.Equal(count + 1, point(today));
			// one point a day, today's too, in the bars and the spline
			Func<int> todays = () => Regex.Matches(admin.Html, "<td>" + today + "</td>").Count;
			// Today's date appears twice: once in the bars and once in the spline data.
			Assert.Equal(2, todays());
			mode("1");
			Assert.Contains("<th colspan=\"2\">SellAnalysis</th>", admin.Html);
			Assert.Equal(2, todays());
			// Sales by day add only the earlier order's 7.25 to its date.
			Assert.Equal(daySales + 7.25m, point(day));
			mode("2");
			Assert.Contains("<th colspan=\"2\">TimeAnalysis</th>", admin.Html);
			// 09:30 falls in the 9:00 bucket, so that hour grows by 7.25.
			Assert.Equal(hourSales + 7.25m, point("9:00"));
			// The hourly chart runs through 23:00.
			Assert.Contains("<tr><td>23:00</td>", admin.Html);
		}

		/// <summary>
		/// Used so chart and label numbers parse the same way whatever the server's culture.
		/// </summary>
		private static readonly System.Globalization.CultureInfo Invariant = System.Globalization.CultureInfo.InvariantCulture;
	}
}
