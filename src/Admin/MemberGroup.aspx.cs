/*
 * Manages member groups, open only to users whose Power string contains "MemberGroup". The grid
 * lists all groups, and two list boxes each show the members of the group picked in the dropdown
 * above them; the two buttons move the selected members from one box into the other side's group.
 * Every action writes to the database first and then calls Bind, which rebuilds the grid and both
 * lists from fresh queries.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// 会员组
	/// </summary>
	public class MemberGroup : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgList;
		protected System.Web.UI.WebControls.ListBox lb1;
		protected System.Web.UI.WebControls.ListBox lb2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.DropDownList ddl1;
		protected System.Web.UI.WebControls.DropDownList ddl2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB db=new AdminDB();
			if (db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("MemberGroup")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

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
			ddl1.Items.Clear();
			ddl2.Items.Clear();
			// One ListItem with value "0" for ordinary members heads both dropdowns, so ordinary
			// members can be shown on either side.
			ListItem firstitem=new ListItem("Ordinary member","0");
			ddl1.Items.Add(firstitem);
			ddl2.Items.Add(firstitem);

			MemberGroupDB groupdb=new MemberGroupDB();
			OleDbDataReader dr=groupdb.GetMemberGroups();
			ListItem li;
			while (dr.Read())
			{
				// Column 0 of each group row is the item value (the group id) and column 1 the
				// shown text.
				li=new ListItem(dr[1].ToString(),dr[0].ToString());
				ddl1.Items.Add(li);
				ddl2.Items.Add(li);
			}
			dr.Close();
		}

		private void Bind()
		{
			OleDbDataReader dr=groupDB.GetMemberGroups();
			// DataBind reads the reader to the end, so it is closed only after binding.
			dgList.DataSource=dr;
			dgList.DataBind();
			dr.Close();
			for(int i=0;i<dgList.Items.Count;i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}

			// The current dropdown choices decide which group's members fill each list box.
			string groupid_1=this.ddl1.SelectedItem.Value;
			string groupid_2=this.ddl2.SelectedItem.Value;
			DataTable lb1dt=memberDB.GetMembersByGroupID(groupid_1).Tables[0];
			DataTable lb2dt=memberDB.GetMembersByGroupID(groupid_2).Tables[0];
			lb1.Items.Clear();
			if (lb1dt.Rows.Count!=0)
			{
				for (int i=0; i<lb1dt.Rows.Count;i++)
				{
					// Column 0 of each member row is the item value (the member id) and column 1
					// the shown name.
					ListItem li=new ListItem(lb1dt.Rows[i][1].ToString(),lb1dt.Rows[i][0].ToString());
					lb1.Items.Add(li);
				}
			}
			lb2.Items.Clear();
			if (lb2dt.Rows.Count!=0)
			{
				for (int i=0; i<lb2dt.Rows.Count;i++)
				{
					ListItem li=new ListItem(lb2dt.Rows[i][1].ToString(),lb2dt.Rows[i][0].ToString());
					lb2.Items.Add(li);
				}
			}
		}
		private MemberGroupDB groupDB=new MemberGroupDB();
		private MemberDB memberDB=new MemberDB();
		/// <summary>
		/// Parses groupID, so non-integer text throws; returns the group's member count as text.
		/// </summary>
		public string GetNumber(string groupID){return groupDB.GetMemberCount(int.Parse(groupID)).ToString();}
		public MemberGroupDetails group=new MemberGroupDetails();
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
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.ddl1.SelectedIndexChanged+=new EventHandler(ddl1_SelectedIndexChanged);
			this.ddl2.SelectedIndexChanged+=new EventHandler(ddl2_SelectedIndexChanged);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Each selected member in the left list is moved into the group chosen in the right
		/// dropdown, then both lists are rebuilt.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e) //向右移
		{
			foreach (ListItem li in this.lb1.Items)
				if (li.Selected==true)
					memberDB.UpdateMemberGroupID(int.Parse(li.Value),this.ddl2.SelectedItem.Value);
			Bind();
		}

		/// <summary>
		/// Mirror of the right move: selected members on the right join the group chosen in the
		/// left dropdown.
		/// </summary>
		private void Button2_Click(object sender, System.EventArgs e) //向左移
		{
			foreach (ListItem li in this.lb2.Items)
				if (li.Selected==true)
					memberDB.UpdateMemberGroupID(int.Parse(li.Value),this.ddl1.SelectedItem.Value);
			Bind();
		}

		/// <summary>
		/// A new group choice only needs the lists reloaded; nothing is written.
		/// </summary>
		private void ddl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			Bind();
		}

		private void ddl2_SelectedIndexChanged(object sender, EventArgs e)
		{
			Bind();
		}

		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The one-argument UpdateMemberGroupID call is made with the group id before the group
			// row is deleted, and Bind then refreshes the grid and both lists.
			memberDB.UpdateMemberGroupID(dgList.DataKeys[e.Item.ItemIndex].ToString());
			groupDB.DeleteMemberGroup(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
			Bind();
		}
	}
}
