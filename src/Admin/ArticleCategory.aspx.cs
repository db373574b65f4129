/*
 * Lists the article categories of type 3 in a grid and deletes a category together with its
 * articles. Access needs "ArticleCategory" somewhere in the admin's power string.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin {
	/// <summary>
	/// ArticleCategory 的摘要说明。
	/// </summary>
	public class ArticleCategory : System.Web.UI.Page {
		protected System.Web.UI.WebControls.DataGrid dgCategoryList;
		ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();
		ArticleDB articleDB = new ArticleDB();
	    
		private void Page_Load(object sender, System.EventArgs e) {
			// 在此处放置用户代码以初始化页面
			AdminDB admin_db = new AdminDB();
			if(admin_db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("ArticleCategory") < 0) {
				// 没有此权限，返回
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if(!IsPostBack) 
			{
				// 绑定文章分类列表
				Bind();

			}
	
		}
	    
		private void Bind() {
			OleDbDataReader dr = articleCategoryDB.GetArticleCategorysByType(3);
			dgCategoryList.DataSource = dr;
			dgCategoryList.DataBind();
			// The reader is closed only after DataBind has read it to the end. Grid rows exist
			// only from that point, so the hover colours are attached afterwards.
			dr.Close();
			for(int i=0;i<dgCategoryList.Items.Count;i++) {
				dgCategoryList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
				dgCategoryList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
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
		private void InitializeComponent() {    
			this.dgCategoryList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCategoryList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void dgCategoryList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			// 删除分类前，先删除此分类下的文章
			OleDbDataReader dr = articleDB.GetArticlesByCategoryID(int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
			// Every article in the category is deleted one by one before the category itself is
			// removed.
			while (dr.Read()) {
				articleDB.DeleteArticle(int.Parse(dr["ArticleID"].ToString()));
			}
			dr.Close();
			articleCategoryDB.DeleteArticleCategory(int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
			// Rebinding rebuilds the rows and their hover attributes without the deleted category.
			Bind();
		}
	}
}
