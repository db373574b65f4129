/*
 * Lets an administrator view and edit the order-number rule kept in config record 1 as three
 * '|'-separated parts: a pattern, a time format and a number. Page_Load checks the admin's Power
 * text and fills the three boxes on first load, and btnSave_Click writes the trimmed boxes back to
 * the same record.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using MeltaRo;
using MeltaRo.Utility;


namespace MeltaRo.WebUI.Admin
{
	public class OrderNumberRule : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtOrderNumberRule;
		protected System.Web.UI.WebControls.TextBox txtTimeFormat;
		protected System.Web.UI.WebControls.TextBox txtOrderNum;
		protected System.Web.UI.WebControls.Button btnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminApply=new AdminDB();
			// The check passes when Power contains "OrderNumberRule" anywhere in its text;
			// otherwise a message and redirect script are written and Response.End stops the
			// request before any handler runs.
			if(adminApply.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("OrderNumberRule")<0)
			{
				this.Response.Write(WebUtils.ShowMsg("Yon do not have this jurisdiction，Please to Administartor appliction"));
				this.Response.Write(WebUtils.Redirect("Main.aspx"));
				this.Response.End();
			}			
			if(!this.IsPostBack)
			{
				//初始化订单规则
				ConfigDB configApply=new ConfigDB();
				string orderRule=configApply.GetOrderNumberRule(1);
				// A stored value of "{Area}{Time}{Number}|yymmdd|6" splits into three parts, one
				// per box; parts past the third are not shown.
				string[] orderRuleArray=orderRule.Split('|');
				// With fewer than three parts the defaults are written back to storage and shown
				// in the boxes.
				if(orderRuleArray.Length>2)
				{
					this.txtOrderNumberRule.Text=orderRuleArray[0];
					this.txtTimeFormat.Text=orderRuleArray[1];
					this.txtOrderNum.Text=orderRuleArray[2];
				}
				else
				{
					//规则数据不对，使用缺省值
					configApply.UpdateOrderNumberRule(1,"{Area}{Time}{Number}","yymmdd",6);
					this.txtOrderNumberRule.Text="{Area}{Time}{Number}";
					this.txtTimeFormat.Text="yymmdd";
					this.txtOrderNum.Text="6";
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			ConfigDB configApply=new ConfigDB();
			// int.Parse throws if the count box is empty or not a whole number, so nothing is
			// saved and no message is written.
			configApply.UpdateOrderNumberRule(1,this.txtOrderNumberRule.Text.Trim(),this.txtTimeFormat.Text.Trim(),int.Parse(this.txtOrderNum.Text.Trim()));
			Response.Write(WebUtils.ShowMsg("Save Success"));
		}
	}
}
