/*
 * Adds or edits a bulletin, which is saved as an article with category ID 1. An ArticleID in the
 * query string selects edit mode. Each request sets the editor gallery path and requires
 * "Bulletin" in the admin's power string. Edit mode fills the form only on the first GET, so
 * postbacks keep typed input.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin {
	/// <summary>
	/// BulletinAdd 的摘要说明。
	/// </summary>
	public class BulletinAdd : System.Web.UI.Page {
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		ArticleDB articleDB = new ArticleDB();
	    
		public MeltaRo.Utility.ConfigDetails config = new MeltaRo.Utility.ConfigDetails();
		private void Page_Load(object sender, System.EventArgs e) {
			// 在此处放置用户代码以初始化页面
            config = new ConfigDB().GetSystemConfig();
            ftbContent.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "../upload/uploadfiles";
			AdminDB admin_db = new AdminDB();
			if(admin_db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Bulletin") < 0) {
				// 没有此权限，返回
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if(!IsPostBack && Request.QueryString["ArticleID"]!=null) {
				this.lbTitle.Text = "Announcement edition";
				MeltaRo.Utility.ArticleDetails article = articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
				this.txtName.Text = article.Title;
				this.ftbContent.Text = article.Content;
			}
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
		private void InitializeComponent() 
		{
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e) {
			// The title is tested untrimmed, so only an entirely empty box is rejected here.
			if(this.txtName.Text=="") 
				Response.Write(WebUtils.ShowMsg("Announced the title must fill in"));
			else {
				if(Request.QueryString["ArticleID"]==null) 
					// 添加通告
					articleDB.AddArticle(this.txtName.Text.Trim(), this.ftbContent.Text, 1, DateTime.Now);
				else {
					// 修改通告
					MeltaRo.Utility.ArticleDetails article = articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
					articleDB.UpdateArticle(int.Parse(Request.QueryString["ArticleID"]), this.txtName.Text, this.ftbContent.Text, 1, article.AddTime);
				}
				Response.Write(WebUtils.ShowMsg("Save Success!"));
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			// Both add mode and edit mode return to the bulletin list.
			Response.Redirect("Bulletin.aspx");
		}
	}
}
