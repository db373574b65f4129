/*
 * Admin page for creating or editing a product category: the CategoryID query parameter selects
 * edit mode, and its absence means a new category. Page_Load first checks that the current admin's
 * Power string contains "ProductCategory". It then loads the system config to set up three
 * rich-text editors. On first load it fills the fields from the stored category or from config
 * defaults, then binds the parent list and the field checkboxes. Saving joins the checked field
 * IDs with '|' and adds or updates through CategoryDB, calling ResetAllCategory when a category is
 * created or its parent changes. It then clears cache entries and rewrites a timestamp file.
 */
namespace MeltaRo.WebUI.Admin
{
	using System;
	using System.Data.OleDb;
	using System.Web;
	using System.Data;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;
	using MeltaRo.Utility;

	/// <summary>
	/// CategoryAdd 的摘要说明。
	/// </summary>
	public class CategoryAdd : Page
	{
		/// <summary>
		/// Replaced on every request by GetSystemConfig; its Path feeds the editor gallery paths,
		/// and for a new category it supplies the default logo, head ad and page size.
		/// </summary>
		public ConfigDetails config = new ConfigDetails();

		#region 类
		/// <summary>
		/// Holds a cache key, a type and a count, with Count kept as the string form of the int and
		/// exposed without a setter, so it is fixed at construction.
		/// </summary>
		public class CachedItem
		{
			private string _cacheKey;
			private string _cacheType;
			private string _count;

			public CachedItem()
			{}

			public CachedItem(string key, string type, int count)
			{
				this.CacheKey = key;
				this.CacheType = type;
				this._count = count.ToString();
			}


			/// <summary>
			/// Chains to the three-argument constructor with count 0, so Count reads "0".
			/// </summary>
			public CachedItem(string key, string type) : this(key, type, 0)
			{

			}

			public string CacheKey
			{
				get {return _cacheKey;}
				set {_cacheKey = value;}
			}

			public string CacheType
			{
				get {return _cacheType;}
				set {_cacheType = value;}
			}

			public string Count
			{
				get {return _count;}
			}

		}
		#endregion

		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtImgMouseout;
		protected System.Web.UI.WebControls.TextBox txtImgMouseover;
		protected System.Web.UI.WebControls.DropDownList ynInBar;
		protected System.Web.UI.WebControls.DropDownList ynInNav;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected FreeTextBoxControls.FreeTextBox ftbAD;
		protected System.Web.UI.WebControls.Button btnSave;
		protected FreeTextBoxControls.FreeTextBox ftbLogo;
		protected FreeTextBoxControls.FreeTextBox ftbTopAD;
		protected System.Web.UI.WebControls.TextBox txtProductPageSize;
		protected System.Web.UI.WebControls.DropDownList ddlCategories;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.CheckBoxList cblProductFields;
		protected System.Web.UI.WebControls.Label lblAction;
	

		#region Web 窗体设计器生成的代码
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
			this.ddlCategories.SelectedIndexChanged += new System.EventHandler(this.ddlCategories_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Filled only during the first GET in edit mode, and BindParentCategory reads its ParentID
		/// to preselect the parent, so it must be loaded before that call; on a postback it is a
		/// fresh object until btnSave reloads it.
		/// </summary>
		private CategoryDetails category = new CategoryDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminDB = new AdminDB();
			// A plain substring test: any Power string containing "ProductCategory" anywhere
			// passes; otherwise a message and redirect script are written and Response.End stops
			// the page.
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("ProductCategory")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			
			// 在此处放置用户代码以初始化页面
			ConfigDB	configDB = new ConfigDB();
			config = configDB.GetSystemConfig();
			// All three editors get the same toolbar and a gallery path made from the VirtualDir
			// app setting, config.Path and the relative upload folder, set on every request
			// including postbacks.
			ftbAD.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
			ftbAD.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"../upload/uploadfiles";

			ftbLogo.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
			ftbLogo.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"../upload/uploadfiles";

			ftbTopAD.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
			ftbTopAD.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"../upload/uploadfiles";

			if(!IsPostBack)
			{
				if (Request.QueryString["CategoryID"] != null)
				{
					this.lblAction.Text = "Edit";
					CategoryDB categoryDB = new CategoryDB();
					// int.Parse throws on a non-numeric CategoryID.
					this.category = categoryDB.GetCategoryDetails(int.Parse(Request.QueryString["CategoryID"].Trim()));

					this.txtName.Text = category.Name;
					this.txtProductPageSize.Text = category.ProductPageSize.ToString();

					// Index 0 is chosen for true; on save a flag becomes true only when the
					// selected value is "1".
					this.ynInBar.SelectedIndex = (category.InBar)? 0 : 1;
					this.ynInNav.SelectedIndex = (category.InNav)? 0 : 1;
					this.ftbLogo.Text = category.Logo;
					this.ftbAD.Text = category.ProductAd;
					this.ftbTopAD.Text = category.HeadAd;
				}
				else
				{
					// New-category defaults: not in the bar (index 1), in the nav (index 0), with
					// logo, head ad and page size taken from the site config.
					this.ynInBar.SelectedIndex = 1;
					this.ynInNav.SelectedIndex = 0;
					this.ftbLogo.Text = config.SiteLogo;
					this.ftbTopAD.Text = config.DefaultHeadAD;
					this.txtProductPageSize.Text = config.ProductPageSize.ToString();
				}

				//加载上级类别
				BindParentCategory();

				//加载商品属性
				BindProductFields();
			}
		}

