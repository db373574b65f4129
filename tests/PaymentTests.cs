/*
 * Drives the payment-method, currency and order-number-rule admin pages through a logged-in
 * Browser from the shared SiteFixture, then checks both the rendered HTML and the stored rows with
 * direct SQL. Each test follows one form through its validation messages in the order the page
 * reports them, then saves, reopens and deletes, so each step depends on the state the step before
 * it left. All classes in the "Site" collection share one site database, which is why rows are
 * found by the names the test created and why any changed setting is put back.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>The administration of payment methods, currencies and the order number rule.</summary>
	[Collection("Site")]
	public class PaymentTests
	{
		/// <summary>
		/// xUnit hands every class in the "Site" collection the same fixture instance, so the site
		/// and its database outlive a single test.
		/// </summary>
		private SiteFixture site;

		public PaymentTests(SiteFixture site)
		{
			this.site = site;
		}

		/// <summary>The grid row (0 = first) whose link names id, e.g. "PaymentID=7'".</summary>
		private static int Row(string html, string link)
		{
			// Collects every edit link of the grid in page order, so the index of a match is the
			// grid row index that the Delete postback target needs. The check requires '=' before
			// the id and the quote after it, so looking for 7 does not hit ids 17 or 71. With
			// links for ids 3, 17 and 7, Row(html, "7") returns 2. -1 means no row shows that id.
			MatchCollection links = Regex.Matches(html, "Action=Modify&amp;[A-Za-z]+=(\\d+)'");
			for (int i = 0; i < links.Count; i++)
				if (links[i].Value.Contains("=" + link + "'")) return i;
			return -1;
		}

		[Fact]
		public void PaymentAddsEditsAndDeletesPaymentMethods()
		{
			Browser admin = site.Admin("/Admin/Payment.aspx?Action=Add");
			// Saving before an interface is chosen is refused first, ahead of any field check.
			admin.PostBack(button: "btnSave");
			Assert.Contains("Please choose pays the connection", admin.Html);
			// Choosing interface 2 is an automatic postback that re-renders the form with that
			// interface's own fields, such as the user ID box. The field checks can only be
			// reached after it.
			admin.PostBack(Browser.Fields("ddlInterface", "2"), eventTarget: "ddlInterface");
			Assert.Contains("name=\"txtUserID\"", admin.Html);
			// The checks then come one at a time: name, then user ID, then private key. Each
			// postback adds only the field the previous message asked for.
			admin.PostBack(button: "btnSave");
			Assert.Contains("The payment name must provide", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "O6 AliPay"), "btnSave");
			Assert.Contains("User ID  must provide", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "O6 AliPay", "txtUserID", "2088"), "btnSave");
			Assert.Contains("The private key must provide", admin.Html);
			// cblSupportCoins$0 is the first box of the currency list. This interface also carries
			// a button image choice.
			admin.PostBack(Browser.Fields("txtName", "O6 AliPay", "txtUserID", "2088", "txtPrivateKey", "secret", "cblSupportCoins$0", "CNY", "ddlAliPaySetting", "alipay_2.gif"), "btnSave");
			Assert.Contains("Save Success", admin.Html);
			int id = Convert.ToInt32(site.Sql("SELECT PaymentID FROM Payment WHERE Name='O6 AliPay'"));
			// The columns are joined with '|' in SQL, so one comparison checks the interface id,
			// account, key and currencies together.
			Assert.Equal("2|2088|secret|CNY", site.Sql("SELECT InterfaceID||'|'||UserID||'|'||PrivateKey||'|'||SupportCoins FROM Payment WHERE PaymentID=?", id));
			// Saving this interface also switches on its setting in the single Config row and
			// stores the chosen image there, outside the Payment table.
			Assert.Equal("1|alipay_2.gif", site.Sql("SELECT AliPayOpen||'|'||AliPayButtonImage FROM Config WHERE ConfigID=1"));

			admin.Get("/Admin/Payment.aspx?Action=Modify&PaymentID=" + id);
			Assert.Contains("value=\"O6 AliPay\"", admin.Html);
			// The edit form reselects the stored image and previews it from the upload folder.
			Assert.Matches("selected=\"selected\" value=\"alipay_2.gif\"", admin.Html);
			Assert.Contains("src=\"../upload/alipay_buttons/alipay_2.gif\"", admin.Html);
			// A fresh browser has no admin login, so the 200 shows that the preview image is
			// served to anyone.
			Browser visitor = site.NewBrowser();
			visitor.Get("/upload/alipay_buttons/alipay_2.gif");
			Assert.Equal(200, visitor.Status);
			// Switching interface on the edit form of the same record replaces the fields, while
			// the record keeps its id.
			admin.PostBack(Browser.Fields("ddlInterface", "4"), eventTarget: "ddlInterface");
			admin.PostBack(Browser.Fields("txtName", "O6 PayPal", "txtEmail", ""), "btnSave");
			Assert.Contains("The Email account number must provide", admin.Html);
			// cblSupportCoins$1 is the second currency box.
			admin.PostBack(Browser.Fields("txtName", "O6 PayPal", "txtEmail", "shop@example.com", "cblSupportCoins$1", "USD"), "btnSave");
			Assert.Contains("Save Success", admin.Html);
			// The email address is stored in the UserID column. The currency list now holds only
			// the newly ticked box.
			Assert.Equal("O6 PayPal|4|shop@example.com|USD", site.Sql("SELECT Name||'|'||InterfaceID||'|'||UserID||'|'||SupportCoins FROM Payment WHERE PaymentID=?", id));

			admin.Get("/Admin/Payment.aspx?Action=Manage");
			// The grid shows the interface by its display name, not its id.
			Assert.Contains("<td>O6 PayPal</td><td>Paypal Payment</td><td>USD</td>", admin.Html);
			// Row looks up the grid position of this id, because payment methods from other tests
			// may sit before it.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(admin.Html, id.ToString())));
			Assert.DoesNotContain("O6 PayPal", admin.Html);
			Assert.Equal(0, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM Payment WHERE PaymentID=?", id)));
		}

		[Fact]
		public void CurrencyAddsEditsAndDeletesCurrencies()
		{
			Browser admin = site.Admin("/Admin/Currency.aspx?Action=Add");
			// Picking a code from the list posts back and fills the symbol box for that currency.
			admin.PostBack(Browser.Fields("ddlName", "JPY"), eventTarget: "ddlName");
			Assert.Contains("value=\"J.￥\"", admin.Html);
			// The checks follow in order: code, symbol, rate present, rate numeric. Each postback
			// fixes only the field the last message named.
			admin.PostBack(Browser.Fields("txtCode", ""), "btnSave");
			Assert.Contains("The currency code must provide", admin.Html);
			admin.PostBack(Browser.Fields("txtCode", "JPY", "txtSign", ""), "btnSave");
			Assert.Contains("The monetary symbol must fill in", admin.Html);
			admin.PostBack(Browser.Fields("txtCode", "JPY", "txtSign", "J.￥"), "btnSave");
			Assert.Contains("The current exchange rate must fill in", admin.Html);
			// Only the rate is sent from here on. The code and symbol stay on the form from the
			// earlier postbacks, and the save two steps later depends on that.
			admin.PostBack(Browser.Fields("txtRate", "cheap"), "btnSave");
			Assert.Contains("The exchange rate must be the legitimate value", admin.Html);
			admin.PostBack(Browser.Fields("txtRate", "0.05"), "btnSave");
			Assert.Contains("Success preservation currency information", admin.Html);
			int jpy = Convert.ToInt32(site.Sql("SELECT CurrencyID FROM Currency WHERE Code='JPY'"));
			int cny = Convert.ToInt32(site.Sql("SELECT CurrencyID FROM Currency WHERE Code='CNY'"));
			// The name comes from the list choice, and a newly added currency is not the default.
			Assert.Equal("日元|J.￥|0.05|0", site.Sql("SELECT Name||'|'||Sign||'|'||Rate||'|'||IsDefault FROM Currency WHERE CurrencyID=?", jpy));

			// JPY becomes the default; the default may not be deleted
			admin.Get("/Admin/Currency.aspx?Action=Modify&CID=" + jpy);
			Assert.Contains("value=\"0.05\"", admin.Html);
			// Ticking the default on JPY clears the flag on CNY, so only one currency is default
			// at a time. The expected value reads: JPY rate 0.048, JPY default 1, CNY default 0.
			admin.PostBack(Browser.Fields("txtRate", "0.048", "cbxDefault", "on"), "btnSave");
			Assert.Equal("0.048|1|0", site.Sql("SELECT a.Rate||'|'||a.IsDefault||'|'||b.IsDefault FROM Currency a, Currency b WHERE a.CurrencyID=? AND b.CurrencyID=?", jpy, cny));
			admin.Get("/Admin/Currency.aspx?Action=Manage");
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(admin.Html, jpy.ToString())));
			Assert.Contains("The default currency may not be deleted", admin.Html);

			admin.Get("/Admin/Currency.aspx?Action=Modify&CID=" + cny);
			// Making CNY the default again clears JPY's flag, and that is what lets the next
			// delete go through.
			admin.PostBack(Browser.Fields("cbxDefault", "on"), "btnSave");
			admin.Get("/Admin/Currency.aspx?Action=Manage");
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(admin.Html, jpy.ToString())));
			Assert.Contains("Your request has been completed", admin.Html);
			Assert.Equal(0, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM Currency WHERE CurrencyID=?", jpy)));

			// the last currency stays, even when it is not the default
			site.Sql("UPDATE Currency SET IsDefault=0");
			// With every default flag cleared, the default check no longer applies. The delete of
			// CNY, by now the only currency, therefore reaches the only-one rule.
			admin.Get("/Admin/Currency.aspx?Action=Manage");
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(admin.Html, cny.ToString())));
			// The flag is put back right after the postback, before any assertion can end the
			// test, since other tests share this currency row.
			site.Sql("UPDATE Currency SET IsDefault=1 WHERE CurrencyID=?", cny);
			Assert.Contains("The only currency may not be deleted", admin.Html);
			Assert.Equal(1, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM Currency WHERE CurrencyID=?", cny)));
		}

		[Fact]
		public void OrderNumberRuleShowsAndSavesTheRule()
		{
			Browser admin = site.Admin("/Admin/OrderNumberRule.aspx");
			// The stored rule is one Config value of the form "pattern|time format|length", and
			// the page splits it into three boxes.
			Assert.Contains("value=\"{Area}{Time}{Number}\"", admin.Html);
			Assert.Contains("value=\"yymmdd\"", admin.Html);
			admin.PostBack(Browser.Fields("txtOrderNumberRule", "MR{Time}{Number}", "txtTimeFormat", "yyyyMMdd", "txtOrderNum", "8"), "btnSave");
			Assert.Contains("Save Success", admin.Html);
			// Saving joins the three boxes back with '|' into that one value.
			Assert.Equal("MR{Time}{Number}|yyyyMMdd|8", site.Sql("SELECT OrderNumberRule FROM Config WHERE ConfigID=1"));
			admin.Get("/Admin/OrderNumberRule.aspx");
			Assert.Contains("value=\"MR{Time}{Number}\"", admin.Html);

			// a rule that is not "pattern|time format|length" goes back to the default
			site.Sql("UPDATE Config SET OrderNumberRule='broken' WHERE ConfigID=1");
			// Just loading the page with a value that does not split into three parts writes the
			// default back: {Area}{Time}{Number}, yymmdd, length 6.
			admin.Get("/Admin/OrderNumberRule.aspx");
			Assert.Equal("{Area}{Time}{Number}|yymmdd|6", site.Sql("SELECT OrderNumberRule FROM Config WHERE ConfigID=1"));
		}
	}
}
