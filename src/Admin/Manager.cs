/*
 * Manages admin accounts. Access requires "Manager" in the current admin's power text. The Action
 * query value picks the heading, and only "Manage" binds the admin grid. Save turns a member
 * account name into an admin. Delete removes an admin by grid key unless its Flag is 3 or higher.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class Manager : System.Web.UI.Page { 
		protected System.Web.UI.WebControls.Label lblAction;
		/// <summary>
		/// These two data objects serve every handler for the lifetime of one request.
		/// </summary>
		AdminDB adminDB=new AdminDB();
		MemberDB memberDB=new MemberDB();
		protected System.Web.UI.WebControls.DataGrid dgAdmin;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtMemberAccount;
		protected System.Web.UI.WebControls.Button btnCancel;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限验证
			int loginID = WebUtils.CurrentUser.MemberID;
			if(adminDB.GetAdminDetailsFromMemberID(loginID).Power.IndexOf("Manager")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			
			// The switch runs only on first load; after a postback the label keeps its earlier
			// text from view state.
			if(!IsPostBack && Request.QueryString["Action"]!=null)
			{
				switch(Request.QueryString["Action"].Trim())
				{
					case "Manage":
						lblAction.Text="Admin Manage";
						BindManagers();
						break;
					case "Add":
						lblAction.Text="Admin Add";
						break;
					case "Modify":
						lblAction.Text="Admin Edit";
						break;
					default:
						// Unknown actions write red HTML into the label and bind nothing.
						lblAction.Text="<font color=red>Illegal operation</font>";						
						break;
				}
			}
		}
		private void BindManagers()
		{
			//管理员IDname
			OleDbDataReader reader;
			reader= adminDB.GetAdmins();
			dgAdmin.DataSource=reader;
			dgAdmin.DataBind();
			reader.Close();
		}
		public string GetMemberAccount(string memberID)
		{
			// Called from the grid with the member ID as text, which is parsed before the name
			// lookup.
			return memberDB.GetMemberNameByMemberID(Int32.Parse(memberID));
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
			this.dgAdmin.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgAdmin_DeleteCommand);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Manager.aspx?Action=Manage");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			//新增管理员
			int memberID=memberDB.GetMemberIDByName(txtMemberAccount.Text.Trim());
			// A member ID of zero or below is treated as "no such user", and nothing is added.
			if(memberID>0)
			{
				// The new admin is created with 1, "OrderManage" and the found member ID; the
				// redirect then shows the refreshed list.
				adminDB.AddAdmin(1,"OrderManage",memberID);
				Response.Redirect("Manager.aspx?Action=Manage");
			}
			else
				Response.Write(WebUtils.ShowMsg("Does not have this user, please reinputs"));
		}

		private void dgAdmin_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			//删除管理员
			int adminID=Int32.Parse(dgAdmin.DataKeys[e.Item.ItemIndex].ToString());
			// The record is loaded again to read Flag; only admins with Flag below 3 are deleted
			// and the grid rebound.
			if(adminDB.GetAdminDetails(adminID).Flag<3)
			{
				adminDB.DeleteAdmin(adminID);
				BindManagers();
			}
			else
				Response.Write(WebUtils.ShowMsg("The super manager, cannot delete"));
		}
		
	
	}
}
