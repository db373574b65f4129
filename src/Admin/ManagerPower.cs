/*
 * Edits which powers one admin holds. The admin's ID comes from the AdminID query value. On first
 * load the stored power text is read into currentAdmin, and each checkbox is ticked when its name
 * appears as a whole pipe-delimited token. Save rebuilds the power text from the checkboxes in a
 * fixed order, each checked name followed by "|", and stores it unless the target admin's Flag is
 * 3 or higher. Select all copies its own state to every power checkbox. Access to the page needs
 * "Manager" in the current admin's power text.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class ManagerPower : System.Web.UI.Page {
		protected System.Web.UI.WebControls.CheckBox cbxOrderManage;
		protected System.Web.UI.WebControls.CheckBox cbxOrderNumberRule;
		protected System.Web.UI.WebControls.CheckBox cbxOrderReview;
		protected System.Web.UI.WebControls.CheckBox cbxProductField;
		protected System.Web.UI.WebControls.CheckBox cbxProductManage;
		protected System.Web.UI.WebControls.CheckBox cbxProductAdd;
		protected System.Web.UI.WebControls.CheckBox cbxManager;
		protected System.Web.UI.WebControls.CheckBox cbxMemberManage;
		protected System.Web.UI.WebControls.CheckBox cbxCurrency;
		protected System.Web.UI.WebControls.CheckBox cbxPayment;
		protected System.Web.UI.WebControls.CheckBox cbxShipping;
		protected System.Web.UI.WebControls.CheckBox cbxShippingArea;
		protected System.Web.UI.WebControls.CheckBox cbxShippingPrice;
		protected System.Web.UI.WebControls.CheckBox cbxBulletin;
		protected System.Web.UI.WebControls.CheckBox cbxHelpCategory;
		protected System.Web.UI.WebControls.CheckBox cbxHelp;
		protected System.Web.UI.WebControls.CheckBox cbxArticleCategory;
		protected System.Web.UI.WebControls.CheckBox cbxArticle;
		protected System.Web.UI.WebControls.CheckBox cbxSystemConfig;
		protected System.Web.UI.WebControls.CheckBox cbxSystemBackup;
		protected System.Web.UI.WebControls.CheckBox cbxTemplate;
		protected System.Web.UI.WebControls.CheckBox cbxUploadFile;
		protected System.Web.UI.WebControls.CheckBox cbxCache;
		protected System.Web.UI.WebControls.CheckBox cbxLink;
		protected System.Web.UI.WebControls.CheckBox cbxPublication;
		protected System.Web.UI.WebControls.CheckBox cbxProductReview;
		protected System.Web.UI.WebControls.CheckBox cbxGuestReview;
		protected System.Web.UI.WebControls.CheckBox cbxEmail;
		protected System.Web.UI.WebControls.CheckBox cbxPoll;
		protected System.Web.UI.WebControls.CheckBox cbxVisitStat;
		protected System.Web.UI.WebControls.CheckBox cbxSaleStat;
		protected System.Web.UI.WebControls.CheckBox cbxIP;
		protected System.Web.UI.WebControls.CheckBox cbxSelectAll;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.CheckBox cbxProductCategory;
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.CheckBox cbxMemberGroup;
		protected System.Web.UI.WebControls.CheckBox cbxAdvancePayment;
		protected System.Web.UI.WebControls.CheckBox cbxAD;
	
		AdminDB adminDB=new AdminDB();
		/// <summary>
		/// Holds the edited admin only during the first-load binding; on postbacks it stays a new,
		/// empty AdminDetails, so nothing after the load depends on it.
		/// </summary>
		AdminDetails currentAdmin=new AdminDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否有此权限
			int loginID = WebUtils.CurrentUser.MemberID;

			if(adminDB.GetAdminDetailsFromMemberID(loginID).Power.IndexOf("Manager")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			// Checkboxes are filled only on first load, so a postback keeps the user's ticks
			// rather than the stored ones.
			if(!IsPostBack)
			{
				//获得需要编辑信息
				if(Request.QueryString["AdminID"]!=null)
				{
					// Trim is applied before parsing, so surrounding spaces are accepted, but any
					// non-numeric text throws here.
					int adminID=Int32.Parse(Request.QueryString["AdminID"].Trim());
					currentAdmin=adminDB.GetAdminDetails(adminID);
				
					MemberDB memberDB=new MemberDB();
					// The admin details are fetched a second time here only to reach MemberID for
					// the displayed name.
					lblAction.Text=memberDB.GetMemberNameByMemberID(adminDB.GetAdminDetails(adminID).MemberID)+" Jurisdiction establishment";
					cbxOrderManage.Checked=IsPowerIncluded("OrderManage");
					cbxOrderNumberRule.Checked=IsPowerIncluded("OrderNumberRule");
					cbxOrderReview.Checked=IsPowerIncluded("OrderReview");
					cbxProductField.Checked=IsPowerIncluded("ProductField");
					cbxProductCategory.Checked=IsPowerIncluded("ProductCategory");
					cbxProductManage.Checked=IsPowerIncluded("ProductManage");
					cbxProductAdd.Checked=IsPowerIncluded("ProductAdd");
					cbxManager.Checked=IsPowerIncluded("Manager");
					cbxMemberManage.Checked=IsPowerIncluded("MemberManage");
					cbxMemberGroup.Checked=IsPowerIncluded("MemberGroup");
					cbxAdvancePayment.Checked=IsPowerIncluded("AdvancePayment");
					cbxCurrency.Checked=IsPowerIncluded("Currency");
					cbxPayment.Checked=IsPowerIncluded("Payment");
					cbxShipping.Checked=IsPowerIncluded("Shipping");
					cbxShippingArea.Checked=IsPowerIncluded("ShippingArea");
					cbxShippingPrice.Checked=IsPowerIncluded("ShippingPrice");
					cbxBulletin.Checked=IsPowerIncluded("Bulletin");
					cbxHelpCategory.Checked=IsPowerIncluded("HelpCategory");
					cbxHelp.Checked=IsPowerIncluded("Help");
					cbxArticleCategory.Checked=IsPowerIncluded("ArticleCategory");
					cbxArticle.Checked=IsPowerIncluded("Article");
					cbxSystemConfig.Checked=IsPowerIncluded("SystemConfig");
					cbxSystemBackup.Checked=IsPowerIncluded("SystemBackup");
					cbxTemplate.Checked=IsPowerIncluded("Template");
					cbxUploadFile.Checked=IsPowerIncluded("UploadFile");
					cbxCache.Checked=IsPowerIncluded("Cache");
					cbxLink.Checked=IsPowerIncluded("Link");
					cbxAD.Checked=IsPowerIncluded("AD");
					cbxPublication.Checked=IsPowerIncluded("Publication");
					cbxProductReview.Checked=IsPowerIncluded("ProductReview");
					cbxGuestReview.Checked=IsPowerIncluded("GuestReview");
					cbxEmail.Checked=IsPowerIncluded("Email");
					cbxPoll.Checked=IsPowerIncluded("Poll");
					cbxVisitStat.Checked=IsPowerIncluded("VisitStat");
					cbxSaleStat.Checked=IsPowerIncluded("SaleStat");
					cbxIP.Checked=IsPowerIncluded("IP");
				}
				else
				{
					// Without AdminID no checkbox is set. The message and redirect script are
					// written, but the page still renders, because Response.End is not called on
					// this path.
					Response.Write(WebUtils.ShowMsg("Gains the manager information to make a mistake, please reoperates"));
					Response.Write(WebUtils.Redirect("Main.aspx"));
				}
			}
		}
		/// <summary>
		/// Returns false whenever AdminID is missing, whatever currentAdmin holds.
		/// </summary>
		private bool IsPowerIncluded(string power)
		{
			if(Request.QueryString["AdminID"]!=null)
			{
				// The stored text and the searched name are both wrapped in pipes so that only
				// whole tokens match. With Power "Link|AD|", the wrapped text is "|Link|AD||":
				// searching "|AD|" matches, while "|Order|" does not match inside "|OrderManage|".
				if(("|" + currentAdmin.Power + "|").IndexOf("|" + power + "|")>=0)
					return true;
				else
					return false;
			}
			else
				return false;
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
			this.cbxSelectAll.CheckedChanged += new System.EventHandler(this.cbxSelectAll_CheckedChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			//保存
			string power;
			// The result always ends with "|" when any box is checked, and is empty when none is.
			// For example, ticking only Link and IP gives "Link|IP|", the same shape that
			// IsPowerIncluded and the pages' IndexOf checks read.
			power=(cbxOrderManage.Checked?"OrderManage|":"");
			power+=(cbxOrderNumberRule.Checked?"OrderNumberRule|":"");
			power+=(cbxOrderReview.Checked?"OrderReview|":"");
			power+=(cbxProductField.Checked?"ProductField|":"");
			power+=(cbxProductCategory.Checked?"ProductCategory|":"");
			power+=(cbxProductManage.Checked?"ProductManage|":"");
			power+=(cbxProductAdd.Checked?"ProductAdd|":"");
			power+=(cbxManager.Checked?"Manager|":"");
			power+=(cbxMemberManage.Checked?"MemberManage|":"");
			power+=(cbxMemberGroup.Checked?"MemberGroup|":"");
			power+=(cbxAdvancePayment.Checked?"AdvancePayment|":"");
			power+=(cbxCurrency.Checked?"Currency|":"");
			power+=(cbxPayment.Checked?"Payment|":"");
			power+=(cbxShipping.Checked?"Shipping|":"");
			power+=(cbxShippingArea.Checked?"ShippingArea|":"");
			power+=(cbxShippingPrice.Checked?"ShippingPrice|":"");
			power+=(cbxBulletin.Checked?"Bulletin|":"");
			power+=(cbxHelpCategory.Checked?"HelpCategory|":"");
			power+=(cbxHelp.Checked?"Help|":"");
			power+=(cbxArticleCategory.Checked?"ArticleCategory|":"");
			power+=(cbxArticle.Checked?"Article|":"");
			power+=(cbxSystemConfig.Checked?"SystemConfig|":"");
			power+=(cbxSystemBackup.Checked?"SystemBackup|":"");
			power+=(cbxTemplate.Checked?"Template|":"");
			power+=(cbxUploadFile.Checked?"UploadFile|":"");
			power+=(cbxCache.Checked?"Cache|":"");
			power+=(cbxLink.Checked?"Link|":"");
			power+=(cbxAD.Checked?"AD|":"");
			power+=(cbxPublication.Checked?"Publication|":"");
			power+=(cbxProductReview.Checked?"ProductReview|":"");
			power+=(cbxGuestReview.Checked?"GuestReview|":"");
			power+=(cbxEmail.Checked?"Email|":"");
			power+=(cbxPoll.Checked?"Poll|":"");
			power+=(cbxVisitStat.Checked?"VisitStat|":"");
			power+=(cbxSaleStat.Checked?"SaleStat|":"");
			power+=(cbxIP.Checked?"IP|":"");
			// The target comes from the query string again, since currentAdmin is not loaded on
			// postback.
			if(Request.QueryString["AdminID"]!=null)
			{
				int adminID=Int32.Parse(Request.QueryString["AdminID"].Trim());
				// Admins with Flag 3 or higher keep their stored powers; the built string is
				// discarded and only a message is shown.
				if(adminDB.GetAdminDetails(adminID).Flag<3)
				{
					// The whole power text is replaced, so any name without a checkbox on this
					// page is dropped from the record.
					adminDB.UpdateAdminPower(adminID,power);
					Response.Write(WebUtils.ShowMsg("The operation has succeeded"));
					Response.Write(WebUtils.Redirect("Manager.aspx?Action=Manage"));
				}
				else
					Response.Write(WebUtils.ShowMsg("Is unable to revise the super manager's jurisdiction"));
			}
			else
			{
				Response.Write(WebUtils.ShowMsg("Gains the manager information to make a mistake, please reoperates"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
			}
		}
		/// <summary>
		/// Unticking select all clears every box, including ones that were ticked from the stored
		/// powers.
		/// </summary>
		private void cbxSelectAll_CheckedChanged(object sender, System.EventArgs e)
		{
			//全选
			bool selectAll=cbxSelectAll.Checked;
			cbxOrderManage.Checked=selectAll;
			// A chained assignment: the value on the last line flows back through every box listed
			// above it.
			cbxOrderNumberRule.Checked=
			cbxOrderReview.Checked=
			cbxProductField.Checked=
			cbxProductCategory.Checked=
			cbxProductManage.Checked=
			cbxProductAdd.Checked=
			cbxManager.Checked=
			cbxMemberManage.Checked=
			cbxMemberGroup.Checked=
			cbxAdvancePayment.Checked=
			cbxCurrency.Checked=
			cbxPayment.Checked=
			cbxShipping.Checked=
			cbxShippingArea.Checked=
			cbxShippingPrice.Checked=
			cbxBulletin.Checked=
			cbxHelpCategory.Checked=
			cbxHelp.Checked=
			cbxArticleCategory.Checked=
			cbxArticle.Checked=
			cbxSystemConfig.Checked=
			cbxSystemBackup.Checked=
			cbxTemplate.Checked=
			cbxUploadFile.Checked=
			cbxCache.Checked=
			cbxLink.Checked=
			cbxAD.Checked=
			cbxPublication.Checked=
			cbxProductReview.Checked=
			cbxGuestReview.Checked=
			cbxEmail.Checked=
			cbxPoll.Checked=
			cbxVisitStat.Checked=
			cbxSaleStat.Checked=
			cbxIP.Checked=selectAll;
		}
	
	}
}
