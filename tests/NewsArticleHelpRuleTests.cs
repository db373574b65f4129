/*
 * Tests the data-layer rules for news, article and help categories, and the HTML that WebUtils
 * builds for templates, against the shared RulesFixture database. Setup goes through the DB
 * classes, and db.Sql reads or changes raw columns where no call exists. Every test uses its own
 * name prefix (t-, r-, c-, h-, g-), and Tree filters by that prefix, so categories that other
 * tests leave behind do not change the results.
 */
using System;
using System.Data;
using System.Text;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>The rules under the news, article and help pages, and WebUtils' calls for templates.</summary>
	[Collection("Rules")]
	public class NewsArticleHelpRuleTests
	{
		/// <summary>
		/// Gives raw SQL access for setting Hits and reading columns directly.
		/// </summary>
		private RulesFixture db;

		public NewsArticleHelpRuleTests(RulesFixture db)
		{
			this.db = db;
		}

		/// <summary>
		/// Walks GetSortCategories(true) in the order it returns, keeps names that start with
		/// prefix, and writes "name:depth", for example "t-a:0 t-a1:1". Trim removes the final
		/// space.
		/// </summary>
		private static string Tree(NewsCategoryDB categories, string prefix)
		{
			StringBuilder tree = new StringBuilder();
			foreach (DataRow row in categories.GetSortCategories(true).Rows)
				if (row["CategoryName"].ToString().StartsWith(prefix))
					tree.Append(row["CategoryName"]).Append(':').Append((int)row["Depth"]).Append(' ');
			return tree.ToString().Trim();
		}

		[Fact]
		public void NewsCategoriesAreListedAsATreeInSortOrder()
		{
			NewsCategoryDB categories = new NewsCategoryDB();
			// A parent ID of 0 makes a top-level category.
			int a = categories.AddNewsCategory("t-a", 0, true, "");
			int b = categories.AddNewsCategory("t-b", 0, true, "");
			int a1 = categories.AddNewsCategory("t-a1", a, true, "");
			int b1 = categories.AddNewsCategory("t-b1", b, true, "");
			// Each child follows its parent, and siblings keep the order they were added in.
			Assert.Equal("t-a:0 t-a1:1 t-b:0 t-b1:1", Tree(categories, "t-"));

			// A sort of -1 puts t-b ahead of t-a, and each child moves with its parent.
			categories.UpdateNewsCategory(b, "t-b", -1, true);
			Assert.Equal("t-b:0 t-b1:1 t-a:0 t-a1:1", Tree(categories, "t-"));

			// moved under a1, b1 is two levels down once the depths are reset
			categories.UpdateNewsCategoryInfo(b1, "t-b1", a1, true, "");
			categories.ResetAllNewsCategories(b1);
			// The depth of 2 is t-a1's depth of 1 plus one.
			Assert.Equal("t-b:0 t-a:0 t-a1:1 t-b1:2", Tree(categories, "t-"));
			Assert.Equal(a1, categories.GetParentID(b1));

			// a category can't go under one of its own
			categories.UpdateNewsCategoryInfo(a, "t-a", b1, true, "");
			// The move was refused, so t-a's parent is still 0.
			Assert.Equal(0, categories.GetParentID(a));

			categories.DeleteNewsCategory(a);
			// Deleting t-a takes its whole subtree, including t-a1 and the t-b1 moved under it, so
			// only t-b is left.
			Assert.Equal("t-b:0", Tree(categories, "t-"));
		}

		[Fact]
		public void RenamingANewsCategoryRenamesItInItsNews()
		{
			NewsCategoryDB categories = new NewsCategoryDB();
			int cat = categories.AddNewsCategory("r-old", 0, true, "");
			// The news item keeps its own copy of the category name, "r-old".
			new NewsDB().AddNews("r-news", "", cat, cat, "r-old", "", DateTime.Now, "", "", 1, "", true, false, false, true, "admin", false, true, 0);
			categories.UpdateNewsCategoryInfo(cat, "r-new", 0, false, "r-readme");
			// The rename is copied into the news rows.
			Assert.Equal("r-new", db.Sql("SELECT CategoryName FROM News WHERE Title='r-news'"));
			Assert.False(categories.GetNewsCategoryDetails(cat).IsActive);
		}

		[Fact]
		public void CategoryCountsFollowTheirArticles()
		{
			ArticleCategoryDB categories = new ArticleCategoryDB();
			ArticleDB articles = new ArticleDB();
			int cat = categories.AddArticleCategory("c-cat", 3, "", false, "", "", 0, 1);
			articles.AddArticle("c-1", "", cat, DateTime.Now);
			articles.AddArticle("c-2", "", cat, DateTime.Now);
			// A Number of 1 after adding two articles shows that AddArticle leaves the count alone
			// and that this call adds its delta to a starting 0.
			categories.UpdateArticleCategoryNumber(cat, 1);
			Assert.Equal(1, categories.GetArticleCategoryDetails(cat).Number);
			categories.UpdateArticleCategoryNumber(cat, 1);
			categories.UpdateArticleCategoryNumber(cat, -1);
			// +1 then −1 cancel out, leaving 1.
			Assert.Equal(1, categories.GetArticleCategoryDetails(cat).Number);
			articles.ResetAllCategory();
			// ResetAllCategory recounts from the articles themselves: 2.
			Assert.Equal(2, categories.GetArticleCategoryDetails(cat).Number);
		}

		[Fact]
		public void HelpCategoriesMoveUpAndDownAndLeaveTheNavigation()
		{
			ArticleCategoryDB categories = new ArticleCategoryDB();
			int first = categories.AddArticleCategory("h-first", 4, "", false, "", "", 0, 1);
			// Only this category has a URL, and GetHelp below links it straight there in a new
			// window.
			int second = categories.AddArticleCategory("h-second", 4, "http://example.com/", true, "", "", 0, 1);
			int third = categories.AddArticleCategory("h-third", 4, "", false, "", "", 0, 1);
			// The category added last gets the highest sort.
			Assert.Equal(categories.GetArticleCategoryDetails(third).Sort, categories.GetSort(4, "desc"));

			// Starting from first, second, third: moving third up gives first, third, second.
			// Moving first down gives third, first, second. Moving third up again leaves it on
			// top.
			categories.ChangeSort(third, "U");
			categories.ChangeSort(first, "D");
			categories.ChangeSort(third, "U");
			Assert.Equal(categories.GetArticleCategoryDetails(third).Sort, categories.GetSort(4, "asc"));
			Assert.Equal(categories.GetArticleCategoryDetails(second).Sort, categories.GetSort(4, "desc"));
			// GetHelp joins the help categories' links with the separator, in sort order.
			string help = WebUtils.GetHelp(" | ");
			Assert.Contains("<a href='HelpList.aspx?id=" + third + "' target=_self>h-third</a> | <a href='HelpList.aspx?id=" + first + "' target=_self>h-first</a> | <a href='http://example.com/' target=_blank>h-second</a>", help);
			// No separator follows the last link.
			Assert.False(help.EndsWith(" | "));

			categories.ChangeInNavStatus(second, 0);
			// Status 0 takes the category out of the navigation.
			Assert.DoesNotContain("h-second", WebUtils.GetHelp(" | "));
		}

		[Fact]
		public void GetNewsListsACategorysNewsTopFirstInTheGivenOrder()
		{
			NewsDB news = new NewsDB();
			int cat = new NewsCategoryDB().AddNewsCategory("g-cat", 0, true, "");
			foreach (string title in new[] { "g-plain", "g-top", "g-pictured" })
				news.AddNews(title, "", cat, cat, "g-cat", title == "g-pictured" ? "g.jpg" : "", DateTime.Now, "", "", 1, "", true, false, title == "g-top", true, "admin", false, true, 0);
			// Hits are 9 for g-plain, 5 for g-pictured and 1 for g-top.
			db.Sql("UPDATE News SET Hits=CASE Title WHEN 'g-plain' THEN 9 WHEN 'g-pictured' THEN 5 ELSE 1 END WHERE CategoryID=?", cat);
			int pictured = Convert.ToInt32(db.Sql("SELECT ArticleID FROM News WHERE Title='g-pictured'"));

			string latest = WebUtils.GetNews(cat, 0, 0, "dot.gif", "", "");
			// The default order puts top items first and then the newest, and g-pictured was added
			// after g-plain.
			Assert.Matches(">g-top<[\\s\\S]*>g-pictured<[\\s\\S]*>g-plain<", latest);
			Assert.Contains("<tr><td><img src='images/dot.gif'> <a href='NewsShow.aspx?NewsID=" + pictured + "' title='g-pictured'>g-pictured</a></td></tr>", latest);

			string byHits = WebUtils.GetNews(cat, 2, 3, "dot.gif", "Hits", "desc");
			// Three characters plus "..." cut each title, so "g-top" becomes "g-t..." and both
			// "g-plain" and "g-pictured" would show as "g-p...".
			Assert.Contains(">g-t...<", byHits);
			Assert.Contains(">g-p...<", byHits);
			// Top comes first, then hits descending. The count of 2 keeps g-top and g-plain (9)
			// and drops g-pictured (5). The full titles still appear in the title attributes.
			Assert.Matches("g-top[\\s\\S]*g-plain", byHits);
			Assert.DoesNotContain("g-pictured", byHits);

			// an order that is not a plain column falls back to the latest first
			Assert.Equal(latest, WebUtils.GetNews(cat, 0, 0, "dot.gif", "Hits;DELETE FROM News", "asc"));

			// The image links to the category's news item that has a picture.
			Assert.Equal("<a href='NewsShow.aspx?NewsID=" + pictured + "'><img src='upload/uploadfiles/g.jpg' border=0></a>", WebUtils.GetNewsImage(cat));
			// A category with no pictured news gives an empty string.
			Assert.Equal("", WebUtils.GetNewsImage(cat + 1000));
		}
	}
}
