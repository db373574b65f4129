/*
 * Lists company info categories in a grid with hover-highlight rows. A delete first removes every
 * record in the chosen category, then the category itself, then rebinds the grid.
 */
namespace MeltaRo.WebUI.Admin
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using MeltaRo.Utility;

	/// <summary>
	/// CompanyInfoCat 的摘要说明。
	/// </summary>
	public class CompanyInfoCat : Page
	{
		CompanyInfoCatDB catDB = new CompanyInfoCatDB();
		protected System.Web.UI.WebControls.DataGrid dgCategoryList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)Bind();	
		}

		/// <summary>
		/// 绑定DataGrid
		/// </summary>
		private void Bind()
		{
			OleDbDataReader dr = catDB.GetCompanyInfoCats();	//获得DataReader
			dgCategoryList.DataSource = dr;
			dgCategoryList.DataBind();
			// The reader is consumed by DataBind and closed before the row attributes are added.
			dr.Close();

			//添加鼠标经过产生的背景颜色
			for( int i = 0; i < dgCategoryList.Items.Count; i++)
			{
				dgCategoryList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
				dgCategoryList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.dgCategoryList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCategoryList_DeleteCommand);
		}
		#endregion
		
		
		private void dgCategoryList_DeleteCommand(object source, DataGridCommandEventArgs  e)
		{
			//删除该类型的所有
			CompanyInfoDB	infoDB = new CompanyInfoDB();
			// Opens a reader over the category's records and deletes each one by its CompanyInfoID
			// while reading; the reader is closed afterwards.
			OleDbDataReader dr = infoDB.GetCompanyInfos(int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
			while(dr.Read())
				infoDB.DeleteCompanyInfo(int.Parse(dr["CompanyInfoID"].ToString()));
			dr.Close();

			//删除该类型
			catDB.DeleteCompanyInfoCat(int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
			
			// Rebinding shows the list without the deleted category.
			Bind();		
		}		
		
	}
}
