/*
 * Drives the shop's shipping admin pages through a Browser against a shared SiteFixture, checking
 * both the rendered HTML and the database rows behind it. Each test signs in as an administrator,
 * posts forms by control name and button, and reads results back with SQL through site.Int and
 * site.Sql. PriceSetUp inserts a shipping method, a top area and a sub-area directly, so the
 * price-setting, price-test and root-page tests start from known IDs. Row names differ between
 * tests because every test in the collection writes into the same database.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>
	/// Being in the Site collection means these tests share one SiteFixture, and xUnit runs them
	/// one after another rather than in parallel.
	/// </summary>
	[Collection("Site")]
	public class ShippingTests
	{
		private SiteFixture site;

		public ShippingTests(SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void ShippingAddsAndModifiesAMethodAfterCheckingIt()
		{
			Browser admin = site.Admin("/Admin/Shipping.aspx?Action=Add");
			// Each rejected post checks one rule in turn: empty name, empty price, a formula with
			// an unknown letter, and a formula using C; the count check afterwards proves none of
			// them stored a row.
			admin.PostBack(Browser.Fields("txtName", "", "txtPrice", "5"), "btnSave");
			Assert.Contains("The payment name must provide", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Ship-add", "txtPrice", ""), "btnSave");
			Assert.Contains("Tacitly approves the price to have to provide", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Ship-add", "txtPrice", "10+x"), "btnSave");
			Assert.Contains("The input formula has harms, please reinputs", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Ship-add", "txtPrice", "C(W/2)"), "btnSave");
			Assert.Contains("Uses the Access edition not to be able to use the ceil function", admin.Html);
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Shipping WHERE Name='Ship-add'"));

			admin.PostBack(Browser.Fields("txtName", "Ship-add", "txtPrice", "10+W*2", "txtDescription", "by post"), "btnSave");
			Assert.Contains("The success preservation matches delivers the way", admin.Html);
			// The ID is looked up by name so later steps address this row whatever IDs earlier
			// tests have used.
			int id = site.Int("SELECT ShippingID FROM Shipping WHERE Name='Ship-add'");
			Assert.Equal("10+W*2", site.Sql("SELECT Price FROM Shipping WHERE ShippingID=?", id));

			// The modify form must show the stored formula in the price box before it is changed;
			// the new formula shows square brackets are accepted as grouping.
			admin.Get("/Admin/Shipping.aspx?Action=Modify&ShippingID=" + id);
			Assert.Contains("value=\"10+W*2\"", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Ship-modified", "txtPrice", "8+[W-1]*3"), "btnSave");
			Assert.Equal("8+[W-1]*3", site.Sql("SELECT Price FROM Shipping WHERE ShippingID=?", id));
			Assert.Contains("<td>Ship-modified</td>", admin.Get("/Admin/Shipping.aspx?Action=Manage"));
		}

		[Fact]
		public void ShippingDeletesAMethod()
		{
			// The row is inserted with SQL so the test covers only deletion.
			site.Sql("INSERT INTO Shipping (Name, Price) VALUES ('Ship-gone', '5')");
			int id = site.Int("SELECT ShippingID FROM Shipping WHERE Name='Ship-gone'");
			Browser admin = site.Admin("/Admin/Shipping.aspx?Action=Manage");
			// The Delete row index is the number of methods with a smaller ID, which is the row's
			// position when the list is in ID order; for example with IDs 1, 2 and 5, ID 5 gives
			// index 2.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", site.Int("SELECT COUNT(*) FROM Shipping WHERE ShippingID<?", id)));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Shipping WHERE ShippingID=?", id));
			Assert.DoesNotContain("Ship-gone", admin.Html);
		}

		[Fact]
		public void ShippingCountsTheFormula()
		{
			Browser admin = site.Admin("/Admin/Shipping.aspx?Action=Add");
			// Worked example: with W=3 and Q=4, [W-1] is 2, times 5 is 10, plus 10 is 20, and Q*2
			// is 8, so 20/8 gives the expected 2.5.
			admin.PostBack(Browser.Fields("txtPrice", "{10+[W-1]*5}/(Q*2)", "txtWeight", "3", "txtTotalPrice", "100", "txtQuantity", "4"), "btnCount");
			Assert.Contains("The computed result is：2.5", admin.Html);
			// Only the weight is posted here, emptied, to reach the must-be-numbers message.
			admin.PostBack(Browser.Fields("txtWeight", ""), "btnCount");
			Assert.Contains("must be numbers", admin.Html);
			// A formula ending in an operator is refused with the same message as an unknown
			// letter.
			admin.PostBack(Browser.Fields("txtPrice", "10+", "txtWeight", "3"), "btnCount");
			Assert.Contains("The input formula has harms, please reinputs", admin.Html);
		}

		[Fact]
		public void ShippingAreaBuildsTheTreeModifiesAndDeletes()
		{
			Browser admin = site.Admin("/Admin/ShippingArea.aspx?Action=Add");
			admin.PostBack(Browser.Fields("txtName", ""), "btnSave");
			Assert.Contains("The local name must fill in", admin.Html);
			admin.PostBack(Browser.Fields("txtName", "Area-top", "txtCode", "T1"), "btnSave");
			Assert.Contains("Save Success", admin.Html);
			int top = site.Int("SELECT ShippingAreaID FROM ShippingArea WHERE Name='Area-top'");
			// Reloading the Add page gives a new form for the sub-area, whose parent is picked
			// through ddlArea.
			admin.Get("/Admin/ShippingArea.aspx?Action=Add");
			admin.PostBack(Browser.Fields("txtName", "Area-sub", "ddlArea", top.ToString()), "btnSave");
			int sub = site.Int("SELECT ShippingAreaID FROM ShippingArea WHERE Name='Area-sub'");
			Assert.Equal(top, site.Int("SELECT ParentID FROM ShippingArea WHERE ShippingAreaID=?", sub));

			string list = admin.Get("/Admin/ShippingArea.aspx?Action=Manage");
			// The regex requires the sub-area's row to follow the top area's row directly, its
			// name indented with a full-width space and a branch mark.
			Assert.Matches("<td>Area-top</td><td>T1</td>[\\s\\S]*?</tr>\\s*<tr[^>]*>\\s*<td>　├Area-sub</td>", list);

			// a top area with sub-areas stays top level; an area can't be its own parent
			admin.Get("/Admin/ShippingArea.aspx?Action=Modify&ShippingAreaID=" + top);
			// An area that has sub-areas gets a notice and a disabled parent drop-down, so it
			// cannot be moved under another area.
			Assert.Contains("only can take level of areas", admin.Html);
			Assert.Matches("<select[^>]*disabled", admin.Html);
			// Passing null leaves the disabled drop-down out of the post; the rename must still
			// save and ParentID must stay 0.
			admin.PostBack(Browser.Fields("txtName", "Area-top2", "ddlArea", null), "btnSave");
			Assert.Equal("Area-top2", site.Sql("SELECT Name FROM ShippingArea WHERE ShippingAreaID=?", top));
			Assert.Equal(0, site.Int("SELECT ParentID FROM ShippingArea WHERE ShippingAreaID=?", top));
			site.Sql("INSERT INTO ShippingArea (Name, ParentID) VALUES ('Area-lone', 0)");
			int lone = site.Int("SELECT ShippingAreaID FROM ShippingArea WHERE Name='Area-lone'");
			admin.Get("/Admin/ShippingArea.aspx?Action=Modify&ShippingAreaID=" + lone);
			// Choosing the area itself as its parent is refused and its ParentID is left at 0.
			admin.PostBack(Browser.Fields("ddlArea", lone.ToString()), "btnSave");
			Assert.Contains("Cannot take own sub- area, please rechoose！", admin.Html);
			Assert.Equal(0, site.Int("SELECT ParentID FROM ShippingArea WHERE ShippingAreaID=?", lone));

			admin.Get("/Admin/ShippingArea.aspx?Action=Manage");
			// The row index is derived the same way as for shipping methods: the count of areas
			// with smaller IDs.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", site.Int("SELECT COUNT(*) FROM ShippingArea WHERE ShippingAreaID<?", lone)));
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM ShippingArea WHERE ShippingAreaID=?", lone));
			Assert.DoesNotContain("Area-lone", admin.Html);
			// Deleting the childless area must not take the renamed top area with it.
			Assert.Contains("Area-top2", admin.Html);
		}

		/// <summary>
		/// Returns the shipping ID, the top area ID and the sub-area ID, in that order; the
		/// method's price is set to 20.
		/// </summary>
		private int[] PriceSetUp(string name)
		{
			site.Sql("INSERT INTO Shipping (Name, Price) VALUES (?, '20')", name);
			site.Sql("INSERT INTO ShippingArea (Name, ParentID) VALUES (?, 0)", name + "-top");
			int top = site.Int("SELECT ShippingAreaID FROM ShippingArea WHERE Name=?", name + "-top");
			site.Sql("INSERT INTO ShippingArea (Name, ParentID) VALUES (?, ?)", name + "-sub", top);
			return new int[] { site.Int("SELECT ShippingID FROM Shipping WHERE Name=?", name), top, site.Int("SELECT ShippingAreaID FROM ShippingArea WHERE Name=?", name + "-sub") };
		}

		[Fact]
		public void ShippingPriceSetsTheFormulasOfAnAreaAndItsSubAreas()
		{
			int[] ids = PriceSetUp("Price-ems");
			Browser admin = site.Admin("/Admin/ShippingPrice.aspx");
			// Choosing an area without a shipping method is refused.
			admin.PostBack(Browser.Fields("ddlArea", ids[1].ToString()), "btnSet");
			Assert.Contains("Please choose Matches delivers the region and matches delivers the way！", admin.Html);

			// The price grid lists the top area and its sub-area, the latter shown as a top->sub
			// path, each prefilled with the method's price of 20.
			admin.PostBack(Browser.Fields("ddlArea", ids[1].ToString(), "ddlShipping", ids[0].ToString()), "btnSet");
			Assert.Contains("<td>Price-ems-top</td>", admin.Html);
			Assert.Contains("<td>Price-ems-top->Price-ems-sub</td>", admin.Html);
			Assert.Contains("value=\"20\"", admin.Html);

			// Row 0 is the top area and row 1 the sub-area; the save-all stores the valid row,
			// reports the bad one, and stores nothing for it.
			admin.PostBack(Browser.Fields(admin.FieldName("txtExpression", 0), "10+W", admin.FieldName("txtExpression", 1), "5+x"), "btnSave");
			Assert.Contains("Save Success", admin.Html);
			Assert.Contains("5+x</font>Does not conform to the requirement", admin.Html);
			Assert.Equal("10+W", site.Sql("SELECT Expression FROM ShippingPrice WHERE ShippingAreaID=? AND ShippingID=?", ids[1], ids[0]));
			Assert.Null(site.Sql("SELECT Expression FROM ShippingPrice WHERE ShippingAreaID=? AND ShippingID=?", ids[2], ids[0]));

			// The Save event on row 1 saves that row alone.
			admin.PostBack(Browser.Fields(admin.FieldName("txtExpression", 1), "Q*3"), eventTarget: admin.PostBackTarget("Save", 1));
			Assert.Equal("Q*3", site.Sql("SELECT Expression FROM ShippingPrice WHERE ShippingAreaID=? AND ShippingID=?", ids[2], ids[0]));
			// a row's own save checks the formula; a formula with C (no ceil on Access) leaves the later rows saved
			Func<object> saved = () => site.Sql("SELECT group_concat(Expression, '|') FROM (SELECT Expression FROM ShippingPrice WHERE ShippingID=? ORDER BY ShippingAreaID)", ids[0]);
			// An invalid formula saved by its own row leaves the earlier Q*3 in place.
			admin.PostBack(Browser.Fields(admin.FieldName("txtExpression", 1), "5+x"), eventTarget: admin.PostBackTarget("Save", 1));
			Assert.Equal("10+W|Q*3", saved());
			// C(W) on row 0 is refused, yet row 1's Q*4 is still stored, giving 10+W|Q*4.
			admin.PostBack(Browser.Fields(admin.FieldName("txtExpression", 0), "C(W)", admin.FieldName("txtExpression", 1), "Q*4"), "btnSave");
			Assert.Equal("10+W|Q*4", saved());
		}

		[Fact]
		public void PriceTestShowsEachMethodsPriceForTheChosenArea()
		{
			int[] ids = PriceSetUp("Test-ems");
			// Only the sub-area gets a price row for this method, so the test must select the
			// sub-area to see it.
			site.Sql("INSERT INTO ShippingPrice (ShippingAreaID, ShippingID, Expression) VALUES (?, ?, '(W+P)/Q')", ids[2], ids[0]);
			Browser admin = site.Admin("/Admin/PriceTest.aspx");
			// Posting back with the top-area drop-down as event target fills the sub-area list for
			// that top area.
			admin.PostBack(Browser.Fields("ddlTopAreas", ids[1].ToString()), eventTarget: "ddlTopAreas");
			Assert.Contains("value=\"" + ids[2] + "\">Test-ems-sub</option>", admin.Html);
			// Worked example: (W+P)/Q with weight 2, price 8 and quantity 4 is (2+8)/4, giving
			// 2.5.
			admin.PostBack(Browser.Fields("txtWeight", "2", "txtPrice", "8", "txtQuantity", "4"), "btnTest");
			Assert.Contains("<tr><td>Test-ems</td><td>2.5</td></tr>", admin.Html);
			// An empty weight puts an error message in the method's row in place of a price.
			admin.PostBack(Browser.Fields("txtWeight", ""), "btnTest");
			Assert.Contains("<tr><td>Test-ems</td><td><font color=red>The weight", admin.Html);
		}

		[Fact]
		public void RootTestPageListsAreasAndSubAreas()
		{
			int[] ids = PriceSetUp("Root-page");
			Browser browser = site.NewBrowser();
			// The root page lists top areas as options, while parent_id returns a plain comma and
			// pipe delimited list of that area's sub-areas.
			Assert.Contains("<option value=\"" + ids[1] + "\">Root-page-top</option>", browser.Get("/1.aspx"));
			Assert.StartsWith("," + ids[2] + "|Root-page-sub<", browser.Get("/1.aspx?parent_id=" + ids[1]));
			// The page answers num=7 with 14 ahead of its markup.
			Assert.StartsWith("14<", browser.Get("/1.aspx?num=7"));
		}
	}
}
