using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class ProductDetails
	{
		public int ProductID;
		public string Name = "";
		public string ProductNo = "";
		public string Brand = "";
		/// <summary>The product's custom field values: columns FieldID (int) and FieldValue.</summary>
		public DataTable CustomFieldValues;
		public string ShortDesc = "";
		public string Unit = "";
		public decimal Weight;
		public decimal MarketPrice;
		public decimal MemberPrice;
		public int Score;
		/// <summary>Picture file names under Upload/; "nopic.gif" when there is none.</summary>
		public string ThumbnailImg = "";
		public string ProductImg = "";
		public string Description = "";
		public int Storage;
		/// <summary>The stock level that raises an alert; -1 = no alert.</summary>
		public int MiniNum;
		public bool IsForSale;
		public bool IsCommend;
		public bool IsHot;
		public bool IsSpecialOffer;
		public bool IsVirtual;
		public bool CanReview;
		public bool IsDiscount;
		public string RelatedProductIDs = "";
		/// <summary>Description pictures under Upload/relatedImgs/, ','-joined.</summary>
		public string RelatedImgs = "";
		/// <summary>The smallest quantity one may buy.</summary>
		public int Min;
	}

	/// <summary>
	/// Products; CatProduct holds the categories each product is in. Status 1 = shown, 0 = hidden,
	/// -1 = deleted. Sort orders the lists (highest first).
	/// </summary>
	public class ProductDB
	{
		/// <summary>The products of a category that are not deleted.</summary>
		public DataTable GetCategoryProductsTable(int categoryID)
		{
			return DbHelper.ExecuteTable("SELECT p.ProductID, p.Name FROM Products p INNER JOIN CatProduct c ON p.ProductID=c.ProductID WHERE c.CategoryID=? AND p.Status>=0", categoryID);
		}

		public string GetProductName(int productID)
		{
			object name = DbHelper.ExecuteScalar("SELECT Name FROM Products WHERE ProductID=?", productID);
			return name == null ? "" : name.ToString();
		}

		/// <summary>
		/// Adds a product to the ','-joined categories. customFieldValues is "|fieldID|value..."; a
		/// card is a real (not virtual) product. Returns the new ProductID.
		/// </summary>
		public int AddProduct(string name, string categoryIDs, string productNo, string brand, string customFieldValues,
			string shortDesc, string unit, decimal weight, decimal marketPrice, decimal memberPrice, int score,
			string thumbnailImg, string productImg, string description, int storage, int miniNum, bool isForSale,
			bool isCommend, bool isHot, bool isSpecialOffer, DateTime addTime, int status, bool isCard, bool canReview,
			bool isDiscount, string relatedProductIDs, string relatedImgs, int min)
		{
			int sort = DbHelper.ExecuteInt("SELECT MAX(Sort) FROM Products") + 1;
			int productID = DbHelper.Insert("INSERT INTO Products (Name, CategoryIDs, ProductNo, Brand, CustomFieldValues, ShortDesc, Unit, Weight, MarketPrice, MemberPrice, Score, ThumbnailImg, ProductImg, Description, Storage, MiniNum, IsForSale, IsCommend, IsHot, IsSpecialOffer, AddTime, UpdateTime, Status, IsVirtual, CanReview, IsDiscount, RelatedProductIDs, RelatedImgs, Min, Sort) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
				name, categoryIDs, productNo, brand, customFieldValues, shortDesc, unit, weight, marketPrice, memberPrice, score,
				thumbnailImg, productImg, description, storage, miniNum, isForSale, isCommend, isHot, isSpecialOffer, addTime, addTime,
				status, !isCard, canReview, isDiscount, relatedProductIDs, PictureList(relatedImgs), min, sort);
			SaveCategories(productID, categoryIDs);
			return productID;
		}

		/// <summary>Saves a product as AddProduct adds one; updateTime is the time of the change.</summary>
		public void UpdateProduct(int productID, string categoryIDs, string name, string productNo, string brand,
			string customFieldValues, string shortDesc, string unit, decimal weight, decimal marketPrice, decimal memberPrice,
			int score, string thumbnailImg, string productImg, string description, int storage, int miniNum, bool isForSale,
			bool isCommend, bool isHot, bool isSpecialOffer, DateTime updateTime, int status, bool isCard, bool canReview,
			bool isDiscount, string relatedProductIDs, string relatedImgs, int min)
		{
			DbHelper.ExecuteNonQuery("UPDATE Products SET Name=?, CategoryIDs=?, ProductNo=?, Brand=?, CustomFieldValues=?, ShortDesc=?, Unit=?, Weight=?, MarketPrice=?, MemberPrice=?, Score=?, ThumbnailImg=?, ProductImg=?, Description=?, Storage=?, MiniNum=?, IsForSale=?, IsCommend=?, IsHot=?, IsSpecialOffer=?, UpdateTime=?, Status=?, IsVirtual=?, CanReview=?, IsDiscount=?, RelatedProductIDs=?, RelatedImgs=?, Min=? WHERE ProductID=?",
				name, categoryIDs, productNo, brand, customFieldValues, shortDesc, unit, weight, marketPrice, memberPrice, score,
				thumbnailImg, productImg, description, storage, miniNum, isForSale, isCommend, isHot, isSpecialOffer, updateTime,
				status, !isCard, canReview, isDiscount, relatedProductIDs, PictureList(relatedImgs), min, productID);
			SaveCategories(productID, categoryIDs);
		}

		private void SaveCategories(int productID, string categoryIDs)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM CatProduct WHERE ProductID=?", productID);
			foreach (string categoryID in categoryIDs.Split(','))
				if (categoryID.Trim() != "")
					DbHelper.ExecuteNonQuery("INSERT INTO CatProduct (CategoryID, ProductID) VALUES (?,?)", int.Parse(categoryID.Trim()), productID);
		}

		public ProductDetails GetProductDetails(int productID)
		{
			ProductDetails product = new ProductDetails();
			product.CustomFieldValues = new DataTable();
			product.CustomFieldValues.Columns.Add("FieldID", typeof(int));
			product.CustomFieldValues.Columns.Add("FieldValue", typeof(string));
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM Products WHERE ProductID=?", productID);
			if (reader.Read())
			{
				product.ProductID = (int)reader["ProductID"];
				product.Name = reader["Name"].ToString();
				product.ProductNo = reader["ProductNo"].ToString();
				product.Brand = reader["Brand"].ToString();
				product.ShortDesc = reader["ShortDesc"].ToString();
				product.Unit = reader["Unit"].ToString();
				product.Weight = (decimal)reader["Weight"];
				product.MarketPrice = (decimal)reader["MarketPrice"];
				product.MemberPrice = (decimal)reader["MemberPrice"];
				product.Score = (int)reader["Score"];
				product.ThumbnailImg = reader["ThumbnailImg"].ToString();
				product.ProductImg = reader["ProductImg"].ToString();
				product.Description = reader["Description"].ToString();
				product.Storage = (int)reader["Storage"];
				product.MiniNum = (int)reader["MiniNum"];
				product.IsForSale = (bool)reader["IsForSale"];
				product.IsCommend = (bool)reader["IsCommend"];
				product.IsHot = (bool)reader["IsHot"];
				product.IsSpecialOffer = (bool)reader["IsSpecialOffer"];
				product.IsVirtual = (bool)reader["IsVirtual"];
				product.CanReview = (bool)reader["CanReview"];
				product.IsDiscount = (bool)reader["IsDiscount"];
				product.RelatedProductIDs = reader["RelatedProductIDs"].ToString();
				product.RelatedImgs = reader["RelatedImgs"].ToString();
				product.Min = (int)reader["Min"];
				// "|fieldID|value|fieldID|value"
				string[] parts = reader["CustomFieldValues"].ToString().Split('|');
				for (int i = 1; i + 1 < parts.Length; i += 2)
					if (parts[i].Trim() != "")
						product.CustomFieldValues.Rows.Add(new object[] { int.Parse(parts[i]), parts[i + 1] });
			}
			reader.Close();
			return product;
		}

		/// <summary>How many products the shop holds (deleted ones left out).</summary>
		public int GetProductNum()
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Products WHERE Status>=0");
		}

		/// <summary>
		/// The shown products for the storefront lists. type "Commend", "SpecialOffer", "Hot" or
		/// "Discount" keeps the products so flagged, "New" (or "") keeps all, newest first; keyword
		/// (in the name), brand and productNo narrow the list when not empty, categoryID ("0" = all)
		/// keeps one category with those below it, and orderBy (an "Order By ..." clause) replaces
		/// the list's own order.
		/// </summary>
		public DataSet GetProducts(string keyword, string brand, string productNo, string categoryID, string type, string orderBy)
		{
			ArrayList values = new ArrayList();
			string sql = "SELECT * FROM Products WHERE Status=1";
			if (keyword != null && keyword != "")
			{
				sql += " AND Name LIKE ?";
				values.Add("%" + keyword + "%");
			}
			if (brand != null && brand != "")
			{
				sql += " AND Brand=?";
				values.Add(brand);
			}
			if (productNo != null && productNo != "")
			{
				sql += " AND ProductNo=?";
				values.Add(productNo);
			}
			if (categoryID != null && categoryID != "" && categoryID != "0")
				sql += InCategory(int.Parse(categoryID), values);
			switch (type)
			{
				case "Commend": sql += " AND IsCommend=1"; break;
				case "SpecialOffer": sql += " AND IsSpecialOffer=1"; break;
				case "Hot": sql += " AND IsHot=1"; break;
				case "Discount": sql += " AND IsDiscount=1"; break;
			}
			if (orderBy != null && orderBy != "")
				sql += " " + orderBy;
			else if (type == "New" || type == "")
				sql += " ORDER BY AddTime DESC, ProductID DESC";
			else
				sql += " ORDER BY Sort DESC, ProductID DESC";
			return DbHelper.ExecuteDataSet(sql, values.ToArray());
		}

		/// <summary>" AND ProductID IN (products of the category and the categories below it)"</summary>
		private string InCategory(int categoryID, ArrayList values)
		{
			ArrayList branch = CategoryDB.Branch(DbHelper.ExecuteTable("SELECT CategoryID, ParentID FROM Category"), categoryID);
			values.AddRange(branch);
			return " AND ProductID IN (SELECT ProductID FROM CatProduct WHERE CategoryID IN (" + Placeholders(branch.Count) + "))";
		}

		private static string Placeholders(int count)
		{
			string marks = "";
			for (int i = 0; i < count; i++)
				marks += (i == 0 ? "?" : ",?");
			return marks;
		}

		/// <summary>
		/// The products (not deleted) whose name holds keyword (null = all) in categoryID or below
		/// it (0 = all), in list order.
		/// </summary>
		public DataSet SearchProducts(string keyword, int categoryID)
		{
			ArrayList values = new ArrayList();
			values.Add("%" + (keyword == null ? "" : keyword) + "%");
			string sql = "SELECT ProductID, Name, ProductNo, MarketPrice, MemberPrice, Storage, Status, IsForSale, IsCommend, IsSpecialOffer, IsHot, IsVirtual, ThumbnailImg, Sort FROM Products WHERE Status>=0 AND Name LIKE ?";
			if (categoryID != 0)
				sql += InCategory(categoryID, values);
			return DbHelper.ExecuteDataSet(sql + " ORDER BY Sort DESC, ProductID DESC", values.ToArray());
		}

		/// <summary>Moves a product one row up ("U") or down ("D") in the search result it is shown in.</summary>
		public void ChangeSort(int productID, string direction, string keyword, int categoryID)
		{
			DataTable list = SearchProducts(keyword, categoryID).Tables[0];
			for (int i = 0; i < list.Rows.Count; i++)
			{
				if ((int)list.Rows[i]["ProductID"] != productID)
					continue;
				int j = direction == "U" ? i - 1 : i + 1;
				if (j < 0 || j >= list.Rows.Count)
					return;
				DataRow upper = list.Rows[Math.Min(i, j)], lower = list.Rows[Math.Max(i, j)];
				int upperSort = (int)upper["Sort"], lowerSort = (int)lower["Sort"];
				// the lower row takes the upper's place; with equal places it goes just above
				DbHelper.ExecuteNonQuery("UPDATE Products SET Sort=? WHERE ProductID=?", upperSort == lowerSort ? upperSort + 1 : upperSort, (int)lower["ProductID"]);
				DbHelper.ExecuteNonQuery("UPDATE Products SET Sort=? WHERE ProductID=?", lowerSort, (int)upper["ProductID"]);
				return;
			}
		}

		/// <summary>The products of a ','-joined ID list.</summary>
		public DataTable GetRelatedProducts(string ids)
		{
			ArrayList values = new ArrayList();
			foreach (string id in ids.Split(','))
				if (id.Trim() != "")
					values.Add(int.Parse(id.Trim()));
			return DbHelper.ExecuteTable("SELECT ProductID, Name, MemberPrice FROM Products WHERE Status>=0 AND ProductID IN (" + Placeholders(values.Count) + ") ORDER BY ProductID", values.ToArray());
		}

		public void UpdatePrice(int productID, decimal marketPrice, decimal memberPrice)
		{
			DbHelper.ExecuteNonQuery("UPDATE Products SET MarketPrice=?, MemberPrice=? WHERE ProductID=?", marketPrice, memberPrice, productID);
		}

		public void UpdateRelatedImgs(int productID, string imgs)
		{
			DbHelper.ExecuteNonQuery("UPDATE Products SET RelatedImgs=? WHERE ProductID=?", PictureList(imgs), productID);
		}

		/// <summary>
		/// A ','-joined picture list without empty names (the edit page joins the old list and the
		/// new pictures with a ',' even when no picture was added).
		/// </summary>
		private static string PictureList(string imgs)
		{
			string list = "";
			foreach (string img in imgs.Split(','))
				if (img.Trim() != "")
					list += (list == "" ? "" : ",") + img.Trim();
			return list;
		}

		public void ChangeProductStatus(int productID, int status)
		{
			DbHelper.ExecuteNonQuery("UPDATE Products SET Status=? WHERE ProductID=?", status, productID);
		}

		public void ChangeProductIsForSale(int productID, int v)
		{
			DbHelper.ExecuteNonQuery("UPDATE Products SET IsForSale=? WHERE ProductID=?", v, productID);
		}

		public void ChangeProductCommend(int productID, int v)
		{
			DbHelper.ExecuteNonQuery("UPDATE Products SET IsCommend=? WHERE ProductID=?", v, productID);
		}

		public void ChangeProductSpecial(int productID, int v)
		{
			DbHelper.ExecuteNonQuery("UPDATE Products SET IsSpecialOffer=? WHERE ProductID=?", v, productID);
		}

		public void ChangeProductHot(int productID, int v)
		{
			DbHelper.ExecuteNonQuery("UPDATE Products SET IsHot=? WHERE ProductID=?", v, productID);
		}

		public void ChangeProductVirtual(int productID, int v)
		{
			DbHelper.ExecuteNonQuery("UPDATE Products SET IsVirtual=? WHERE ProductID=?", v, productID);
		}

		/// <summary>
		/// Items of a product's appendix (ProductCustomField.aspx) are kept under the product; while
		/// a new product is being written they wait under product 0 and the visitor's cart ID.
		/// This clears the waiting items of a cart ID.
		/// </summary>
		public void ClearTempCustomField(string cartID)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM ProductCustomField WHERE ProductID=0 AND CartID=?", cartID);
		}

		/// <summary>Gives the items waiting under this visitor's cart ID to the product just added.</summary>
		public void AddProductFields(int productID)
		{
			string cartID = new ShoppingCartDB().GetShoppingCartId();
			DbHelper.ExecuteNonQuery("UPDATE ProductCustomField SET ProductID=?, CartID='' WHERE ProductID=0 AND CartID=?", productID, cartID);
		}

		public void DeleteCustomFieldItem(int itemID)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM ProductCustomField WHERE ItemID=?", itemID);
		}
	}
}
