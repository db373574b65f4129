/*
 * Edits one mail template, selected by the numeric type in the query string, in a rich-text
 * editor. Page_Load reads the system config for the editor's image folder, checks the admin's
 * Power string, and on a first load loads the stored template and shows a title and placeholder
 * list for types 1 to 5. Saving inserts a template for that type if none exists yet, otherwise
 * updates it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Configuration;
using System.Data.OleDb;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Mail;
using MeltaRo.Utility;


namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// Email 的摘要说明。
	/// </summary>
	public class Email : Page
	{
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Label lbHelp;
		protected System.Web.UI.WebControls.Label lbTitle;

		public ConfigDetails config=new ConfigDetails();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			config=new ConfigDB().GetSystemConfig();
			// The gallery path joins the VirtualDir app setting, the configured Path and a
			// relative upload folder; it is set on every request, postbacks included, before the
			// rights check.
			ftbContent.ImageGalleryPath=ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"../upload/uploadfiles";
			//Check the manager authority
			AdminDB db = new AdminDB();
			if (db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Email") < 0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));		
				Response.End();
			}
			if (!IsPostBack)
			{
				string type=Request.QueryString["type"];
				EmailDB mydb=new EmailDB();
				// type must be numeric; the parse runs before the labels are set, so a missing
				// type throws here. Types other than 1 to 5 still load content but leave both
				// labels as they are.
				EmailDetails myemail=mydb.GetEmailDetails(Int32.Parse(type));
				
				ftbContent.Text = myemail.Centent;
			
				if(type=="1")
				{
					lbTitle.Text="Registration mail";
					lbHelp.Text="[Name]On behalf of user<br>[Password]On behalf of password<br>[AddTime]On behalf of registration time";
				}
				if(type=="2")
				{
					lbTitle.Text="Forgets the password";
					lbHelp.Text="[Password]On behalf of password";
				}
				if(type=="3")
				{
					lbTitle.Text="Order form mail";
					lbHelp.Text="[OrderNumber]On behalf of Order<br>[Pay]The representative must pay money<br>[Order]On behalf of order form content";
				}
				if(type=="4")
				{
					lbTitle.Text="The stock warned";
					lbHelp.Text="[ProductName]On behalf of trade name<br>[ProductID]On behalf of trade ID<br>[Storage]On behalf of reserve";
				}
				if(type=="5")
				{
					lbTitle.Text="Message feedback";
					lbHelp.Text="[Review]On behalf of customer message<br>[Reply]Replies on behalf of the merchant";
				}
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			EmailDB myEmail=new EmailDB();
			
			//不存在则创建一个新的消息
			if(myEmail.GetEmailIDCount(Int32.Parse(Request.QueryString["type"])) == 0)
				myEmail.AddEmail(Int32.Parse(Request.QueryString["type"]),ftbContent.Text);
			else
				myEmail.UpdateEmail(Int32.Parse(Request.QueryString["type"]),ftbContent.Text);
			Response.Write(WebUtils.ShowMsg("Save Success"));
		}
	}
}
