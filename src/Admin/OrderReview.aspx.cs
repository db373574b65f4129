/*
 * Lists order reviews in an editable, pageable DataGrid for admins whose Power text contains
 * "OrderReview". Each grid command changes the edit row, the page or the stored data, then calls
 * BindReviews again, so the next render shows the new state read fresh from storage.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using MeltaRo;
using MeltaRo.Utility;
namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// [管理] 编辑订单评论页面。 
	/// </summary>
	public class OrderReview : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.DataGrid dgReviews;
	
	
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminApply= new AdminDB();
			if(adminApply.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("OrderReview")<0)
			{
				this.Response.Write(WebUtils.ShowMsg("Yon do not have this jurisdiction，Please to Administartor appliction"));
				this.Response.Write(WebUtils.Redirect("Main.aspx"));
				this.Response.End();
			}


			if(!IsPostBack)
			{
				BindReviews();
			}

		}

		//绑定记录
		private void BindReviews()
		{
			//获得记录列表
			OrderReviewDB orderReviewDB=new OrderReviewDB();
			// The source is read again on every bind, so rows show edits and deletions made
			// earlier in the same request.
			dgReviews.DataSource=orderReviewDB.GetOrderReviewsTable();
			dgReviews.DataBind();
			
			//添加鼠标事件
			for(int i=0; i<dgReviews.Items.Count; i++)
			{
				// Row hover colours can only be attached after DataBind, because the Items
				// collection is rebuilt on each bind.
				dgReviews.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgReviews.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}

		/// <summary>
		/// Turns an order ID string into its order number; if the ID is not an integer or the
		/// lookup throws, the ID itself is returned, so "abc" is shown as "abc".
		/// </summary>
		public string GetOrderNo(string orderID)
		{
			try
			{
				OrderDB orderDB=new OrderDB();
				return orderDB.GetOrderNo(int.Parse(orderID));
			}
			catch
			{
				return orderID;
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
			this.dgReviews.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgReviews_PageIndexChanged);
			this.dgReviews.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgReviews_CancelCommand);
			this.dgReviews.EditCommand +=new DataGridCommandEventHandler(dgReviews_EditCommand);
			this.dgReviews.UpdateCommand +=new DataGridCommandEventHandler(dgReviews_UpdateCommand);
			this.dgReviews.DeleteCommand +=new DataGridCommandEventHandler(dgReviews_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//取消编辑
		private void dgReviews_CancelCommand(object source, 
			System.Web.UI.WebControls.DataGridCommandEventArgs e) 
		{
			dgReviews.EditItemIndex = -1;
			BindReviews();
		}

		//删除记录
		private void dgReviews_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			// DataKeys holds the key of each row on the current page, indexed by the row's
			// position on that page.
			int reviewID=int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());

			OrderReviewDB orderReviewDB=new OrderReviewDB();
			orderReviewDB.DeleteOrderReview(reviewID);
			BindReviews();
		}

		//编辑记录
		private void dgReviews_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) 
		{
			dgReviews.EditItemIndex = e.Item.ItemIndex;
			BindReviews();
		}

		//更新记录
		private void dgReviews_UpdateCommand(object source, DataGridCommandEventArgs e) 
		{
			int reviewID=int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());

			// The edit text boxes are read before EditItemIndex is reset and the grid rebound,
			// because rebinding rebuilds the row and drops its posted text.
			TextBox txtBody=(TextBox)dgReviews.Items[e.Item.ItemIndex].FindControl("txtBody");
			TextBox txtReply=(TextBox)dgReviews.Items[e.Item.ItemIndex].FindControl("txtReply");
		
			OrderReviewDB orderReviewDB=new OrderReviewDB();
			orderReviewDB.UpdateOrderReview(reviewID ,txtBody.Text.Trim(),txtReply.Text.Trim());

			dgReviews.EditItemIndex = -1;
			BindReviews();
		}

		//记录指针变比化
		private void dgReviews_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e) 
		{
			// The new page index must be set before rebinding so the grid picks that page of rows.
			dgReviews.CurrentPageIndex=e.NewPageIndex;
			BindReviews();	
		}
	}
}
