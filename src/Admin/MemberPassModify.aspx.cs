/*
 * Lets an administrator set a new password for a member named in the form, which may be prefilled
 * from the MemberName query value. The admin's own password is confirmed by passing the typed text
 * through MD5Encrypt with argument 16 and comparing it with the current user's stored password.
 * The new password goes through the same MD5Encrypt call before UpdatePW stores it, so the stored
 * form matches what this check expects.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// 会员密码修改
	/// </summary>
	public class MemberPassModify : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtMemberName;
		protected System.Web.UI.WebControls.TextBox txtNewPassword;
		protected System.Web.UI.WebControls.TextBox txtManagerPassword;
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.WebControls.Button btnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
				if (Request.QueryString["MemberName"]!=null)
					txtMemberName.Text=Request.QueryString["MemberName"].Trim();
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
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			MemberDB db=new MemberDB();
			MeltaRoMD5 md5=new MeltaRoMD5();

			// GetMemberIDByName returns 0 here for a name with no member, which gives the "input
			// wrong!" message.
			int memberid=db.GetMemberIDByName(txtMemberName.Text.Trim());
			if (memberid!=0)
			{
				// Both sides are trimmed; the typed admin password must hash to exactly the
				// current user's stored value.
				if (WebUtils.CurrentUser.Password.Trim()==md5.MD5Encrypt(txtManagerPassword.Text.Trim(),16))
				{
					// The new password is stored in the same hashed form used for the comparison
					// above.
					db.UpdatePW(memberid,md5.MD5Encrypt(txtNewPassword.Text.Trim(),16));
					Response.Write(WebUtils.ShowMsg("Save Success!"));
				}
				else
					Response.Write(WebUtils.ShowMsg("Your management password has harms, please reoperates!"));
			}
			else
				Response.Write(WebUtils.ShowMsg("input wrong!"));
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel returns to the member list without saving.
			Response.Redirect("Member.aspx");
		}

	}
}
