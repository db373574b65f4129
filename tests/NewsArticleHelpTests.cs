/*
 * Drives the administration pages for news, news categories, articles, article categories, help
 * and help categories through a Browser signed in as admin on the shared SiteFixture site. Rows
 * are seeded with site.Sql under per-test prefixes (nl-, nd-, na-, nc-, al-, aa-, ac-, ha-, hl-,
 * hc-), and effects are read back the same way. Row and the Delete-link targets locate grid rows
 * by text, so the tests do not depend on where other tests' rows land. Category counts in
 * ArticleCategory.Number are checked after each add, move and delete, because the pages keep them
 * in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>News, articles and help through the administration pages, signed in as admin.</summary>
	[Collection("Site")]
	public class NewsArticleHelpTests
	{
		private SiteFixture site;

		public NewsArticleHelpTests(SiteFixture site)
		{
			this.site = site;
		}

		/// <summary>The index of the grid row that holds text, counting rows by a mark that each row has before it.</summary>
		private static int Row(string html, string text, string mark)
		{
			return Regex.Matches(html.Substring(0, html.IndexOf(text)), Regex.Escape(mark)).Count - 1;
		}

		private int NewsCategory(string name)
		{
			// Sort is fixed at 99; the category test later sets the parent's sort to 0 and checks
			// that it then lists ahead of "Shop news".
			site.Sql("INSERT INTO NewsCategory (CategoryName, Sort) VALUES (?, 99)", name);
			return site.Int("SELECT CategoryID FROM NewsCategory WHERE CategoryName=?", name);
		}

		/// <summary>
		/// Article pages here use type 3 and help pages type 4.
		/// </summary>
		private int ArticleCategory(string name, int type)
		{
			site.Sql("INSERT INTO ArticleCategory (CategoryName, Type, Sort) VALUES (?, ?, 99)", name, type);
			return site.Int("SELECT ArticleCategoryID FROM ArticleCategory WHERE CategoryName=?", name);
		}

		[Fact]
		public void NewsListSearchesByKeywordAndCategoryAndPages()
		{
			int cat = NewsCategory("nl-cat");
			foreach (string title in new[] { "nl-one", "nl-two", "nl-three" })
				site.Sql("INSERT INTO News (Title, CategoryID, CategoryName, AddTime) VALUES (?, ?, 'nl-cat', '2026-01-01 00:00:00')", title, cat);
			// This item is in category 1, so the category filter must drop it even though the
			// keyword matches.
			site.Sql("INSERT INTO News (Title, CategoryID, AddTime) VALUES ('nl-elsewhere', 1, '2026-01-01 00:00:00')");
			Browser admin = site.Admin("/Admin/News.aspx");
			admin.PostBack(Browser.Fields("txtKeyword", "nl-", "ddlCategory", cat.ToString(), "txtPageSize", "2"), "btnSearch");
			// The search redirects to a URL that carries the keyword, category and page size.
			Assert.Contains("News.aspx?keyword=nl-&CatID=" + cat + "&PageSize=2", admin.Url);
			Assert.Contains("News total：<font color=blue>3</font>", admin.Html);
			// With two items a page and newest first, page 1 holds nl-three and nl-two, so nl-one
			// is on page 2.
			Assert.Contains("nl-three", admin.Html);
			Assert.DoesNotContain("nl-one", admin.Html);
			Assert.DoesNotContain("nl-elsewhere", admin.Html);
			admin.PostBack(eventTarget: admin.PostBackTarget("2"));
			Assert.Contains("nl-one", admin.Html);
			Assert.DoesNotContain("nl-three", admin.Html);
		}

		[Fact]
		public void NewsListDeletesOneOrTheCheckedItems()
		{
			foreach (string title in new[] { "nd-one", "nd-two", "nd-three", "nd-four", "nd-five" })
				site.Sql("INSERT INTO News (Title, CategoryID, AddTime) VALUES (?, 1, '2026-01-01 00:00:00')", title);
			Browser admin = site.Admin("/Admin/News.aspx?keyword=nd-&PageSize=2");
			// newest first: nd-five, nd-four | nd-three, nd-two | nd-one; emptying the last page shows the one before
			admin.PostBack(eventTarget: admin.PostBackTarget("3"));
			// Page 3 holds only nd-one. Deleting it empties the page, so page 2 comes back with
			// nd-three and nd-two.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM News WHERE Title='nd-one'"));
			Assert.Contains("nd-two", admin.Html);
			// Checking both rows of page 2 empties it, so page 1 comes back with nd-five and
			// nd-four.
			admin.PostBack(Browser.Fields(admin.FieldName("chkItem", 0), "on", admin.FieldName("chkItem", 1), "on"), "btnDelete");
			Assert.Contains("nd-five", admin.Html);
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM News WHERE Title='nd-five'"));
			Assert.DoesNotContain("nd-five", admin.Html);
			// After nd-five goes, nd-four is the only item left, in row 0.
			admin.PostBack(Browser.Fields(admin.FieldName("chkItem", 0), "on"), "btnDelete");
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM News WHERE Title LIKE 'nd-%'"));
		}

		[Fact]
		public void NewsAddAddsAndEditsANewsItem()
		{
			int cat = NewsCategory("na-cat");
			Browser admin = site.Admin("/Admin/NewsAdd.aspx");
			// A title of only a space counts as empty.
			admin.PostBack(Browser.Fields("txtTitle", " "), "btnSave");
			Assert.Contains("Please input the article title", admin.Html);
			admin.PostBack(Browser.Fields("txtTitle", "na-title", "txtKeys", "na-keys", "ddlNewsCategories", cat.ToString(), "cbxIsTop", "on",
				"txtAuthor", "na-author", "txtFrom", "na-from", "ftbContent", "<p>na body</p>"), "btnSave",
				files: new Dictionary<string, byte[]> { { "File1", new byte[] { 1, 2, 3 } } });
			Assert.Contains("Save Success", admin.Html);
			int id = site.Int("SELECT ArticleID FROM News WHERE Title='na-title'");
			// IsTop is 1 from the ticked box, IsBest is 0, and Editor is the signed-in admin's
			// name.
			Assert.Equal("na-cat|na-keys|na-author|na-from|<p>na body</p>|1|0|admin",
				site.Sql("SELECT CategoryName||'|'||Keys||'|'||Writer||'|'||ArticleFrom||'|'||Content||'|'||IsTop||'|'||IsBest||'|'||Editor FROM News WHERE ArticleID=?", id));
			string image = (string)site.Sql("SELECT images FROM News WHERE ArticleID=?", id);
			// The stored picture name ends in "upload.jpg", and the file sits under
			// Upload/uploadfiles.
			Assert.EndsWith("upload.jpg", image);
			Assert.True(File.Exists(Path.Combine(site.SiteDir, "Upload/uploadfiles", image)));
			// WebUtils.GetNewsImage links the picture as upload/uploadfiles/<picture>
			Browser visitor = site.NewBrowser();
			visitor.Get("/upload/uploadfiles/" + image);
			Assert.Equal(200, visitor.Status);
			// The fetch returns status 200 and the same three bytes that were uploaded.
			Assert.Equal("\u0001\u0002\u0003", visitor.Html);

			admin.Get("/Admin/NewsAdd.aspx?NewsID=" + id);
			// The edit page pre-fills the saved author.
			Assert.Contains("value=\"na-author\"", admin.Html);
			// only a picture is kept
			admin.PostBack(null, "btnSave", files: new Dictionary<string, byte[]> { { "File1", new byte[] { 1, 2, 3 } } }, fileName: "na.aspx");
			Assert.Contains("The picture format is not correct", admin.Html);
			// The refused upload left no file on disk.
			Assert.Empty(Directory.GetFiles(Path.Combine(site.SiteDir, "Upload/uploadfiles"), "*na.aspx"));
			// a browser posts the empty file field too
			admin.PostBack(Browser.Fields("txtTitle", "na-edited", "cbxIsTop", null, "cbxIsBest", "on"), "btnSave",
				files: new Dictionary<string, byte[]> { { "File1", new byte[0] } });
			// An empty file field keeps the old picture, the null checkbox clears IsTop, and
			// IsBest is now set.
			Assert.Equal("na-edited|0|1|" + image, site.Sql("SELECT Title||'|'||IsTop||'|'||IsBest||'|'||images FROM News WHERE ArticleID=?", id));
		}

		[Fact]
		public void NewsCategoriesAreAddedRenamedResortedActivatedAndDeleted()
		{
			Browser admin = site.Admin("/Admin/NewsCategory.aspx?Action=Add");
			admin.PostBack(Browser.Fields("txtCategoryName", "nc-parent", "txtCategoryDesc", "nc-readme"), "btnSave");
			Assert.Contains("Operation Successfully", admin.Html);
			int parent = site.Int("SELECT CategoryID FROM NewsCategory WHERE CategoryName='nc-parent'");
			admin.Get("/Admin/NewsCategory.aspx?Action=Add&CategoryID=" + parent);
			// A CategoryID on the add page pre-selects that category as the parent.
			Assert.Matches("selected=\"selected\" value=\"" + parent + "\"", admin.Html);
			admin.PostBack(Browser.Fields("txtCategoryName", "nc-child", "cbxActive", null), "btnSave");
			// The child gets the parent's ID and depth 1, and it is inactive because cbxActive was
			// posted empty.
			Assert.Equal(parent + "|1|0", site.Sql("SELECT ParentID||'|'||Depth||'|'||IsActive FROM NewsCategory WHERE CategoryName='nc-child'"));

			admin.Get("/Admin/NewsCategory.aspx?Action=Manage");
			Assert.Matches("value=\"nc-parent\"[\\s\\S]*value=\"nc-child\"", admin.Html);
			// Each grid row's controls share a name prefix. It is taken from the categoryName
			// box's name so that that row's sort, name and active box can be posted.
			string parentRow = Regex.Match(admin.Html, "value=\"nc-parent\" name=\"([^\"]*)categoryName\"").Groups[1].Value;
			string childRow = Regex.Match(admin.Html, "value=\"nc-child\" name=\"([^\"]*)categoryName\"").Groups[1].Value;
			// One btnModifyUp post sets the parent's sort, renames the child and makes it active.
			admin.PostBack(Browser.Fields(parentRow + "txtSort", "0", childRow + "categoryName", "nc-renamed", childRow + "isActive", "on"), "btnModifyUp");
			Assert.Equal("0", site.Sql("SELECT Sort||'' FROM NewsCategory WHERE CategoryID=?", parent));
			Assert.Equal("1", site.Sql("SELECT IsActive||'' FROM NewsCategory WHERE CategoryName='nc-renamed'"));
			// the list shows the new order
			Assert.Matches("value=\"nc-parent\"[\\s\\S]*value=\"Shop news\"", admin.Html);

			// Each row has one chkItem box before its name, so the box count gives the parent's
			// row for its Delete link.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(admin.Html, "value=\"nc-parent\"", "chkItem\"")));
			// Deleting the parent also removes its renamed child.
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM NewsCategory WHERE CategoryName IN ('nc-parent', 'nc-renamed')"));
		}

		[Fact]
		public void ArticleListSearchesPagesAndDeletes()
		{
			int cat = ArticleCategory("al-cat", 3);
			// The recursive WITH builds i = 1 to 21, inserting al-1 to al-21 into one category.
			site.Sql("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i+1 FROM n WHERE i<21) INSERT INTO Articles (Title, ArticleCategoryID, AddTime) SELECT 'al-' || i, ?, '2026-01-01 00:00:00' FROM n", cat);
			Browser admin = site.Admin("/Admin/Article.aspx");
			admin.PostBack(Browser.Fields("txtKeyword", "al-", "ddlCategory", cat.ToString()), "btnSearch");
			Assert.Contains(">al-21<", admin.Html);
			// The > and < around the name keep al-1 from matching al-10 to al-19. Page 1 holds
			// al-21 down to al-2, so al-1 is alone on page 2.
			Assert.DoesNotContain(">al-1<", admin.Html);
			admin.PostBack(eventTarget: admin.PostBackTarget("2"));
			Assert.Contains(">al-1<", admin.Html);
			// Deleting the only row on page 2 falls back to page 1, where al-2 appears.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete"));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Articles WHERE Title='al-1'"));
			Assert.Contains(">al-2<", admin.Html);
			// The seed insert never set Number, so 20 matches the articles that are left.
			Assert.Equal(20, site.Int("SELECT Number FROM ArticleCategory WHERE ArticleCategoryID=?", cat));
		}

		[Fact]
		public void ArticleAddAddsAndEditsAnArticle()
		{
			int cat = ArticleCategory("aa-cat", 3), other = ArticleCategory("aa-other", 3);
			Browser admin = site.Admin("/Admin/ArticleAdd.aspx");
			// An empty post fails on the title first.
			admin.PostBack(null, "btnSave");
			Assert.Contains("The article title must fill in", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "aa-title"), "btnSave");
			Assert.Contains("Please first chooses the article category", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "aa-title", "ddlCategory", cat.ToString(), "ftbContent", "aa body"), "btnSave");
			Assert.Contains("Save Success!", admin.Html);
			// Adding through the page raises the category count to 1.
			Assert.Equal(1, site.Int("SELECT Number FROM ArticleCategory WHERE ArticleCategoryID=?", cat));
			int id = site.Int("SELECT ArticleID FROM Articles WHERE Title='aa-title' AND Content='aa body' AND ArticleCategoryID=?", cat);

			admin.Get("/Admin/ArticleAdd.aspx?ArticleID=" + id);
			Assert.Contains("Article edition", admin.Html);
			// The content field is not posted here, yet the body stays "aa body".
			admin.PostBack(Browser.Fields("txtName", "aa-edited", "ddlCategory", other.ToString()), "btnSave");
			Assert.Equal("aa-edited|aa body", site.Sql("SELECT Title||'|'||Content FROM Articles WHERE ArticleID=?", id));
			// GROUP_CONCAT in ID order gives cat's count and then other's: moving the article
			// takes 1 from cat and gives 1 to other.
			Assert.Equal("0|1", site.Sql("SELECT GROUP_CONCAT(Number, '|') FROM (SELECT Number FROM ArticleCategory WHERE ArticleCategoryID IN (?, ?) ORDER BY ArticleCategoryID)", cat, other));
		}

		[Fact]
		public void ArticleCategoriesAreAddedEditedAndDeletedWithTheirArticles()
		{
			Browser admin = site.Admin("/Admin/ArticleCategoryAdd.aspx");
			admin.PostBack(null, "btnSave");
			Assert.Contains("Classified must fill in", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "ac-cat", "ynNewWindow", "1", "ftbAD", "<IMG height=5 src=a.gif>"), "btnSave");
			Assert.Contains("Add Successfully!", admin.Html);
			// The page saves an article category as type 3 with NewWindow 1, and it stores the IMG
			// tag with align=left added.
			int cat = site.Int("SELECT ArticleCategoryID FROM ArticleCategory WHERE CategoryName='ac-cat' AND Type=3 AND NewWindow=1 AND CategoryAD='<IMG align=left height=5 src=a.gif>'");

			admin.Get("/Admin/ArticleCategoryAdd.aspx?CategoryID=" + cat);
			admin.PostBack(Browser.Fields("txtName", "ac-renamed", "txtUrl", "http://example.com/"), "btnSave");
			Assert.Contains("Save Success!", admin.Html);
			Assert.Equal("http://example.com/", site.Sql("SELECT Url FROM ArticleCategory WHERE CategoryName='ac-renamed'"));

			// This article is seeded so that deleting its category can be shown to remove it.
			site.Sql("INSERT INTO Articles (Title, ArticleCategoryID, AddTime) VALUES ('ac-article', ?, '2026-01-01 00:00:00')", cat);
			admin.Get("/Admin/ArticleCategory.aspx");
			Assert.Contains(">ac-renamed<", admin.Html);
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(admin.Html, ">ac-renamed<", "CategoryID=")));
			Assert.DoesNotContain(">ac-renamed<", admin.Html);
			// Deleting the category also deleted its article.
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Articles WHERE ArticleCategoryID=?", cat));
		}

		[Fact]
		public void HelpAddAddsAndEditsAndTheCategoryCountFollows()
		{
			int cat = ArticleCategory("ha-cat", 4), other = ArticleCategory("ha-other", 4);
			Browser admin = site.Admin("/Admin/HelpAdd.aspx");
			admin.PostBack(Browser.Fields("txtName", "ha-title"), "btnSave");
			Assert.Contains("Please first chooses the help category", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "ha-title", "ddlCategory", cat.ToString(), "ftbContent", "ha body"), "btnSave");
			Assert.Contains("Save Success!", admin.Html);
			// Adding through the help page raises the help category's count to 1.
			Assert.Equal(1, site.Int("SELECT Number FROM ArticleCategory WHERE ArticleCategoryID=?", cat));
			int id = site.Int("SELECT ArticleID FROM Articles WHERE Title='ha-title' AND ArticleCategoryID=?", cat);

			admin.Get("/Admin/HelpAdd.aspx?ArticleID=" + id);
			Assert.Contains("Help information editor", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "ha-edited", "ddlCategory", "0"), "btnSave");
			// On edit, category "0" is refused with its own message.
			Assert.Contains("Please choose the category", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "ha-edited", "ddlCategory", other.ToString(), "ftbContent", "ha new body"), "btnSave");
			Assert.Equal("ha-edited|ha new body", site.Sql("SELECT Title||'|'||Content FROM Articles WHERE ArticleID=?", id));
			// The move takes 1 from cat and gives 1 to other.
			Assert.Equal("0|1", site.Sql("SELECT GROUP_CONCAT(Number, '|') FROM (SELECT Number FROM ArticleCategory WHERE ArticleCategoryID IN (?, ?) ORDER BY ArticleCategoryID)", cat, other));
		}

		[Fact]
		public void HelpListSearchesAndDeletesAndTheCategoryCountFollows()
		{
			int cat = ArticleCategory("hl-cat", 4);
			site.Sql("INSERT INTO Articles (Title, ArticleCategoryID, AddTime) VALUES ('hl-first', ?, '2026-01-01 00:00:00'), ('hl-second', ?, '2026-01-01 00:00:00')", cat, cat);
			// Seeded rows don't touch Number, so it is set to match the two articles.
			site.Sql("UPDATE ArticleCategory SET Number=2 WHERE ArticleCategoryID=?", cat);
			Browser admin = site.Admin("/Admin/Help.aspx");
			admin.PostBack(Browser.Fields("txtKeyword", "hl-sec", "ddlCategory", cat.ToString()), "btnSearch");
			Assert.Contains(">hl-second<", admin.Html);
			Assert.DoesNotContain(">hl-first<", admin.Html);
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete"));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Articles WHERE Title='hl-second'"));
			// Deleting through the page lowers the count from 2 to 1.
			Assert.Equal(1, site.Int("SELECT Number FROM ArticleCategory WHERE ArticleCategoryID=?", cat));
		}

		[Fact]
		public void HelpCategoriesAreAddedEditedListedInOrderAndDeleted()
		{
			Browser admin = site.Admin("/Admin/HelpCategoryAdd.aspx");
			admin.PostBack(null, "btnSave");
			Assert.Contains("Classified must fill in", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "hc-first"), "btnSave");
			// The add page is fetched again so the second category starts from a fresh form.
			admin.Get("/Admin/HelpCategoryAdd.aspx");
			admin.PostBack(Browser.Fields("txtName", "hc-second", "ynNewWindow", "1"), "btnSave");
			Assert.Contains("Save Success!", admin.Html);
			int first = site.Int("SELECT ArticleCategoryID FROM ArticleCategory WHERE CategoryName='hc-first' AND Type=4");
			int second = site.Int("SELECT ArticleCategoryID FROM ArticleCategory WHERE CategoryName='hc-second' AND Type=4 AND NewWindow=1");
			// Each new help category's sort is one above the last one added.
			Assert.Equal(1, site.Int("SELECT (SELECT Sort FROM ArticleCategory WHERE ArticleCategoryID=?) - (SELECT Sort FROM ArticleCategory WHERE ArticleCategoryID=?)", second, first));

			admin.Get("/Admin/HelpCategoryAdd.aspx?CategoryID=" + first);
			Assert.Contains("Help category editor", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "hc-renamed"), "btnSave");
			Assert.Equal(1, site.Int("SELECT COUNT(*) FROM ArticleCategory WHERE ArticleCategoryID=? AND CategoryName='hc-renamed'", first));

			admin.Get("/Admin/HelpCategory.aspx");
			string html = admin.Html;
			Assert.Matches(">hc-renamed<[\\s\\S]*>hc-second<", html);
			// the last category can't move down; the links go to Actions.aspx
			Assert.Contains("CategoryID=" + second + "&amp;Type=D' style='visibility:hidden'", html);
			Assert.Contains("CategoryID=" + first + "&amp;Type=D' style='visibility:visible'", html);
			// This link shows "Yes" and carries Status=1 for the category's navigation flag.
			Assert.Contains("ChangeHelpInNav&amp;CatID=" + first + "&amp;Status=1'>Yes<", html);

			site.Sql("INSERT INTO Articles (Title, ArticleCategoryID, AddTime) VALUES ('hc-article', ?, '2026-01-01 00:00:00')", second);
			// Each row has one HelpCategoryAdd.aspx? link before its name, which gives the Delete
			// index.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", Row(html, ">hc-second<", "HelpCategoryAdd.aspx?")));
			Assert.DoesNotContain(">hc-second<", admin.Html);
			// Deleting the category also removed its article.
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Articles WHERE Title='hc-article'"));
		}
	}
}
