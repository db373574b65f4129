/*
 * Serves one form for both creating and editing an article, and a query-string ArticleID switches
 * it to edit mode. Each request first loads the site configuration to set the editor's image
 * gallery path. It then checks the current admin's power list and ends the request if Article
 * access is missing. On the first GET the category list is filled and, in edit mode, the stored
 * article is shown. The save handler checks the title and category, adds or updates the article,
 * and then calls ResetAllCategory.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
using System.IO;
using System.Configuration;
using System.Data.OleDb;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin {
	/// <summary>
	/// ArticleAdd 的摘要说明。
	/// </summary>
	public class ArticleAdd : System.Web.UI.Page {
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.Button btnCancel;
		ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();
		ArticleDB articleDB = new ArticleDB();
	    
		public MeltaRo.Utility.ConfigDetails config = new MeltaRo.Utility.ConfigDetails();
		private void Page_Load(object sender, System.EventArgs e) {
			// 在此处放置用户代码以初始化页面
            ConfigDB config_db = new ConfigDB();
            config = config_db.GetSystemConfig();
            // The gallery path joins the VirtualDir app setting, the configured Path and a
            // relative upload folder as plain strings, with no separator added between them.
            ftbContent.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "../upload/uploadfiles";
			AdminDB admin_db = new AdminDB();
			// Wrapping the power list in pipes makes this an exact token match. "Article|Cache"
			// becomes "|Article|Cache|" and passes, while "ArticleCategory" alone becomes
			// "|ArticleCategory|" and is refused.
			if(("|" + admin_db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power + "|").IndexOf("|Article|") < 0) {
				// 没有此权限，返回
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				// Response.End stops the request here, so nothing below runs for a refused user.
				Response.End();
			}
			if(!IsPostBack) {
				// 绑定文章分类
				BindCategory();
				if(Request.QueryString["ArticleID"]!=null) {
					// 修改
					this.lbTitle.Text = "Article edition";
					// int.Parse throws on a non-numeric ArticleID.
					MeltaRo.Utility.ArticleDetails article = articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
					// This runs after BindCategory so the stored category ID can be matched
					// against the filled list items.
					ddlCategory.SelectedValue = article.ArticleCategoryID.ToString();
					this.txtName.Text = article.Title;
					this.ftbContent.Text = article.Content;
				}
			}
		}
	    
		private void BindCategory() {
			ddlCategory.Items.Clear();
			OleDbDataReader dr = articleCategoryDB.GetArticleCategorysByType(3);
			// Value "0" is the placeholder that btnSave_Click rejects as no category chosen.
			ListItem item = new ListItem("Please choose the article category", "0");
			ddlCategory.Items.Add(item);
			while (dr.Read()) {
				item = new ListItem(dr["CategoryName"].ToString(), dr["ArticleCategoryID"].ToString());
				ddlCategory.Items.Add(item);
			}
			dr.Close();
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
				Response.Write(WebUtils.ShowMsg("The article title must fill in"));
			else {
				if (Request.QueryString["ArticleID"]==null) {
					// 判断是否选择有分类
					if (ddlCategory.SelectedItem.Value=="0")
						Response.Write(WebUtils.ShowMsg("Please first chooses the article category"));
					else {
						articleDB.AddArticle(this.txtName.Text.Trim(), this.ftbContent.Text, int.Parse(this.ddlCategory.SelectedItem.Value), DateTime.Now);
						articleDB.ResetAllCategory();
						Response.Write(WebUtils.ShowMsg("Save Success!"));
					}
				}
				else {
					if (this.ddlCategory.SelectedItem.Value=="0") {
						Response.Write(WebUtils.ShowMsg("Please first chooses the article category"));
					}
					else {
						// The stored article is read again only to pass its original AddTime back,
						// so an edit keeps the creation time.
						MeltaRo.Utility.ArticleDetails article = articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
						articleDB.UpdateArticle(int.Parse(Request.QueryString["ArticleID"]), this.txtName.Text, this.ftbContent.Text, int.Parse(this.ddlCategory.SelectedItem.Value), article.AddTime);
						articleDB.ResetAllCategory();
						Response.Write(WebUtils.ShowMsg("Save Success!"));
					}
				}
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			// Edit mode returns to the article list, while add mode reloads an empty form.
			if(Request.QueryString["ArticleID"]!=null) 
				Response.Redirect("Article.aspx");
			else 
				Response.Redirect("ArticleAdd.aspx");
		}
	}
}
