/*
 * Seeds a member, an order, two links, two reviews and an order message into the shared site
 * database, then signs in as the administrator and checks the HTML of the admin main page. The
 * "Site" collection shares one started site across its test classes, so rows from other tests can
 * exist. For that reason the unanswered counts are read from the database after seeding rather
 * than written as fixed numbers.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace MeltaRo.Tests
{
	[Collection("Site")]
	public class AdminMainTests
	{
		private SiteFixture site;

		public AdminMainTests(SiteFixture site)
		{
			this.site = site;
		}

		/// <summary>
		/// Reads a count from the database when the assertion runs and wraps it in the exact text
		/// the page is expected to contain, so the check still holds with rows added by other
		/// tests.
		/// </summary>
		private string Count(string sql)
		{
			return "(Has" + Convert.ToInt32(site.Sql(sql)) + "Strip Reply commentary)";
		}

		[Fact]
		public void MainShowsNewestOrdersMembersLinksAndUnansweredCounts()
		{
			// The 2099 dates keep these rows later than any other seeded row, so a list of the
			// newest entries should include them.
			site.Sql("INSERT INTO Members (Name, Password, Email, AddDate, Birthday, LastLog) VALUES ('mainnewest', '', 'mn@example.com', '2099-01-01 00:00:00', '2000-01-01 00:00:00', '2099-01-01 00:00:00')");
			site.Sql("INSERT INTO Orders (OrderNo, MemberID, TotalPrice, OrderDate) SELECT 'MAIN-ORDER-1', MemberID, 12.5, '2099-01-01 00:00:00' FROM Members WHERE Name='mainnewest'");
			// The raw ampersand in this URL is checked below in its HTML-encoded form.
			site.Sql("INSERT INTO Link (Name, Url, AddTime, Passed) VALUES ('mainpendinglink', 'http://example.com/?a=1&b=2', '2099-01-01 00:00:00', 0)");
			site.Sql("INSERT INTO Link (Name, Url, AddTime, Passed) VALUES ('mainapprovedlink', 'http://example.com/', '2099-01-01 00:00:00', 1)");
			site.Sql("INSERT INTO Reviews (ProductID, MemberID, Body, Reply, AddTime) VALUES (1, 0, 'main review', '', '2099-01-01 00:00:00')");
			site.Sql("INSERT INTO Reviews (ProductID, MemberID, Body, Reply, AddTime) VALUES (0, 0, 'main guest', '', '2099-01-01 00:00:00')");
			site.Sql("INSERT INTO OrderReviews (OrderID, MemberID, Body, Reply, AddTime) VALUES (1, 1, 'main message', '', '2099-01-01 00:00:00')");

			Browser admin = site.NewBrowser();
			string html = admin.SignIn("admin", "admin", "/Admin/Main.aspx");
			Assert.Contains("MAIN-ORDER-1", html);
			Assert.Contains("<td>mainnewest</td>", html);
			Assert.Contains("mainpendinglink", html);
			Assert.Contains("http://example.com/?a=1&amp;b=2", html);
			// Only links with Passed=0 are expected on the page, so the approved link must be
			// absent.
			Assert.DoesNotContain("mainapprovedlink", html);
			// Product reviews are rows with a nonzero ProductID, and guest entries are rows with
			// ProductID 0.
			Assert.Contains(Count("SELECT COUNT(*) FROM Reviews WHERE ProductID<>0 AND Reply=''"), html);
			Assert.Contains(Count("SELECT COUNT(*) FROM OrderReviews WHERE Reply=''"), html);
			Assert.Contains(Count("SELECT COUNT(*) FROM Reviews WHERE ProductID=0 AND Reply=''"), html);
		}
	}
}
