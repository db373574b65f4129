/*
 * Drives the member administration pages and the member's own pages end to end, using a Browser
 * against the site that SiteFixture runs, and checks the database through site.Sql and site.Int.
 * Each test seeds its own rows straight into the tables under distinct names, then opens a page as
 * admin through site.Admin or as a member through NewBrowser and SignIn. It posts form fields,
 * button names and event targets the way the WebForms pages expect. Asserts look both for message
 * text in the returned HTML and for the stored effect, so a change to either one fails the test.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>
	/// The "Site" collection shares one running site and one database, and its tests run one at a
	/// time.
	/// </summary>
	[Collection("Site")]
	public class MemberTests
	{
		private SiteFixture site;

		public MemberTests(SiteFixture site)
		{
			this.site = site;
		}

		/// <summary>
		/// Uses the same MD5Encrypt call with 16 as the site, so the tests can compute the expected
		/// stored password.
		/// </summary>
		private static string Hash(string password)
		{
			return new MeltaRoMD5().MD5Encrypt(password, 16);
		}

		/// <summary>A member added straight into the database; returns its ID.</summary>
		private int AddMember(string name, string group = "0", string password = "pw")
		{
			// Status and AdvancePayment are left to the column defaults. The lock test expects the
			// first toggle to give 0 and the second to give 1, and the deposit test adds onto a
			// starting balance of zero.
			site.Sql("INSERT INTO Members (Name, Password, Email, GroupId, AddDate, Birthday, LastLog) VALUES (?,?,?,?,?,?,?)",
				name, Hash(password), name + "@example.com", group, DateTime.Now, DateTime.Now, DateTime.Now);
			// The ID is read back by name, so each name must be unique across the whole shared
			// database.
			return site.Int("SELECT MemberID FROM Members WHERE Name=?", name);
		}

		/// <summary>The index among the page's Delete links of the row that shows text.</summary>
		private static int DeleteIndexOf(string html, string text)
		{
			// Counts the ">Delete</a>" links that come before the first occurrence of text. For
			// example, text in the third row has two links before it, giving index 2. If text is
			// absent, IndexOf returns -1 and Substring throws.
			return Regex.Matches(html.Substring(0, html.IndexOf(text)), ">Delete</a>").Count;
		}

		[Fact]
		public void MemberListSearchesAndPages()
		{
			// The two-digit names let "pagem02<" match exactly one row. The asserts fit ten rows a
			// page, newest first: page 1 holds pagem12 down to pagem03, and page 2 holds pagem02
			// and pagem01.
			for (int i = 1; i <= 12; i++)
				AddMember("pagem" + i.ToString("00"));
			Browser admin = site.Admin("/Admin/Member.aspx");
			admin.PostBack(Browser.Fields("txtKeyword", "pagem"), "btnSearch");
			// The total of matches is printed in a blue font tag.
			Assert.Contains("<font color=blue>12</font>", admin.Html);
			Assert.Contains("pagem12", admin.Html);
			Assert.DoesNotContain("pagem02<", admin.Html);

			// PostBackTarget("2") fires the pager's page-2 link.
			admin.PostBack(eventTarget: admin.PostBackTarget("2"));
			Assert.Contains("pagem01<", admin.Html);
			Assert.DoesNotContain("pagem12", admin.Html);
			admin.PostBack(Browser.Fields("txtPage", "1"), "btnJump");
			Assert.Contains("pagem12", admin.Html);
			// deleting the last page's rows, one way or the other, shows the page before
			admin.PostBack(Browser.Fields("txtPage", "2"), "btnJump");
			// Checking both rows of page 2 and deleting them leaves that page empty, so page 1,
			// which holds pagem03, comes back.
			admin.PostBack(Browser.Fields(admin.FieldName("deleteCheckbox", 0), "on", admin.FieldName("deleteCheckbox", 1), "on"), "btnDelete");
			Assert.Contains("pagem03<", admin.Html);
			// With pagem13 added, the ten undeleted rows plus pagem13 make eleven, so page 2 holds
			// only pagem03. Deleting it through its own link falls back to page 1, headed by
			// pagem13.
			AddMember("pagem13");
			admin.PostBack(Browser.Fields("txtPage", "2"), "btnJump");
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete"));
			Assert.Contains("pagem13<", admin.Html);
			admin.PostBack(Browser.Fields("txtPage", "x"), "btnJump");
			// A page number that is not a number is rejected with this message rather than
			// throwing.
			Assert.Contains("Please inspect whether inputs has harms", admin.Html);
		}

		[Fact]
		public void MemberListLocksUnlocksAndDeletes()
		{
			int one = AddMember("lockme1"), two = AddMember("lockme2"), three = AddMember("lockme3");
			Browser admin = site.Admin("/Admin/Member.aspx");
			// The member ID goes in the funcID hidden field, and the ChangeMemberStatus event
			// target flips that member's status between 1 and 0.
			admin.PostBack(Browser.Fields("funcID", one.ToString()), eventTarget: "ChangeMemberStatus");
			Assert.Equal(0, site.Int("SELECT Status FROM Members WHERE MemberID=?", one));
			Assert.Contains("Locked (unlock)", admin.Html);
			admin.PostBack(Browser.Fields("funcID", one.ToString()), eventTarget: "ChangeMemberStatus");
			Assert.Equal(1, site.Int("SELECT Status FROM Members WHERE MemberID=?", one));

			admin.PostBack(Browser.Fields("txtKeyword", "lockme"), "btnSearch");
			// A single Delete sets Status to -1 and drops the row from the list. DeleteIndexOf
			// finds the lockme3 row wherever it sorts.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", DeleteIndexOf(admin.Html, ">lockme3<")));
			Assert.Equal(-1, site.Int("SELECT Status FROM Members WHERE MemberID=?", three));
			Assert.DoesNotContain(">lockme3<", admin.Html);
			// With lockme3 gone, checkboxes 0 and 1 are lockme1 and lockme2. A sum of -2 means
			// both now have -1.
			admin.PostBack(Browser.Fields(admin.FieldName("deleteCheckbox", 0), "on", admin.FieldName("deleteCheckbox", 1), "on"), "btnDelete");
			Assert.Equal(-2, site.Int("SELECT SUM(Status) FROM Members WHERE MemberID IN (?,?)", one, two));

			// The search is by e-mail for the admin's own address, so row 0 is MemberID 1.
			admin.PostBack(Browser.Fields("ddlSearch", "Email", "txtKeyword", "admin@localhost"), "btnSearch");
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			Assert.Contains("The Admin may not delete", admin.Html);
			// The refused delete leaves the admin's status at 1.
			Assert.Equal(1, site.Int("SELECT Status FROM Members WHERE MemberID=1"));
		}

		[Fact]
		public void MemberAddChecksAndAddsAMemberWithAHashedPassword()
		{
			AddMember("takenname");
			Browser admin = site.Admin("/Admin/MemberAdd.aspx");
			// One dictionary is reused and changed one field at a time, so each post fails on just
			// one check: empty name, taken name, taken e-mail, malformed e-mail, then a score that
			// is not a number.
			Dictionary<string, string> form = Browser.Fields("txtName", "", "txtPassword", "Secret1", "txtPassword2", "Secret1",
				"txtEmail", "newbie@example.com", "txtQuestion", "pet", "txtAnswer", "cat", "txtScore", "5");
			admin.PostBack(form, "btnSave");
			Assert.Contains("User must fill in", admin.Html);
			form["txtName"] = "takenname";
			admin.PostBack(form, "btnSave");
			Assert.Contains("User has been used, please rechooses", admin.Html);
			form["txtName"] = "newbie";
			form["txtEmail"] = "takenname@example.com";
			admin.PostBack(form, "btnSave");
			Assert.Contains("The electronic mail address has been used, please rechooses", admin.Html);
			form["txtEmail"] = "newbie@example";
			admin.PostBack(form, "btnSave");
			Assert.Contains("Email Fills in not correctly", admin.Html);
			form["txtEmail"] = "newbie@example.com";
			form["txtScore"] = "many";
			admin.PostBack(form, "btnSave");
			Assert.Contains("The integral fills in not correctly", admin.Html);
			// None of the failed posts saved a row.
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Members WHERE Name='newbie'"));

			form["txtScore"] = "5";
			admin.PostBack(form, "btnSave");
			Assert.Contains("Save Success", admin.Html);
			// The plain password posted in the form is stored hashed.
			Assert.Equal(Hash("Secret1"), site.Sql("SELECT Password FROM Members WHERE Name='newbie'"));
			Assert.Equal(5, site.Int("SELECT Score FROM Members WHERE Name='newbie'"));
		}

		[Fact]
		public void MemberAddEditsAMember()
		{
			int id = AddMember("editme", "0", "old");
			site.Sql("INSERT INTO MemberGroups (GroupName, Discount) VALUES ('EditGroup', '90')");
			int group = site.Int("SELECT GroupID FROM MemberGroups WHERE GroupName='EditGroup'");
			Browser admin = site.Admin("/Admin/MemberAdd.aspx?MemberID=" + id);
			// The edit page puts the stored hash, never the plain password, in the field's value.
			Assert.Contains("value=\"" + Hash("old") + "\"", admin.Html);
			admin.PostBack(Browser.Fields("txtEmail", "edited@example.com", "ddlGroup", group.ToString(), "txtQuestion", "q", "txtAnswer", "a", "txtScore", "7"), "btnSave");
			Assert.Contains("Save Success", admin.Html);
			Assert.Equal("edited@example.com", site.Sql("SELECT Email FROM Members WHERE MemberID=?", id));
			Assert.Equal(group.ToString(), site.Sql("SELECT GroupId FROM Members WHERE MemberID=?", id));
			// The post carried no password fields, and the stored hash is unchanged.
			Assert.Equal(Hash("old"), site.Sql("SELECT Password FROM Members WHERE MemberID=?", id));

			admin.PostBack(Browser.Fields("txtPassword", "new", "txtPassword2", "new"), "btnSave");
			// A matching new pair replaces the hash.
			Assert.Equal(Hash("new"), site.Sql("SELECT Password FROM Members WHERE MemberID=?", id));

			admin.PostBack(Browser.Fields("txtScore", "many"), "btnSave");
			Assert.Contains("The integral fills in not correctly", admin.Html);
			// Passwords that differ are rejected.
			admin.PostBack(Browser.Fields("txtScore", "7", "txtPassword", "Newer", "txtPassword2", "other"), "btnSave");
			Assert.Contains("The password fills in not correctly", admin.Html);
			// An explicitly empty pair is rejected too, and the hash stays that of "new".
			admin.PostBack(Browser.Fields("txtPassword", "", "txtPassword2", ""), "btnSave");
			Assert.Contains("The password fills in not correctly", admin.Html);
			Assert.Equal(Hash("new"), site.Sql("SELECT Password FROM Members WHERE MemberID=?", id));
			admin.PostBack(Browser.Fields("txtPassword", "Newer", "txtPassword2", "Newer"), "btnSave");
			Assert.Equal(Hash("Newer"), site.Sql("SELECT Password FROM Members WHERE MemberID=?", id));
		}

		[Fact]
		public void MemberGroupAddAddsAndEditsGroups()
		{
			Browser admin = site.Admin("/Admin/MemberGroupAdd.aspx");
			admin.PostBack(Browser.Fields("txtName", "Gold", "txtDiscount", "ninety"), "btnSave");
			// A discount that is not a number is rejected with this message.
			Assert.Contains("The input has harms", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Gold", "txtDiscount", "95"), "btnSave");
			// A successful save redirects to the group list, which shows the new group.
			Assert.EndsWith("/Admin/MemberGroup.aspx", admin.Url);
			Assert.Contains(">Gold<", admin.Html);
			int id = site.Int("SELECT GroupID FROM MemberGroups WHERE GroupName='Gold'");

			admin.Get("/Admin/MemberGroupAdd.aspx?GroupID=" + id);
			// The edit page pre-fills the stored discount.
			Assert.Contains("value=\"95\"", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Platinum", "txtDiscount", "85"), "btnSave");
			// Discount is stored as the text "85".
			Assert.Equal("85", site.Sql("SELECT Discount FROM MemberGroups WHERE GroupID=?", id));
			Assert.Equal("Platinum", site.Sql("SELECT GroupName FROM MemberGroups WHERE GroupID=?", id));
		}

		[Fact]
		public void MemberGroupMovesMembersAndDeletesAGroup()
		{
			site.Sql("INSERT INTO MemberGroups (GroupName, Discount) VALUES ('Silver', '98')");
			string group = site.Sql("SELECT GroupID FROM MemberGroups WHERE GroupName='Silver'").ToString();
			// mover1 starts in group "0" and mover2 in Silver.
			int one = AddMember("mover1"), two = AddMember("mover2", group);
			Browser admin = site.Admin("/Admin/MemberGroup.aspx");
			// The ddl2 event target reloads the page with Silver picked, filling lb2 with that
			// group's members.
			admin.PostBack(Browser.Fields("ddl2", group, "lb1", null, "lb2", null), eventTarget: "ddl2");
			// lb2 must hold exactly one option: mover2, keyed by its ID.
			Assert.Matches("<select[^>]*lb2[^>]*>\\s*<option value=\"" + two + "\">mover2</option>\\s*</select>", admin.Html);

			// Button1 moves the members picked in lb1 into the chosen group, and Button2 moves
			// those picked in lb2 back to group "0".
			admin.PostBack(Browser.Fields("lb1", one.ToString(), "lb2", null), "Button1");
			Assert.Equal(group, site.Sql("SELECT GroupId FROM Members WHERE MemberID=?", one));
			admin.PostBack(Browser.Fields("lb1", null, "lb2", two.ToString()), "Button2");
			Assert.Equal("0", site.Sql("SELECT GroupId FROM Members WHERE MemberID=?", two));

			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", DeleteIndexOf(admin.Html, ">Silver<")));
			Assert.DoesNotContain(">Silver</a>", admin.Html);
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM MemberGroups WHERE GroupID=?", group));
			// Deleting the group sends mover1, which Button1 had put into Silver, back to group
			// "0".
			Assert.Equal("0", site.Sql("SELECT GroupId FROM Members WHERE MemberID=?", one));
		}

		[Fact]
		public void MemberPassModifyNeedsTheAdministratorsOwnPassword()
		{
			int id = AddMember("forgetful", "0", "lost");
			Browser admin = site.Admin("/Admin/MemberPassModify.aspx?MemberName=forgetful");
			// The MemberName query string pre-fills the member field.
			Assert.Contains("value=\"forgetful\"", admin.Html);
			// txtManagerPassword must be the signed-in administrator's own password, which is
			// "admin" for the fixture's account, so "wrong" is refused.
			admin.PostBack(Browser.Fields("txtNewPassword", "found", "txtManagerPassword", "wrong"), "btnSubmit");
			Assert.Contains("Your management password has harms, please reoperates!", admin.Html);
			// A correct manager password with an unknown member fails as well.
			admin.PostBack(Browser.Fields("txtMemberName", "nobody-at-all", "txtNewPassword", "found", "txtManagerPassword", "admin"), "btnSubmit");
			Assert.Contains("input wrong!", admin.Html);
			// Neither failed post touched the stored hash.
			Assert.Equal(Hash("lost"), site.Sql("SELECT Password FROM Members WHERE MemberID=?", id));

			admin.PostBack(Browser.Fields("txtMemberName", "forgetful", "txtNewPassword", "found", "txtManagerPassword", "admin"), "btnSubmit");
			Assert.Contains("Save Success!", admin.Html);
			Assert.Equal(Hash("found"), site.Sql("SELECT Password FROM Members WHERE MemberID=?", id));
		}

		[Fact]
		public void AdvancePaymentAddRecordsADepositAndRaisesTheBalance()
		{
			int id = AddMember("saver");
			Browser admin = site.Admin("/Admin/AdvancePaymentAdd.aspx");
			// A name with no matching member is refused.
			admin.PostBack(Browser.Fields("txtName", "no-such-saver", "txtCost", "10"), "btnAdd");
			Assert.Contains("This user, please have not inspected user is whether correct", admin.Html);
			// A cost that is not a number is refused.
			admin.PostBack(Browser.Fields("txtName", "saver", "txtCost", "ten"), "btnAdd");
			Assert.Contains("Makes a mistake, please inspect inputs whether correctly", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "saver", "txtCost", "100.5", "txtRemark", "bank transfer"), "btnAdd");
			Assert.Contains("Save Success", admin.Html);
			// The page answers with a script that sends the browser back to the deposit list.
			Assert.Contains("this.location = \"AdvancePayment.aspx\"", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "saver", "txtCost", "20.25", "txtRemark", "cash"), "btnAdd");

			// The two deposits add to the member's balance: 100.5 + 20.25 = 120.75.
			Assert.Equal(120.75, Convert.ToDouble(site.Sql("SELECT AdvancePayment FROM Members WHERE MemberID=?", id)));
			Assert.Equal(2, site.Int("SELECT COUNT(*) FROM AdvancePayments WHERE MemberID=?", id));
			// DoPeople records the name of the signed-in administrator.
			Assert.Equal("admin", site.Sql("SELECT DoPeople FROM AdvancePayments WHERE Remark='cash' AND MemberID=?", id));
		}

		[Fact]
		public void AdvancePaymentListsJumpsAndDeletesDeposits()
		{
			int id = AddMember("spender");
			// Deposits 1 to 11 of amount i sum to 66. Inserting them straight into the table does
			// not touch the balance, so the next line sets it to match.
			for (int i = 1; i <= 11; i++)
				site.Sql("INSERT INTO AdvancePayments (MemberID, AdvancePayment, Remark, DoPeople, AddTime) VALUES (?,?,?,'admin',?)", id, i, "deposit" + i.ToString("00"), DateTime.Now);
			site.Sql("UPDATE Members SET AdvancePayment=66 WHERE MemberID=?", id);
			Browser admin = site.Admin("/Admin/AdvancePayment.aspx");
			admin.PostBack(Browser.Fields("txtKeyword", "nobody-saves"), "btnSearch");
			Assert.Contains("Not this user", admin.Html);
			admin.PostBack(Browser.Fields("txtKeyword", "spender"), "btnSearch");
			// Eleven rows give page 1 from deposit11 down to deposit02 and page 2 with deposit01
			// alone.
			Assert.Contains("<font color=blue>11</font>", admin.Html);
			Assert.Contains("deposit11", admin.Html);

			admin.PostBack(Browser.Fields("txtPage", "2"), "btnJump");
			Assert.Contains("deposit01", admin.Html);
			Assert.DoesNotContain("deposit11", admin.Html);
			// deleting the last page's only row shows the page before
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete"));
			Assert.Contains("deposit02", admin.Html);
			admin.PostBack(Browser.Fields("txtPage", "1"), "btnJump");
			// Deleting deposit05 from page 1 takes 5 off the balance: 65 − 5 = 60.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", DeleteIndexOf(admin.Html, "deposit05")));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM AdvancePayments WHERE Remark='deposit05' AND MemberID=?", id));
			Assert.Equal(60, Convert.ToDouble(site.Sql("SELECT AdvancePayment FROM Members WHERE MemberID=?", id)));
		}

		[Fact]
		public void MyInfoChangesTheMembersOwnDetails()
		{
			site.Sql("INSERT INTO MemberGroups (GroupName, Discount) VALUES ('Bronze', '95')");
			int id = AddMember("selfcare", site.Sql("SELECT GroupID FROM MemberGroups WHERE GroupName='Bronze'").ToString());
			Browser member = site.NewBrowser();
			// SignIn logs in and then lands on the given page.
			member.SignIn("selfcare", "pw", "/MyInfo.aspx");
			// the root page runs Template/default/MyInfo.aspx, whose form posts back to itself
			Assert.EndsWith("/MyInfo.aspx", member.Url);
			Assert.Contains("action=\"/Template/default/MyInfo.aspx\"", member.Html);
			// The group's stored discount of 95 is shown as 9.5.
			Assert.Contains("Bronze (discount 9.5)", member.Html);
			Assert.Contains("value=\"selfcare@example.com\"", member.Html);

			member.PostBack(Browser.Fields("txtEmail", "selfcare.example.com", "txtQuestion", "q", "txtAnswer", "a"), "btnRegister");
			// An address with no "@" is refused.
			Assert.Contains("The e-mail address is not correct", member.Html);
			member.PostBack(Browser.Fields("txtEmail", "me@example.org", "txtQuestion", "", "txtAnswer", "a"), "btnRegister");
			// An empty question is refused even though the answer is given.
			Assert.Contains("The question and the answer must be filled in", member.Html);
			// Neither refused post changed the stored e-mail.
			Assert.Equal("selfcare@example.com", site.Sql("SELECT Email FROM Members WHERE MemberID=?", id));

			member.PostBack(Browser.Fields("txtEmail", "me@example.org", "txtQuestion", "town", "txtAnswer", "Lyon", "txtQQ", "12345", "txtICQ", "678", "txtMSN", "me@msn.example"), "btnRegister");
			Assert.Contains("Your request has been completed", member.Html);
			// After saving, the script goes back to the root /MyInfo.aspx, not to the template's
			// path.
			Assert.Contains("this.location = \"/MyInfo.aspx\"", member.Html);
			Assert.Equal("me@example.org|town|Lyon|12345|678|me@msn.example",
				site.Sql("SELECT Email||'|'||Question||'|'||Answer||'|'||QQ||'|'||ICQ||'|'||MSN FROM Members WHERE MemberID=?", id));
			member.Get("/MyInfo.aspx");
			// Reloading shows the saved answer.
			Assert.Contains("value=\"Lyon\"", member.Html);
		}

		[Fact]
		public void MyFavoriteListsBuysAndDeletes()
		{
			int id = AddMember("collector");
			site.Sql("INSERT INTO Products (Name, MemberPrice, AddTime) VALUES ('Favourite teapot', 12.5, ?)", DateTime.Now);
			site.Sql("INSERT INTO Products (Name, MemberPrice, AddTime) VALUES ('Favourite cup', 3, ?)", DateTime.Now);
			int teapot = site.Int("SELECT ProductID FROM Products WHERE Name='Favourite teapot'");
			// The INSERT … SELECT makes both products favorites of this member.
			site.Sql("INSERT INTO Favorites (MemberID, ProductID, AddTime) SELECT ?, ProductID, ? FROM Products WHERE Name LIKE 'Favourite %'", id, DateTime.Now);
			Browser member = site.NewBrowser();
			member.SignIn("collector", "pw", "/MyFavorite.aspx");
			Assert.Contains("Favourite teapot", member.Html);
			// MemberPrice 12.5 is shown with two decimals.
			Assert.Contains("12.50", member.Html);

			// Each row has one Buy and one Delete link in the same order, so the Delete-link count
			// locates the teapot's Buy link.
			member.PostBack(eventTarget: member.PostBackTarget("Buy", DeleteIndexOf(member.Html, "Favourite teapot")));
			// Buying answers with a redirect to the cart for that product ID.
			Assert.Contains("ShoppingCart.aspx?pid=" + teapot + "'", member.Html);
			site.Sql("UPDATE Config SET ShopStop=1, ShopStopWords='Closed for stocktaking'");
			// Config is shared by every test on the site, so the finally block restores ShopStop
			// even if an assert fails.
			try
			{
				member.Get("/MyFavorite.aspx");
				member.PostBack(eventTarget: member.PostBackTarget("Buy", 0));
				// While the shop is stopped, Buy shows ShopStopWords in an alert and does not
				// redirect to the cart.
				Assert.Contains("alert('Closed for stocktaking')", member.Html);
				Assert.DoesNotContain("ShoppingCart.aspx", member.Html);
			}
			finally
			{
				site.Sql("UPDATE Config SET ShopStop=0, ShopStopWords=''");
			}
			member.Get("/MyFavorite.aspx");
			member.PostBack(eventTarget: member.PostBackTarget("Delete", DeleteIndexOf(member.Html, "Favourite teapot")));
			// After deleting, the browser is back on MyFavorite.aspx.
			Assert.Equal(site.BaseUrl + "MyFavorite.aspx", member.Url);
			Assert.DoesNotContain("Favourite teapot", member.Html);
			Assert.Contains("Favourite cup", member.Html);
			// Only the cup is left.
			Assert.Equal(1, site.Int("SELECT COUNT(*) FROM Favorites WHERE MemberID=?", id));
		}

		[Fact]
		public void MyAdvancePaymentListsTheMembersDeposits()
		{
			// A second member's deposit proves that the page filters by the signed-in member.
			int id = AddMember("depositor"), other = AddMember("otherdepositor");
			site.Sql("INSERT INTO AdvancePayments (MemberID, AdvancePayment, Remark, DoPeople, AddTime) VALUES (?, 30, 'mine', 'admin', ?)", id, DateTime.Now);
			site.Sql("INSERT INTO AdvancePayments (MemberID, AdvancePayment, Remark, DoPeople, AddTime) VALUES (?, 40, 'not mine', 'admin', ?)", other, DateTime.Now);
			Browser member = site.NewBrowser();
			member.SignIn("depositor", "pw", "/MyAdvancePayment.aspx");
			Assert.Contains("<td>mine</td>", member.Html);
			// The amount 30 is shown with two decimals.
			Assert.Contains("30.00", member.Html);
			Assert.DoesNotContain("not mine", member.Html);
		}

		[Fact]
		public void MembersPagesSendAnonymousVisitorsToLogin()
		{
			Browser browser = site.NewBrowser();
			// Each member page sends an anonymous visitor to Login.aspx, with the page as
			// ReturnUrl.
			foreach (string page in new[] { "MyInfo", "MyFavorite", "MyAdvancePayment" })
			{
				browser.Get("/" + page + ".aspx");
				Assert.Contains("/Login.aspx?ReturnUrl=/" + page + ".aspx", browser.Url);
			}
		}
	}
}
