/*
 * Admin page for creating or editing a product. On every request Page_Load reads the system config
 * and, when a ProductID query value is present, loads that product into the shared product field,
 * which the binding helpers, btnSave_Click and the image delete handler all read afterwards. A
 * first visit fills the form, the category list, the per-category custom field dropdowns and the
 * related product and image grids. Saving validates the input, stores uploaded main, thumbnail and
 * description images under the configured Upload folder, and calls ProductDB to add or update the
 * record. It then evicts cache entries and stamps a timestamp file.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.IO;
using System.Drawing;
using MeltaRo.Utility;


namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// ProductAdd 的摘要说明。
	/// </summary>
	public class ProductAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtPicWidth;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.HtmlControls.HtmlInputFile File1;
		protected System.Web.UI.HtmlControls.HtmlInputFile File2;
		protected System.Web.UI.WebControls.CheckBox cbxNeedAlert;
		protected System.Web.UI.WebControls.TextBox txtMininum;
		protected System.Web.UI.WebControls.TextBox txtStorage;
		protected System.Web.UI.WebControls.TextBox txtProductNo;
		protected System.Web.UI.WebControls.TextBox txtShortDesc;
		protected System.Web.UI.WebControls.TextBox txtUnit;
		protected System.Web.UI.WebControls.TextBox txtBrand;
		protected System.Web.UI.WebControls.TextBox txtWeight;
		protected System.Web.UI.WebControls.TextBox txtMarketPrice;
		protected System.Web.UI.WebControls.TextBox txtMemberPrice;
		protected System.Web.UI.WebControls.TextBox txtScore;
		protected System.Web.UI.WebControls.CheckBox cbxForSale;
		protected System.Web.UI.WebControls.CheckBox cbxCommend;
		protected System.Web.UI.WebControls.CheckBox cbxSpecialOffer;
		protected System.Web.UI.WebControls.CheckBox cbxHot;
		protected System.Web.UI.WebControls.CheckBox cbxIsCard;
		protected System.Web.UI.WebControls.CheckBox cbxCanReview;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.CheckBox cbxDiscount;
		protected System.Web.UI.WebControls.CheckBox cbxFromBigPic;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.ListBox lbxCategories;
		protected System.Web.UI.WebControls.Repeater rptCustomField;
		protected System.Web.UI.WebControls.TextBox Textbox6;
		protected System.Web.UI.WebControls.Label lblCustomField;
		protected System.Web.UI.WebControls.Label lblTitleInfo;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.TextBox txtAboutKey;
		protected System.Web.UI.WebControls.Button btnAbout;
		protected System.Web.UI.WebControls.DataGrid dgProductList;
		protected System.Web.UI.WebControls.DataGrid dgAbout;
		protected System.Web.UI.WebControls.DataList dlProductFields;
		protected System.Web.UI.WebControls.DataGrid dgRelatedImgs;
		protected System.Web.UI.WebControls.TextBox txtMin;
		/// <summary>
		/// Stays a blank ProductDetails unless ProductID is in the query string. Page_Load reloads
		/// it on every request, postbacks included, so save and delete handlers see the stored
		/// image names rather than anything posted.
		/// </summary>
		private ProductDetails product=new ProductDetails();
		/// <summary>
		/// Replaced in Page_Load by the system config. Its Path is inserted into every Upload
		/// folder path this page maps, so it must be loaded before any file is saved or deleted.
		/// </summary>
		public ConfigDetails config=new ConfigDetails();
		public class CachedItem 
		{
			private string _cacheKey;
			private string _cacheType;
			private string _count;

			public CachedItem() {}
			public CachedItem( string key, string type, int count) 
			{
				CacheKey = key;
				CacheType = type;
				_count = count.ToString();
			}

			public CachedItem(string key, string type) : this(key,type,0) {}

			public string CacheKey
			{
				get { return _cacheKey; }
				set { _cacheKey = value; }
			}

			public string CacheType
			{
				get { return _cacheType; }
				set { _cacheType = value; }
			}

			public string Count
			{
				get { return _count; }
			}
		}
		/// <summary>
		/// Runs before every event handler, because InitializeComponent wires it to Load.
		/// Everything outside the IsPostBack block therefore also runs on postbacks.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			ConfigDB cg=new ConfigDB();
			config=cg.GetSystemConfig();

			// The editor's image gallery folder is the VirtualDir app setting followed by
			// config.Path and the upload subfolder.
			ftbContent.ImageGalleryPath=System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"../upload/uploadfiles";
			// Default link for a product that does not exist yet passes "0" to the client
			// function. The branch below replaces it with the real id when editing.
			lblCustomField.Text="<a href='#' onclick='ManageCustomFields(\"0\");'>Appendix management</a>";
			
			if (Request.QueryString["ProductID"]!=null)
			{
				lblCustomField.Text="<a href='#' onclick='ManageCustomFields(\"" +Request.QueryString["ProductID"]+ "\");'>Appendix management</a>";
				ProductDB products=new ProductDB();
				// int.Parse throws on a non-numeric or empty ProductID, which ends the request
				// before any binding.
				product=products.GetProductDetails(int.Parse(Request.QueryString["ProductID"].Trim()));
			}
			// Binds custom fields for one category taken from the query string. On a first visit,
			// BindFieldValues() at the end of the next block rebinds dlProductFields from the list
			// box selection and replaces what this call bound.
			if (Request.QueryString["product_category_id"]!=null)
				BindFieldValues(int.Parse(Request.QueryString["product_category_id"]));
			if (!Page.IsPostBack)
			{
				if (Request.QueryString["ProductID"]!=null)//编辑
				{
					lblTitleInfo.Text="Product Edit";
					txtName.Text=product.Name;
					txtProductNo.Text=product.ProductNo;
					txtBrand.Text=product.Brand;
					txtShortDesc.Text=product.ShortDesc;
					txtUnit.Text=product.Unit;
					txtWeight.Text=product.Weight.ToString();
					txtMarketPrice.Text=product.MarketPrice.ToString();
					txtMemberPrice.Text=product.MemberPrice.ToString();
					txtScore.Text=product.Score.ToString();
					
					// A stored MiniNum of -1 means no stock alert. The checkbox is cleared and the
					// textbox shows 0, and saving writes -1 back whenever the box is unchecked.
					cbxNeedAlert.Checked=(product.MiniNum==-1?false:true);					
					txtStorage.Text=product.Storage.ToString();
					txtMininum.Text=(product.MiniNum==-1?"0":product.MiniNum.ToString());
					
					cbxIsCard.Checked=!product.IsVirtual;
					cbxForSale.Checked=product.IsForSale;
					cbxCommend.Checked=product.IsCommend;
					cbxSpecialOffer.Checked=product.IsSpecialOffer;
					cbxHot.Checked=product.IsHot;
					cbxCanReview.Checked=product.CanReview;					
					ftbContent.Text=product.Description;
					cbxDiscount.Checked=product.IsDiscount;
					txtMin.Text=product.Min.ToString();

					// Description images are stored as one comma-separated string of file names.
					BindRelatedImgs(product.RelatedImgs);


					ProductDB Products=new ProductDB();
					// Products already linked are listed in dgAbout with every checkbox ticked, so
					// a save keeps them unless the admin unticks one. Any failure leaves the grid
					// unbound and the page still loads.
					try
					{
						dgAbout.DataSource=Products.GetRelatedProducts(product.RelatedProductIDs);
						dgAbout.DataBind();						
						for (int i=0;i<dgAbout.Items.Count;i++)
						{ 
							CheckBox ck=(CheckBox)dgAbout.Items[i].FindControl("chkItem1");
							ck.Checked=true;
						}
					}
					catch{}
					
				}//end 编辑
				else
				{
					ProductDB p=new ProductDB();
					ShoppingCartDB shoppingCartDB=new ShoppingCartDB();
					// For a new product, temporary custom field entries stored under the current
					// shopping cart id are cleared first.
					p.ClearTempCustomField(shoppingCartDB.GetShoppingCartId());
				}
				// Order matters: categories must be bound, and preselected when editing, before
				// BindFieldValues() reads the list box selection.
				BindParentCategory();
				BindFieldValues();
				// Attach client-side onclick handlers that call the SetThumbnail and CheckAlert
				// functions from the page markup.
				cbxFromBigPic.Attributes.Add("onClick","SetThumbnail()");
				cbxNeedAlert.Attributes.Add("onClick","CheckAlert()");					
			}	
		}
		/// <summary>
		/// 绑定分类自定义字段
		/// </summary>
		private void BindFieldValues()
		{
			// Builds a table of distinct custom fields across every selected category, binds it to
			// dlProductFields, then fills each row's dropdown with that field's allowed values.
			CategoryDB Categories=new CategoryDB();
			System.Data.DataTable dtAllFields=new System.Data.DataTable();
			ProductFieldDB productFields=new ProductFieldDB();

			dtAllFields.Columns.Add(new System.Data.DataColumn("FieldID",typeof(int)));
			dtAllFields.Columns.Add(new System.Data.DataColumn("FieldName",typeof(string)));
			dtAllFields.Columns.Add(new System.Data.DataColumn("FieldValues",typeof(string)));


			foreach (ListItem li in lbxCategories.Items)			
			{
				if (li.Selected)
				{
					try
					{						
						// A category's CustomField is a '|' separated list of field ids. For
						// example, "3|7" yields fields 3 and 7.
						string categoryCustomField=Categories.GetCategoryDetails(int.Parse(li.Value)).CustomField;						
						string[] customFields=categoryCustomField.Split('|');
						foreach (string customFieldID in customFields)
						{
							// Compares the id as text against rows already added, so a field
							// shared by two selected categories is listed once.
							bool exist=false;
							foreach (System.Data.DataRow dRow in  dtAllFields.Rows)
								if (dRow["FieldID"].ToString()==customFieldID)
									exist=true;
							// Ids whose field no longer exists are skipped. A non-numeric id
							// throws, and the catch abandons the rest of that category's ids but
							// continues with the next selected category.
							if (!exist)
								if (productFields.IsProductFieldExist(int.Parse(customFieldID)))
								{
									ProductFieldDetails fieldDetails=productFields.GetProductFieldDetails(int.Parse(customFieldID));
									System.Data.DataRow newRow;
									newRow=dtAllFields.NewRow();
									newRow[0]=fieldDetails.ProductFieldID;
									newRow[1]=fieldDetails.FieldName;
									newRow[2]=fieldDetails.FieldValues;
									dtAllFields.Rows.Add(newRow);
								}
						}
					}
					catch{}
				}
			}
			// In the loop below, DataKeys[i] is read as the FieldID of row i, and the dropdown and
			// textbox are found by their ids inside each item.
			dlProductFields.DataSource=dtAllFields.DefaultView;
			dlProductFields.DataBind();
			for (int i=0;i<dlProductFields.Items.Count;i++)
			{
				int fieldID=int.Parse(dlProductFields.DataKeys[i].ToString());
				DropDownList ddlFieldValues=(DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
				// The row index is passed so the client function can tell which row's dropdown
				// changed.
				ddlFieldValues.Attributes.Add("onchange","SelectFieldValue(" + i.ToString() + ")"); 
				TextBox txtFieldValue=(TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");
				string selectedValue="";
				if (Request.QueryString["ProductID"]!=null)
				{
					// When editing, the stored value goes into the textbox. It is also preselected
					// in the dropdown below, but only if it equals one of the listed values
					// exactly.
					selectedValue=GetFieldValue(product.CustomFieldValues,fieldID);
					txtFieldValue.Text=selectedValue;
				}
				// Value "0" marks "use the textbox instead". btnSave_Click reads txtFieldValue
				// whenever this item is selected.
				ListItem defaultItem=new ListItem("Uses other values==>","0");
				ddlFieldValues.Items.Add(defaultItem);				
				// Allowed values are comma-separated. For example, "Red,Blue" adds two options
				// after the default item, and matching is case-sensitive.
				string[] fieldValues=productFields.GetProductFieldValues(fieldID).Split(',');
				foreach (string fieldValue in fieldValues)
				{
					ListItem li=new ListItem(fieldValue);
					ddlFieldValues.Items.Add(li);
					if (selectedValue==fieldValue)
						li.Selected=true;
				}
			}
		}
		/// <summary>
		/// 根据分类的自定义字段得到值
		/// </summary>
		/// <param name="dtFieldValues"></param>
		/// <param name="fieldID"></param>
		/// <returns></returns>
		private string GetFieldValue(DataTable dtFieldValues,int fieldID)
		{
			// Scans rows in order and returns the first FieldValue whose FieldID text equals
			// fieldID. A null table, a missing column or any other exception returns an empty
			// string, as does having no match.
			try
			{
				foreach (DataRow dRow in dtFieldValues.Rows)
					if (dRow["FieldID"].ToString()==fieldID.ToString())
						return dRow["FieldValue"].ToString();
				return "";
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// 绑定产品父类
		/// </summary>
		private void BindParentCategory()
		{
			// Cleared first so rebinding never duplicates entries.
			lbxCategories.Items.Clear();			
			CategoryDB categoryDB=new CategoryDB();
			// Rows come back in display order and carry Depth, Name and CategoryID columns, which
			// the loop reads.
			System.Data.DataTable dtCategories=categoryDB.GetSortCategories(true,false,false,false,false);
			for (int i=0;i<dtCategories.Rows.Count;i++)
			{
				string space="";
				// Indents with one full-width space per depth level. For example, Depth 2 shows
				// two spaces before the branch mark and the name.
				for (int j=0;j<(int)dtCategories.Rows[i]["Depth"];j++)
					space+="　";			   
				ListItem newItem=new ListItem(space+"├"+dtCategories.Rows[i]["Name"].ToString(),dtCategories.Rows[i]["CategoryID"].ToString());
				lbxCategories.Items.Add(newItem);								
				// When editing, each category the product belongs to is preselected. This costs
				// one CatProductDB lookup per category row.
				if (Request.QueryString["ProductID"]!=null)
				{
					CatProductDB catProductDB=new CatProductDB();
					if (catProductDB.IsCatProductExist(int.Parse(dtCategories.Rows[i]["CategoryID"].ToString()),this.product.ProductID))
						newItem.Selected=true;
				}
			}
			dtCategories.Clear();
		}
		/// <summary>
		/// 描述相关图片
		/// </summary>
		/// <param name="relatedImgs"></param>
		public void BindRelatedImgs(string relatedImgs)
		{
			// Splits the comma-separated names and binds one row per non-blank name. For example,
			// "a.jpg,,b.jpg" binds two rows. Split always returns at least one element, so an
			// empty string still binds and clears the grid. A null string throws, and the catch
			// leaves the grid as it was.
			try
			{
				//附加图片
				string[] sArray=relatedImgs.Split(',');
				//建立图片表
				DataTable dtRelatedImgs=new System.Data.DataTable();
				dtRelatedImgs.Columns.Add(new System.Data.DataColumn("img",typeof(string))); 
				
				for (int i=0;i<sArray.Length;i++)
				{
					if (sArray[i].Trim()!="")
					{									
						DataRow drType=dtRelatedImgs.NewRow(); 
						drType[0]=sArray[i].Trim();					
						dtRelatedImgs.Rows.Add(drType);  
					}  
				}
				if (sArray.Length>0)
				{
					dgRelatedImgs.DataSource=dtRelatedImgs;
					dgRelatedImgs.DataBind();
				} 
			}
			catch{}
		}

		/// <summary>
		/// 绑定分类自定义字段
		/// </summary>
		private void BindFieldValues(int categoryID)
		{
			// Same as BindFieldValues() but for a single category id. Here one try wraps the whole
			// loop, so a non-numeric id stops processing the remaining ids, while fields added
			// before it stay in the table.
			CategoryDB Categories=new CategoryDB();
			System.Data.DataTable dtAllFields=new System.Data.DataTable();
			ProductFieldDB productFields=new ProductFieldDB();

			dtAllFields.Columns.Add(new System.Data.DataColumn("FieldID",typeof(int)));
			dtAllFields.Columns.Add(new System.Data.DataColumn("FieldName",typeof(string)));
			dtAllFields.Columns.Add(new System.Data.DataColumn("FieldValues",typeof(string)));
			try
			{						
				string categoryCustomField=Categories.GetCategoryDetails(categoryID).CustomField;						
				string[] customFields=categoryCustomField.Split('|');
				foreach (string customFieldID in customFields)
				{
					bool exist=false;
					foreach (System.Data.DataRow dRow in  dtAllFields.Rows)
						if (dRow["FieldID"].ToString()==customFieldID)
							exist=true;
					if (!exist)
						if (productFields.IsProductFieldExist(int.Parse(customFieldID)))
						{
							ProductFieldDetails fieldDetails=productFields.GetProductFieldDetails(int.Parse(customFieldID));
							System.Data.DataRow newRow;
							newRow=dtAllFields.NewRow();
							newRow[0]=fieldDetails.ProductFieldID;
							newRow[1]=fieldDetails.FieldName;
							newRow[2]=fieldDetails.FieldValues;
							dtAllFields.Rows.Add(newRow);
						}
				}
			}
			catch{}			
			dlProductFields.DataSource=dtAllFields.DefaultView;
			dlProductFields.DataBind();
			for (int i=0;i<dlProductFields.Items.Count;i++)
			{
				int fieldID=int.Parse(dlProductFields.DataKeys[i].ToString());
				DropDownList ddlFieldValues=(DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
				ddlFieldValues.Attributes.Add("onchange","SelectFieldValue(" + i.ToString() + ")"); 
				TextBox txtFieldValue=(TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");
				string selectedValue="";
				if (Request.QueryString["ProductID"]!=null)//编辑状态
				{
					selectedValue=GetFieldValue(product.CustomFieldValues,fieldID);
					txtFieldValue.Text=selectedValue;
				}
				ListItem defaultItem=new ListItem("Uses other values==>","0");
				ddlFieldValues.Items.Add(defaultItem);				
				string[] fieldValues=productFields.GetProductFieldValues(fieldID).Split(',');
				foreach (string fieldValue in fieldValues)
				{
					ListItem li=new ListItem(fieldValue);
					ddlFieldValues.Items.Add(li);
					if (selectedValue==fieldValue)
						li.Selected=true;
				}
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Handlers must be wired before base.OnInit so that the Load and control events reach this
		/// page.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.lbxCategories.SelectedIndexChanged += new System.EventHandler(this.lbxCategories_SelectedIndexChanged);
			this.dgRelatedImgs.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgRelatedImgs_DeleteCommand);
			this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.dgProductList.PreRender += new System.EventHandler(this.dgProductList_PreRender);
			this.dgAbout.PreRender += new System.EventHandler(this.dgAbout_PreRender);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Checks are ordered, and the first failure writes an alert through WebUtils.ShowMsg and
		/// ends the handler without saving anything.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			
			// Required fields are tested only for empty text. A value of spaces passes here but
			// fails the parse further down.
			if (txtName.Text=="")
				Response.Write(WebUtils.ShowMsg("The trade name must fill in"));
			else if (txtUnit.Text=="")
				Response.Write(WebUtils.ShowMsg("The commodity unit must fill in"));
			else if (txtMarketPrice.Text=="")
				Response.Write(WebUtils.ShowMsg("The market price must fill in"));
			else if (txtMemberPrice.Text=="")
				Response.Write(WebUtils.ShowMsg("The member price must fill in"));
			else	
			{
				//价格验证
				float MarketPrice,MemberPrice;
				try
				{
					// These parses only gate the save. The add and update calls parse the textbox
					// text again, as decimal.
					MarketPrice=float.Parse(txtMarketPrice.Text.Trim());
					MemberPrice=float.Parse(txtMemberPrice.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("The price fills in not correctly"));
					return;
				}
				decimal Weight;
				try
				{
					Weight=decimal.Parse(txtWeight.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("The unit weight fills in not correctly"));
					return;
				}
				int Score;
				try
				{
					Score=int.Parse(txtScore.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("The integral fills in not correctly"));
					return;
				}
				int Storage;
				try
				{
					Storage=int.Parse(txtStorage.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("The stock quantity fills in not correctly"));
					return;
				}
				int Warnnum;
				try
				{
					// Parsed even when the alert box is unchecked, so the field must hold an
					// integer either way. It is shown as 0 when no alert is set.
					Warnnum=int.Parse(txtMininum.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("The stock warned the quantity fills in not correctly"));
					return;
				}
				int minimumnum;
				try
				{
					minimumnum=int.Parse(txtMin.Text.Trim());
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("The lowest purchase quantity fills in not correctly"));
					return;
					
				}
				//自定义字段
				string customFieldValues="";
				// Serializes custom fields as "|id|value" pairs, with any '|' inside a value
				// turned into '.'. For example, field 3 = "Red" and field 7 = "A|B" give
				// "|3|Red|7|A.B".
				for (int i=0;i<dlProductFields.Items.Count;i++)
				{
					int fieldID=int.Parse(dlProductFields.DataKeys[i].ToString());
					DropDownList ddlFieldValues=(DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
					TextBox txtFieldValue=(TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");
					string fieldValue=(ddlFieldValues.SelectedValue=="0")?txtFieldValue.Text:ddlFieldValues.SelectedValue;
					customFieldValues+="|" + fieldID +  "|" + fieldValue.Replace("|",".");
				}
				//获取分类
				string strCategories="";
				bool hasSelectedParentCategory=false;
				// Joins the selected category ids with commas. The trailing comma is removed once
				// at least one is known to be selected, giving, for example, "2,5".
				foreach (ListItem li in lbxCategories.Items)			
				{
					if (li.Selected)
					{
						strCategories+=li.Value + ",";
						hasSelectedParentCategory=true;
					}
				}
				if (!hasSelectedParentCategory)
				{
					Response.Write(WebUtils.ShowMsg("Please at least chooses a classification"));
					return;
				}
				strCategories=strCategories.Remove(strCategories.Length-1,1);
				//属性验证
				if (cbxFromBigPic.Checked && !SimplexRegex.IsMatch(txtPicWidth.Text.Trim(),"^[1-9]*[1-9][0-9]*$"))
				{
					Response.Write(WebUtils.ShowMsg("Shrinks the block map width not to be  correct"));
					return;
				}
				//图片验证
				HttpPostedFile objFile1=File1.PostedFile;
				HttpPostedFile objFile2=File2.PostedFile;
				string prdExt=objFile2.ContentLength>0?GetImageExtension(objFile2):"";
				string thumbExt=objFile1.ContentLength>0?GetImageExtension(objFile1):"";
				bool validPics=prdExt!=null && thumbExt!=null;
				// Request.Files entries from index 2 on are treated as description images, with
				// the two inputs above taking the first two slots.
				for (int i=2;i<Request.Files.Count;i++)
				{
					if (Request.Files[i].ContentLength>0 && GetImageExtension(Request.Files[i])==null)
						validPics=false;
				}
				if (!validPics)
				{
					Response.Write(WebUtils.ShowMsg("The picture format is not correct"));
					return;
				}
				// Shared base name stamped to the second. "_b" marks the main image and "_s" the
				// thumbnail, with the extension from GetImageExtension appended.
				string newFileName="product_" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");				
				// "nopic.gif" is the placeholder name that stands for no image, both here and in
				// the delete checks below.
				string prdPic="nopic.gif";//商品图片
				string thumbnailsPic="nopic.gif";//商品略缩图片
				/***********新增产品或者编辑产品*************/
				//图片处理方式
				//有大图
				//  1。生成略缩图
				//没有大图
				//  1。直接使用略缩图
				if (Request.QueryString["ProductID"]==null)//新增产品
				{
					#region add product
					// For a new product, a thumbnail upload is used only when a main image is also
					// uploaded. Without one, both names stay nopic.gif.
					if (objFile2.ContentLength>0) 
					{						
						prdPic=newFileName + "_b" + prdExt;						
						File2.PostedFile.SaveAs(Server.MapPath("../" +config.Path+"Upload/") + prdPic); 						
						if (cbxFromBigPic.Checked)
						{						
							// Safe to parse here only because the regex check above ran for the
							// same checkbox state.
							int Width=int.Parse(txtPicWidth.Text.Trim());	
							thumbnailsPic=newFileName + "_s" + prdExt;					
							// The thumbnail is generated from the main image just saved.
							// GetThumbnailImage always writes JPEG data, even though the name
							// reuses the main image's extension.
							GetThumbnailImage(Width,Server.MapPath("../" +config.Path+"Upload/") + prdPic,Server.MapPath("../" +config.Path+"Upload/") + thumbnailsPic);						
						}	
						else
						{
							if (objFile1.ContentLength>0)
							{
								thumbnailsPic=newFileName + "_s" + thumbExt;
								File1.PostedFile.SaveAs(Server.MapPath("../" +config.Path+"Upload/") + thumbnailsPic); 
							}
						}            
					}
					#endregion
				}
				else if (objFile2.ContentLength>0)//编辑状态下使用新的产品图片					
				{
					#region modify product
					//删除旧的图片
					if (product.ProductImg!="nopic.gif")
						File.Delete(Server.MapPath("../" +config.Path+"Upload/"+product.ProductImg));
					
					// Editing with a new main image. The previous file is deleted first unless it
					// is nopic.gif, so the placeholder file is never removed.
					prdPic=newFileName + "_b" + prdExt;

					File2.PostedFile.SaveAs(Server.MapPath("../" +config.Path+"Upload/") + prdPic); 						
					// Chooses the thumbnail in priority order: generate it from the new main
					// image, otherwise take a new thumbnail upload, otherwise keep the stored
					// thumbnail name.
					if (cbxFromBigPic.Checked)
					{
						// Failures deleting the old thumbnail are ignored so the save can
						// continue.
						if (product.ThumbnailImg!="nopic.gif")
						{
							try
							{
								File.Delete(Server.MapPath("../" +config.Path+"Upload/"+product.ThumbnailImg)); 
							}
							catch{}
						}
						
						int Width=int.Parse(txtPicWidth.Text.Trim());		
						thumbnailsPic=newFileName + "_s" + prdExt;				
						GetThumbnailImage(Width,Server.MapPath("../" +config.Path+"Upload/") + prdPic,Server.MapPath("../" +config.Path+"Upload/") + thumbnailsPic);	
					}
					else if (objFile1.ContentLength>0)
					{
						if (product.ThumbnailImg!="nopic.gif")
						{
							try
							{
								File.Delete(Server.MapPath("../" +config.Path+"Upload/"+product.ThumbnailImg));
							}
							catch{}
						}
						thumbnailsPic=newFileName + "_s" + thumbExt;
						File1.PostedFile.SaveAs(Server.MapPath("../" +config.Path+"Upload/") + thumbnailsPic); 
					}
					else
						thumbnailsPic=product.ThumbnailImg;		
					#endregion
				}				
				else//没有使用新的
				{
					#region nomodify
					// No new main image. An optional thumbnail upload replaces the old thumbnail,
					// and the stored main image name is kept.
					if (objFile1.ContentLength>0)
					{
						if (product.ThumbnailImg!="nopic.gif")
						{
							try
							{
								File.Delete(Server.MapPath("../" +config.Path+"Upload/"+product.ThumbnailImg));
							}
							catch{}
						}
						thumbnailsPic=newFileName + "_s" + thumbExt;
						File1.PostedFile.SaveAs(Server.MapPath("../" +config.Path+"Upload/") + thumbnailsPic); 
					}
					else
						thumbnailsPic=product.ThumbnailImg;
					
					prdPic=product.ProductImg;
					#endregion
				}
				//数据库操作
				ConfigDB cg=new ConfigDB();
				ProductDB products=new ProductDB();
				//获取相关产品
				string strRelatedProductIDs="";
				// Related product ids come from ticked rows in both the search results and the
				// already-linked grid, joined with commas. An id ticked in both grids appears
				// twice.
				for (int i=0;i<dgProductList.Items.Count;i++)
				{ 
					CheckBox ck=(CheckBox)dgProductList.Items[i].FindControl("chkItem");
					if (ck.Checked)
						strRelatedProductIDs=strRelatedProductIDs + dgProductList.DataKeys[i].ToString() + ",";
				}

				for (int i=0;i<dgAbout.Items.Count;i++)
				{ 
					CheckBox ck=(CheckBox)dgAbout.Items[i].FindControl("chkItem1");
					if (ck.Checked)
						strRelatedProductIDs=strRelatedProductIDs + dgAbout.DataKeys[i].ToString() + ",";
				}

				// Remove(0, Length-1) leaves only the last character, so this strips exactly one
				// trailing comma.
				if (strRelatedProductIDs!="" &&strRelatedProductIDs.Remove(0,strRelatedProductIDs.Length-1)==",")
					strRelatedProductIDs=strRelatedProductIDs.Remove(strRelatedProductIDs.Length-1,1);
				
				//获取描述图片
				string strRelatedImgs="";
				// Each non-empty description upload is saved under Upload/relatedImgs as
				// relatedImgs_<timestamp>_<n><ext>, where n is i-1. The first extra file therefore
				// gets suffix 1.
				HttpFileCollection files = HttpContext.Current.Request.Files;
				
				for (int i=2;i<files.Count; i++)
				{
					HttpPostedFile file=files[i];
					if (files[i].ContentLength>0)
					{
						string ImageName="relatedImgs_"+System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")+ "_" + (i-1).ToString() + GetImageExtension(file);
						strRelatedImgs=strRelatedImgs+ImageName+",";
						file.SaveAs(Server.MapPath("../" +config.Path+"Upload/relatedImgs/") + ImageName); 
					}
				}
				// Drops the trailing comma, giving for example "x_1.jpg,x_2.png".
				if (strRelatedImgs.Length > 0) strRelatedImgs=strRelatedImgs.Remove(strRelatedImgs.Length-1,1);

				if (Request.QueryString["ProductID"]==null)//add product
				{
					// The license is validated against the request URL. Unlicensed installs may
					// add products only while the current count is below licxDetails.ProductNum.
					LicxDetails licxDetails=cg.ValidateLicense(Request.Url.ToString());
					if (!licxDetails.Licensed)
					{
						int productNum=products.GetProductNum();
						if (productNum >= licxDetails.ProductNum) {
							Response.Write(WebUtils.ShowMsg("You use are the free edition, are most only can increase"+licxDetails.ProductNum+"Products！If must increase more products, please relates with us！"));	
							return;
						}
					}										
					// Numeric fields are parsed again from the textboxes. The alert quantity is
					// sent as -1 when cbxNeedAlert is unchecked.
					int productID =products.AddProduct(txtName.Text.Trim(),strCategories,txtProductNo.Text.Trim(),txtBrand.Text.Trim(),customFieldValues,txtShortDesc.Text.Trim(),txtUnit.Text.Trim(),decimal.Parse(txtWeight.Text.Trim()),decimal.Parse(txtMarketPrice.Text.Trim()),decimal.Parse(txtMemberPrice.Text.Trim()),int.Parse(txtScore.Text.Trim()),thumbnailsPic,prdPic,ftbContent.Text.Trim(),int.Parse(txtStorage.Text.Trim()),(cbxNeedAlert.Checked?int.Parse(txtMininum.Text.Trim()):-1),cbxForSale.Checked,cbxCommend.Checked,cbxHot.Checked,cbxSpecialOffer.Checked,System.DateTime.Now,1,cbxIsCard.Checked,cbxCanReview.Checked,cbxDiscount.Checked,strRelatedProductIDs,strRelatedImgs,int.Parse(txtMin.Text.Trim()));
					//添加产品自定义字段					
					products.AddProductFields(productID);
					Response.Write("<div align=center>Save Success</div>");
				}
				else	
				{
					// New description images are appended to the stored list. For example, "a.jpg"
					// plus "b.jpg" gives "a.jpg,b.jpg". With no new uploads it gives "a.jpg,",
					// whose blank entry BindRelatedImgs skips.
					string isMorePic=strRelatedImgs;
					if (product.RelatedImgs.Length >0)
						isMorePic=product.RelatedImgs + "," + strRelatedImgs;
					products.UpdateProduct(int.Parse(Request.QueryString["ProductID"].Trim()),strCategories,txtName.Text.Trim(),txtProductNo.Text.Trim(),txtBrand.Text.Trim(),customFieldValues,txtShortDesc.Text.Trim(),txtUnit.Text.Trim(),decimal.Parse(txtWeight.Text.Trim()),decimal.Parse(txtMarketPrice.Text.Trim()),decimal.Parse(txtMemberPrice.Text.Trim()),int.Parse(txtScore.Text.Trim()),thumbnailsPic,prdPic,ftbContent.Text.Trim(),int.Parse(txtStorage.Text.Trim()),(cbxNeedAlert.Checked?int.Parse(txtMininum.Text.Trim()):-1),cbxForSale.Checked,cbxCommend.Checked,cbxHot.Checked,cbxSpecialOffer.Checked,System.DateTime.Now,1,cbxIsCard.Checked,cbxCanReview.Checked,cbxDiscount.Checked,strRelatedProductIDs,isMorePic,int.Parse(txtMin.Text.Trim()));
					Response.Write("<div align=center><font color=red>Save Success</font></div>");	
					
					//显示描述图片
					BindRelatedImgs(isMorePic);					
				}
				//清除缓存
				RemoveAllCaches();
			}
		}	
		
		/// <summary>
		/// Removes every application cache entry except those whose key starts with "ISAPIWo" or
		/// "System". Errors on individual entries are ignored. It then writes the current time to
		/// allpages.txt in the folder named by the CachePath app setting.
		/// </summary>
		private void RemoveAllCaches()
		{
			IDictionaryEnumerator CacheEnum = Cache.GetEnumerator(); 
			while (CacheEnum.MoveNext()) 
			{
				try
				{
					if (IncludeInList(CacheEnum.Key.ToString()))
						Cache.Remove(CacheEnum.Key.ToString());
				}
				catch{}
				
			} 
			try
			{
				string FileName=System.AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["CachePath"]+"allpages.txt";
				FileStream fs=new FileStream(FileName,FileMode.OpenOrCreate,FileAccess.Write);
				// BinaryWriter writes the string with a length prefix rather than as plain text.
				BinaryWriter sw = new BinaryWriter(fs);
				sw.Write(System.DateTime.Now.ToString());
				sw.Close();
				fs.Close();
			}
			catch{}
		}

		/// <summary>
		/// Case-insensitive prefix test on at most the first 7 or 6 characters. For example,
		/// "systemFoo" is kept out of the removal list, while "ProductList" is included.
		/// </summary>
		private bool IncludeInList(string text)
		{
			if(0 == string.Compare(text,0,"ISAPIWo",0,7,true))
				return false;
			if(0 == string.Compare(text,0,"System",0,6,true))
				return false;
			
			return true;
		}

		/// <summary>
		/// 添加附加水印图片
		/// </summary>
		/// <param name="originalFilename">目标图片</param>
		/// <param name="watermarkPic">水印图片</param>
		/// <param name="newfilename">生成图片</param>
		/// <param name="position">方位</param>
		private void AddWaterMark(string originalFilename, string watermarkPic, string newfilename, string position)
		{
			try
			{
				System.Drawing.Image image = System.Drawing.Image.FromFile(originalFilename);//原始图片
				System.Drawing.Image copyImage = System.Drawing.Image.FromFile(watermarkPic);//水印图片
				//判断水印图片大小
				if ((copyImage.Width >image.Width)|(copyImage.Height>image.Height))
				{
					Response.Write("<script language=javascript>alert('The watermark picture width or highly is bigger than the productpicture！');</script>");	
					image.Dispose();
					copyImage.Dispose();
					return;
				}
				int width = image.Width-copyImage.Width;//载入可以使用的剩余宽度
				int height =image.Height-copyImage.Height;//以可以使用的剩余高度
				

				int copyX;
				int copyY;
				switch(position)
				{
					case "LT":							
						copyX=0;
						copyY=0;
						break;
					case "LB":
						copyX=0;
						copyY=height;
						break;
					case  "RT":
						copyX=width;
						copyY=0;
						break;
					case  "RB":
						copyX=width;
						copyY=height;
						break;
					case  "CT":
						copyX=(width/2);
						copyY=(height/2);
						break;
					default:
						copyX=width;
						copyY=height;
						break;
				};//选择方式
				
				Graphics graphicsImage = Graphics.FromImage(image);//创建相应实例
				graphicsImage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
				graphicsImage.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

				graphicsImage.DrawImage(copyImage,new System.Drawing.Rectangle(copyX, copyY,copyImage.Width,copyImage.Height),new System.Drawing.Rectangle(0,0,copyImage.Width,copyImage.Height),System.Drawing.GraphicsUnit.Pixel);
				graphicsImage.Save();
				
				image.Save(newfilename, System.Drawing.Imaging.ImageFormat.Jpeg);//保存
				image.Dispose();
				copyImage.Dispose();
				graphicsImage.Dispose();
			}
			catch{}
		}

		/// <summary>
		/// Scales to the requested width and keeps the aspect ratio with integer math. For example,
		/// 800x600 at width 220 gives a height of 600*220/800 = 165. Smaller images are enlarged
		/// the same way. The image is drawn on a white background and saved as JPEG to strGoodFile.
		/// </summary>
		private void GetThumbnailImage(int width, string originalFilename,string strGoodFile) 
		{
			//取得需要截取的图片宽度和高度
			System.Drawing.Image image=System.Drawing.Image.FromFile(originalFilename);//原始图片
			int Height=image.Height;
			int Width=image.Width;

			int newWidth=0,newHeight=0;
			
			// A very wide, short source can produce a height of 0 here, and the Bitmap constructor
			// below then throws.
			newHeight=Height*width/Width;
			newWidth=width;

			System.Drawing.Size newsize=new Size (newWidth,newHeight);
			System.Drawing.Image img=new System.Drawing.Bitmap(newsize.Width,newsize.Height);  //建立一个bmp格式，用来装小图
			System.Drawing.Graphics g=System.Drawing.Graphics.FromImage(img);     // 初始化Graphic类
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			g.Clear(System.Drawing.Color.White);
			g.DrawImage(image,new System.Drawing.Rectangle(0,0,img.Width,img.Height),new System.Drawing.Rectangle(0,0,image.Width,image.Height),GraphicsUnit.Pixel);
			img.Save(strGoodFile, System.Drawing.Imaging.ImageFormat.Jpeg);  
			g.Dispose();        
			img.Dispose();
			image.Dispose();
		}
		
		/// <summary>
		/// Decodes the upload to find its real format, then matches a decoder by FormatID. If the
		/// uploaded extension is one of that codec's extensions it is returned unchanged. Otherwise
		/// the codec's first extension is returned lowercased, so a PNG named x.jpg yields ".png".
		/// Data that cannot be decoded as an image returns null.
		/// </summary>
		private static string GetImageExtension(HttpPostedFile file)
		{
			string extension=Path.GetExtension(file.FileName);
			Stream stream=file.InputStream;
			try
			{
				using (System.Drawing.Image image=System.Drawing.Image.FromStream(stream))
				{
					foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders())
					{
						if (codec.FormatID==image.RawFormat.Guid)
						{
							// FilenameExtension holds patterns such as "*.JPG;*.JPEG", so '*' is
							// trimmed before comparing.
							string[] codecExtensions=codec.FilenameExtension.Split(';');
							foreach (string codecExtension in codecExtensions)
								if (string.Compare(codecExtension.TrimStart('*'),extension,true)==0)
									return extension;
							return codecExtensions[0].TrimStart('*').ToLower();
						}
					}
				}
			}
			catch (ArgumentException) {}
			finally
			{
				// Rewinds the stream after probing so that a later SaveAs writes the whole file.
				stream.Position=0;
			}
			return null;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Product.aspx");
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			GetThumbnailImage(220,@"D:\Inetpub\wwwroot\MeltaRo1x\MeltaRo_WebUI\Upload\product_2005-07-12-12-03-52_b.jpg",@"D:\Inetpub\wwwroot\MeltaRo1x\MeltaRo_WebUI\Upload\product_2005-07-12-12-03-52_bb.jpg");
		}

		/// <summary>
		/// Searches products by the typed name with categoryID left at 0, and binds only the first
		/// table of the result set.
		/// </summary>
		private void btnAbout_Click(object sender, System.EventArgs e)
		{
			string productName=txtAboutKey.Text.Trim();
			
			int categoryID=0;
			
			ProductDB Products=new ProductDB();
			DataTable dtProducts=Products.SearchProducts(productName,categoryID).Tables[0];
			dgProductList.DataSource=dtProducts;
			dgProductList.DataBind();
		}

		/// <summary>
		/// Controls[0] is the grid's inner table. In its header row this builds a checkStatus
		/// script that copies the header checkbox state to every row checkbox by client id. The
		/// script is registered once per page. If the grid was never bound, the exception is
		/// swallowed.
		/// </summary>
		private void dgProductList_PreRender(object sender, System.EventArgs e)
		{
			try
			{
				foreach (DataGridItem dgi in dgProductList.Controls[0].Controls) 
				{
					if (dgi.ItemType == ListItemType.Header) 
					{
						System.Web.UI.WebControls.CheckBox cbxAll=((CheckBox)dgi.FindControl("chkAll"));
						System.Text.StringBuilder sb;
						sb = new StringBuilder("<script language='javascript'> \n");
						sb.Append("    function checkStatus() { \n"); 
						sb.Append("        var bAll = true; \n");
						sb.Append("        bAll = document.all('" + cbxAll.ClientID + "').checked; \n");
						

						for(int i=0;i<dgProductList.Items.Count;i++)
							sb.Append("        document.all('" + ((CheckBox)dgProductList.Items[i].Cells[0].FindControl("chkItem")).ClientID + "').checked = bAll; \n");

						sb.Append("    } \n");
						sb.Append("</script> \n");
						
						if (!Page.IsClientScriptBlockRegistered("checkStatus")) 
							Page.RegisterClientScriptBlock("checkStatus", sb.ToString()); 		
						cbxAll.Attributes.Add ("onclick","checkStatus()");
						break;
					}
				}
			}
			catch{}
		}

		/// <summary>
		/// Same as the handler above for dgAbout, but with distinct names (checkStatus1, chkAll1,
		/// chkItem1) so both scripts can exist on one page.
		/// </summary>
		private void dgAbout_PreRender(object sender, System.EventArgs e)
		{
			try
			{
				foreach (DataGridItem dgi in dgAbout.Controls[0].Controls) 
				{
					if (dgi.ItemType == ListItemType.Header) 
					{
						System.Web.UI.WebControls.CheckBox cbxAll=((CheckBox)dgi.FindControl("chkAll1"));
						System.Text.StringBuilder sb;
						sb = new StringBuilder("<script language='javascript'> \n");
						sb.Append("    function checkStatus1() { \n"); 
						sb.Append("        var bAll = true; \n");
						sb.Append("        bAll = document.all('" + cbxAll.ClientID + "').checked; \n");
						

						for(int i=0;i<dgAbout.Items.Count;i++)
							sb.Append("        document.all('" + ((CheckBox)dgAbout.Items[i].Cells[0].FindControl("chkItem1")).ClientID + "').checked = bAll; \n");

						sb.Append("    } \n");
						sb.Append("</script> \n");
						
						if (!Page.IsClientScriptBlockRegistered("checkStatus1")) 
							Page.RegisterClientScriptBlock("checkStatus1", sb.ToString()); 		
						cbxAll.Attributes.Add ("onclick","checkStatus1()");
						break;
					}
				}
			}
			catch{}
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			Response.Write(dlProductFields.Items.Count.ToString()+"<br>");
			string customFieldValues=" ";
			for (int i=0;i<dlProductFields.Items.Count;i++)
			{
				int fieldID=int.Parse(dlProductFields.DataKeys[i].ToString());
				DropDownList ddlFieldValues=(DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
				TextBox txtFieldValue=(TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");
				string fieldValue=(ddlFieldValues.SelectedValue=="0")?txtFieldValue.Text:ddlFieldValues.SelectedValue;
				customFieldValues+="|" + fieldID +  "|" + fieldValue + ",";
			}
			Response.Write(customFieldValues.Remove(customFieldValues.Length-1,1));
		}

		/// <summary>
		/// Runs after Page_Load on the postback, so the list already reflects the posted selection
		/// when custom fields are rebound.
		/// </summary>
		private void lbxCategories_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindFieldValues();
		}

		/// <summary>
		/// Reloads the stored description image list and drops the entry at the clicked row index.
		/// For example, deleting row 1 of "a.jpg,b.jpg,c.jpg" leaves "a.jpg,c.jpg". Grid rows skip
		/// blank names, so row index and list index match only when the stored list has no empty
		/// entries.
		/// </summary>
		private void dgRelatedImgs_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			ProductDB Products=new ProductDB();
			string strRelatedImgs=Products.GetProductDetails(int.Parse(Request.QueryString["ProductID"])).RelatedImgs;

			int imgCount=strRelatedImgs.Split(',').Length;
			
			string[] sArray=strRelatedImgs.Split(',');

			string strnew="";
			for (int i=0;i<imgCount;i++)
			{
				if (e.Item.ItemIndex!=i)
				{
					if (sArray[i].Trim()!="")
						strnew=strnew + sArray[i] + ","; 
				}
			}
			if (strnew.Length > 0) strnew=strnew.Remove(strnew.Length-1,1);

			// The file to delete is named by the grid's data key for the clicked row, not by the
			// rebuilt list.
			File.Delete(Server.MapPath("../"+config.Path+"Upload/relatedImgs/"+dgRelatedImgs.DataKeys[e.Item.ItemIndex].ToString())); 

			// The shortened list is saved, and the grid is then rebound from it.
			Products.UpdateRelatedImgs(int.Parse(Request.QueryString["ProductID"]),strnew);
			BindRelatedImgs(strnew);
		}

	}
}
