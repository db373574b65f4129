/*
 * Lists either product reviews or guest messages in a DataGrid, and lets an administrator edit,
 * reply to, page through and delete them. The query-string value "type" picks the source on every
 * bind: "product" shows reviews, and any other value shows messages, hides the second column and
 * retitles the page. Each handler first changes the grid's edit or page index and then calls
 * BindReviews, so the grid is refilled from ReviewDB after every change. The public Get helpers
 * turn raw column values into display text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// Review 的摘要说明。
	/// </summary>
	public class Review : System.Web.UI.Page
	{


		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.WebControls.DataGrid dgReviews;
		private void Page_Load(object sender, EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
				BindReviews();
		}
		/// <summary>
		/// The hover attributes are added only after DataBind, because the grid's items exist only
		/// once binding has created them.
		/// </summary>
		private void BindReviews()
		{
			ReviewDB review = new ReviewDB();
			if(Request.QueryString["type"]=="product")
			{
				dgReviews.DataSource=review.GetProductReviewsTable();
				dgReviews.DataBind();
			}
			else
			{
				dgReviews.DataSource=review.GetGuest();
				dgReviews.DataBind();
				dgReviews.Columns[1].Visible=false;
				lbTitle.Text="Message management";
			}
			for(int i=0;i<dgReviews.Items.Count;i++)
			{
				dgReviews.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgReviews.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");

			}
	
		}
		/// <summary>
		/// Returns an empty string outside the product view, so scores appear only on product
		/// reviews; "0" shows as None, and "4" becomes "&lt;br&gt;Grades：4".
		/// </summary>
		public string GetScore(string score)
		{
			if(Request.QueryString["type"]!="product")
				return "";
			else if(score=="0")
				return "<br>Grades：None";
			else
				return "<br>Grades："+score;
		}
		/// <summary>
		/// Any failure, including a non-numeric id, yields an empty string instead of breaking the
		/// row.
		/// </summary>
		public string GetProductName(string pId)
		{
			try
			{
				int productId= int.Parse(pId);
				ProductDB product= new ProductDB();
				return product.GetProductName(productId);
			}
			catch
			{
				return "";
			}
		}
		public string GetMemberName(string memberId)
		{
			MemberDB member= new MemberDB();
			// "0" means no member; any other value goes through int.Parse, which throws on
			// non-numeric text.
			if(memberId!="0")
				return member.GetMemberNameByMemberID(int.Parse(memberId));
			else
				return " Anonymous";
		}
		#region Web Form Designer generated code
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
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.dgReviews.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgReviews_PageIndexChanged);
			this.dgReviews.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgReviews_CancelCommand);
			this.dgReviews.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgReviews_EditCommand);
			this.dgReviews.UpdateCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgReviews_UpdateCommand);
			this.dgReviews.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgReviews_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void dgReviews_EditCommand(object source, DataGridCommandEventArgs e)
		{
			// The edit index must be set before rebinding, and the checkbox looked up after it,
			// because only the rebound row holds the edit controls.
			dgReviews.EditItemIndex = e.Item.ItemIndex; 
			BindReviews();
			CheckBox cbxActive=(CheckBox)dgReviews.Items[e.Item.ItemIndex].FindControl("cbxActive");
			ReviewDB review = new ReviewDB();
			
			int reviewId=int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());
			ReviewDetails reviewInfo = review.GetReviewDetails(reviewId);
			// Only a stored status of 1 ticks the box; any other status leaves it as the template
			// renders it.
			if(reviewInfo.Status==1)
				cbxActive.Checked=true;
		}

		private void dgReviews_CancelCommand(object source, DataGridCommandEventArgs e)
		{
			dgReviews.EditItemIndex=-1;
			BindReviews();
		}

		private void dgReviews_UpdateCommand(object source, DataGridCommandEventArgs e)
		{
			int reviewId=int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());
			TextBox txtBody = (TextBox)dgReviews.Items[e.Item.ItemIndex].FindControl("txtBody");
			TextBox txtReply = (TextBox)dgReviews.Items[e.Item.ItemIndex].FindControl("txtReply");
			CheckBox cbxSendEmail=(CheckBox)dgReviews.Items[e.Item.ItemIndex].FindControl("cbxSendEmail");
			CheckBox cbxActive=(CheckBox)dgReviews.Items[e.Item.ItemIndex].FindControl("cbxActive");
			ConfigDB configDB = new ConfigDB();
			ConfigDetails config = configDB.GetSystemConfig();
			int active=0;
			if(cbxActive.Checked)
				active=1;
			ReviewDB review = new ReviewDB();
			// Details are read before the update so the reviewer's e-mail address is at hand for
			// the reply.
			ReviewDetails reviewInfo=review.GetReviewDetails(reviewId);
			review.UpdateReview(reviewId,txtBody.Text.Trim(),txtReply.Text.Trim(),active);
			if(cbxSendEmail.Checked)
			{
				try
				{
					EmailDB email = new EmailDB();
					EmailDetails emailInfo = email.GetEmailDetails(5);
					// The "[Review]" and "[Reply]" placeholders in the template are filled with
					// the trimmed text that was just saved.
					string strEmailContents =emailInfo.Centent.Replace("[Review]",txtBody.Text.Trim()).Replace("[Reply]",txtReply.Text.Trim());
					WebUtils.SendEMail(reviewInfo.Email,"Comes from" + config.SiteName + "Message feedback",strEmailContents);
				}
				catch
				{
					// A failed template lookup or send only shows a message; the review update has
					// already been stored.
					Response.Write(WebUtils.ShowMsg("The reply e-mail could not be sent"));
				}
			}
			dgReviews.EditItemIndex=-1;
			BindReviews();
		}
		private void dgReviews_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			int reviewId=int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());
			ReviewDB review = new ReviewDB();
			review.DeleteReview(reviewId);
			// If the deleted row was the only one on a page after the first, the grid steps back a
			// page; for example, page index 2 with one row becomes 1, so the rebind does not land
			// on an empty page.
			if(dgReviews.Items.Count==1 && dgReviews.CurrentPageIndex>0)
				dgReviews.CurrentPageIndex--;
			BindReviews();
		}


		private void dgReviews_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
		{
			dgReviews.CurrentPageIndex = e.NewPageIndex;
			BindReviews();	
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			ReviewDB review = new ReviewDB();
			//循环评价集合
			int count=0;
			for(int i=0; i<dgReviews.Items.Count; i++)
			{
				CheckBox chkDel = (CheckBox)(dgReviews.Items[i].FindControl("deleteCheckbox"));
				 if(chkDel.Checked)
				{
					count++;
					//删除评价
					review.DeleteReview(int.Parse(dgReviews.DataKeys[i].ToString()));					
				}
			}
				// The same step-back rule applies to bulk deletion: it triggers only when every
				// row on the page was ticked.
				if(count==dgReviews.Items.Count && dgReviews.CurrentPageIndex>0)
					dgReviews.CurrentPageIndex--;
				if(count!=0)
					BindReviews();
				else
					Response.Write(WebUtils.ShowMsg("Please choose the message to carry on the deletion operatoin again"));
		}
	}
}
