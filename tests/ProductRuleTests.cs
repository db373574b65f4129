/*
 * Exercises the catalogue data classes directly, without any pages, against the database of the
 * shared RulesFixture. It covers the category tree with its depths and sibling order; product
 * counts, searches, flags, sorting and status changes; product details read back after an update;
 * and the seeded software categories. Helpers create categories and products through the same data
 * classes the site uses. Names renders a result table as one short string, so a whole ordering
 * fits in one assertion. Every name carries a test-specific prefix because all tests in the
 * "Rules" collection share one database.
 */
using System;
using System.Data;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	[Collection("Rules")]
	public class ProductRuleTests
	{
		private RulesFixture db;

		public ProductRuleTests(RulesFixture db)
		{
			this.db = db;
		}

		/// <summary>
		/// Adds a category under parentID (0 for top level) and then calls ResetAllCategory with
		/// its id. The tree order and depths asserted below are read after this call.
		/// </summary>
		private static int Category(string name, int parentID)
		{
			CategoryDB categories = new CategoryDB();
			int id = categories.AddCategory(name, "", parentID, true, 0, 12, false, true, "", "", "", "", DateTime.Now, 0);
			categories.ResetAllCategory(id);
			return id;
		}

		/// <summary>
		/// Adds a product in the single given category with the given commend flag and add time.
		/// Every other argument is fixed.
		/// </summary>
		private static int Product(string name, int categoryID, bool commend, DateTime added)
		{
			return new ProductDB().AddProduct(name, categoryID.ToString(), "", "", "", "", "one", 0, 2, 1, 0, "nopic.gif", "nopic.gif", "", 5, -1,
				true, commend, false, false, added, 1, true, true, false, "", "", 1);
		}

		/// <summary>
		/// Joins the given column of every row that starts with prefix, separated by spaces, and
		/// appends ":Depth" when the table has a Depth column. Rows tr-top at depth 0 and tr-first
		/// at depth 1 give "tr-top:0 tr-first:1". An empty prefix keeps every row, and no match
		/// gives "".
		/// </summary>
		private static string Names(DataTable table, string prefix, string column = "Name")
		{
			string names = "";
			foreach (DataRow row in table.Rows)
				if (row[column].ToString().StartsWith(prefix))
					names += row[column] + (table.Columns.Contains("Depth") ? ":" + (int)row["Depth"] : "") + " ";
			return names.Trim();
		}

		[Fact]
		public void CategoriesComeInTreeOrderWithTheirDepthAndKeepTheirPlacesAmongSiblings()
		{
			int top = Category("tr-top", 0), first = Category("tr-first", top), second = Category("tr-second", top);
			Category("tr-deep", first);
			Category("tr-next", 0);
			CategoryDB categories = new CategoryDB();
			// Children come right after their parent and before the parent's next sibling, so
			// tr-deep lands between tr-first and tr-second.
			Assert.Equal("tr-top:0 tr-first:1 tr-deep:2 tr-second:1 tr-next:0", Names(categories.GetSortCategories(true, false, false, false, false), "tr-"));
			// ChildIDs lists the category itself, then its children, then the grandchild. tr-deep
			// was added right after tr-second, so with consecutive ids it is first + 2.
			Assert.Equal(top + "," + first + "," + second + "," + (first + 2), categories.GetCategoryDetails(top).ChildIDs);
			Assert.Equal("hidden", categories.GetCatArrayVisibility(1, top, "U"));
			Assert.Equal("visible", categories.GetCatArrayVisibility(1, top, "D"));

			// Moving tr-second up swaps it with tr-first, and tr-deep moves along under tr-first.
			categories.ChangeCatSort(second, "U");
			Assert.Equal("tr-top:0 tr-second:1 tr-first:1 tr-deep:2 tr-next:0", Names(categories.GetSortCategories(true, false, false, false, false), "tr-"));
			categories.ChangeIsShowStatus(top, false);
			// With the fourth flag set, hiding tr-top also drops its whole branch, leaving only
			// tr-next.
			Assert.Equal("tr-next:0", Names(categories.GetSortCategories(true, false, false, true, false), "tr-"));

			// a deleted category takes its branch with it; the siblings close up
			categories.DeleteCategory(second);
			categories.ResetAllCategory(top);
			Assert.Equal("tr-top:0 tr-first:1 tr-deep:2 tr-next:0", Names(categories.GetSortCategories(true, false, false, false, false), "tr-"));
			// tr-first had Sort 2 after the move. With tr-second gone it becomes 1, so the gap is
			// closed.
			Assert.Equal(1, Convert.ToInt32(db.Sql("SELECT Sort FROM Category WHERE CategoryID=?", first)));
		}

		[Fact]
		public void DeletedProductsLeaveTheCountAndTheLists()
		{
			ProductDB products = new ProductDB();
			// The count is taken first because the shared database already holds products.
			int count = products.GetProductNum();
			int category = Category("pr-cat", 0), sub = Category("pr-sub", category);
			int old = Product("pr-old", sub, true, new DateTime(2020, 1, 1)), young = Product("pr-young", category, false, new DateTime(2030, 1, 1));
			Assert.Equal(count + 2, products.GetProductNum());
			// Searching a category also finds the products of its subcategories; pr-old sits in
			// pr-sub.
			Assert.Equal("pr-young pr-old", Names(products.SearchProducts("pr-", category).Tables[0], "pr-"));
			Assert.Equal("pr-old", Names(products.SearchProducts(null, sub).Tables[0], "pr-"));
			Assert.Equal("pr-old", Names(products.GetProducts("", "", "", "0", "Commend", "").Tables[0], "pr-"));
			Assert.Equal("pr-young pr-old", Names(products.GetProducts("", "", "", "0", "New", "").Tables[0], "pr-"));

			// ChangeSort moves pr-old up within the same keyword and category, which reverses the
			// listed order.
			products.ChangeSort(old, "U", "pr-", category);
			Assert.Equal("pr-old pr-young", Names(products.SearchProducts("pr-", category).Tables[0], "pr-"));

			// Status 0 takes pr-young out of the New list. Status -1 on pr-old also takes it out
			// of GetProductNum and the search.
			products.ChangeProductStatus(young, 0);
			Assert.Equal("pr-old", Names(products.GetProducts("", "", "", "0", "New", "").Tables[0], "pr-"));
			products.ChangeProductStatus(old, -1);
			Assert.Equal(count + 1, products.GetProductNum());
			// Category 0 searches across categories. pr-young, at status 0, is still found there.
			Assert.Equal("pr-young", Names(products.SearchProducts("pr-", 0).Tables[0], "pr-"));
		}

		[Fact]
		public void ProductDetailsReadBackWhatWasSaved()
		{
			ProductDB products = new ProductDB();
			int id = Product("pd-item", Category("pd-cat", 0), false, DateTime.Now);
			// Custom field values are passed as "|FieldID|value" pairs. The related images list
			// has an empty entry and a trailing comma.
			products.UpdateProduct(id, "", "pd-item2", "N1", "B", "|1|Red|2|L", "", "box", 1.5m, 12, 10.25m, 3, "s.jpg", "b.jpg", "", 4, 2,
				false, false, true, false, DateTime.Now, 1, false, true, true, "", "a.jpg,,c.jpg,", 2);
			ProductDetails product = products.GetProductDetails(id);
			// RelatedImgs comes back as "a.jpg,c.jpg", with the empty entry and the trailing comma
			// gone.
			Assert.Equal("pd-item2|1.5|12|10.25|2|True|a.jpg,c.jpg", product.Name + "|" + product.Weight + "|" + product.MarketPrice + "|" + product.MemberPrice + "|" + product.MiniNum + "|" + product.IsVirtual + "|" + product.RelatedImgs);
			Assert.Equal("L", product.CustomFieldValues.Select("FieldID=2")[0]["FieldValue"]);
			// After the update, the product is no longer linked to pd-cat.
			Assert.False(new CatProductDB().IsCatProductExist(Convert.ToInt32(db.Sql("SELECT CategoryID FROM Category WHERE Name='pd-cat'")), id));
			// The pattern accepts a whole number that does not start with 0, so "120" passes and
			// "0" fails.
			Assert.True(SimplexRegex.IsMatch("120", "^[1-9]*[1-9][0-9]*$"));
			Assert.False(SimplexRegex.IsMatch("0", "^[1-9]*[1-9][0-9]*$"));
		}

		[Fact]
		public void SoftwareCategoriesHoldTheItemsOfTheirSubCategories()
		{
			// These categories come from the fixture's data; Printer drivers sits one level under
			// Drivers.
			Assert.Equal("Tools:0 Drivers:0 Printer drivers:1", Names(new SoftCategoryDB().GetSortCategories(true), "", "CategoryName"));
			SoftInfoDB software = new SoftInfoDB();
			// Category 2 also returns the item filed in its subcategory.
			Assert.Equal("Label printer driver", Names(software.SearchSoftwares(null, 2, 0, "Order By IsCommend DESC,SoftID DESC").Tables[0], "", "SoftName"));
			Assert.Equal(1, software.SearchSoftwares("", 0, 1, "Order By IsCommend DESC,SoftID DESC").Tables[0].Rows.Count);
		}
	}
}
