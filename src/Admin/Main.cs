/*
 * Builds the admin start page. On first load it binds the top ten members and the links fetched
 * with "nopass", and adds hover colours to each row. The markup calls GetMemberName and GetCount
 * to fill single cells. BindOrder is public and takes a row count, so it binds orders only when
 * something calls it.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class Main : System.Web.UI.Page {
		protected System.Web.UI.WebControls.DataGrid dgOrderList;
		protected System.Web.UI.WebControls.DataGrid dgMember;
		protected System.Web.UI.WebControls.DataGrid dgLink;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Both grids are bound only on the first request; postbacks rely on the grids' saved
			// state.
			if (!this.IsPostBack)
			{
				this.BindMember();
				this.BindLink();
			}
		}
		public void BindOrder(int topNum)
		{
			OrderDB  orderDB = new OrderDB();
			OleDbDataReader reader = orderDB.GetNewOrders(topNum);
			dgOrderList.DataSource = reader;
			dgOrderList.DataBind();
			reader.Close();
			for (int i=0;i<dgOrderList.Items.Count;i++)
			{
				dgOrderList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#ffffff'");
				dgOrderList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#EDF6FF'");
			}
		}
		private void BindMember()
		{
			MemberDB memberDB=new MemberDB();
			this.dgMember.DataSource=memberDB.GetTop10Members();
			this.dgMember.DataBind();
			
			for (int i=0;i<dgMember.Items.Count;i++)
			{
				dgMember.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#ffffff'");
				dgMember.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#EDF6FF'");
			}
		}
		private void BindLink() 
		{
			LinkDB linkDB = new LinkDB();
			// The "nopass" argument selects which links GetLinks returns for this grid.
			OleDbDataReader reader = linkDB.GetLinks("nopass");
			
			dgLink.DataSource = reader;
			dgLink.DataBind();
			reader.Close();
			
			for (int i=0;i<dgLink.Items.Count;i++)
			{
				dgLink.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#ffffff'");
				dgLink.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#EDF6FF'");
			}
		}
		public string GetMemberName(string memberID)
		{
			MemberDB memberDB = new MemberDB();
			
			// The grid passes the member ID as text, so it is parsed before the lookup; text that
			// is not a number throws.
			return memberDB.GetMemberDetails(Int32.Parse(memberID)).Name;
		}
		/// <summary>
		/// Type 1 counts product reviews without reply, type 2 order reviews, and type 3 uses
		/// GetGuestNoReply. Any other type returns an empty string. For example, 4 unreplied order
		/// reviews with type 2 give "(Has4Strip Reply commentary)".
		/// </summary>
		public string GetCount(int type)
		{
			ReviewDB reviewDB = new ReviewDB();
			string retStr = "";
			// The nested if/else binds to the inner if, so type 1 always sets one of its two
			// texts.
			if (type == 1)
				if (reviewDB.GetProductReviewsNoReply() != 0)
					retStr = "(Has" + reviewDB.GetProductReviewsNoReply().ToString() + "Strip Reply commentary)";
				else
					retStr = "Has not commented";
			if (type==2)
			{
				OrderReviewDB orderReviewDB = new OrderReviewDB();
				if (orderReviewDB.GetOrderReviewsNoReply() != 0)
					retStr = "(Has" + orderReviewDB.GetOrderReviewsNoReply().ToString() + "Strip Reply commentary)";
				else
					retStr = "Without the message";
			}
			if (type==3)
				if (reviewDB.GetGuestNoReply() != 0)
					retStr = "(Has" + reviewDB.GetGuestNoReply().ToString() + "Strip Reply commentary)";
				else
					retStr = "Without the message";
			return retStr;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
	
	}
}
