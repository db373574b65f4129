/*
 * Lists help articles (category type 4) with a keyword and category filter, and deletes them. On a
 * first load the category dropdown is filled before the grid, because Bind reads the selected
 * category; searches rebind with the current filter. Deleting an article also lowers its
 * category's article count by one.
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
	/// Help 的摘要说明。
	/// </summary>
	public class Help : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtKeyword;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.DataGrid dgList;

		private ArticleCategoryDB articleCategoryDB=new ArticleCategoryDB();
		private ArticleDB articleDB=new ArticleDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
						//Check the manager authority
			AdminDB db = new AdminDB();
			// Power is wrapped in pipes and searched for "|Help|", so only a whole pipe-separated
			// entry matches: "A|Help" passes, "HelpCategory" alone does not.
			if (("|" + db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power + "|").IndexOf("|Help|") < 0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));		
				Response.End();
			}
			if(!IsPostBack)
			{
				BindCategory();
				Bind();
			}

		}
		private void BindCategory()
		{
			this.ddlCategory.Items.Clear();
			OleDbDataReader dr=articleCategoryDB.GetArticleCategorysByType(4);
			// Value "0" is the placeholder entry and comes first, so the first grid load uses
			// category 0.
			ListItem item0=new ListItem("Please choose helps the category","0");
			ddlCategory.Items.Add(item0);
			while(dr.Read())
			{
				ListItem item=new ListItem(dr["CategoryName"].ToString(),dr["ArticleCategoryID"].ToString());
			ddlCategory.Items.Add(item);
			}
			dr.Close();
		}
		//绑定数据
		private void Bind()
		{
			// Article type 4 and "asc" order are fixed; the selected category value must parse as
			// an integer.
			OleDbDataReader dr=articleDB.GetArticles(txtKeyword.Text.Trim(),Int32.Parse(ddlCategory.SelectedItem.Value),4,"asc");
			this.dgList.DataSource=dr;
			this.dgList.DataBind();
			dr.Close();
			for (int i = 0; i < dgList.Items.Count; i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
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
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			
			Bind();
		}

		
		private void dgList_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			// The article is read before deletion so its category ID is still known for the count
			// update.
			ArticleDetails article=articleDB.GetArticleDetails(Int32.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
			//删除对象
			articleDB.DeleteArticle(Int32.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
			//更新记录数
			articleCategoryDB.UpdateArticleCategoryNumber(article.ArticleCategoryID,-1);
			//转至显示
			Bind();
		}

	}
}
