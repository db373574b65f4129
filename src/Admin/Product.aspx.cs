/*
 * Admin product list with search, paging, reordering, inline price edits and deletion. Page_Load
 * checks the admin's ProductManage right and loads the site config on every request. On first load
 * it binds the category tree and the grid. The search filter lives only in the query string:
 * btnSearch_Click redirects with it, and SearchProducts and dgProductList_ItemCommand read it
 * back. Each handler that changes data or paging ends by calling SearchProducts to rebind the
 * grid. Deleting a product removes its image files, sets its status to -1, and drops it from
 * shopping carts and favorites.
 */
namespace MeltaRo.WebUI.Admin
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using MeltaRo.Utility;
	using System.IO;
	using System.Text;

	/// <summary>
	///		Product 的摘要说明。
	/// </summary>
	public class Product : System.Web.UI.Page
	{ 
		protected System.Web.UI.WebControls.TextBox txtKeyword;  
		protected System.Web.UI.WebControls.DropDownList ddlCategory;   
		protected System.Web.UI.WebControls.DataGrid dgProductList;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.WebControls.Button btnSavePrice;
		protected System.Web.UI.WebControls.Label lblPager;
		protected System.Web.UI.WebControls.TextBox txtPage;
		protected System.Web.UI.WebControls.Button btnJump; 
		protected System.Web.UI.HtmlControls.HtmlInputHidden controlID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden funcID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden funcType;
		/// <summary>
		/// This is loaded in Page_Load, which runs before the postback event handlers, so the
		/// delete handlers can build upload paths from config.Path.
		/// </summary>
		public ConfigDetails config=new ConfigDetails();
		protected System.Web.UI.WebControls.LinkButton ChangeSort;
 
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			AdminDB adminDB=new AdminDB();
			AdminDetails adminDetails=adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);

			if(adminDetails.Power.IndexOf("ProductManage")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			} 			
			
			ConfigDB configDB=new ConfigDB();
			config=configDB.GetSystemConfig();
			if(!IsPostBack)
			{  
				btnDelete.Attributes.Add("onclick","javascript:return confirm('The confirmation must delete the commodity which selects？')");	
				BindCategories();	
				SearchProducts();	 						
			}			
			
		}
		
		private void BindCategories()
		{
			ddlCategory.Items.Clear();	
			ListItem li=new ListItem("Complete Category","0");
			ddlCategory.Items.Add(li);
			CategoryDB categoryDB=new CategoryDB();
			DataTable dt=categoryDB.GetSortCategories(true,false,false,false,false);
			for(int i=0;i<dt.Rows.Count;i++)
			{
				string prefix="";
				// Each Depth level adds one full-width space before "├", so a Depth of 2 indents a
				// category two steps below the roots.
				for(int j=0;j<(int)dt.Rows[i]["Depth"];j++)
					prefix+="　";
				li=new ListItem(prefix+"├"+dt.Rows[i]["Name"].ToString(),dt.Rows[i]["CategoryID"].ToString());
				ddlCategory.Items.Add(li);
				// The category from the current CatID query value is preselected, so the list
				// shows the active filter.
				if(Request.QueryString["CatID"]!=null&&dt.Rows[i]["CategoryID"].ToString()==Request.QueryString["CatID"].Trim())
					li.Selected=true;
			}
			dt.Clear();  
		}
		
		private void SearchProducts()
		{
			//加载数据 
			string keyword=Request.QueryString["keyword"];  
			int catID=0;
			// A missing or empty CatID gives 0, which matches the "Complete Category" item; a
			// non-numeric value throws in int.Parse.
			if(Request.QueryString["CatID"]!=""&&Request.QueryString["CatID"]!=null)
			{ 
				catID=int.Parse(Request.QueryString["CatID"].Trim());
			}        
			ProductDB productDB=new ProductDB();		
			DataTable dt= productDB.SearchProducts(keyword,catID).Tables[0];			
			 
			dgProductList.DataSource=dt;
			dgProductList.DataBind();
			// CurrentPageIndex*PageSize+i is the row's position in the whole result. On page index
			// 1 with PageSize 20, row 0 is position 20. Up is hidden only at position 0 and Down
			// only at the last result row, so moves never run past either end.
			for(int i=0;i<dgProductList.Items.Count;i++)
			{
				ImageButton imgD=(ImageButton)dgProductList.Items[i].FindControl("imgD");
				ImageButton imgU=(ImageButton)dgProductList.Items[i].FindControl("imgU");
				if(dgProductList.CurrentPageIndex*dgProductList.PageSize+i==0)
					imgU.Visible=false;
				if (dgProductList.CurrentPageIndex*dgProductList.PageSize+i==dt.Rows.Count-1)
					imgD.Visible=false;
			}
			// The page number shown is 1-based, while CurrentPageIndex is 0-based.
			SetPagerInfo("dgProductList",dt.Rows.Count,dgProductList.CurrentPageIndex+1,dgProductList.PageSize);
			for(int i=0;i<dgProductList.Items.Count;i++)
			{
				//设置背景色
				dgProductList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgProductList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
			// The keyword box is refilled from the query string only when empty, so typed text is
			// kept.
			if(txtKeyword.Text.Trim()=="")
				txtKeyword.Text=Request.QueryString["keyword"];
		} 
		
		private void SetPagerInfo(string controlID,int total,int currentPage,int pagesize)
		{
			// The grid's ID is kept in a hidden field so btnJump_Click can find the grid by name
			// on postback.
			this.controlID.Value=controlID;
			// Integer division rounds down, so a remainder adds one page: 45 products at 20 per
			// page gives 2 and then 3.
			int pageCount=total/pagesize;
			if(total%pagesize!=0)
				pageCount++;		
			lblPager.Text="Commodity total：<font color=blue>"+total+"</font>，Altogether<font color=blue>"+pageCount+"</font>Page，Current Page：<font color=red>"+currentPage+"</font>";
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
			this.btnSavePrice.Click += new System.EventHandler(this.btnSavePrice_Click);
			this.dgProductList.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgProductList_ItemCommand);
			this.dgProductList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgProductList_PageIndexChanged);
			this.dgProductList.PreRender += new System.EventHandler(this.dgProductList_PreRender);
			this.dgProductList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgProductList_DeleteCommand);
			this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
 
		private void btnSearch_Click(object sender, System.EventArgs e)
		{ 
			// The keyword is URL-encoded because it goes into the query string that SearchProducts
			// reads.
			Response.Redirect("Product.aspx?Keyword="+Server.UrlEncode(txtKeyword.Text.Trim())+"&CatID="+ddlCategory.SelectedValue);
		}
		 
		/// <summary>
		/// Each row is parsed and saved on its own, so one bad price only clears saved, while the
		/// other rows are still updated. DataKeys[i] lines up with Items[i] on the current page.
		/// </summary>
		private void btnSavePrice_Click(object sender, System.EventArgs e)
		{
			ProductDB productDB=new ProductDB(); 
			bool saved=true;
			for(int i=0;i<dgProductList.Items.Count;i++)
			{
				try
				{
					TextBox txtProductMarketPrice=(TextBox)dgProductList.Items[i].FindControl("txtMarketPrice"); 
					TextBox txtProductMemberPrice=(TextBox)dgProductList.Items[i].FindControl("txtMemberPrice"); 
					int productID=int.Parse(dgProductList.DataKeys[i].ToString()); 
					productDB.UpdatePrice(productID,decimal.Parse(txtProductMarketPrice.Text.Trim()),decimal.Parse(txtProductMemberPrice.Text.Trim()));       
				}
				catch{saved=false;}
			}
			Response.Write(WebUtils.ShowMsg(saved?"Operates Successfully":"The price fills in not correctly"));
			SearchProducts();
		} 
		
		/// <summary>
		/// Only checked rows are handled, and deleted counts them for the page step-back below.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{ 
			ProductDB productDB=new ProductDB(); 
			ShoppingCartDB shoppingCartDB=new ShoppingCartDB();
			FavoriteDB favoriteDB=new FavoriteDB(); 
			int deleted=0;
			for(int i=0;i<dgProductList.Items.Count;i++)
			{ 
				CheckBox chk=(CheckBox)dgProductList.Items[i].FindControl("chkItem");
				if(chk.Checked)
				{
					deleted++;
					// File errors are swallowed so that a missing image does not stop the status
					// change and the cart and favorite cleanup that follow.
					try
					{
						ProductDetails productDetails=productDB.GetProductDetails(int.Parse(dgProductList.DataKeys[i].ToString()));
						System.IO.File.Delete(Server.MapPath("../"+config.Path+"Upload/"+productDetails.ProductImg));
						System.IO.File.Delete(Server.MapPath("../"+config.Path+"Upload/"+productDetails.ThumbnailImg));
						if(productDetails.RelatedImgs!="")
						{
							string[] relatedImgs=productDetails.RelatedImgs.Split(',');
							for(int j=0;j<relatedImgs.Length;j++)
								System.IO.File.Delete(Server.MapPath("../"+config.Path+"Upload/relatedImgs/"+relatedImgs[j]));
						}
					}
					catch{}	
					productDB.ChangeProductStatus(int.Parse(dgProductList.DataKeys[i].ToString()),-1);
					shoppingCartDB.RemoveItem(int.Parse(dgProductList.DataKeys[i].ToString()));
					favoriteDB.DeleteFavoriteByProductID(int.Parse(dgProductList.DataKeys[i].ToString()));
				}
			}
			CategoryDB categoryDB=new CategoryDB();
			// If every row on the last page, other than the first page, was deleted, the grid
			// steps back one page. With 41 products at 20 per page, deleting the only row on page
			// 3 shows page 2.
			if(deleted==dgProductList.Items.Count&&dgProductList.CurrentPageIndex>0&&dgProductList.CurrentPageIndex==dgProductList.PageCount-1)
				dgProductList.CurrentPageIndex--;
			SearchProducts();
		}
 
		private void dgProductList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			dgProductList.CurrentPageIndex=e.NewPageIndex;			
			SearchProducts();
		} 
		
		private void dgProductList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{  
			ProductDB productDB=new ProductDB(); 
			// The product is loaded before its status changes so its image file names are still
			// known.
			ProductDetails productDetails=productDB.GetProductDetails(int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString()));
			try
			{					
				System.IO.File.Delete(Server.MapPath("../"+config.Path+"Upload/"+productDetails.ProductImg));
				System.IO.File.Delete(Server.MapPath("../"+config.Path+"Upload/"+productDetails.ThumbnailImg));
				if(productDetails.RelatedImgs!="")
				{
					string[] relatedImgs=productDetails.RelatedImgs.Split(',');
					for(int i=0;i<relatedImgs.Length;i++)
						System.IO.File.Delete(Server.MapPath("../"+config.Path+"Upload/relatedImgs/"+relatedImgs[i]));
				}
			}
			catch{}	
			productDB.ChangeProductStatus(int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString()),-1); 
			ShoppingCartDB shoppingCartDB=new ShoppingCartDB();
			shoppingCartDB.RemoveItem(int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString()));  
			FavoriteDB favoriteDB=new FavoriteDB();
			favoriteDB.DeleteFavoriteByProductID(int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString()));

			CategoryDB categoryDB=new CategoryDB();
			// The same step-back as the bulk delete, for the case where the deleted row was the
			// only one on the last page.
			if(dgProductList.Items.Count==1&&dgProductList.CurrentPageIndex>0&&dgProductList.CurrentPageIndex==dgProductList.PageCount-1)
				dgProductList.CurrentPageIndex--;
			SearchProducts();
		} 
		
		private void btnJump_Click(object sender, System.EventArgs e)
		{	
			try
			{
				// The page number typed in is 1-based and becomes a 0-based index. Any failure,
				// such as text that is not a number, shows a message and sends the browser back.
				DataGrid dg=(DataGrid)FindControl(this.controlID.Value.Trim()); 
				dg.CurrentPageIndex=int.Parse(txtPage.Text.Trim())-1; 
				SearchProducts();
			}
			catch
			{Response.Write(WebUtils.ShowMsg("Please inspect whether inputs has harms"));Response.Write("<script language=javascript>history.back(1)</script>");}
		}
		
		/// <summary>
		/// ItemCommand also receives other row commands; only "Up" and "Down" act here. The current
		/// keyword and category go to ChangeSort together with the direction, then the grid is
		/// rebound.
		/// </summary>
		private void dgProductList_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{ 
			ProductDB productDB=new ProductDB();
			string keyword=Request.QueryString["keyword"];  
			int catID=0;
			if(Request.QueryString["CatID"]!=""&&Request.QueryString["CatID"]!=null)
			{ 
				catID=int.Parse(Request.QueryString["CatID"].Trim());
			}        

			if(e.CommandName=="Down")  
			{ 
				int currentProductID=int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString());
				productDB.ChangeSort(currentProductID,"D",keyword,catID);
				SearchProducts();
			}
			
			if(e.CommandName=="Up")  
			{ 
				int currentProductID=int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString());
				productDB.ChangeSort(currentProductID,"U",keyword,catID);
				SearchProducts();
			} 
		}
		 
		
		

		/// <summary>
		/// This runs after the rows are bound, so their client IDs are final. It builds a script
		/// that copies the header chkAll state onto each row's chkItem, registers it once under the
		/// key "checkStatus", and hooks it to the header box's click.
		/// </summary>
		private void dgProductList_PreRender(object sender, System.EventArgs e)
		{
			 try
			{
				// Controls[0] is the grid's inner table, whose children are the header, item and
				// footer rows; the loop stops at the header.
				foreach(DataGridItem dri in dgProductList.Controls[0].Controls)
				{
					if(dri.ItemType==ListItemType.Header)
					{
						CheckBox chk=(CheckBox)dri.FindControl("chkAll");
						StringBuilder sb=new StringBuilder("<script language='javascript'> \n");
						sb.Append("    function checkStatus() { \n");
						sb.Append("        var bAll = true; \n");
						sb.Append("        bAll = document.all('"+chk.ClientID+"').checked; \n");
						for(int i=0;i<dgProductList.Items.Count;i++)
							sb.Append("        document.all('"+dgProductList.Items[i].Cells[0].FindControl("chkItem").ClientID+"').checked = bAll; \n");
						sb.Append("    } \n");
						sb.Append("</script> \n");
						if(!this.Page.IsClientScriptBlockRegistered("checkStatus"))
							this.Page.RegisterClientScriptBlock("checkStatus",sb.ToString()); 
						chk.Attributes.Add("onclick","checkStatus()");     
						return;
					}
				}
			}
			catch{Response.Write(WebUtils.ShowMsg("Please inspect whether inputs has harms"));Response.Write("<script language=javascript>history.back(1)</script>");}
		}
}
}
