/*
 * Drives the admin Actions.aspx page through a signed-in browser and checks each action two ways:
 * by the URL the browser ends on and by reading the changed columns back with SQL. Each test
 * inserts its own rows with names starting "act-", runs one or more actions by query string, then
 * asserts on those rows. xUnit builds a new instance for each test, so the constructor signs in
 * again every time. The shared "Site" collection keeps these tests from running in parallel with
 * the other tests that use the same fixture.
 */
using System;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>Admin/Actions.aspx: each action changes what it names and goes back to its list.</summary>
	[Collection("Site")]
	public class AdminActionsTests
	{
		private SiteFixture site;
		private Browser admin;

		public AdminActionsTests(SiteFixture site)
		{
			this.site = site;
			admin = site.NewBrowser();
			admin.SignIn("admin", "admin", "/Admin/Main.aspx");
		}

		/// <summary>
		/// Adds last_insert_rowid() after the insert, so the number read back is the ID of the row
		/// just added.
		/// </summary>
		private int Insert(string sql)
		{
			return site.Int(sql + "; SELECT last_insert_rowid()");
		}

		/// <summary>Runs an action and gives the page it went back to.</summary>
		private string Act(string query)
		{
			// The URL the browser ends on after the request is taken as the page the action went
			// back to, which the redirect asserts check.
			admin.Get("/Admin/Actions.aspx?" + query);
			return admin.Url;
		}

		[Fact]
		public void CategoryFlagsAndSort()
		{
			int first = Insert("INSERT INTO Category (Name, ParentID, Sort, InNav, InBar, IsShow, IsActive) VALUES ('act-cat-1', 0, 901, 1, 0, 1, 1)");
			int second = Insert("INSERT INTO Category (Name, ParentID, Sort, InNav, InBar, IsShow, IsActive) VALUES ('act-cat-2', 0, 902, 1, 0, 1, 1)");
			// Status carries the current value and the action stores the opposite. InNav 1 sent as
			// True becomes 0, InBar 0 sent as False becomes 1, and IsShow and IsActive sent as
			// True become 0, which gives 0|1|0|0 below.
			Assert.Contains("/Admin/Category.aspx", Act("Action=ChangeInNav&CatID=" + first + "&Status=True"));
			Act("Action=ChangeInBar&CatID=" + first + "&Status=False");
			Act("Action=ChangeIsShow&CatID=" + first + "&Status=True");
			Act("Action=ChangeCatActive&CatID=" + first + "&Status=True");
			Assert.Equal("0|1|0|0", site.Sql("SELECT InNav||'|'||InBar||'|'||IsShow||'|'||IsActive FROM Category WHERE CategoryID=?", first));
			// Type=U moves the second category (Sort 902) up past the first (Sort 901), so its
			// Sort ends lower than the first's.
			Act("Action=ChangeCatSort&CatID=" + second + "&Type=U");
			Assert.True(site.Int("SELECT Sort FROM Category WHERE CategoryID=?", second) < site.Int("SELECT Sort FROM Category WHERE CategoryID=?", first));
			// The LIKE pattern removes both inserted categories, so a later run starts without
			// them.
			site.Sql("DELETE FROM Category WHERE Name LIKE 'act-cat-%'");
		}

		[Fact]
		public void ProductFlagsAndCustomFieldItem()
		{
			int product = Insert("INSERT INTO Products (Name, Status, IsForSale, AddTime) VALUES ('act-product', 1, 1, '2026-01-01 00:00:00')");
			// back carries the list's filter. The redirect is expected with it as
			// keyword=act&CatID=0.
			string back = "&Keyword=act&CatID=0";
			Assert.Contains("/Admin/Product.aspx?keyword=act&CatID=0", Act("Action=ChangeProductStatus&pid=" + product + "&Status=1" + back));
			Act("Action=ChangeProductIsForSale&pid=" + product + "&IsForSale=1" + back);
			Act("Action=ChangePCommend&PID=" + product + "&IsCommend=True" + back);
			Act("Action=ChangePSpecial&PID=" + product + "&IsSpecial=True" + back);
			Act("Action=ChangePHot&PID=" + product + "&IsHot=True" + back);
			Act("Action=ChangePVirtual&PID=" + product + "&IsVirtual=True" + back);
			// Status and IsForSale, inserted as 1 and sent as 1, end at 0. The four flags sent as
			// True end at 1.
			Assert.Equal("0|0|1|1|1|1", site.Sql("SELECT Status||'|'||IsForSale||'|'||IsCommend||'|'||IsSpecialOffer||'|'||IsHot||'|'||IsVirtual FROM Products WHERE ProductID=?", product));
			site.Sql("UPDATE Products SET Status=-1 WHERE ProductID=?", product);

			int item = Insert("INSERT INTO ProductCustomField (ProductID, Name, Value) VALUES (" + product + ", 'act-item', 'x')");
			// Deleting a custom-field item returns to that product's field list and removes only
			// the item's row.
			Assert.Contains("ProductCustomField.aspx?productID=" + product, Act("Action=DeleteFieldItem&ItemID=" + item + "&pid=" + product));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM ProductCustomField WHERE ItemID=?", item));
		}

		[Fact]
		public void PaymentStatusAndDefaultCurrency()
		{
			int payment = Insert("INSERT INTO Payment (Name, InterfaceID, Status) VALUES ('act-pay', 1, 1)");
			// The payment status is flipped against the value sent: 1 gives 0, then 0 gives 1.
			Assert.Contains("/Admin/Payment.aspx?Action=Manage", Act("Action=ChangePaymentStatus&PaymentID=" + payment + "&Status=1"));
			Assert.Equal(0, site.Int("SELECT Status FROM Payment WHERE PaymentID=?", payment));
			Act("Action=ChangePaymentStatus&PaymentID=" + payment + "&Status=0");
			Assert.Equal(1, site.Int("SELECT Status FROM Payment WHERE PaymentID=?", payment));

			int currency = Insert("INSERT INTO Currency (Name, Code, Sign, Rate, IsDefault) VALUES ('act-cur', 'ACT', 'A', 2, 0)");
			Assert.Contains("/Admin/Currency.aspx?Action=Manage", Act("Action=DeleteCurrency&CID=" + currency));
			Assert.Equal(currency, site.Int("SELECT CurrencyID FROM Currency WHERE IsDefault=1"));
			// (CurrencyID=1) evaluates to 1 for currency 1 and to 0 for every other row, so this
			// puts the default back on currency 1 after the action above.
			site.Sql("UPDATE Currency SET IsDefault=(CurrencyID=1)");
		}

		[Fact]
		public void HelpCategorySortAndNavigation()
		{
			int first = Insert("INSERT INTO ArticleCategory (CategoryName, Type, Sort, InNav) VALUES ('act-help-1', 4, 901, 1)");
			int second = Insert("INSERT INTO ArticleCategory (CategoryName, Type, Sort, InNav) VALUES ('act-help-2', 4, 902, 1)");
			// Type=U moves the second help category (Sort 902) above the first (Sort 901).
			Assert.Contains("/Admin/HelpCategory.aspx", Act("Action=ChangeHelpSort&CategoryID=" + second + "&Type=U"));
			Assert.True(site.Int("SELECT Sort FROM ArticleCategory WHERE ArticleCategoryID=?", second) < site.Int("SELECT Sort FROM ArticleCategory WHERE ArticleCategoryID=?", first));
			// InNav, inserted as 1 and sent as Status=1, is expected to end at 0.
			Act("Action=ChangeHelpInNav&CatID=" + first + "&Status=1");
			Assert.Equal(0, site.Int("SELECT InNav FROM ArticleCategory WHERE ArticleCategoryID=?", first));
		}

		[Fact]
		public void LinkSortApprovalAndHomePage()
		{
			// INSERT … SELECT MAX(Sort)+1 puts each new link after every existing one, so the
			// second comes right after the first.
			int first = Insert("INSERT INTO Link (Name, Url, AddTime, Sort, Passed) SELECT 'act-link-1', 'http://example.com/', '2026-01-01 00:00:00', MAX(Sort)+1, 1 FROM Link");
			int second = Insert("INSERT INTO Link (Name, Url, AddTime, Sort, Passed) SELECT 'act-link-2', 'http://example.com/', '2026-01-01 00:00:00', MAX(Sort)+1, 1 FROM Link");
			// Type=D moves the first link down past the second. passType picks the list,
			// type=pass, that the action returns to.
			Assert.Contains("/Admin/Link.aspx?type=pass", Act("Action=ChangeLinkSort&LinkID=" + first + "&Type=D&passType=pass"));
			Assert.True(site.Int("SELECT Sort FROM Link WHERE LinkID=?", first) > site.Int("SELECT Sort FROM Link WHERE LinkID=?", second));
			int waiting = Insert("INSERT INTO Link (Name, Url, AddTime, Passed) VALUES ('act-link-3', 'http://example.com/', '2026-01-01 00:00:00', 0)");
			// A waiting link (Passed 0) sent with Status=0 ends Passed 1, and the redirect keeps
			// type=nopass.
			Assert.Contains("/Admin/Link.aspx?type=nopass", Act("Action=ChangeLinkInNav&LinkID=" + waiting + "&Status=0&passType=nopass"));
			Assert.Equal(1, site.Int("SELECT Passed FROM Link WHERE LinkID=?", waiting));
			Act("Action=ChangeLinkHome&LinkID=" + waiting + "&Status=0&passType=pass");
			Assert.Equal(1, site.Int("SELECT Home FROM Link WHERE LinkID=?", waiting));
		}

		[Fact]
		public void AdvertisementAndPollSwitches()
		{
			int ad = Insert("INSERT INTO AD (Name, AdType, IsOpen) VALUES ('act-ad', 3, 0)");
			// IsOpen, inserted as 0 and sent as Status=0, is expected to end at 1.
			Assert.Contains("/Admin/AD.aspx", Act("Action=ChangeADInNav&ADID=" + ad + "&Status=0"));
			Assert.Equal(1, site.Int("SELECT IsOpen FROM AD WHERE ADID=?", ad));

			int poll = Insert("INSERT INTO Poll (Title, Items, VoteResult, Multiple, inIndex) VALUES ('act-poll', 'a', '0', 1, 0)");
			// Multiple goes from 1 to 0 with Status=1, and inIndex from 0 to 1 with Status=0.
			Assert.Contains("/Admin/Poll.aspx", Act("Action=ChangePollMultiple&PollID=" + poll + "&Status=1"));
			Act("Action=ChangePollinIndex&PollID=" + poll + "&Status=0");
			Assert.Equal(0, site.Int("SELECT Multiple FROM Poll WHERE PollID=?", poll));
			Assert.Equal(1, site.Int("SELECT inIndex FROM Poll WHERE PollID=?", poll));
		}

		[Fact]
		public void ClearCacheAnswersAndGoesHome()
		{
			// ClearCache is checked by the text of the page it answers with, a message and a
			// Main.aspx link, rather than by a redirect.
			admin.Get("/Admin/Actions.aspx?Action=ClearCache");
			Assert.Contains("The buffer eliminated", admin.Html);
			Assert.Contains("Main.aspx", admin.Html);
		}
	}
}
