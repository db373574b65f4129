/*
 * Runs the member admin list: a paged DataGrid of members filtered by keyword, search field and
 * group, shown only to users whose Power string contains "MemberManage". Bind fetches the whole
 * filtered set on each call and lets the grid show the slice for CurrentPageIndex, so every
 * handler first adjusts the page index or writes a change, then calls Bind. Deleting never removes
 * rows: it sets the member status to -1, and member id 1 is always skipped. SetPagerInfo puts the
 * grid id into a hidden field that the page-jump handler later reads to find the grid again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// 会员管理
	/// </summary>
	public class Member : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtKeyword;
		protected System.Web.UI.WebControls.DropDownList ddlSearch;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.DataGrid dgList;
		protected System.Web.UI.WebControls.DropDownList ddlGroup;
		protected System.Web.UI.HtmlControls.HtmlInputHidden funcID;
		protected System.Web.UI.WebControls.LinkButton ChangeMemberStatus;
		protected System.Web.UI.WebControls.Label lblPager;
		protected System.Web.UI.WebControls.TextBox txtPage;
		protected System.Web.UI.WebControls.Button btnJump;
		protected System.Web.UI.HtmlControls.HtmlInputHidden controlID;
		protected System.Web.UI.WebControls.Button btnDelete;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB db=new AdminDB();
			// Power is one string tested by substring, so any value containing "MemberManage"
			// passes; Response.End stops the request before any binding for everyone else.
			if (db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("MemberManage")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			// Binding happens only on the first request; on postbacks the grid comes from view
			// state and each handler calls Bind itself after its change.
			if (!IsPostBack)
			{
				BindMemberGroup();
				Bind();
			}
		}
		/// <summary>
		/// 绑定会员分组
		/// </summary>
		private void BindMemberGroup()
		{
			ddlGroup.Items.Clear();
			// The entry with value "0" heads the list and is the default group filter passed to
			// GetMembers.
			ListItem li=new ListItem("Complete member group","0");
			ddlGroup.Items.Add(li);

			MemberGroupDB groupdb=new MemberGroupDB();
			OleDbDataReader dr=groupdb.GetMemberGroups();
			while (dr.Read())
			{
				// Column 0 of each group row becomes the item value (the group id) and column 1
				// the shown text.
				li=new ListItem(dr[1].ToString(),dr[0].ToString());
				ddlGroup.Items.Add(li);
			}
			dr.Close();
		}

		private void Bind()
		{
			// The full result set is loaded every time, so dt.Rows.Count is the total across all
			// pages, not just the visible one.
			DataTable dt=memberDB.GetMembers(txtKeyword.Text.Trim(),ddlSearch.SelectedItem.Value,ddlGroup.SelectedItem.Value).Tables[0];
			dgList.DataSource=dt;
			dgList.DataBind();
			
			SetPagerInfo("dgList",dt.Rows.Count,dgList.CurrentPageIndex+1,dgList.PageSize);
			// Row attributes can only be added after DataBind has created the items; each row gets
			// a hover highlight.
			for(int i=0;i<this.dgList.Items.Count;i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}
		/// <summary>
		/// Page count is the ceiling of total/pagesize: 45 members at 20 per page gives 45/20 = 2,
		/// remainder 5, so 3 pages; 0 members gives 0 pages.
		/// </summary>
		private void SetPagerInfo(string controlID,int total,int currentPage,int pagesize)
		{
			this.controlID.Value=controlID;
			int count=total/pagesize;
			if (total%pagesize !=0)
				count +=1;
			this.lblPager.Text ="Member total："+"<font color=blue>"+total+"</font>，Altogether<font color=blue>"+count+"</font>"+"Page，Current Page：<font color=red>"+currentPage +"</font>";
		}

		/// <summary>
		/// 切换当前会员的状态
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ChangeMemberStatus_Click(object sender, System.EventArgs e) 
		{
			// funcID carries the id of the member to toggle; int.Parse accepts only an integer
			// string.
			int memberid=int.Parse(funcID.Value);
			MemberDetails member=memberDB.GetMemberDetails(memberid);
			// Status 1 becomes 0 and any other value (0, or -1 for deleted) becomes 1.
			memberDB.UpdateMemberStatus(memberid,member.Status==1?0:1);
			Bind();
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
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.dgList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgList_PageIndexChanged);
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// A new filter can shrink the result set below the current page, so searching always
			// restarts at the first page.
			dgList.CurrentPageIndex=0;
			Bind();
		}
		/// <summary>
		/// 会员删除处理（管理员不能删除）
		/// 用来实现"回收站"的功能
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// DataKeys is indexed by the row's position on the current page, not in the whole
			// result.
			int id=int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString());
			// Member id 1 is the administrator and is never moved to the recycle state.
			if (id!=1)
			{
				memberDB.UpdateMemberStatus(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()),-1);
				// Removing the only row of a page after the first would leave that page empty, so
				// the grid steps back: index 2 with one row becomes index 1.
				if (dgList.Items.Count==1 && dgList.CurrentPageIndex>0)
					dgList.CurrentPageIndex--;
				Bind();
			}
			else
				Response.Write(WebUtils.ShowMsg("The Admin may not delete"));
		}

		/// <summary>
		/// One MemberDB instance is shared by all handlers of this page.
		/// </summary>
		private MemberDB memberDB=new MemberDB();
		private void btnJump_Click(object sender, System.EventArgs e)
		{
			// The grid is found through the id SetPagerInfo stored in the hidden controlID field
			// during the last Bind.
			DataGrid dg=(DataGrid) FindControl(this.controlID.Value.Trim());
			try
			{
				// The user types a 1-based page number; a non-number or a page the grid rejects
				// throws, and the catch shows a message and sends the browser back.
				dg.CurrentPageIndex=(int.Parse(this.txtPage.Text.Trim()))-1;
				Bind();
			}
			catch
			{
				Response.Write(WebUtils.ShowMsg("Please inspect whether inputs has harms"));
				Response.Write("<script language=javascript>history.back(1)</script>");
			}
		}
		/// <summary>
		/// 设置索引变化时间，并重新绑定数据
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void dgList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			// NewPageIndex comes from the grid's own pager links.
			dgList.CurrentPageIndex=e.NewPageIndex;
			Bind();
		}
		/// <summary>
		/// 多个会员删除的执行者
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// Counts members actually moved to status -1; a checked row for id 1 is skipped and
			// not counted.
			int delNumber=0;
			for(int i=0;i<dgList.Items.Count;i++)
			{
				CheckBox cbx=(CheckBox)dgList.Items[i].FindControl("deleteCheckbox");
				if (cbx.Checked==true && int.Parse(dgList.DataKeys[i].ToString())!=1)
				{
					delNumber+=1;
					memberDB.UpdateMemberStatus(int.Parse(dgList.DataKeys[i].ToString()),-1);
				}
			}
			// Only when every row on a later page was deleted does the grid step back a page; if
			// id 1 was among the checked rows the count falls short and the page stays.
			if (delNumber==dgList.Items.Count && dgList.CurrentPageIndex>0)
				dgList.CurrentPageIndex--;
			// Rebinding only follows a real change; with nothing checked the user gets a prompt
			// instead.
			if (delNumber!=0)
				Bind();
			else
				Response.Write(WebUtils.ShowMsg("Please choose the member to carry on the deletion operation again"));
		}
	}
}
