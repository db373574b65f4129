/*
 * Drives the admin pages for bulletins, company information, links, polls and advertisements
 * through a Browser, then checks the database with the fixture's Sql and Int queries. Each test
 * seeds or creates rows tagged with its own suffix. It finds its grid row with Row, using Grid
 * when a page holds several tables, and passes that index to PostBackTarget to press the matching
 * Delete link. The asserted messages are the pages' own text, word for word.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>Bulletins, company information, links, polls and advertisements, through their admin pages.</summary>
	[Collection("Site")]
	public class ContentTests
	{
		private SiteFixture site;

		public ContentTests(SiteFixture site)
		{
			this.site = site;
		}

		/// <summary>The grid row (0 first) whose link names key=id, among the rows whose links name key.</summary>
		private static int Row(string html, string key, int id)
		{
			// Counts every key=digits followed by a quote or &. For example, links with
			// CategoryID=5' and CategoryID=9' give row 1 for id 9. The index matches the Delete
			// link only when each row holds exactly one such link, which is why callers pass keys
			// like LinkAdd.aspx?LinkID: the rows' Actions.aspx links also contain LinkID=.
			MatchCollection keys = Regex.Matches(html, Regex.Escape(key) + "=(\\d+)['&]");
			for (int i = 0; i < keys.Count; i++)
				if (keys[i].Groups[1].Value == id.ToString()) return i;
			// Throws so that a missing row stops the test with the key and id in the message.
			throw new Exception(key + "=" + id + " is not listed");
		}

		private static string Grid(string html, string id)
		{
			// The cut starts at the element whose id attribute is id and ends at the first closing
			// table tag after it; if either is missing, the -1 from IndexOf makes Substring throw.
			string grid = html.Substring(html.IndexOf("id=\"" + id + "\""));
			return grid.Substring(0, grid.IndexOf("</table>"));
		}

		[Fact]
		public void BulletinAddAddsAndEditsABulletin()
		{
			Browser admin = site.Admin("/Admin/BulletinAdd.aspx");
			// The failed save returns the same form, which the next PostBack reposts with new
			// values.
			admin.PostBack(Browser.Fields("txtName", ""), "btnSave");
			Assert.Contains("Announced the title must fill in", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Holiday hours b8", "ftbContent", "<p>Closed on Monday</p>"), "btnSave");
			Assert.Contains("Save Success!", admin.Html);
			int id = site.Int("SELECT ArticleID FROM Articles WHERE Title='Holiday hours b8' AND ArticleCategoryID=1");
			// AddTime is fixed to a known value so the edit below can be shown to leave it
			// unchanged.
			site.Sql("UPDATE Articles SET AddTime='2026-02-03 04:05:06' WHERE ArticleID=?", id);

			admin.Get("/Admin/BulletinAdd.aspx?ArticleID=" + id);
			Assert.Contains("Announcement edition", admin.Html);
			// The editor field holds the content HTML-encoded; FormFields decodes it, so the edit
			// posts the stored markup back as it was.
			Assert.Contains("&lt;p&gt;Closed on Monday&lt;/p&gt;", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Holiday hours b8 (new)"), "btnSave");
			Assert.Equal("Holiday hours b8 (new)", site.Sql("SELECT Title FROM Articles WHERE ArticleID=?", id));
			Assert.Equal("<p>Closed on Monday</p>", site.Sql("SELECT Content FROM Articles WHERE ArticleID=?", id));
			Assert.Equal(new DateTime(2026, 2, 3, 4, 5, 6), Convert.ToDateTime(site.Sql("SELECT AddTime FROM Articles WHERE ArticleID=?", id)));
		}

		[Fact]
		public void BulletinSearchesAndDeletesBulletins()
		{
			site.Sql("INSERT INTO Articles (Title, Content, ArticleCategoryID, AddTime) VALUES ('Sale b8s one', '', 1, '2026-01-05 00:00:00')");
			site.Sql("INSERT INTO Articles (Title, Content, ArticleCategoryID, AddTime) VALUES ('Sale b8s two', '', 1, '2026-01-06 00:00:00')");
			site.Sql("INSERT INTO Articles (Title, Content, ArticleCategoryID, AddTime) VALUES ('Closed b8t', '', 1, '2026-01-07 00:00:00')");
			int two = site.Int("SELECT ArticleID FROM Articles WHERE Title='Sale b8s two'");
			Browser admin = site.Admin("/Admin/Bulletin.aspx");
			Assert.Contains("Closed b8t", admin.Html);

			// The keyword is padded with spaces; both Sale titles contain it and Closed b8t does
			// not.
			admin.PostBack(Browser.Fields("txtKeyword", " b8s "), "btnSearch");
			Assert.DoesNotContain("Closed b8t", admin.Html);
			// the newest first
			Assert.Matches("Sale b8s two[\\s\\S]*Sale b8s one", admin.Html);
			// Because the newest is listed first, Delete link 0 belongs to Sale b8s two.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			Assert.DoesNotContain("Sale b8s two", admin.Html);
			Assert.Contains("Sale b8s one", admin.Html);
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Articles WHERE ArticleID=?", two));
		}

		[Fact]
		public void CompanyInfoAddAddsAndEditsAPage()
		{
			site.Sql("INSERT INTO CompanyInfoCat (CategoryName) VALUES ('About c8a')");
			site.Sql("INSERT INTO CompanyInfoCat (CategoryName) VALUES ('Service c8a')");
			int about = site.Int("SELECT CompanyInfoCatID FROM CompanyInfoCat WHERE CategoryName='About c8a'");
			int service = site.Int("SELECT CompanyInfoCatID FROM CompanyInfoCat WHERE CategoryName='Service c8a'");
			Browser admin = site.Admin("/Admin/CompanyInfoAdd.aspx");
			Assert.Contains("About c8a", admin.Html);
			// A valid category is sent so that only the blank title can be rejected; the next post
			// sends category 0, which is rejected as no category chosen.
			admin.PostBack(Browser.Fields("txtName", "", "ddlCategory", about.ToString()), "btnSave");
			Assert.Contains("The message header must fill in", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Who we are c8a", "ddlCategory", "0"), "btnSave");
			Assert.Contains("Please first chooses the category", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Who we are c8a", "ddlCategory", about.ToString(), "ftbContent", "<b>Us</b>"), "btnSave");
			Assert.Contains("Increases successfully!", admin.Html);
			int id = site.Int("SELECT CompanyInfoID FROM CompanyInfo WHERE InfoTitle='Who we are c8a' AND CompanyInfoCatID=?", about);

			admin.Get("/Admin/CompanyInfoAdd.aspx?CompanyInfoID=" + id);
			Assert.Contains("Enterprise information edition", admin.Html);
			// The edit page marks the stored category as selected.
			Assert.Matches("selected=\"selected\" value=\"" + about + "\"", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Our service c8a", "ddlCategory", service.ToString()), "btnSave");
			Assert.Contains("Increases successfully!", admin.Html);
			Assert.Equal("Our service c8a", site.Sql("SELECT InfoTitle FROM CompanyInfo WHERE CompanyInfoID=?", id));
			Assert.Equal(service, site.Int("SELECT CompanyInfoCatID FROM CompanyInfo WHERE CompanyInfoID=?", id));
			// The content is not among the changed fields; it is reposted from the page and stays
			// as saved.
			Assert.Equal("<b>Us</b>", site.Sql("SELECT InfoContent FROM CompanyInfo WHERE CompanyInfoID=?", id));
		}

		[Fact]
		public void CompanyInfoListsAndDeletesPages()
		{
			site.Sql("INSERT INTO CompanyInfoCat (CategoryName) VALUES ('Legal c8l')");
			int cat = site.Int("SELECT CompanyInfoCatID FROM CompanyInfoCat WHERE CategoryName='Legal c8l'");
			site.Sql("INSERT INTO CompanyInfo (InfoTitle, InfoContent, CompanyInfoCatID) VALUES ('Terms c8l', '', ?)", cat);
			int id = site.Int("SELECT CompanyInfoID FROM CompanyInfo WHERE InfoTitle='Terms c8l'");
			Browser admin = site.Admin("/Admin/CompanyInfo.aspx");
			Assert.Matches("Terms c8l</a></td><td>Legal c8l</td>", admin.Html);

			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(admin.Html, "CompanyInfoID", id)));
			Assert.DoesNotContain("Terms c8l", admin.Html);
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM CompanyInfo WHERE CompanyInfoID=?", id));
		}

		[Fact]
		public void CompanyInfoCategoriesAreAddedRenamedAndDeletedWithTheirPages()
		{
			Browser admin = site.Admin("/Admin/CompanyInfoCatAdd.aspx");
			admin.PostBack(Browser.Fields("txtName", ""), "btnSave");
			Assert.Contains("Classified must fill in", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Jobs c8c"), "btnSave");
			Assert.Contains("Increases successfully!", admin.Html);
			int cat = site.Int("SELECT CompanyInfoCatID FROM CompanyInfoCat WHERE CategoryName='Jobs c8c'");

			admin.Get("/Admin/CompanyInfoCatAdd.aspx?CategoryID=" + cat);
			Assert.Contains("value=\"Jobs c8c\"", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Careers c8c"), "btnSave");
			Assert.Contains("Save Successflly!", admin.Html);
			Assert.Equal("Careers c8c", site.Sql("SELECT CategoryName FROM CompanyInfoCat WHERE CompanyInfoCatID=?", cat));

			// Two pages are put in the category so that deleting it can be seen to remove them as
			// well.
			site.Sql("INSERT INTO CompanyInfo (InfoTitle, CompanyInfoCatID) VALUES ('Open posts c8c', ?)", cat);
			site.Sql("INSERT INTO CompanyInfo (InfoTitle, CompanyInfoCatID) VALUES ('Interns c8c', ?)", cat);
			admin.Get("/Admin/CompanyInfoCat.aspx");
			Assert.Contains("Careers c8c", admin.Html);
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(admin.Html, "CategoryID", cat)));
			Assert.DoesNotContain("Careers c8c", admin.Html);
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM CompanyInfoCat WHERE CompanyInfoCatID=?", cat));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM CompanyInfo WHERE CompanyInfoCatID=?", cat));
		}

		[Fact]
		public void LinkAddAddsAnApprovedLinkAndEditsIt()
		{
			Browser admin = site.Admin("/Admin/LinkAdd.aspx");
			admin.PostBack(Browser.Fields("txtName", "", "txtUrl", "http://example.com/"), "btnSave");
			Assert.Contains("The website name must fill in", admin.Html);
			// A ticked cbTop becomes Home=1, and the query on Passed=1 shows the admin page saves
			// the link as approved.
			admin.PostBack(Browser.Fields("txtName", "Friends l8a", "txtUrl", "http://friends.example/", "txtLogo", "http://friends.example/logo.gif", "txtremark", "old friends", "cbTop", "on"), "btnSave");
			Assert.Contains("Save Success!", admin.Html);
			int id = site.Int("SELECT LinkID FROM Link WHERE Name='Friends l8a' AND Passed=1 AND Home=1");
			int sort = site.Int("SELECT Sort FROM Link WHERE LinkID=?", id);
			Assert.Contains("Friends l8a", admin.Get("/Admin/Link.aspx?type=pass"));
			Assert.Contains("<img src='http://friends.example/logo.gif'", admin.Html);
			Assert.DoesNotContain("Friends l8a", admin.Get("/Admin/Link.aspx?type=nopass"));

			admin.Get("/Admin/LinkAdd.aspx?LinkID=" + id + "&type=pass");
			Assert.Contains("Links Edit", admin.Html);
			Assert.Contains("value=\"http://friends.example/\"", admin.Html);
			// A null cbTop removes the field, posting the box unticked, so Home drops to 0 while
			// Passed and Sort stay.
			admin.PostBack(Browser.Fields("txtName", "Good friends l8a", "cbTop", null), "btnSave");
			Assert.Contains("Save Success!", admin.Html);
			Assert.Equal("Good friends l8a", site.Sql("SELECT Name FROM Link WHERE LinkID=?", id));
			Assert.Equal(0, site.Int("SELECT Home FROM Link WHERE LinkID=?", id));
			Assert.Equal(1, site.Int("SELECT Passed FROM Link WHERE LinkID=?", id));
			Assert.Equal(sort, site.Int("SELECT Sort FROM Link WHERE LinkID=?", id));
			// A URL with & and a logo name with a quote check that the list encodes both inside
			// its attributes.
			admin.PostBack(Browser.Fields("txtUrl", "http://friends.example/?a=1&b=2", "txtLogo", "http://friends.example/o'brien.gif"), "btnSave");
			Assert.Contains("<a href='http://friends.example/?a=1&amp;b=2' target=_blank><img src='http://friends.example/o&#39;brien.gif'", admin.Get("/Admin/Link.aspx?type=pass"));
		}

		[Fact]
		public void LinkListsLinksAwaitingApprovalWithTheirActionsAndDeletesOne()
		{
			// Sorts 900 and 901 place one before two in the nopass list.
			site.Sql("INSERT INTO Link (Name, Url, AddTime, Sort, Passed) VALUES ('Applicant l8p one', 'http://one.example/', '2026-01-01 00:00:00', 900, 0)");
			site.Sql("INSERT INTO Link (Name, Url, AddTime, Sort, Passed) VALUES ('Applicant l8p two', 'http://two.example/', '2026-01-01 00:00:00', 901, 0)");
			int one = site.Int("SELECT LinkID FROM Link WHERE Name='Applicant l8p one'");
			int two = site.Int("SELECT LinkID FROM Link WHERE Name='Applicant l8p two'");
			Browser admin = site.Admin("/Admin/Link.aspx?type=nopass");
			Assert.Matches("Applicant l8p one[\\s\\S]*Applicant l8p two", admin.Html);
			// the last link awaiting approval can't go further down; approving goes through Actions.aspx
			Assert.Contains("visibility:hidden' href='Actions.aspx?Action=ChangeLinkSort&amp;LinkID=" + two + "&amp;Type=D&amp;passType=nopass'", admin.Html);
			Assert.Contains("visibility:visible' href='Actions.aspx?Action=ChangeLinkSort&amp;LinkID=" + one + "&amp;Type=D&amp;passType=nopass'", admin.Html);
			Assert.Contains("Actions.aspx?Action=ChangeLinkInNav&amp;LinkID=" + one + "&amp;Status=0&amp;passType=nopass'>No (approve)", admin.Html);
			Assert.DoesNotContain("Applicant l8p", admin.Get("/Admin/Link.aspx?type=pass"));

			admin.Get("/Admin/Link.aspx?type=nopass");
			// The key includes LinkAdd.aspx so that only the edit link, one per row, is counted.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(admin.Html, "LinkAdd.aspx?LinkID", one)));
			Assert.DoesNotContain("Applicant l8p one", admin.Html);
			Assert.Contains("Applicant l8p two", admin.Html);
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Link WHERE LinkID=?", one));
		}

		[Fact]
		public void PollAddAddsAPollAndSavingAnEditResetsItsVotes()
		{
			Browser admin = site.Admin("/Admin/PollAdd.aspx");
			admin.PostBack(Browser.Fields("txtTitle", "", "txtItem", "Red"), "btnSave");
			Assert.Contains("The content must fill in", admin.Html);
			admin.PostBack(Browser.Fields("txtTitle", "Colour p8a?", "txtItem", ""), "btnSave");
			Assert.Contains("The voting item must fill in", admin.Html);
			// Items typed one per line with CRLF are stored separated by CR only, with one zero
			// count per item.
			admin.PostBack(Browser.Fields("txtTitle", "Colour p8a?", "txtItem", "Red\r\nGreen\r\nBlue", "ddlMultiple", "True", "ddlinIndex", "False"), "btnSave");
			Assert.Contains("Operater Successfully!", admin.Html);
			int id = site.Int("SELECT PollID FROM Poll WHERE Title='Colour p8a?' AND Multiple=1 AND inIndex=0");
			Assert.Equal("Red\rGreen\rBlue", site.Sql("SELECT Items FROM Poll WHERE PollID=?", id));
			Assert.Equal("0,0,0", site.Sql("SELECT VoteResult FROM Poll WHERE PollID=?", id));

			// Votes are set so the edit can be seen to reset them.
			site.Sql("UPDATE Poll SET VoteResult='4,1,7' WHERE PollID=?", id);
			admin.Get("/Admin/PollAdd.aspx?PollID=" + id);
			Assert.Contains("Voting edition", admin.Html);
			Assert.Contains("This operation initialization voting data", admin.Html);
			Assert.Contains("Red\r\nGreen\r\nBlue</textarea>", admin.Html);
			// Two items are posted, so the reset VoteResult holds two counts; ddlMultiple is
			// reposted from the page and stays True.
			admin.PostBack(Browser.Fields("txtTitle", "Colour p8b?", "txtItem", "Red\r\nGreen"), "btnSave");
			Assert.Contains("Operater Successfully!", admin.Html);
			Assert.Equal("Colour p8b?", site.Sql("SELECT Title FROM Poll WHERE PollID=?", id));
			Assert.Equal("Red\rGreen", site.Sql("SELECT Items FROM Poll WHERE PollID=?", id));
			Assert.Equal("0,0", site.Sql("SELECT VoteResult FROM Poll WHERE PollID=?", id));
			Assert.Equal(1, site.Int("SELECT Multiple FROM Poll WHERE PollID=?", id));
		}

		[Fact]
		public void PollListsAndDeletesPolls()
		{
			site.Sql("INSERT INTO Poll (Title, Items, VoteResult, Multiple, inIndex) VALUES ('Delivery p8l?', 'Fast\rCheap', '2,3', 0, 1)");
			int id = site.Int("SELECT PollID FROM Poll WHERE Title='Delivery p8l?'");
			Browser admin = site.Admin("/Admin/Poll.aspx");
			// A poll shown on the index has a ChangePollinIndex link with Status=1 and the text
			// Yes.
			Assert.Contains("Actions.aspx?Action=ChangePollinIndex&amp;PollID=" + id + "&amp;Status=1'>Yes", admin.Html);
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(admin.Html, "PollAdd.aspx?PollID", id)));
			Assert.DoesNotContain("Delivery p8l?", admin.Html);
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Poll WHERE PollID=?", id));
		}

		[Fact]
		public void ADAddsSideAndCustomAdvertisementsAndDeletesThem()
		{
			// ADID=0 opens a new advertisement, and the fixed kind is not offered.
			Browser admin = site.Admin("/Admin/AD.aspx?ADID=0");
			Assert.DoesNotContain("Fixed advertisement", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Left banner a8s", "ddlAdType", "2", "cbOpen", "on", "ftbContent", "<img src='left.gif'>"), "btnSave");
			Assert.Contains("Save Success", admin.Html);
			// The page is reloaded so the second post starts from a fresh form; cbOpen is not
			// sent, so IsOpen is 0.
			admin.Get("/Admin/AD.aspx?ADID=0");
			admin.PostBack(Browser.Fields("txtName", "Popup a8s", "ddlAdType", "3", "ftbContent", "<div>Popup</div>"), "btnSave");
			int side = site.Int("SELECT ADID FROM AD WHERE Name='Left banner a8s' AND AdType=2 AND IsOpen=1");
			int custom = site.Int("SELECT ADID FROM AD WHERE Name='Popup a8s' AND AdType=3 AND IsOpen=0");

			admin.Get("/Admin/AD.aspx");
			Assert.Contains("Floating advertisement", Grid(admin.Html, "dgList"));
			Assert.Contains("Left banner a8s", Grid(admin.Html, "dgLeftAdList"));
			// the custom grid's Delete links come after the side grid's
			int sideRows = Regex.Matches(Grid(admin.Html, "dgLeftAdList"), ">Delete</a>").Count;
			// PostBackTarget counts Delete links over the whole page, so the custom row index is
			// offset by the side grid's count; with one side row, for example, custom row 0 is
			// Delete link 1.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", sideRows + Row(Grid(admin.Html, "dgCustomADList"), "AD.aspx?ADID", custom)));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM AD WHERE ADID=?", custom));
			admin.Get("/Admin/AD.aspx");
			// Reloading after the first delete means the indexes come from the current grids.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(Grid(admin.Html, "dgLeftAdList"), "AD.aspx?ADID", side)));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM AD WHERE ADID=?", side));
			// Advertisements 1 to 3 are not deleted by these posts and must remain.
			Assert.Equal(3, site.Int("SELECT COUNT(*) FROM AD WHERE ADID IN (1, 2, 3)"));
		}

		[Fact]
		public void ADEditsAFixedAdvertisementAndTheFloatingOnesSizeAndPlace()
		{
			Browser admin = site.Admin("/Admin/AD.aspx?ADID=2");
			// ADID=2 is a fixed advertisement, so its form has no size fields.
			Assert.DoesNotContain("txtWidth", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Banner a8e", "cbOpen", "on", "ftbContent", "<a href='/'>Sale</a>"), "btnSave");
			Assert.Contains("Save Success", admin.Html);
			Assert.Equal("Banner a8e", site.Sql("SELECT Name FROM AD WHERE ADID=2"));
			Assert.Equal("<a href='/'>Sale</a>", site.Sql("SELECT Content FROM AD WHERE ADID=2"));
			Assert.Equal(1, site.Int("SELECT IsOpen FROM AD WHERE ADID=2"));
			// Saving keeps its type 1.
			Assert.Equal(1, site.Int("SELECT AdType FROM AD WHERE ADID=2"));

			admin.Get("/Admin/AD.aspx?ADID=3");
			Assert.Contains("value=\"100\" name=\"txtWidth\"", admin.Html);
			// The floating advertisement takes a size and a position; the query joins the four
			// stored values with SQL ||.
			admin.PostBack(Browser.Fields("txtWidth", "120", "txtHigth", "90", "txtTop", "15", "txtLeft", "30"), "btnSave");
			Assert.Equal("120,90,15,30", site.Sql("SELECT ADWidth || ',' || ADHight || ',' || ADTop || ',' || ADLeft FROM AD WHERE ADID=3"));
			admin.Get("/Admin/AD.aspx?ADID=3");
			// A width that is not a number is rejected with the page's message.
			admin.PostBack(Browser.Fields("txtWidth", "wide"), "btnSave");
			Assert.Contains("The input is not correct", admin.Html);
		}
	}
}
