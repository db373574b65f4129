/*
 * Lists the product categories in a grid for admins with "ProductCategory" in their power string,
 * and deletes a category on request. The list comes as a DataTable from GetSortCategories.
 * Deleting calls ResetAllCategory on the deleted category's parent before the grid is rebound.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin {
	/// <summary>
	/// Category 的摘要说明。
	/// </summary>
	public class Category : System.Web.UI.Page {
		protected System.Web.UI.WebControls.DataGrid dgCategoryList;
	    
		private void Page_Load(object sender, System.EventArgs e) {
			// 在此处放置用户代码以初始化页面
			AdminDB admin_db = new AdminDB();
			if(admin_db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("ProductCategory") < 0) {
				// 没有此权限，返回
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if(!IsPostBack) 
			{
				// 绑定产品分类列表
				BindCategoryList();

			}
	
		}

        private void BindCategoryList()
        {
           //绑定产品分列表格
            CategoryDB categoryDB = new CategoryDB();
            DataTable dt = categoryDB.GetSortCategories(true, false, false, false, false);
            // The grid binds to the table's DefaultView. Rows and their hover colours exist only
            // after DataBind.
            dgCategoryList.DataSource = dt.DefaultView;
            dgCategoryList.DataBind();
            for (int i = 0; i < dgCategoryList.Items.Count; i++)
            {
                dgCategoryList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                dgCategoryList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
            }
            // The table is cleared once the grid has taken its rows.
            dt.Clear();
        }
		
		public string GetVisibility(string sort, string parentID, string type) {
			// 获得分类的可见状态
			MeltaRo.Utility.CategoryDB categoryDB = new MeltaRo.Utility.CategoryDB();
			// Both sort and parentID must be integer strings, because int.Parse throws otherwise.
			return categoryDB.GetCatArrayVisibility(int.Parse(sort), int.Parse(parentID), type);
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {    
			this.dgCategoryList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCategoryList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void dgCategoryList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			int CategoryID = int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString());
			MeltaRo.Utility.CategoryDB categoryDB = new MeltaRo.Utility.CategoryDB();
			// The parent ID is captured before the deletion so ResetAllCategory can be given it
			// afterwards.
			MeltaRo.Utility.CategoryDetails category = categoryDB.GetCategoryDetails(CategoryID);
			int ParentID = category.ParentID;
			categoryDB.DeleteCategory(CategoryID);
			categoryDB.ResetAllCategory(ParentID);
			BindCategoryList();
			MeltaRo.Utility.ConfigDB configDB = new MeltaRo.Utility.ConfigDB();
		}
	}
}
