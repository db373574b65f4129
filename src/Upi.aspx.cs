/*
 * Exposes member operations driven entirely by query-string values. A request runs only when
 * action, name and Md5Info are present and Md5Info matches a hash of the name joined with the
 * configured SecurityKey. Depending on action, it then adds, updates, logs in, logs out, modifies
 * or deactivates a member through MemberDB. Login stores MemberDetails in Session["CurrentUser"]
 * and issues a forms-authentication cookie whose ticket carries the roles. After whichever branch
 * runs, including a hash mismatch, a returnUrl value redirects the client.
 */
using MeltaRo.Utility;
using System;
using System.Configuration;
using System.Data;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
namespace MeltaRo.WebUI{
	/// <summary>
	/// For UPI
	/// </summary>
	public class MeltaRoUpi : Page
	{
        
		private void Page_Load(object sender, EventArgs e)
		{
			if(Request.QueryString["action"] != null && Request.QueryString["name"] != null && Request.QueryString["Md5Info"] != null) {
                MeltaRoMD5 md5=new MeltaRoMD5();
                string name = Request.QueryString["name"].Trim();
                string md5Info = Request.QueryString["Md5Info"].Trim().ToLower();
                // Both hashes are lower-cased, so hex case does not matter. The length of the
                // supplied hash is passed to MD5Encrypt as its second argument. A missing
                // SecurityKey setting makes Trim throw.
                string serverMd5Info = md5.MD5Encrypt(name + ConfigurationSettings.AppSettings["SecurityKey"].Trim() ,md5Info.Length).ToLower();
                
                if (serverMd5Info == md5Info) {
				MemberDB DB = new MemberDB();				
				switch(Request.QueryString["action"].Trim().ToLower()) {
					case "adduser":
						if (Request.QueryString["pass"] != null && Request.QueryString["question"] != null && Request.QueryString["answer"] != null && Request.QueryString["email"] != null && Request.QueryString["sex"] != null) {
							// An existing name is skipped without an error, and "add user done" is
							// still written.
							if(!DB.MemberNameExist(name))
								DB.AddMemberPassEncrypted(name,Request.QueryString["pass"].Trim(),Request.QueryString["email"].Trim(),true,"0","",System.DateTime.Now,"","","",Request.QueryString["question"].Trim(),Request.QueryString["answer"].Trim(),true,System.DateTime.Now,name,System.DateTime.Now,1,"nophoto.gif","暂无自我介绍",0,0,1);
							Response.Write("add user done");
						}
						break;
					case "updatepass":
						if (Request.QueryString["pass"] != null && Request.QueryString["question"] != null && Request.QueryString["answer"] != null) {
							// The member is looked up by name. ICQ, MSN and QQ are read back and
							// passed unchanged, so only the password, answer and question change.
							MemberDetails memberDetails=DB.GetMemberDetails(DB.GetMemberIDByName(name));
							DB.UpdateMemberForUpi(name,Request.QueryString["pass"],Request.QueryString["answer"],Request.QueryString["question"],memberDetails.ICQ,memberDetails.MSN,memberDetails.QQ);
						}
						else
							Response.Redirect("index.aspx");
						// Response.Redirect(string) ends the response, so a request without these
						// values never reaches the returnUrl redirect.
						break;
					case "loginuser":
						if (Request.QueryString["pass"] != null) {
							// Only a result greater than zero counts as a successful login.
							int memberID = DB.MemberLogin(name,Request.QueryString["pass"].Trim());
							if( memberID > 0) {
								// The ticket expires one hour after it is issued, so a login at
								// 10:00 lasts until 11:00. The ticket is non-persistent and the
								// cookie gets no Expires value.
								DateTime expiration=System.DateTime.Now.AddHours(1);
								// Session["CurrentUser"] must be set before AdminAuthentication
								// runs, because that check reads WebUtils.CurrentUser, which
								// returns this session entry.
								Session["CurrentUser"] = DB.GetMemberDetails(memberID);
								string role = "Member";
								if(AdminAuthentication(memberID))
									role = "Admin,Member";
								// The member ID becomes the ticket name. WebUtils.CurrentUser
								// later parses the identity name back to an int. The role list
								// goes into the ticket's user data as a comma-separated string.
								FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1,memberID.ToString(),System.DateTime.Now,expiration,false,role);
								string ticketString = FormsAuthentication.Encrypt(ticket);
								HttpCookie cookie = new HttpCookie(FormsAuthentication.FormsCookieName, ticketString);
								this.Context.Response.Cookies.Add(cookie);
							}
						}
						break;
					case "logoutuser":
						// Logging out clears the session entry, removes the forms cookie and then
						// abandons the whole session.
						Session["CurrentUser"] = null;
						FormsAuthentication.SignOut();
						Session.Abandon();
						break;
					case "modifyinfo":
						if (Request.QueryString["pass"] != null && Request.QueryString["question"] != null && Request.QueryString["answer"] != null && Request.QueryString["email"] != null && Request.QueryString["sex"] != null) {
							MemberDetails memberDetails=DB.GetMemberDetails(DB.GetMemberIDByName(name));
							DB.UpdateMember(memberDetails.MemberID ,Request.QueryString["answer"],Request.QueryString["question"],memberDetails.ICQ,memberDetails.MSN,memberDetails.QQ,Request.QueryString["email"]);							
						}						
						break;
					case "deleteuser":
						// Deletion sets the member's status to -1; the record itself is kept.
						DB.UpdateMemberStatus(DB.GetMemberIDByName(name),-1);
						break;
					default:
						if (Request.QueryString["errmsg"] != null)
							WebUtils.ShowMsg(Request.QueryString["errmsg"]);
						break;
				}
			}
			else {
				if (Request.QueryString["errmsg"] != null)
					WebUtils.ShowMsg(Request.QueryString["errmsg"]);
				}
			}
			if (Request.QueryString["returnUrl"] != null)
				Response.Redirect(Request.QueryString["returnUrl"]);
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}	

		/// <summary>
		/// Returns true when GetAdminCount reports a nonzero count for the MemberID of
		/// WebUtils.CurrentUser. It therefore depends on the session user that was just stored.
		/// </summary>
		private bool AdminAuthentication(int memberID)
		{
			AdminDB adminDB = new AdminDB();	
			if(adminDB.GetAdminCount(WebUtils.CurrentUser.MemberID)!=0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load before base.OnInit runs.
		/// </summary>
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
		}
		#endregion
    }
}
