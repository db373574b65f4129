/*
 * Adds a help category (type 4) or edits the one named by CategoryID, with a name, a URL and a
 * new-window flag. In edit mode the first load copies the stored values into the form; saving
 * updates the row or adds a new one and shows a message without leaving the page. Cancel returns
 * to the list when editing or reloads the blank form.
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
	/// HelpCategoryAdd 的摘要说明。
	/// </summary>
	public class HelpCategoryAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtUrl;
		protected System.Web.UI.WebControls.DropDownList ynNewWindow;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		
		private ArticleCategoryDB articleCategoryDB=new ArticleCategoryDB();
		private void Page_Load(object sender, System.EventArgs e)
		{
			//Check the manager authority
			AdminDB db = new AdminDB();
			// Any Power containing "HelpCategory" passes; otherwise Response.End stops the
			// request.
			if (db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("HelpCategory") < 0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));		
				Response.End();
			}
			if(!IsPostBack)
			{
				if(Request.QueryString["CategoryID"]!=null)
				{
					BindDetail();
				}
			}

		}
	
		private void BindDetail()
		{
			lbTitle.Text="Help category editor";
			int CategoryID=Int32.Parse(Request.QueryString["CategoryID"]);
			ArticleCategoryDetails acDetail=articleCategoryDB.GetArticleCategoryDetails(CategoryID);
			txtName.Text=acDetail.CategoryName;
			txtUrl.Text=acDetail.Url;
			// The boolean flag maps to the dropdown values "1" for true and "0" for false; the
			// save reads them back the same way.
			ynNewWindow.SelectedValue=acDetail.NewWindow?"1":"0";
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
			//Check whether fills in the classified
			if(txtName.Text.Trim()=="")
			{
				Response.Write(WebUtils.ShowMsg("Classified must fill in"));
				return;
			}
			// Only the name is required; the URL may be empty and is stored trimmed.
			int CategoryID;
			if(Request.QueryString["CategoryID"]!=null)
			{
				CategoryID=Int32.Parse(Request.QueryString["CategoryID"]);
				// The stored row is read so Number and Sort are passed back unchanged; editing the
				// name, URL or flag keeps the article count and position.
				ArticleCategoryDetails acDetail=articleCategoryDB.GetArticleCategoryDetails(CategoryID);

				articleCategoryDB.UpdateArticleCategory(
					CategoryID,
					txtName.Text.Trim(),
					4,
					txtUrl.Text.Trim(),
					ynNewWindow.SelectedItem.Value=="1"?true:false,
					"",
					"",
					acDetail.Number,
					acDetail.Sort,
					1);
			}
			else
			{
				articleCategoryDB.AddArticleCategory(
					txtName.Text.Trim(),
					4,
					txtUrl.Text.Trim(),
					ynNewWindow.SelectedItem.Value=="1"?true:false,
					"",
					"",
					0,
					1);
			}
			Response.Write(WebUtils.ShowMsg("Save Success!"));
		}
	
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if(Request.QueryString["CategoryID"]!=null)
			{
				Response.Redirect("HelpCategory.aspx");
			}
			else
				Response.Redirect("HelpCategoryAdd.aspx");
		}

	}
}
