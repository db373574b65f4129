/*
 * Runs the catalogue admin pages and the storefront lists of the shared site through a Browser,
 * checking both the page messages and the rows and files the pages leave. Categories are made
 * through the add page. Products are often inserted straight into the database, so a test controls
 * their count, order and flags. Uploads are blank JPEGs of a chosen size. Tests that change shared
 * settings, or leave products that the storefront or the product limit would see, undo that in
 * finally blocks, because every class in the "Site" collection uses the same database and upload
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>The product catalogue: categories, products, software and the storefront lists.</summary>
	[Collection("Site")]
	public class ProductTests
	{
		private SiteFixture site;

		public ProductTests(SiteFixture site)
		{
			this.site = site;
		}

		/// <summary>
		/// Adds a category through the admin add page with the given parent and finds its id by
		/// name, so names must be unique across the shared database.
		/// </summary>
		private int AddCategory(Browser admin, string name, int parentID)
		{
			admin.Get("/Admin/CategoryAdd.aspx");
			admin.PostBack(new Dictionary<string, string> { { "txtName", name }, { "ddlCategory", parentID.ToString() } }, "btnSave");
			return site.Int("SELECT CategoryID FROM Category WHERE Name=?", name);
		}

		/// <summary>Products straight into the database: prefix + 1..count, in one category, the last added listed first.</summary>
		private void InsertProducts(string prefix, int count, int categoryID)
		{
			// Each row takes a Sort one above the current maximum and a far-future add time, so
			// later inserts list ahead of earlier ones and of existing products, as the list tests
			// rely on. The second statement of the same command returns the new row's id for the
			// category link.
			for (int i = 1; i <= count; i++)
			{
				int id = site.Int("INSERT INTO Products (Name, Unit, MarketPrice, MemberPrice, AddTime, Sort) VALUES (?, 'one', 20, 15.5, '2099-01-01 00:00:00', (SELECT IFNULL(MAX(Sort),0)+1 FROM Products)); SELECT last_insert_rowid()", prefix + i);
				site.Sql("INSERT INTO CatProduct (CategoryID, ProductID) VALUES (?, ?)", categoryID, id);
			}
		}

		/// <summary>
		/// Encodes a blank bitmap of the given size as a JPEG. Only its dimensions matter, for the
		/// thumbnail check.
		/// </summary>
		private static byte[] Jpeg(int width, int height)
		{
			using (Bitmap bitmap = new Bitmap(width, height))
			using (MemoryStream stream = new MemoryStream())
			{
				bitmap.Save(stream, ImageFormat.Jpeg);
				return stream.ToArray();
			}
		}

		[Fact]
		public void CategoryAddAddsAndEditsCategoriesAndRefusesBadInput()
		{
			Browser admin = site.Admin("/Admin/CategoryAdd.aspx");
			admin.PostBack(new Dictionary<string, string> { { "txtName", "" } }, "btnSave");
			Assert.Contains("Classified must fill in", admin.Html);

			// The two ticked field boxes are stored joined as "1|2" in CustomField. The three
			// editor fields go to Logo, ProductAd and HeadAd.
			admin.PostBack(new Dictionary<string, string> { { "txtName", "cat-shoes" }, { "txtProductPageSize", "8" }, { "ynInBar", "1" }, { "ynInNav", "0" },
				{ "cblProductFields$0", "1" }, { "cblProductFields$1", "2" }, { "ftbLogo", "<b>Shoes</b>" }, { "ftbAD", "<i>Sale</i>" }, { "ftbTopAD", "<u>Top</u>" } }, "btnSave");
			Assert.Contains("Save Success", admin.Html);
			int shoes = site.Int("SELECT CategoryID FROM Category WHERE Name='cat-shoes'");
			Assert.Equal("1|2", site.Sql("SELECT CustomField FROM Category WHERE CategoryID=?", shoes));
			Assert.Equal("8|1|0|<b>Shoes</b>|<i>Sale</i>|<u>Top</u>", site.Sql("SELECT ProductPageSize||'|'||InBar||'|'||InNav||'|'||Logo||'|'||ProductAd||'|'||HeadAd FROM Category WHERE CategoryID=?", shoes));
			int boots = AddCategory(admin, "cat-boots", shoes);

			// a category may not go under itself or under one of its children
			admin.Get("/Admin/CategoryAdd.aspx?CategoryID=" + shoes);
			// Reopening by CategoryID fills the form. The pattern allows either attribute order
			// for the ticked box 2.
			Assert.Contains("value=\"cat-shoes\"", admin.Html);
			Assert.Matches("checked=\"checked\" value=\"2\"|value=\"2\" checked=\"checked\"|checked[^>]*value=\"2\"", admin.Html);
			// Choosing its own child as the new parent is refused, and ParentID stays 0.
			admin.PostBack(new Dictionary<string, string> { { "ddlCategory", boots.ToString() } }, "btnSave");
			Assert.Contains("Cannot choose category oneself by and its the subclass", admin.Html);
			Assert.Equal(0, site.Int("SELECT ParentID FROM Category WHERE CategoryID=?", shoes));

			admin.Get("/Admin/CategoryAdd.aspx?CategoryID=" + boots);
			// Moving a child to the top level with parent 0 is allowed, and sending only the first
			// box leaves only field 1.
			admin.PostBack(new Dictionary<string, string> { { "txtName", "cat-boots2" }, { "ddlCategory", "0" }, { "cblProductFields$0", "1" } }, "btnSave");
			Assert.Contains("Save Success", admin.Html);
			Assert.Equal("cat-boots2|0|1", site.Sql("SELECT Name||'|'||ParentID||'|'||CustomField FROM Category WHERE CategoryID=?", boots));
		}

		[Fact]
		public void CategoryAddEditorsTakeTheGalleryFromTheSiteSettings()
		{
			// Path is a site-wide setting, so the finally block puts it back even when an
			// assertion fails.
			site.Sql("UPDATE Config SET Path='shop/'");
			try
			{
				Browser admin = site.Admin("/Admin/CategoryAdd.aspx");
				foreach (string page in new string[] { "CategoryAdd.aspx", "Email.aspx?type=1", "ArticleCategoryAdd.aspx", "BulletinAdd.aspx", "CompanyInfoAdd.aspx" })
				{
					admin.Get("/Admin/" + page);
					// The gallery path is read from the page's view state. The __VIEWSTATE value
					// is taken as the text between its value attribute and the next quote, then
					// base64-decoded. Each of the five editor pages must prefix the gallery folder
					// with the configured path.
					byte[] state = Convert.FromBase64String(admin.Html.Split(new[] { "id=\"__VIEWSTATE\" value=\"" }, 0)[1].Split('"')[0]);
					Assert.Contains("shop/../upload/uploadfiles", System.Text.Encoding.UTF8.GetString(state));
				}
			}
			finally
			{
				site.Sql("UPDATE Config SET Path=''");
			}
		}

		[Fact]
		public void CategoryListShowsTheTreeAndDeleteResortsTheSiblings()
		{
			Browser admin = site.Admin("/Admin/Category.aspx");
			int top = AddCategory(admin, "tree-top", 0);
			int a = AddCategory(admin, "tree-a", top), b = AddCategory(admin, "tree-b", top), c = AddCategory(admin, "tree-c", top);
			AddCategory(admin, "tree-b1", b);

			admin.Get("/Admin/Category.aspx");
			// Each level is indented with one more full-width space before the ├ mark. The lazy
			// gaps let other rows sit between the names while still requiring this order.
			Assert.Matches("├tree-top.*\\n(.*\\n)*?.*　├tree-a(.*\\n)*?.*　├tree-b(.*\\n)*?.*　　├tree-b1(.*\\n)*?.*　├tree-c", admin.Html);
			string[] rows = Regex.Split(admin.Html, "<tr");
			// Splitting on "<tr" leaves two pieces before the first data row, so subtracting 2
			// turns the piece index into the zero-based grid row index.
			int index = Array.FindIndex(rows, r => r.Contains("├tree-b<")) - 2;
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", index));
			// Deleting tree-b also removes its child tree-b1.
			Assert.DoesNotContain("tree-b", admin.Html);
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Category WHERE Name LIKE 'tree-b%'"));
			// The remaining siblings are renumbered without a gap: tree-a 1, tree-c 2.
			Assert.Equal("1,2", site.Sql("SELECT GROUP_CONCAT(Sort) FROM (SELECT Sort FROM Category WHERE CategoryID IN (?, ?) ORDER BY Sort)", a, c));
			Assert.Equal(2, site.Int("SELECT Sort FROM Category WHERE CategoryID=?", c));
		}
			/// <summary>
			/// File1 is sent empty, File2 carries the big picture and RelatedImg1 one related
			/// picture. An empty array sends no file content.
			/// </summary>
			private static Dictionary<string, byte[]> Files(byte[] big, byte[] related)
		{
			return new Dictionary<string, byte[]> { { "File1", new byte[0] }, { "File2", big }, { "RelatedImg1", related } };
		}

		[Fact]
		public void ProductAddChecksItsFieldsAndAddsAProductWithPictures()
		{
			Browser admin = site.Admin("/Admin/CategoryAdd.aspx");
			admin.PostBack(new Dictionary<string, string> { { "txtName", "add-cat" }, { "cblProductFields$0", "1" }, { "cblProductFields$1", "2" } }, "btnSave");
			int category = site.Int("SELECT CategoryID FROM Category WHERE Name='add-cat'");
			InsertProducts("add-related", 1, category);
			int related = site.Int("SELECT ProductID FROM Products WHERE Name='add-related1'");

			admin.Get("/Admin/ProductAdd.aspx");
			Dictionary<string, string> fields = new Dictionary<string, string> { { "txtName", "" }, { "txtUnit", "pair" }, { "txtMarketPrice", "12.5" }, { "txtMemberPrice", "10" } };
			// The checks fire one per postback, in order: name, price, category.
			admin.PostBack(fields, "btnSave", files: Files(new byte[0], new byte[0]));
			Assert.Contains("The trade name must fill in", admin.Html);
			fields["txtName"] = "add-boot";
			fields["txtMarketPrice"] = "cheap";
			admin.PostBack(fields, "btnSave", files: Files(new byte[0], new byte[0]));
			Assert.Contains("The price fills in not correctly", admin.Html);
			fields["txtMarketPrice"] = "12.5";
			fields["lbxCategories"] = null;
			admin.PostBack(fields, "btnSave", files: Files(new byte[0], new byte[0]));
			Assert.Contains("Please at least chooses a classification", admin.Html);

			// choosing the category shows its custom fields; the search finds related products
			admin.PostBack(new Dictionary<string, string> { { "lbxCategories", category.ToString() } }, eventTarget: "lbxCategories");
			// Choosing the category posts back and adds its custom fields to the form.
			Assert.Contains("Colour", admin.Html);
			// The related-product search fills a list whose first checkbox is ticked below.
			admin.PostBack(new Dictionary<string, string> { { "txtAboutKey", "add-related" } }, "btnAbout");
			// lbxCategories is removed so the next save does not send the null again and undo the
			// choice made by the category postback.
			fields.Remove("lbxCategories");
			// FieldName gives the generated name of a repeated control, such as the per-field
			// value boxes and the per-result checkbox.
			fields[admin.FieldName("ddlFieldValues", 0)] = "Blue";
			fields[admin.FieldName("txtFieldValue", 1)] = "XXL";
			fields[admin.FieldName("chkItem")] = "on";
			fields["txtStorage"] = "7";
			fields["cbxCommend"] = "on";
			// Making the thumbnail from the big picture at width 40 scales the 200 × 100 upload to
			// 40 × 20, keeping its 2:1 ratio.
			fields["cbxFromBigPic"] = "on";
			fields["txtPicWidth"] = "40";
			fields["ftbContent"] = "<p>Warm boots</p>";
			admin.PostBack(fields, "btnSave", files: Files(Jpeg(200, 100), Jpeg(30, 30)));
			Assert.Contains("Save Success", admin.Html);

			int id = site.Int("SELECT ProductID FROM Products WHERE Name='add-boot'");
			// CustomFieldValues is stored as "|1|Blue|2|XXL": field id and value pairs, each led
			// by '|'. RelatedProductIDs holds the ticked search result.
			Assert.Equal(category + "|" + category + "||1|Blue|2|XXL|12.5|10|7|1|<p>Warm boots</p>|" + related,
				site.Sql("SELECT (SELECT GROUP_CONCAT(CategoryID) FROM CatProduct WHERE ProductID=?)||'|'||CategoryIDs||'|'||CustomFieldValues||'|'||MarketPrice||'|'||MemberPrice||'|'||Storage||'|'||IsCommend||'|'||Description||'|'||RelatedProductIDs FROM Products WHERE ProductID=?", id, id));
			// ProductImg and ThumbnailImg hold file names relative to Upload, and RelatedImgs
			// relative to Upload/relatedImgs.
			string upload = Path.Combine(site.SiteDir, "Upload");
			Assert.True(File.Exists(Path.Combine(upload, (string)site.Sql("SELECT ProductImg FROM Products WHERE ProductID=?", id))));
			using (Image thumbnail = Image.FromFile(Path.Combine(upload, (string)site.Sql("SELECT ThumbnailImg FROM Products WHERE ProductID=?", id))))
				Assert.Equal(new Size(40, 20), thumbnail.Size);
			Assert.True(File.Exists(Path.Combine(upload, "relatedImgs", (string)site.Sql("SELECT RelatedImgs FROM Products WHERE ProductID=?", id))));
		}

		[Fact]
		public void ProductAddEditsAProductAndDeletesOneDescriptionPicture()
		{
			Browser admin = site.Admin("/Admin/Product.aspx");
			int category = AddCategory(admin, "edit-cat", 0);
			InsertProducts("edit-item", 1, category);
			int id = site.Int("SELECT ProductID FROM Products WHERE Name='edit-item1'");
			string pictures = Path.Combine(site.SiteDir, "Upload", "relatedImgs");
			// The two pictures are written to disk and listed in RelatedImgs directly, so the
			// delete can be checked against both the list and the files.
			File.WriteAllBytes(Path.Combine(pictures, "edit-one.jpg"), Jpeg(10, 10));
			File.WriteAllBytes(Path.Combine(pictures, "edit-two.jpg"), Jpeg(10, 10));
			site.Sql("UPDATE Products SET RelatedImgs='edit-one.jpg,edit-two.jpg', Unit='box' WHERE ProductID=?", id);

			admin.Get("/Admin/ProductAdd.aspx?ProductID=" + id);
			Assert.Contains("value=\"edit-item1\"", admin.Html);
			Assert.Matches("selected=\"selected\" value=\"" + category + "\"", admin.Html);
			// Delete on row 0 of the picture grid removes the first name from the list and its
			// file from disk.
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			Assert.Equal("edit-two.jpg", site.Sql("SELECT RelatedImgs FROM Products WHERE ProductID=?", id));
			Assert.False(File.Exists(Path.Combine(pictures, "edit-one.jpg")));

			admin.Get("/Admin/ProductAdd.aspx?ProductID=" + id);
			// The null cbxForSale unticks the box. The empty File1 and File2 leave the stored
			// pictures as they are, and the category link is kept.
			admin.PostBack(new Dictionary<string, string> { { "txtName", "edit-renamed" }, { "txtMemberPrice", "3.75" }, { "cbxForSale", null } }, "btnSave",
				files: new Dictionary<string, byte[]> { { "File1", new byte[0] }, { "File2", new byte[0] } });
			Assert.Contains("Save Success", admin.Html);
			Assert.Equal("edit-renamed|3.75|0|edit-two.jpg|" + category, site.Sql("SELECT Name||'|'||MemberPrice||'|'||IsForSale||'|'||RelatedImgs||'|'||(SELECT GROUP_CONCAT(CategoryID) FROM CatProduct WHERE ProductID=?) FROM Products WHERE ProductID=?", id, id));
		}

		[Fact]
		public void ProductAddRefusesProductsPastTheFreeEditionLimit()
		{
			Browser admin = site.Admin("/Admin/Product.aspx");
			int category = AddCategory(admin, "limit-cat", 0);
			// Rows with Status -1 do not count toward the limit, so free is the number of slots
			// left. If the limit were 100 and 97 rows counted, three fillers would be inserted,
			// and the next add would be the first one over.
			int free = MeltaRo.Utility.ConfigDB.FreeEditionProductNum - site.Int("SELECT COUNT(*) FROM Products WHERE Status>=0");
			try
			{
				InsertProducts("limit-filler", free, category);
				admin.Get("/Admin/ProductAdd.aspx");
				admin.PostBack(new Dictionary<string, string> { { "txtName", "limit-extra" }, { "txtUnit", "one" }, { "txtMarketPrice", "1" }, { "txtMemberPrice", "1" }, { "lbxCategories", category.ToString() } },
					"btnSave", files: Files(new byte[0], new byte[0]));
				Assert.Contains("You use are the free edition, are most only can increase" + MeltaRo.Utility.ConfigDB.FreeEditionProductNum + "Products", admin.Html);
				Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Products WHERE Name='limit-extra'"));
			}
			finally
			{
				// The fillers are deleted outright, so later tests see the same product total as
				// before.
				site.Sql("DELETE FROM Products WHERE Name LIKE 'limit-filler%'");
			}
		}
			[Fact]
		public void ProductListSearchesPagesSavesPricesAndDeletes()
		{
			Browser admin = site.Admin("/Admin/Product.aspx");
			int category = AddCategory(admin, "plist-cat", 0);
			InsertProducts("plist-", 12, category);
			InsertProducts("plist-elsewhere", 1, AddCategory(admin, "plist-other", 0));
			try
			{
				// plist-1 is the earliest insert, so it lists last and lands on page 2.
				int last = site.Int("SELECT ProductID FROM Products WHERE Name='plist-1'");
				// The cart and favorite rows let the delete below show that they go along with the
				// product.
				site.Sql("INSERT INTO ShoppingCart (CartID, ProductID) VALUES ('plist-cart', ?)", last);
				site.Sql("INSERT INTO Favorites (MemberID, ProductID) VALUES (1, ?)", last);
				admin.Get("/Admin/Product.aspx");
				admin.PostBack(new Dictionary<string, string> { { "txtKeyword", "plist-" }, { "ddlCategory", category.ToString() } }, "btnSearch");
				// Twelve matches make two pages. Page 1 holds plist-12 to plist-3 and page 2 holds
				// plist-2 and plist-1, so a page holds ten.
				Assert.Contains("Commodity total：<font color=blue>12</font>，Altogether<font color=blue>2</font>Page", admin.Html);
				// plist-elsewhere1 matches the keyword but sits in another category.
				Assert.DoesNotContain("plist-elsewhere", admin.Html);

				admin.PostBack(eventTarget: admin.PostBackTarget("2"));
				Assert.Contains("Current Page：<font color=red>2</font>", admin.Html);
				Assert.Contains(">plist-2<", admin.Html);
				Assert.DoesNotContain(">plist-3<", admin.Html);
				// FieldName without an index gives the first row's price boxes, which is plist-2
				// on this page.
				admin.PostBack(new Dictionary<string, string> { { admin.FieldName("txtMarketPrice"), "33.5" }, { admin.FieldName("txtMemberPrice"), "30" } }, "btnSavePrice");
				Assert.Contains("Operates Successfully", admin.Html);
				Assert.Equal("33.5|30", site.Sql("SELECT MarketPrice||'|'||MemberPrice FROM Products WHERE Name='plist-2'"));

				// Row 1 is plist-1. The delete sets Status -1 instead of removing the row, and its
				// cart and favorite rows go.
				admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 1));
				Assert.Equal(-1, site.Int("SELECT Status FROM Products WHERE ProductID=?", last));
				Assert.Equal(0, site.Int("SELECT (SELECT COUNT(*) FROM ShoppingCart WHERE ProductID=?)+(SELECT COUNT(*) FROM Favorites WHERE ProductID=?)", last, last));
				// Ticking the first row deletes plist-2 too. With page 2 emptied, the list falls
				// back to page 1.
				admin.PostBack(new Dictionary<string, string> { { admin.FieldName("chkItem"), "on" } }, "btnDelete");
				Assert.Equal(-1, site.Int("SELECT Status FROM Products WHERE Name='plist-2'"));
				Assert.Equal(10, site.Int("SELECT COUNT(*) FROM Products WHERE Name GLOB 'plist-[0-9]*' AND Status=1"));
				Assert.Contains("Current Page：<font color=red>1</font>", admin.Html);
			}
			finally
			{
				// Soft-deleting everything with the prefix keeps these products out of later
				// counts and lists.
				site.Sql("UPDATE Products SET Status=-1 WHERE Name LIKE 'plist-%'");
			}
		}

		[Fact]
		public void SoftwareSearchesPagesAndDeletes()
		{
			// Twelve items are added in category 3 with the same add time.
			for (int i = 1; i <= 12; i++)
				site.Sql("INSERT INTO SoftInfo (SoftName, CategoryID, IsCommend, AddTime) VALUES (?, 3, 0, '2026-01-01')", "soft-t" + i);
			Browser admin = site.Admin("/Admin/Software.aspx");
			Assert.Contains("Label printer driver", admin.Html);
			// Searching category 2 with five per page finds all twelve, in pages of 5, 5 and 2.
			admin.PostBack(new Dictionary<string, string> { { "txtKeyword", "soft-t" }, { "ddlCategory", "2" }, { "txtPageSize", "5" } }, "btnSearch");
			Assert.Contains("Software total：<font color=blue>12</font>，Altogether<font color=blue>3</font>Page", admin.Html);

			admin.PostBack(new Dictionary<string, string> { { "txtPage", "3" } }, "btnJump");
			Assert.Contains("Current Page：<font color=red>3</font>", admin.Html);
			// Newest first, page 3 holds the two earliest, soft-t2 and soft-t1.
			Assert.Contains("<td>soft-t2</td>", admin.Html);
			Assert.Contains("<td>soft-t1</td>", admin.Html);
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			// Deleting software removes the row itself, unlike deleting a product.
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM SoftInfo WHERE SoftName='soft-t2'"));
			admin.PostBack(new Dictionary<string, string> { { admin.FieldName("chkItem"), "on" } }, "btnDelete");
			Assert.Equal(0, site.Int("SELECT COUNT(*) FROM SoftInfo WHERE SoftName='soft-t1'"));
			Assert.Equal(10, site.Int("SELECT COUNT(*) FROM SoftInfo WHERE SoftName LIKE 'soft-t%'"));
			// emptying the last page shows the one before it
			Assert.Contains("Current Page：<font color=red>2</font>", admin.Html);
			// Nine per page over the ten left makes two pages, with soft-t3 alone on page 2.
			// Deleting it leaves one page.
			admin.PostBack(Browser.Fields("txtPageSize", "9"), "btnSearch");
			admin.PostBack(Browser.Fields("txtPage", "2"), "btnJump");
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			Assert.Contains("Current Page：<font color=red>1</font>", admin.Html);
		}

		[Fact]
		public void SamplePageAddsTenProductsToEveryCategory()
		{
			int category = AddCategory(site.Admin("/Admin/Product.aspx"), "sample-cat", 0);
			int categories = site.Int("SELECT COUNT(*) FROM Category");
			try
			{
				// An anonymous visit adds nothing; only the admin visit below adds products.
				site.NewBrowser().Get("/2.aspx");
				Assert.Equal(0, site.Int("SELECT COUNT(*) FROM Products WHERE Name GLOB 'ProductName*_*'"));
				site.Admin("/2.aspx");
				// Every category, including those made by other tests, gets ten products named
				// ProductName<categoryID>_<n>.
				Assert.Equal(10 * categories, site.Int("SELECT COUNT(*) FROM Products WHERE Name GLOB 'ProductName*_*'"));
				Assert.Equal(10, site.Int("SELECT COUNT(*) FROM Products p INNER JOIN CatProduct c ON p.ProductID=c.ProductID WHERE c.CategoryID=? AND p.Name GLOB ?", category, "ProductName" + category + "_*"));
			}
			finally
			{
				// The links are deleted first, while the products whose names select them still
				// exist.
				site.Sql("DELETE FROM CatProduct WHERE ProductID IN (SELECT ProductID FROM Products WHERE Name GLOB 'ProductName*_*')");
				site.Sql("DELETE FROM Products WHERE Name GLOB 'ProductName*_*'");
			}
		}

		[Fact]
		public void StorefrontListsShowTheFlaggedProductsPageByPageThroughTheRootPage()
		{
			// Three products are inserted with category 0 and flagged as both commended and on
			// offer, so they appear in all three lists.
			InsertProducts("store-", 3, 0);
			site.Sql("UPDATE Products SET IsCommend=1, IsSpecialOffer=1 WHERE Name LIKE 'store-%'");
			site.Sql("UPDATE Config SET ProductPageSize=2");
			try
			{
				string[] lists = { "CommendProducts", "NewProducts", "SpecialProducts" };
				string[] flags = { "IsCommend=1", "1=1", "IsSpecialOffer=1" };
				for (int i = 0; i < lists.Length; i++)
				{
					Browser visitor = site.NewBrowser();
					visitor.Get("/" + lists[i] + ".aspx");
					int count = site.Int("SELECT COUNT(*) FROM Products WHERE Status=1 AND " + flags[i]);
					// The count comes from the database because products from other tests may also
					// be listed. Pages round up: 5 products give (5 + 1) / 2 = 3.
					Assert.Contains("<b>" + (count + 1) / 2 + "</b> Pages,<b>" + count + "</b> Products", visitor.Html);
					// store-3, inserted last, leads the first page. Prices show two decimals, so
					// 15.5 appears as 15.50.
					Assert.Matches("store-3<br />\\s*Market price: ￥20.00<br />\\s*Member price: ￥15.50", visitor.Html);
					Assert.Contains("store-2<br />", visitor.Html);

					string next = Regex.Match(visitor.Html, "id=\"hplNext\" href=\"([^\"]*)\"").Groups[1].Value;
					Assert.Equal("/" + lists[i] + ".aspx?Page=2", next);
					visitor.Get(next);
					Assert.Contains("store-1<br />", visitor.Html);
					Assert.Contains("href=\"/" + lists[i] + ".aspx?Page=1\"", visitor.Html);

					// the go-to-page box leads back to the root page
					visitor.PostBack(new Dictionary<string, string> { { "txtGOPage", "1" } }, "btnGo");
					// The go box redirects to the list page with a lowercase page parameter.
					Assert.EndsWith("/" + lists[i] + ".aspx?page=1", visitor.Url);
					Assert.Contains("store-3<br />", visitor.Html);

					// a page that is no number or below 1, also from the go-to-page box, is the first page
					foreach (string page in new[] { "x", "0", "-1" })
					{
						// A page that is not a number, is 0 or is negative shows the first page.
						visitor.Get("/" + lists[i] + ".aspx?Page=" + page);
						Assert.Contains("store-3<br />", visitor.Html);
					}
					visitor.PostBack(Browser.Fields("txtGOPage", "x"), "btnGo");
					Assert.Contains("store-3<br />", visitor.Html);
				}
			}
			finally
			{
				// The page size and the product status are put back for the other tests.
				site.Sql("UPDATE Config SET ProductPageSize=12");
				site.Sql("UPDATE Products SET Status=-1 WHERE Name LIKE 'store-%'");
			}
		}
	}
}
