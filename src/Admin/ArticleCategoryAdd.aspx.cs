/*
 * Creates or edits an article category of type 3 with a name, a link URL, a new-window flag and a
 * rich-text AD block. A CategoryID in the query string selects edit mode. Each request loads the
 * configuration for the editor's gallery path and checks for "ArticleCategory" in the admin's
 * power string before doing anything else. Saving in edit mode reads the stored category again so
 * its Number and Sort values are kept.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin {
	/// <summary>
	/// ArticleCategoryAdd 的摘要说明。
	/// </summary>
	public class ArticleCategoryAdd : System.Web.UI.Page {
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtUrl;
		protected System.Web.UI.WebControls.DropDownList ynNewWindow;
		protected System.Web.UI.WebControls.Button btnSave;
		protected FreeTextBoxControls.FreeTextBox ftbAD;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.Label lbTitle;
		ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();
	    
		public MeltaRo.Utility.ConfigDetails config = new MeltaRo.Utility.ConfigDetails();
		private void Page_Load(object sender, System.EventArgs e) {
			// 在此处放置用户代码以初始化页面
            config = new ConfigDB().GetSystemConfig();
            ftbAD.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "../upload/uploadfiles";
			AdminDB admin_db = new AdminDB();
			if(admin_db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("ArticleCategory") < 0) {
				// 没有此权限，返回
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			// The toolbar is set on every request, postbacks included, so the editor always
			// renders with this reduced set.
			this.ftbAD.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertTable";
			// Stored values are loaded only on the first GET, so a postback keeps what the user
			// typed.
			if(!IsPostBack && Request.QueryString["CategoryID"]!=null) BindDetail();
		}

		private void BindDetail() {
			this.lbTitle.Text = "Article category edition";
			int categoryid = int.Parse(Request.QueryString["CategoryID"]);
			MeltaRo.Utility.ArticleCategoryDetails category = articleCategoryDB.GetArticleCategoryDetails(categoryid);
			this.txtName.Text = category.CategoryName;
			this.txtUrl.Text = category.Url;
			this.ftbAD.Text = category.CategoryAD;
			// The boolean flag maps to dropdown values "1" and "0", and saving maps it back by
			// testing for "1".
			this.ynNewWindow.SelectedValue = category.NewWindow ? "1" : "0";
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {    
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if(this.txtName.Text.Trim()=="")
				Response.Write(WebUtils.ShowMsg("Classified must fill in"));
			else {
				if(Request.QueryString["CategoryID"]!=null) {
					// 修改分类
					int CategoryID = int.Parse(Request.QueryString["CategoryID"]);
					MeltaRo.Utility.ArticleCategoryDetails old_category = articleCategoryDB.GetArticleCategoryDetails(CategoryID);
					// The replace is ordinal and case-sensitive. "<IMG height=40 src=a.gif>"
					// becomes "<IMG align=left height=40 src=a.gif>", while "<img height" is left
					// unchanged.
					articleCategoryDB.UpdateArticleCategory(CategoryID, this.txtName.Text.Trim(), 3, this.txtUrl.Text.Trim(), this.ynNewWindow.SelectedItem.Value=="1", "", this.ftbAD.Text.Replace("<IMG height","<IMG align=left height"), old_category.Number, old_category.Sort, 1);
					Response.Write(WebUtils.ShowMsg("Save Success!"));
				}
				else {
					// 添加分类
					articleCategoryDB.AddArticleCategory(this.txtName.Text.Trim(), 3, this.txtUrl.Text.Trim(), this.ynNewWindow.SelectedItem.Value=="1", "", this.ftbAD.Text.Replace("<IMG height","<IMG align=left height"), 0, 1);
					Response.Write(WebUtils.ShowMsg("Add Successfully!"));
				}
			}
		}

		/// <summary>
		/// Edit mode goes back to the category list, while add mode reloads a blank form.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e) {
			if(Request.QueryString["CategoryID"]!=null) 
				Response.Redirect("ArticleCategory.aspx");
			else 
				Response.Redirect("ArticleCategoryAdd.aspx");
		}
	}
}
