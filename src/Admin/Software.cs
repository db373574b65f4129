/*
 * Admin list of software entries with keyword and category filters, paging, and single or bulk
 * delete. Searching redirects with keyword, CatID and PageSize in the query string, and
 * SearchSoftware reads them back on every rebind. The URL holds the filter, while the grid's
 * CurrentPageIndex holds the page across postbacks. Each handler that changes the page or deletes
 * rows calls SearchSoftware again to rebind from a fresh query. A PreRender step writes a script
 * that ties the header check box to the row check boxes.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class Software : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.WebControls.TextBox txtKeyword;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.DataGrid dgSoftwareList;
		protected System.Web.UI.WebControls.Label lblPager;
		protected System.Web.UI.WebControls.TextBox txtPage;
		protected System.Web.UI.WebControls.Button btnJump;
		protected System.Web.UI.WebControls.TextBox txtPageSize;
		protected System.Web.UI.HtmlControls.HtmlInputHidden controlID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( !IsPostBack )
			{
				BindCategories();
				SearchSoftware();
			}
		}

		/// <summary>
		/// Each category is indented by one full-width space per Depth level; Depth 2 gives two
		/// spaces and then ├Name.
		/// </summary>
		private void BindCategories()
		{
			SoftCategoryDB categoryDB = new SoftCategoryDB();

			ddlCategory.Items.Clear();
			ListItem firstItem = new ListItem( "All categories","0" );
			ddlCategory.Items.Add(firstItem);  
			
			DataTable dtSoftCategories = categoryDB.GetSortCategories(true);	
			for(int i=0; i<dtSoftCategories.Rows.Count; i++)
			{
				string blankStr = "";
				for(int j=0; j<(int)dtSoftCategories.Rows[i]["Depth"]; j++)
					blankStr += "　";

				ListItem lstCategory = new ListItem( blankStr+"├"+dtSoftCategories.Rows[i]["CategoryName"].ToString(),dtSoftCategories.Rows[i]["CategoryID"].ToString() );
				ddlCategory.Items.Add(lstCategory);  

				// Preselects the category whose id text equals CatID exactly.
				if (Request.QueryString["CatID"]!=null && dtSoftCategories.Rows[i]["CategoryID"].ToString() == Request.QueryString["CatID"])
					lstCategory.Selected=true;
			}
			dtSoftCategories.Clear();
		}

		private void SearchSoftware()
		{
			string keyword = Request.QueryString["keyword"];
			int catId = 0;
			// A missing or empty CatID leaves 0, the value of "All categories".
			if(Request.QueryString["CatID"]!="" && Request.QueryString["CatID"]!=null)
				catId = int.Parse(Request.QueryString["CatID"].Trim());
			
			SoftInfoDB softDB = new SoftInfoDB();			
			// Rows come ordered with recommended entries first, then by descending SoftID.
			DataTable dtSoftInfos = softDB.SearchSoftwares(keyword, catId, 0, "Order By IsCommend DESC,SoftID DESC").Tables[0];

			// A PageSize that fails to parse or set falls back to 20; the text box echoes the raw
			// query value either way.
			if( Request.QueryString["PageSize"] != null )
			{
				try
				{
					dgSoftwareList.PageSize = int.Parse(Request.QueryString["PageSize"]);
				}
				catch
				{
					dgSoftwareList.PageSize = 20;
				}
				txtPageSize.Text = Request.QueryString["PageSize"];
			}

			dgSoftwareList.DataSource = dtSoftInfos;
			dgSoftwareList.DataBind();

			// CurrentPageIndex is 0-based, so 1 is added for display.
			SetPagerInfo("dgSoftwareList",dtSoftInfos.Rows.Count,dgSoftwareList.CurrentPageIndex + 1,dgSoftwareList.PageSize );

			for(int i=0;i<dgSoftwareList.Items.Count;i++)
			{
				dgSoftwareList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgSoftwareList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
			
			// Keeps the keyword in the box after paging postbacks, where it is not set from the
			// query.
			if( txtKeyword.Text.Trim() == "" )
				txtKeyword.Text=Request.QueryString["keyword"];
		}

		private void SetPagerInfo( string controlID,int total,int currentPage,int pagesize )
		{
			this.controlID.Value = controlID;
			// Ceiling division: 45 rows at 20 per page give 2, plus 1 for the remainder, so 3
			// pages; 0 rows give 0 pages.
			int pageCount = total/pagesize;
			if( total % pagesize != 0 )
				pageCount += 1;
			
			lblPager.Text = "Software total：<font color=blue>" + total + "</font>，Altogether<font color=blue>" + pageCount + "</font>Page，Current Page：<font color=red>" + currentPage + "</font>";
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
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.dgSoftwareList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgSoftwareList_PageIndexChanged);
			this.dgSoftwareList.PreRender += new System.EventHandler(this.dgSoftwareList_PreRender);
			this.dgSoftwareList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgSoftwareList_DeleteCommand);
			this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		/// <summary>
		/// The grid's first child control is its inner table, whose children are the header, item
		/// and footer rows. Only the header is handled; the loop stops after it.
		/// </summary>
		private void dgSoftwareList_PreRender(object sender, EventArgs e)
		{
			try 
			{
				foreach (DataGridItem gridItem in dgSoftwareList.Controls[0].Controls)
				{
					if (gridItem.ItemType == ListItemType.Header)
					{
						CheckBox chkAll = (CheckBox)gridItem.FindControl("chkAll");
						StringBuilder strSc = new StringBuilder("<script language='javascript'> \n");
						strSc.Append("    function checkStatus() { \n");
						strSc.Append("        var bAll = true; \n");
						strSc.Append("        bAll = document.all('"+chkAll.ClientID+"').checked; \n");
						for (int j = 0; j < dgSoftwareList.Items.Count; j++)
						{
							// The script lists each row's chkItem client id, so clicking chkAll
							// sets every row's box to chkAll's state.
							strSc.Append("        document.all('"+dgSoftwareList.Items[j].Cells[0].FindControl("chkItem").ClientID+"').checked = bAll; \n");
						}
						strSc.Append("    } \n");
						strSc.Append("</script> \n");
						// Registered only once per page, under the key "checkStatus".
						if (!Page.IsClientScriptBlockRegistered("checkStatus"))
							Page.RegisterClientScriptBlock("checkStatus", strSc.ToString());
						chkAll.Attributes.Add("onclick", "checkStatus()");
						break;
					}
				}
			}
			catch
			{
				// Any exception here shows a message and sends the browser back one page.
				Response.Write( WebUtils.ShowMsg("Please inspect whether inputs has harms") );
				Response.Write("<script language=javascript>history.back(1)</script>");
			}
		}

		private void dgSoftwareList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			dgSoftwareList.CurrentPageIndex = e.NewPageIndex;
			SearchSoftware();
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// A new GET request resets the page index; the keyword is URL-encoded, and the page
			// size is passed as typed.
			Response.Redirect("Software.aspx?keyword="+Server.UrlEncode(txtKeyword.Text.Trim()) + "&CatID=" + ddlCategory.SelectedValue + "&PageSize=" + txtPageSize.Text);
		}

		private void dgSoftwareList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			int softID = int.Parse( dgSoftwareList.DataKeys[e.Item.ItemIndex].ToString() );
			SoftInfoDB softinfoDB = new SoftInfoDB();

			softinfoDB.DeleteSoftInfo(softID);
			// Deleting the only row on the last page steps back one page, for example from page 3
			// of 3 to page 2.
			if (dgSoftwareList.Items.Count == 1 && dgSoftwareList.CurrentPageIndex > 0 && dgSoftwareList.CurrentPageIndex == dgSoftwareList.PageCount - 1)
				dgSoftwareList.CurrentPageIndex -= 1;
			SearchSoftware();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			SoftInfoDB softinfoDB = new SoftInfoDB();
			int deleted = 0;
			for(int i=0;i<dgSoftwareList.Items.Count;i++)
			{
				CheckBox chkRecord=(CheckBox)dgSoftwareList.Items[i].FindControl("chkItem");

				if( chkRecord.Checked )
				{					
					// Keys share indexes with Items, so row i's checkbox maps to key i.
					softinfoDB.DeleteSoftInfo( int.Parse( dgSoftwareList.DataKeys[i].ToString() ) );
					deleted += 1;
				}
			}
			// A last page left empty gives way to the one before it.
			if (deleted == dgSoftwareList.Items.Count && dgSoftwareList.CurrentPageIndex > 0 && dgSoftwareList.CurrentPageIndex == dgSoftwareList.PageCount - 1)
				dgSoftwareList.CurrentPageIndex -= 1;
			SearchSoftware();
		}

		private void btnJump_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The box is 1-based. A non-number, or a page that rebinding rejects, lands in the
				// catch.
				dgSoftwareList.CurrentPageIndex = int.Parse(txtPage.Text) - 1;
				SearchSoftware();
			}
			catch
			{
				Response.Write( WebUtils.ShowMsg("Please input the correct value") );
			}
		}
	}
}
