/*
 * Form to add or edit a company info record: the CompanyInfoID query parameter selects edit mode.
 * Page_Load loads the system config on every request to set the editor's gallery path. On first
 * load it fills the category dropdown and, when editing, the record's values. Saving requires a
 * title and a real category rather than the placeholder, then adds or updates with both trailing
 * arguments fixed at 1 and stays on the page with a message.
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
	/// CompanyInfoAdd 的摘要说明。
	/// </summary>
	public class CompanyInfoAdd : Page
	{
		CompanyInfoCatDB catDB = new CompanyInfoCatDB();
		CompanyInfoDB infoDB = new CompanyInfoDB();
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		public ConfigDetails config = new ConfigDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			config = new ConfigDB().GetSystemConfig();
			ftbContent.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"../upload/uploadfiles";
			if(!IsPostBack)
			{
				// The categories must be bound before SelectedValue is set below, since that value
				// has to exist among the items.
				BindCategory();

				if(Request.QueryString["CompanyInfoID"]!=null)
				{

					lbTitle.Text = "Enterprise information edition";

					CompanyInfoDetails de = infoDB.GetCompanyInfoDetails(int.Parse(Request.QueryString["CompanyInfoID"]));
					// If the record's category ID is not in the list, the DropDownList setter
					// throws ArgumentOutOfRangeException.
					ddlCategory.SelectedValue = de.CompanyInfoCatID.ToString();
					txtName.Text = de.InfoTitle;
					ftbContent.Text = de.InfoContent;
				}
			}
		}

		private void BindCategory()
		{
			ddlCategory.Items.Clear();
			OleDbDataReader dr = catDB.GetCompanyInfoCats();
			
			// The placeholder has value "0", which btnSave rejects as "no category chosen".
			ListItem li = new ListItem("Please choose the enterprise information category","0");
			ddlCategory.Items.Add(li);
			while (dr.Read())
			{
				li = new ListItem(dr["CategoryName"].ToString(), dr["CompanyInfoCatID"].ToString());
				ddlCategory.Items.Add(li);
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Checks the untrimmed text; add stores the trimmed title, while update passes
			// txtName.Text as typed.
			if(txtName.Text=="")
				Response.Write(WebUtils.ShowMsg("The message header must fill in"));
			else 
			{
				if(Request.QueryString["CompanyInfoID"]==null)
				{
					if(ddlCategory.SelectedItem.Value == "0")
						Response.Write(WebUtils.ShowMsg("Please first chooses the category"));
					else
					{
						infoDB.AddCompanyInfo(txtName.Text.Trim(),ftbContent.Text,int.Parse(ddlCategory.SelectedItem.Value),1,1);
						Response.Write(WebUtils.ShowMsg("Increases successfully!"));
					}
				}
				else
				{
					if(ddlCategory.SelectedItem.Value == "0")
						Response.Write(WebUtils.ShowMsg("Please first chooses the category"));
					else
					{					
						infoDB.UpdateCompanyInfo(int.Parse(Request.QueryString["CompanyInfoID"]),txtName.Text,ftbContent.Text,int.Parse(ddlCategory.SelectedItem.Value),1,1);
						Response.Write(WebUtils.ShowMsg("Increases successfully!"));
					}
				}		
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// In edit mode cancel returns to the list; in add mode it reloads a blank form.
			if(Request.QueryString["CompanyInfoID"]!=null)
				Response.Redirect("CompanyInfo.aspx");
			else
				Response.Redirect("CompanyInfoAdd.aspx");
		}
		
		
	}
}
