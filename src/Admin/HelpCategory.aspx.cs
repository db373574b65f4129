/*
 * Lists the help categories (type 4) and deletes a category together with its articles. The grid
 * is bound on the first load and after each delete. GetVisibility returns a CSS visibility value
 * from a row's sort number and a "U" or "D" direction.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;
using System.Data.OleDb;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// HelpCategory 的摘要说明。
	/// </summary>
	public class HelpCategory : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgCategoryList;

		private ArticleCategoryDB articleCategoryDB=new ArticleCategoryDB();
		private ArticleDB articleDB=new ArticleDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
						//Check the manager authority
			AdminDB db = new AdminDB();
			// Any Power string containing "HelpCategory" passes.
			if (db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("HelpCategory") < 0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));		
				Response.End();
			}
			
			if(!IsPostBack)
			{
				Bind();
			}
		}
	
		private void Bind()
		{
			
			//物取helps的所有类别记录并絶数据列表添加
			OleDbDataReader dr = articleCategoryDB.GetArticleCategorysByType(4);
			//Set the property value
			dgCategoryList.DataSource = dr;
			dgCategoryList.DataBind();
			// The reader is closed once DataBind has read all rows; the hover colours go on the
			// created rows afterwards.
			dr.Close();
			for (int i = 0; i < dgCategoryList.Items.Count; i++)
			{
				dgCategoryList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgCategoryList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}
		
		public string GetVisibility(string sort,string type)
		{
			string visibility="visible";
			// A "U" row is hidden when its sort equals GetSort(4, "asc") and a "D" row when it
			// equals GetSort(4, "desc"); each check queries the database, and any other type stays
			// visible.
			if(type=="U" && Int32.Parse(sort)==articleCategoryDB.GetSort(4,"asc"))
				visibility="hidden";
			if(type=="D" && Int32.Parse(sort)==articleCategoryDB.GetSort(4,"desc"))
				visibility="hidden";
			return visibility;
		}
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
		///单击此处以编辑代码
		/// </summary>
		private void InitializeComponent()
		{
			this.dgCategoryList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCategoryList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		
		private void dgCategoryList_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			//删除文章类别下的所有文章
			OleDbDataReader dr=articleDB.GetArticlesByCategoryID(Int32.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
			while(dr.Read())
				articleDB.DeleteArticle(Int32.Parse(dr["ArticleID"].ToString()));
			dr.Close();
			
			//删除文章类别
			articleCategoryDB.DeleteArticleCategory(Int32.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));

			//读取所有Help文章类别
			Bind();
		}

	}
}