		/// <summary>
		/// 绑定产品属性
		/// </summary>
		private void BindProductFields()
		{
			ProductFieldDB productFieldDB = new ProductFieldDB();
			OleDbDataReader dr = productFieldDB.GetProductFields();
			this.cblProductFields.DataSource = dr;
			this.cblProductFields.DataTextField = "FieldName";
			this.cblProductFields.DataValueField = "ProductFieldID";
			this.cblProductFields.DataBind();
 			// The reader is consumed by DataBind, so it is closed right after.
 			dr.Close();

			// In edit mode, ticks the fields already stored on this category.
			if (Request.QueryString["CategoryID"] != null)
				this.SelectProductFields(int.Parse(Request.QueryString["CategoryID"]));
		}

		/// <summary>
		/// 选择已有此种类的商品属性
		/// </summary>
		/// <param name="catID"></param>
		private void SelectProductFields(int catID)
		{
			// Clears every tick first, so switching to a category with fewer fields leaves no
			// stale selections.
			foreach(ListItem li in this.cblProductFields.Items)
				li.Selected = false;

			// 0 is the value of the "-None-" and top-level entries, so it leaves every box
			// unchecked.
			if (catID != 0)
			{
				CategoryDB categoryDB = new CategoryDB();
				// CustomField is a '|'-separated list of ProductFieldID values; "3|7" ticks the
				// items whose values are "3" and "7", and IDs with no matching item are ignored.
				string[] fieldIDs = categoryDB.GetCategoryDetails(catID).CustomField.Split('|');
				foreach(string fieldID in fieldIDs)
				{
					foreach(ListItem li in this.cblProductFields.Items)
					{
						if (li.Value == fieldID)
							li.Selected = true;
					}
				}
			}
		}

