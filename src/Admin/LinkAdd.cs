/*
 * Adds a new link or edits an existing one, depending on whether LinkID is in the query string. On
 * first load of an edit, BindDetail fills the form from the stored record. Save then either
 * inserts the trimmed fields or updates them while carrying over the stored add time, sort and
 * passed flag. Cancel returns to the list or to a blank form.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class LinkAdd : System.Web.UI.Page {
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		LinkDB linkDB=new LinkDB();
		protected System.Web.UI.WebControls.TextBox txtUrl;
		protected System.Web.UI.WebControls.TextBox txtLogo;
		protected System.Web.UI.WebControls.TextBox txtremark;
		protected System.Web.UI.WebControls.CheckBox cbTop;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限验证
			AdminDB adminDB=new AdminDB();
			int loginID = WebUtils.CurrentUser.MemberID;
			AdminDetails adminDetails=adminDB.GetAdminDetailsFromMemberID(loginID);
			if(adminDetails.Power.IndexOf("Link")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			// Only a first load with a LinkID prefills the form; on postback the boxes keep what
			// the user typed.
			if(!IsPostBack && Request.QueryString["LinkID"]!=null)
				BindDetail();
		}
		private void BindDetail()
		{
			lbTitle.Text="Links Edit";
			int linkID=Int32.Parse(Request.QueryString["LinkID"]);
			LinkDetails linkDetails=linkDB.GetLinkDetails(linkID);
			txtName.Text=linkDetails.Name;
			txtLogo.Text=linkDetails.Logo;
			txtremark.Text=linkDetails.Remark;
			txtUrl.Text=linkDetails.Url;
			cbTop.Checked=linkDetails.Home;
		}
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
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			//保存
			int retVal=0;
			// Only an empty name box is rejected here, and nothing is written to the database.
			if(txtName.Text=="")
				Response.Write(WebUtils.ShowMsg("The website name must fill in"));
			else
			{
				if(Request.QueryString["LinkID"]==null)
				{
					// A new link gets the current time as its add time and true as its last
					// argument, alongside the home flag from cbTop.
					retVal=linkDB.AddLink(txtName.Text.Trim(),txtUrl.Text.Trim(),txtremark.Text.Trim(),txtLogo.Text.Trim(),DateTime.Now,cbTop.Checked,true);
				}
				else
				{
					int linkID=Int32.Parse(Request.QueryString["LinkID"]);
					// The record is read again so that AddTime, Sort and Passed are written back
					// unchanged; only name, url, remark, logo and home come from the form.
					LinkDetails linkDetails=linkDB.GetLinkDetails(linkID);
					retVal=linkDB.UpdateLink(linkID,txtName.Text.Trim(),txtUrl.Text.Trim(),txtremark.Text.Trim(),txtLogo.Text.Trim(),linkDetails.AddTime,linkDetails.Sort,cbTop.Checked,linkDetails.Passed);
				}
				// Any positive return from AddLink or UpdateLink counts as saved; zero or below
				// shows the failure message.
				if(retVal>0)
					Response.Write(WebUtils.ShowMsg("Save Success!"));
				else
					Response.Write(WebUtils.ShowMsg("Save failed!"));
			}
		}
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			//取消
			if(Request.QueryString["LinkID"]!=null)
				Response.Redirect("Link.aspx?type="+Request.QueryString["type"]);
			else
				Response.Redirect("LinkAdd.aspx");				
		}
	}
}
