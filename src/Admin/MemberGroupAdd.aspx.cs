/*
 * Adds a member group or edits one named by GroupID in the query string, after the same
 * "MemberGroup" power check as the group list. The discount must parse as a float, but it is
 * stored as the trimmed text, not the parsed number. Every successful save returns to
 * MemberGroup.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// 会员组的添加
	/// </summary>
	public class MemberGroupAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.TextBox txtDiscount;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB db=new AdminDB();
			if (db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("MemberGroup")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			// The form is prefilled only on the first request and only in edit mode.
			if (!IsPostBack)
				if (Request.QueryString["GroupID"]!=null)BindDetail();
		}

		private void BindDetail()
		{
			MemberGroupDetails group=groupDB.GetMemberGroupDetails(int.Parse(Request.QueryString["GroupID"]));
			txtName.Text=group.GroupName;
			lbTitle.Text="Member group editors";
			// Discount is held as text, so it is shown as stored.
			txtDiscount.Text=group.Discount;
		}
		private MemberGroupDB groupDB=new MemberGroupDB();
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

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			//检查折扣数是否为数字
			try{
				// Parsing only validates the input: "0.85" passes, "abc" is rejected before the
				// name is checked; float.Parse follows the current culture's number format.
				float discount=float.Parse(txtDiscount.Text.Trim());}
			catch{
				Response.Write(WebUtils.ShowMsg("The input has harms"));
				return;
			}

			// Only an empty name box is rejected; the name is trimmed when saved.
			if (txtName.Text=="")
				Response.Write(WebUtils.ShowMsg("The member group name must fill in"));
			else if (Request.QueryString["GroupID"]==null)//添加
			{
				groupDB.AddMemberGroup(txtName.Text.Trim(),txtDiscount.Text.Trim());
				// The redirect ends this request, so the group list shows the new group on its
				// next load.
				Response.Redirect("MemberGroup.aspx");
			}
			else//修改
			{
				groupDB.UpdateMemberGroup(int.Parse(Request.QueryString["GroupID"]),txtName.Text.Trim(),txtDiscount.Text.Trim());
				Response.Redirect("MemberGroup.aspx");
			}
		}

		/// <summary>
		/// Cancel discards the form and returns to the group list in both modes.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("MemberGroup.aspx");
		}
	}
}
