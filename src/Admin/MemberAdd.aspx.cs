/*
 * Adds or edits one member, picking the mode by whether the query string carries MemberID, and
 * first checks the same "MemberManage" power as the list page. In edit mode the first request
 * fills the form from the stored record; on save the record is read again so fields the form does
 * not show are written back unchanged. Add mode runs a chain of field checks, then name and email
 * uniqueness checks, and only then calls AddMember with fixed defaults for the remaining fields.
 * Both modes parse the score once only to validate it and parse it again when saving.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;
using System.Data.OleDb;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// 会员的添加与修改
	/// </summary>
	public class MemberAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.TextBox txtPassword2;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.CheckBox cbxHideEmail;
		protected System.Web.UI.WebControls.TextBox txtQuestion;
		protected System.Web.UI.WebControls.TextBox txtAnswer;
		protected System.Web.UI.WebControls.TextBox txtQQ;
		protected System.Web.UI.WebControls.TextBox txtICQ;
		protected System.Web.UI.WebControls.TextBox txtMSN;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.DropDownList ddlGroup;		
		protected System.Web.UI.WebControls.TextBox txtScore;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB db=new AdminDB();
			if (db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("MemberManage")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			if (!IsPostBack)
			{
				BindMemberGroup();
				// Groups are bound before Bind so that ddlGroup already holds the item Bind
				// selects.
				if (Request.QueryString["MemberID"]!=null)
					Bind();
			}
		}
		/// <summary>
		/// 绑定会员分组
		/// </summary>
		private void BindMemberGroup()
		{
			ddlGroup.Items.Clear();
			// The entry with value "0" heads the list as the default group for a new member.
			ListItem li=new ListItem("Ordinary member group","0");
			ddlGroup.Items.Add(li);

			MemberGroupDB groupdb=new MemberGroupDB();
			OleDbDataReader dr=groupdb.GetMemberGroups();
			while (dr.Read())
			{
				// Column 0 of each group row is the item value (the group id) and column 1 the
				// shown text.
				li=new ListItem(dr[1].ToString(),dr[0].ToString());
				ddlGroup.Items.Add(li);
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// No MemberID means a new member is being added; otherwise the query value is the id
			// to update.
			if (Request.QueryString["MemberID"]==null)
			{
				if (txtName.Text=="")
					Response.Write(WebUtils.ShowMsg("User must fill in"));
				else if(txtPassword.Text=="" || txtPassword.Text!=txtPassword2.Text)
					Response.Write(WebUtils.ShowMsg("The password fills in not correctly"));
				else if (txtEmail.Text.IndexOf("@")<1 || txtEmail.Text.LastIndexOf(".")<txtEmail.Text.IndexOf("@") || txtEmail.Text.Length-txtEmail.Text.LastIndexOf(".")<=2 || txtEmail.Text.IndexOf(" ")!=-1)
					Response.Write(WebUtils.ShowMsg("Email Fills in not correctly"));			
				else if (txtQuestion.Text=="" || txtAnswer.Text=="")
					Response.Write(WebUtils.ShowMsg("Retrieves the password question and retrieves the password answer tohave to fill in"));
				else if (txtQuestion.Text==txtAnswer.Text)
					Response.Write(WebUtils.ShowMsg("Retrieves the password question and retrieves the password answer notto be able to be same"));
				else
				{
					//检查积分是否为数字
					try
					{
						// The parsed score is thrown away here; the parse only rejects non-integer
						// text before any database call.
						int score=int.Parse(txtScore.Text.Trim());
					}
					catch
					{
						Response.Write(WebUtils.ShowMsg("The integral fills in not correctly"));
						return;
					}

					// Name and email must both be unused; only then does AddMember run, with the
					// chosen group id, the current time for its date arguments, the parsed score
					// and fixed values for photo, introduction and status.
					if (memberDB.MemberNameExist(txtName.Text.Trim()))
						Response.Write(WebUtils.ShowMsg("User has been used, please rechooses"));
					else if (memberDB.MemberEmailExist(txtEmail.Text.Trim()))
						Response.Write(WebUtils.ShowMsg("The electronic mail address has been used, please rechooses"));
					else
					{
						//添加
						memberDB.AddMember(txtName.Text.Trim(),txtPassword.Text.Trim(),txtEmail.Text.Trim(),cbxHideEmail.Checked,ddlGroup.SelectedItem.Value,"",System.DateTime.Now,txtQQ.Text.Trim(),txtICQ.Text.Trim(),txtMSN.Text.Trim(),txtQuestion.Text.Trim(),txtAnswer.Text.Trim(),true,System.DateTime.Now,txtName.Text.Trim(),System.DateTime.Now,1,"nophoto.gif","Temporarily not introduces oneself",0,int.Parse(txtScore.Text.Trim()),1);
						Response.Write(WebUtils.ShowMsg("Save Success"));
					}
				}
			}
			else
			{
				// The stored record supplies every field the form does not edit (remarks, dates,
				// sex, birthday, photo, payments, status) for the update calls below.
				MemberDetails member=memberDB.GetMemberDetails(int.Parse(Request.QueryString["MemberID"]));
				//修改
				if (memberDB.MemberNameExist(txtName.Text.Trim(),int.Parse(Request.QueryString["MemberID"])))
					Response.Write(WebUtils.ShowMsg("User has been used, please rechooses"));
				else if (memberDB.MemberEmailExist(txtEmail.Text.Trim(),int.Parse(Request.QueryString["MemberID"])) && member.Email.ToLower()!=txtEmail.Text.Trim().ToLower())
					Response.Write(WebUtils.ShowMsg("The electronic mail address has been used, please rechooses"));
				else if(txtPassword.Text=="" || txtPassword.Text!=txtPassword2.Text)
					Response.Write(WebUtils.ShowMsg("The password fills in not correctly"));
				else
				{
					try
					{
						// Parsed only to validate; the save calls parse the score again.
						int score=int.Parse(txtScore.Text.Trim());
					}
					catch
					{
						Response.Write(WebUtils.ShowMsg("The integral fills in not correctly"));
						return;
					}

					string password=txtPassword.Text.Trim();
					// Trimmed, case-insensitive comparison: stored "Abc" and typed "abc" count as
					// unchanged, and the overload without a password argument is used, leaving the
					// stored password as it is.
					if (txtPassword.Text.Trim().ToLower()!=member.Password.Trim().ToLower())
					{
						memberDB.UpdateMember(int.Parse(Request.QueryString["MemberID"]),txtName.Text.Trim(),password,txtEmail.Text.Trim(),cbxHideEmail.Checked,ddlGroup.SelectedItem.Value,member.Remarks,member.AddDate,txtQQ.Text.Trim(),txtICQ.Text.Trim(),txtMSN.Text.Trim(),txtQuestion.Text.Trim(),txtAnswer.Text.Trim(),member.Sex,member.Birthday,member.Realname,member.LastLog,member.LogTimes,member.Photo,member.Introduction,int.Parse(txtScore.Text.Trim()),member.AdvancePayment,member.Status);
					}
					else
					{
						memberDB.UpdateMember(int.Parse(Request.QueryString["MemberID"]),txtName.Text.Trim(),txtEmail.Text.Trim(),cbxHideEmail.Checked,ddlGroup.SelectedItem.Value,member.Remarks,member.AddDate,txtQQ.Text.Trim(),txtICQ.Text.Trim(),txtMSN.Text.Trim(),txtQuestion.Text.Trim(),txtAnswer.Text.Trim(),member.Sex,member.Birthday,member.Realname,member.LastLog,member.LogTimes,member.Photo,member.Introduction,int.Parse(txtScore.Text.Trim()),member.AdvancePayment,member.Status);
					}
					Response.Write(WebUtils.ShowMsg("Save Success"));
				}
			}
		}

		private MemberDB memberDB=new MemberDB();
		private void Bind()
		{
			// Runs only on the first request in edit mode; a MemberID that is not an integer makes
			// int.Parse throw.
			MemberDetails member=memberDB.GetMemberDetails(int.Parse(Request.QueryString["MemberID"]));
			lbTitle.Text="Member Edits";
			txtName.Text=member.Name;
			txtPassword.Text=member.Password;
			txtPassword2.Text=member.Password;
			txtEmail.Text=member.Email;
			cbxHideEmail.Checked=member.HideEmail;
			txtQuestion.Text=member.Question;
			txtAnswer.Text=member.Answer;
			txtScore.Text=member.Score.ToString();
			txtQQ.Text=member.QQ;
			txtICQ.Text=member.ICQ;
			txtMSN.Text=member.MSN;
			// SelectedValue must match an item already added by BindMemberGroup.
			ddlGroup.SelectedValue=member.GroupId;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// In add mode cancel reloads a blank form; in edit mode it returns to the member list.
			if (Request.QueryString["MemberID"]==null)
				Response.Redirect("MemberAdd.aspx");
			else
				Response.Redirect("Member.aspx");
		}
	}
}
