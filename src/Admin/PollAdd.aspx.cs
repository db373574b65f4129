/*
 * Admin page that creates a new poll or edits an existing one, chosen by whether the query string
 * carries a PollID. Page_Load first checks the current admin's Power string, then on the first
 * request for an existing poll fills the form through BindDetail. btnSave_Click validates the
 * title and items, builds a tally with one zero per item line, and calls AddPoll or UpdatePoll.
 * Items are stored separated by "\r" and shown in the text box separated by "\r\n", so the two
 * conversions must stay paired.
 */
namespace MeltaRo.WebUI.Admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using MeltaRo.Utility;

	/// <summary>
	///		PollAdd 的摘要说明。
	/// </summary>
	public class PollAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.Button btnSave;
		PollDB pollDB=new PollDB(); 
		protected System.Web.UI.WebControls.DropDownList ddlinIndex;
		protected System.Web.UI.WebControls.DropDownList ddlMultiple;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.TextBox txtItem;
		protected System.Web.UI.WebControls.TextBox txtTitle;

		private void Page_Load(object sender, System.EventArgs e)
		{ 
			AdminDB adminDB=new AdminDB();
			AdminDetails adminDetails=adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);

			// This is a substring test, so any Power value containing "Poll" passes; Response.End
			// stops the request before the form is bound.
			if(adminDetails.Power.IndexOf("Poll")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please applies to the supermanager"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			// The form is loaded only on the first request, so a postback keeps the admin's edits.
			// The confirm prompt is added because saving an existing poll writes a fresh all-zero
			// tally.
			if(!IsPostBack&&Request.QueryString["PollID"]!=null)
			{
				BindDetail();
				btnSave.Attributes.Add("onclick","javascript:return confirm('This operation initialization voting data, confirmation revision？');"); 			
			}			 
		
		}
		
		private void BindDetail()
		{		
			PollDetails pollDetails=pollDB.GetPollDetails(int.Parse(Request.QueryString["PollID"]));
			lbTitle.Text="Voting edition";
			txtTitle.Text=pollDetails.Title;
			// Stored items are separated by bare "\r"; expanding to "\r\n" puts one item per
			// text-box line, and btnSave_Click reverses it.
			txtItem.Text=pollDetails.Items.Replace("\r","\r\n");	
			ddlMultiple.SelectedValue=pollDetails.Multiple?"True":"False"; 
			ddlinIndex.SelectedValue=pollDetails.inIndex?"True":"False";	 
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

		private void btnSave_Click(object sender, System.EventArgs e)
		{ 
			if(txtTitle.Text=="")
				Response.Write(WebUtils.ShowMsg("The content must fill in"));
			else if(txtItem.Text=="")
				Response.Write(WebUtils.ShowMsg("The voting item must fill in"));
			else		
			{
				// One tally slot is made per line: "A\r\nB\r\nC" splits into three pieces, giving
				// "0,0,0" once the trailing comma is cut. An inner blank line still counts as an
				// item.
				string[] voteResultArray=txtItem.Text.Trim().Split('\r');
				string voteResult="";
				for(int i=0;i<voteResultArray.Length;i++)
					voteResult+="0,";				
				// Split always returns at least one element, so the trailing comma is always
				// removed.
				if(voteResultArray.Length>0)
					voteResult=voteResult.Remove(voteResult.Length-1,1);  
				if(Request.QueryString["PollID"]==null)					
					pollDB.AddPoll(txtTitle.Text.Trim(),txtItem.Text.Trim().Replace("\r\n","\r"),voteResult,bool.Parse(ddlMultiple.SelectedItem.Value),bool.Parse(ddlinIndex.SelectedItem.Value));
				else
				{
					pollDB.UpdatePoll(int.Parse(Request.QueryString["PollID"]),txtTitle.Text.Trim(),txtItem.Text.Trim().Replace("\r\n","\r"),voteResult,bool.Parse(ddlMultiple.SelectedItem.Value),bool.Parse(ddlinIndex.SelectedItem.Value));
				}  
				Response.Write(WebUtils.ShowMsg("Operater Successfully!"));
			}
		}
		
		/// <summary>
		/// Cancelling a new poll reopens a blank add form, and cancelling an edit returns to
		/// Poll.aspx.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if(Request.QueryString["PollID"]==null)
				Response.Redirect("PollAdd.aspx");
			else
				Response.Redirect("Poll.aspx");
		}
}
}
