/*
 * Form to add a company info category or rename one, with the CategoryID query parameter selecting
 * edit mode. On first load in edit mode it sets the edit title and shows the current name. Saving
 * rejects an empty name, then updates or adds with both trailing arguments fixed at 1 and shows a
 * message without leaving the page.
 */
namespace MeltaRo.WebUI.Admin
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using MeltaRo.Utility;

	/// <summary>
	/// CompanyInfoCatAdd 的摘要说明。
	/// </summary>
	public class CompanyInfoCatAdd : Page
	{
		CompanyInfoCatDB catDB = new CompanyInfoCatDB();
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				if(Request.QueryString["CategoryID"]!=null)
					BindDetail();
			}
		}


		private void BindDetail()
		{
			lbTitle.Text = "Enterprise information category edition";

			// int.Parse throws on a non-numeric CategoryID.
			int id = int.Parse(Request.QueryString["CategoryID"]);
			CompanyInfoCatDetails de = catDB.GetCompanyInfoCatDetails(id);
			txtName.Text = de.CategoryName;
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

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("CompanyInfoCat.aspx");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Only an exactly empty name is rejected; update passes txtName.Text as typed, while
			// add trims it.
			if(txtName.Text=="")
				Response.Write(WebUtils.ShowMsg("Classified must fill in"));
			else
			{
				if(Request.QueryString["CategoryID"]!=null)
				{
					int id = int.Parse(Request.QueryString["CategoryID"]);
					// Renames the category given in the query string, keeping the page in edit
					// mode for further saves.
					catDB.UpdateCompanyInfoCat(id,txtName.Text,1,1);
					Response.Write(WebUtils.ShowMsg("Save Successflly!"));
				}
				else
				{
					catDB.AddCompanyInfoCat(txtName.Text.Trim(),1,1);
					Response.Write(WebUtils.ShowMsg("Increases successfully!"));
				}
			}
		}
	}
}
