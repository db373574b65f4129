/*
 * Adds a help article or edits the one named by ArticleID, with a rich-text editor for the body.
 * Page_Load sets the editor's image folder, checks for the "Help" right, fills the type-4
 * categories and, in edit mode, loads the article into the form. Saving keeps each category's
 * article count in step: adding raises the chosen category by one, editing moves one from the old
 * category to the chosen one. Cancel returns to the list when editing or reloads a blank add form.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;
using System.Data.OleDb;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// HelpAdd 的摘要说明。
	/// </summary>
	public class HelpAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;

		private ArticleCategoryDB articleCategoryDB=new ArticleCategoryDB();
		private ArticleDB articleDB=new ArticleDB();
		public ConfigDetails config=new ConfigDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB configDB=new ConfigDB();
			config=configDB.GetSystemConfig();

			ftbContent.ImageGalleryPath=ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"../upload/uploadfiles";
			//Check the manager authority
			AdminDB db = new AdminDB();
			// Same whole-entry "|Help|" match as the help list page.
			if (("|" + db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power + "|").IndexOf("|Help|") < 0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));		
				Response.End();
			}
			if(!IsPostBack)
			{
				// Categories are bound before the article's category is selected, since
				// SelectedValue needs that item to be in the list.
				BindCategory();
				if(Request.QueryString["ArticleID"]!=null)
				{
					//Modify help information
					lbTitle.Text="Help information editor";
					ArticleDetails article=articleDB.GetArticleDetails(Int32.Parse(Request.QueryString["ArticleID"]));
					ddlCategory.SelectedValue=article.ArticleCategoryID.ToString();
					txtName.Text=article.Title;
					ftbContent.Text=article.Content;
				}
			}
		}

		private void BindCategory()
		{
			
			this.ddlCategory.Items.Clear();
			OleDbDataReader dr=articleCategoryDB.GetArticleCategorysByType(4);
			ListItem item0=new ListItem("Please choose helps the category","0");
			ddlCategory.Items.Add(item0);
			while(dr.Read())
			{
				ListItem item=new ListItem(dr["CategoryName"].ToString(),dr["ArticleCategoryID"].ToString());
			ddlCategory.Items.Add(item);
			}
			dr.Close();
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// The title is checked first, then the placeholder category "0" is refused in both
			// modes.
			if(txtName.Text.Trim()=="")
			{
				Response.Write(WebUtils.ShowMsg("The article title must fill in"));
				return;
			}
			if(Request.QueryString["ArticleID"]==null)
			{
				//Add
				if(ddlCategory.SelectedItem.Value=="0")
				{
					//Violation of the logic of checks
					Response.Write(WebUtils.ShowMsg("Please first chooses the help category"));
					return;
				}
					
				//新建一条文章记录并体居ArticleDB信息到相应文章记录中
				articleDB.AddArticle(txtName.Text.Trim(),ftbContent.Text,Int32.Parse(ddlCategory.SelectedItem.Value),System.DateTime.Now);
				//数据库中文章的文章类别中加１
				articleCategoryDB.UpdateArticleCategoryNumber(Int32.Parse(ddlCategory.SelectedItem.Value),1);
				Response.Write(WebUtils.ShowMsg("Save Success!"));
			}
			else
			{
				//modify
				if(ddlCategory.SelectedItem.Value=="0")
				{
					//Violation of the logic of checks
					Response.Write(WebUtils.ShowMsg("Please choose the category"));
					return;
				}

				// The stored row supplies the old category before the update overwrites it.
				ArticleDetails article=articleDB.GetArticleDetails(Int32.Parse(Request.QueryString["ArticleID"]));
				// The count moves from the old category to the chosen one. The original AddTime is kept.
				articleDB.UpdateArticle(Int32.Parse(Request.QueryString["ArticleID"]),txtName.Text,ftbContent.Text,Int32.Parse(ddlCategory.SelectedItem.Value),article.AddTime);
				// If the category is unchanged the -1 and +1 go to the same ID and cancel out;
				// moving from category 3 to 5 gives 3 one less and 5 one more.
				articleCategoryDB.UpdateArticleCategoryNumber(article.ArticleCategoryID,-1);
				articleCategoryDB.UpdateArticleCategoryNumber(Int32.Parse(ddlCategory.SelectedItem.Value),1);
				Response.Write(WebUtils.ShowMsg("Save Success!"));
			}
		}
	
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if(Request.QueryString["ArticleID"]!=null)
			{
				Response.Redirect("Help.aspx");
			}
			else
				Response.Redirect("HelpAdd.aspx");
		}

	}
}