		/// <summary>
		/// 绑定上级类别名称
		/// </summary>
		private void BindParentCategory()
		{
			this.ddlCategory.Items.Clear();

			CategoryDB categoryDB = new CategoryDB();
			// Reads the Depth, Name and CategoryID columns of the returned rows below.
			DataTable dt = categoryDB.GetSortCategories(
				/*showRoot*/ true,
				/*includeDisabled*/ false,
				/*nopage*/ false,
				/*front*/ false,
				/*catForCategoryListPage*/ false);

			//加默认类别
			ListItem li = new ListItem("As level of classifications", "0");
			// The parent list starts with a top-level entry of value "0", which btnSave passes as
			// the parent ID.
			this.ddlCategory.Items.Add(li);
			//加上级类别
			ListItem li_0 = new ListItem("-None-", "0");
			// The list that drives field copying starts with "-None-" of value "0", which
			// SelectProductFields treats as clearing all ticks.
			this.ddlCategories.Items.Add(li_0);
			for (int i =0; i < dt.Rows.Count; i++)
			{
				string depth="";
				// Each depth level adds one full-width space before the "├" marker, so a row at
				// Depth 2 named Shoes shows as two spaces then "├Shoes".
				for(int ii=0 ;ii<(int)dt.Rows[i]["Depth"] ;ii++)
				{
					depth+="　";
				}

				li = new ListItem(depth+"├"+dt.Rows[i]["Name"].ToString(), dt.Rows[i]["CategoryID"].ToString());
				this.ddlCategory.Items.Add(li);
				// The same ListItem object goes into both lists, so setting Selected below marks
				// it in both.
				this.ddlCategories.Items.Add(li);
 
				if (Request.QueryString["CategoryID"] != null)
				{
					// In edit mode the row whose CategoryID equals the loaded category's ParentID
					// becomes the preselected parent.
					if (dt.Rows[i]["CategoryID"].ToString() == this.category.ParentID.ToString())
						li.Selected = true;
				}

			}
			dt.Clear();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Only an empty name is rejected; the name is trimmed when stored.
			if (this.txtName.Text == "")
			{
				Response.Write(WebUtils.ShowMsg("Classified must fill in"));
				return;
			}

			string customField = "";
			// Appends each checked value plus '|', and the trailing separator is cut next: ticks
			// on 3 and 7 give "3|7|" then "3|7", and no ticks leave "".
			foreach(ListItem li in this.cblProductFields.Items)
				if (li.Selected)
					customField = customField + li.Value + "|";

			if (customField.Length > 0)
				customField = customField.Remove(customField.Length-1, 1);

			

			CategoryDB categoryDB = new CategoryDB();

			if (Request.QueryString["CategoryID"] == null)
			{				
				// The parent comes from the parent list (0 for top level); int.Parse on the
				// page-size box throws on non-numeric input.
				int categoryID = categoryDB.AddCategory(txtName.Text.Trim(), 
					customField,
					int.Parse(this.ddlCategory.SelectedValue.Trim()), 
					/*enabled*/ true, 
					/*OrderValue*/ 0,
					int.Parse(this.txtProductPageSize.Text.Trim()),
					(this.ynInBar.SelectedValue.Trim()=="1"?true:false),
					(this.ynInNav.SelectedValue.Trim()=="1"?true:false),
					"",
					this.ftbLogo.Text.Trim(),
					this.ftbAD.Text.Trim(),
					this.ftbTopAD.Text.Trim(),
					System.DateTime.Now,
					/*deleted*/ 0);
				// ResetAllCategory runs with the ID returned by AddCategory.
				categoryDB.ResetAllCategory(categoryID);
				
				Response.Write(WebUtils.ShowMsg("Save Success"));
				Response.Write(WebUtils.Redirect("Category.aspx"));
				
			}
			else
			{



				int categoryID = int.Parse(Request.QueryString["CategoryID"].Trim());
				string pID = this.ddlCategory.SelectedValue.Trim();
				// ChildIDs is comma-separated; if the chosen parent appears in it, the save stops,
				// which per the message covers the category itself and its subcategories.
				string[] childIDs = categoryDB.GetCategoryDetails(categoryID).ChildIDs.Split(',');
				foreach(string s in childIDs)
				{
					if(s.Trim()==pID)
					{
						Response.Write(WebUtils.ShowMsg("Cannot choose category oneself by and its the subclass did not takethe father level category, please rechooses"));
						return ;
					}
				}

				// The old ParentID is read before the update, so a parent change can be detected
				// after it.
				category = categoryDB.GetCategoryDetails(int.Parse(Request.QueryString["CategoryID"].Trim()));
				int parentID = category.ParentID;

				categoryDB.UpdateCategory(categoryID,
					txtName.Text.Trim(),
					customField,
					int.Parse(this.ddlCategory.SelectedValue.Trim()),
					/*enabled*/ true,
					"",
					"",
					int.Parse(this.txtProductPageSize.Text.Trim()),
					0,
					0,
					0,
					0,
					false,
					(this.ynInBar.SelectedValue.Trim()=="1"?true:false),
					(this.ynInNav.SelectedValue.Trim()=="1"?true:false),
					"",
					this.ftbLogo.Text.Trim(),
					this.ftbAD.Text.Trim(),
					this.ftbTopAD.Text.Trim(),
					System.DateTime.Now,
					/*deleted*/ 0);

				// ResetAllCategory is rerun only when the parent changed; moving from parent 4 to
				// 9 triggers it, while a rename alone does not.
				if (parentID != int.Parse(this.ddlCategory.SelectedValue.Trim()))
					categoryDB.ResetAllCategory(categoryID);
				ConfigDB	configDB = new ConfigDB();
				Response.Write(WebUtils.ShowMsg("Save Success"));
				Response.Write(WebUtils.Redirect("Category.aspx"));

			}
			// Reached after either successful branch; the early returns for an empty name or a
			// rejected parent skip the cache clearing.
			RemoveAllCaches();//删除所有缓存
		}

		/// <summary>
		/// 刷新所有缓存
		/// </summary>
		private void RemoveAllCaches()
		{
			//删除所有缓存
			System.Collections.IDictionaryEnumerator CacheEnum = Cache.GetEnumerator();
			// Removes every entry whose key IncludeInList accepts; any exception for a single key
			// is swallowed and the loop goes on.
			while(CacheEnum.MoveNext())
			{
				try
				{
					if (IncludeInList(CacheEnum.Key.ToString()))
						Cache.Remove(CacheEnum.Key.ToString());
				}
				catch{}
			}

			//改变所有缓存的标志
			try
			{
				// Writes the current time into allpages.txt under the CachePath app setting,
				// relative to the application base directory; OpenOrCreate writes from the start
				// without truncating, and any IO error is ignored.
				String allpage = System.Configuration.ConfigurationSettings.AppSettings["CachePath"]+"allpages.txt";
				String realpath = AppDomain.CurrentDomain.BaseDirectory+allpage;
				FileStream fs = new FileStream(realpath, FileMode.OpenOrCreate, FileAccess.Write);
				BinaryWriter m_streamWriter = new BinaryWriter(fs);
				m_streamWriter.Write(System.DateTime.Now.ToString());
				m_streamWriter.Close();
				fs.Close();
			}
			catch{}
		}
		
		private bool IncludeInList(string text)
		{
			// Case-insensitive prefix test: keys starting with "ISAPIWo" or "System" are kept in
			// the cache, and all other keys are removed.
			if(String.Compare(text,0,"ISAPIWo",0,7,true)==0)
				return false;
			else if(String.Compare(text,0,"System",0,6,true)==0)
				return false;
			else
				return true;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Leaves without saving, back to the category list.
			Response.Redirect("Category.aspx");
		}

		private void ddlCategories_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Copies the selected category's field ticks into the checkboxes; "-None-" gives 0 and
			// clears them.
			this.SelectProductFields(int.Parse(this.ddlCategories.SelectedValue));
		}
	}
}
