/*
 * Drives sign-in, member changes and administrator powers through the web pages. Upi builds signed
 * URLs for the member interface, AddMember creates members through it, and AddAdmin then grants
 * administrator rows with SQL. Tests check redirects, page content and the database, often keeping
 * the administrator and a helper in separate browsers so that each keeps its own session.
 */
using System;
using System.Collections.Generic;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	[Collection("Site")]
	public class SignInTests
	{
		private SiteFixture site;

		public SignInTests(SiteFixture site)
		{
			this.site = site;
		}

		private static string Upi(string action, string name, string extra)
		{
			// The signature is the 32-character MD5 of the name followed by a fixed key, so only
			// requests made with that key match.
			string md5 = new MeltaRoMD5().MD5Encrypt(name + "MeltaRoUpiKey", 32);
			return "/Upi.aspx?action=" + action + "&name=" + Uri.EscapeDataString(name) + "&Md5Info=" + md5 + extra + "&returnUrl=/templates.aspx";
		}

		private void AddMember(Browser browser, string name, string password)
		{
			// adduser is sent the 16-character hash of the password, while loginuser is sent the
			// plain password.
			string hashed = new MeltaRoMD5().MD5Encrypt(password, 16);
			browser.Get(Upi("adduser", name, "&pass=" + hashed + "&question=q&answer=a&email=" + name + "@example.com&sex=1"));
		}

		/// <summary>A member with password "pw" who is an administrator with power; returns the AdminID.</summary>
		private int AddAdmin(Browser browser, string name, string power)
		{
			AddMember(browser, name, "pw");
			site.Sql("INSERT INTO Admins (MemberID, Flag, Power) SELECT MemberID, 1, ? FROM Members WHERE Name=?", power, name);
			return Convert.ToInt32(site.Sql("SELECT a.AdminID FROM Admins a INNER JOIN Members m ON a.MemberID=m.MemberID WHERE m.Name=?", name));
		}

		[Fact]
		public void UpiAddsSignsInChangesAndDeletesMembers()
		{
			Browser browser = site.NewBrowser();
			AddMember(browser, "upiuser", "secret");
			// A second add under the same name is ignored, leaving one row.
			AddMember(browser, "upiuser", "other");
			Assert.Equal(1, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM Members WHERE Name='upiuser'")));
			Assert.EndsWith("/templates.aspx", browser.Url);

			browser.Get(Upi("loginuser", "upiuser", "&pass=secret"));
			browser.Get("/Admin/left.aspx");
			Assert.Equal(200, browser.Status);
			browser.Get(Upi("modifyinfo", "upiuser", "&pass=x&question=colour&answer=blue&email=new@example.com&sex=1"));
			Assert.Equal("new@example.com", site.Sql("SELECT Email FROM Members WHERE Name='upiuser'"));
			// updatepass takes the new password already hashed, and also replaces the question and
			// answer.
			browser.Get(Upi("updatepass", "upiuser", "&pass=" + new MeltaRoMD5().MD5Encrypt("changed", 16) + "&question=q2&answer=a2"));
			Assert.Equal("q2", site.Sql("SELECT Question FROM Members WHERE Name='upiuser'"));
			Browser other = site.NewBrowser();
			// Signing in from a fresh browser with the new plain password proves the change.
			other.SignIn("upiuser", "changed", "/templates.aspx");
			other.Get("/Admin/left.aspx");
			Assert.Equal(200, other.Status);

			browser.Get(Upi("deleteuser", "upiuser", ""));
			// deleteuser keeps the row and sets Status to -1.
			Assert.Equal(-1, Convert.ToInt32(site.Sql("SELECT Status FROM Members WHERE Name='upiuser'")));
		}

		[Fact]
		public void UpiWithAWrongSignatureChangesNothing()
		{
			Browser browser = site.NewBrowser();
			// The signature here is not derived from the name and key, so the add must create
			// nothing.
			browser.Get("Upi.aspx?action=adduser&name=intruder&Md5Info=0123456789abcdef0123456789abcdef&pass=x&question=q&answer=a&email=i@example.com&sex=1&returnUrl=/templates.aspx");
			Assert.Equal(0, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM Members WHERE Name='intruder'")));
			// A badly signed loginuser for the administrator ends on the sign-in page.
			browser.Get("Upi.aspx?action=loginuser&name=admin&pass=admin&Md5Info=0123456789abcdef0123456789abcdef&returnUrl=/Admin/Default.aspx");
			Assert.Contains("Login.aspx", browser.Url);
		}

		[Fact]
		public void AdministratorSignsInAndLogsOut()
		{
			Browser browser = site.NewBrowser();
			string html = browser.SignIn("admin", "admin");
			Assert.EndsWith("/Admin/Default.aspx", browser.Url);
			Assert.Contains("left.aspx", html);
			Assert.Contains("Main.aspx", html);
			// Signing out through the member interface also ends the admin session.
			browser.Get(Upi("logoutuser", "admin", ""));
			browser.Get("/Admin/Default.aspx");
			Assert.Contains("Login.aspx", browser.Url);
		}

		[Fact]
		public void AdminPagesSendAnonymousVisitorsToTheSignInUrl()
		{
			Browser browser = site.NewBrowser();
			browser.Get("/Admin/Manager.aspx?Action=Manage");
			Assert.Contains("Login.aspx?ReturnUrl=", browser.Url);
		}

		[Fact]
		public void ManagerAddsListsAndDeletesAdministrators()
		{
			Browser admin = site.NewBrowser();
			AddMember(admin, "helper1", "pw");
			admin.SignIn("admin", "admin", "/Admin/Manager.aspx?Action=Add");
			admin.PostBack(new Dictionary<string, string> { { "txtMemberAccount", "nobody-here" } }, "btnSave");
			Assert.Contains("Does not have this user, please reinputs", admin.Html);
			admin.PostBack(new Dictionary<string, string> { { "txtMemberAccount", "helper1" } }, "btnSave");
			Assert.Contains("<td>helper1</td>", admin.Html);

			// the super administrator stays
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			Assert.Contains("The super manager, cannot delete", admin.Html);
			admin.Get("/Admin/Manager.aspx?Action=Manage");
			// The list is reloaded before deleting row 1, helper1.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 1));
			Assert.DoesNotContain("<td>helper1</td>", admin.Html);
			Assert.Equal(0, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM Admins a INNER JOIN Members m ON a.MemberID=m.MemberID WHERE m.Name='helper1'")));
		}

		[Fact]
		public void ManagerPowerSavesPowersAndTheMenuFollowsThem()
		{
			Browser admin = site.NewBrowser();
			// Powers are stored as names, each followed by a pipe.
			int adminID = AddAdmin(admin, "helper2", "OrderManage|");

			Browser helper = site.NewBrowser();
			helper.SignIn("helper2", "pw", "/Admin/Manager.aspx?Action=Manage");
			Assert.Contains("You do not have this jurisdiction, please to Administrator application", helper.Html);
			// A denied page omits the administrator grid entirely.
			Assert.DoesNotContain("dgAdmin", helper.Html);

			admin.SignIn("admin", "admin", "/Admin/ManagerPower.aspx?AdminID=" + adminID);
			Assert.Matches("id=\"cbxOrderManage\"[^>]*checked", admin.Html);
			Assert.DoesNotMatch("id=\"cbxManager\"[^>]*checked", admin.Html);
			// Null unchecks OrderManage and on checks Manager, so only Manager| is stored.
			admin.PostBack(new Dictionary<string, string> { { "cbxOrderManage", null }, { "cbxManager", "on" } }, "btnSave");
			Assert.Contains("The operation has succeeded", admin.Html);
			Assert.Equal("Manager|", site.Sql("SELECT Power FROM Admins WHERE AdminID=?", adminID));

			// The helper's menu follows the new power without signing in again.
			string menu = helper.Get("/Admin/left.aspx");
			Assert.Contains("Manager.aspx?Action=Manage", menu);
			Assert.DoesNotContain("Member.aspx", menu);
			helper.Get("/Admin/Manager.aspx?Action=Manage");
			Assert.Contains("<td>helper2</td>", helper.Html);

			admin.Get("/Admin/ManagerPower.aspx?AdminID=1");
			admin.PostBack(new Dictionary<string, string> { { "cbxIP", null } }, "btnSave");
			Assert.Contains("Is unable to revise the super manager's jurisdiction", admin.Html);
			// The super administrator's powers cannot be changed, so IP| remains.
			Assert.Contains("IP|", (string)site.Sql("SELECT Power FROM Admins WHERE AdminID=1"));
		}

		[Fact]
		public void PowersAreMatchedWholeAndADenialEndsThePage()
		{
			Browser admin = site.NewBrowser();
			// Each power name contains a shorter page's name, which must not grant that page.
			int adminID = AddAdmin(admin, "helper3", "HelpCategory|ArticleCategory|AdvancePayment|");
			Browser helper = site.NewBrowser();
			helper.SignIn("helper3", "pw", "/Admin/HelpCategory.aspx");
			Assert.Contains("<form", helper.Html);
			foreach (string page in new string[] { "Help.aspx", "HelpAdd.aspx", "Article.aspx", "ArticleAdd.aspx", "Payment.aspx?Action=Manage", "AD.aspx" })
			{
				helper.Get("/Admin/" + page);
				Assert.Contains("jurisdiction", helper.Html);
				// A denied page ends before its form is written.
				Assert.DoesNotContain("<form", helper.Html);
			}
			string menu = helper.Get("/Admin/left.aspx");
			Assert.Contains("HelpCategory.aspx", menu);
			// The leading quote keeps HelpCategory.aspx from matching.
			Assert.DoesNotContain("\"Help.aspx", menu);
			Assert.DoesNotContain("\"Payment.aspx", menu);
			admin.SignIn("admin", "admin", "/Admin/ManagerPower.aspx?AdminID=" + adminID);
			Assert.Matches("id=\"cbxHelpCategory\"[^>]*checked", admin.Html);
			Assert.DoesNotMatch("id=\"cbxHelp\"[^>]*checked", admin.Html);
			Assert.DoesNotMatch("id=\"cbxArticle\"[^>]*checked", admin.Html);

			// Changing the power in the database alone denies the pages on the next request, so
			// the check reads the stored power each time.
			site.Sql("UPDATE Admins SET Power='HelpCategory|' WHERE AdminID=?", adminID);
			foreach (string page in new string[] { "AdvancePayment.aspx", "AdvancePaymentAdd.aspx" })
			{
				helper.Get("/Admin/" + page);
				Assert.DoesNotContain("<form", helper.Html);
			}
		}

		[Fact]
		public void PlainPagesRender()
		{
			Browser browser = site.NewBrowser();
			Assert.Contains("MeltaRo Shop", browser.Get("/New.aspx"));
			Assert.Equal(200, browser.Status);
			browser.Get("/templates.aspx");
			Assert.Equal(200, browser.Status);
		}
	}
}
