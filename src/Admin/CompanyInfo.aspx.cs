/*
 * Lists all company info records in a grid, with hover-highlight script on each row, and deletes a
 * record on the grid's Delete command. After each delete it rebinds so the grid shows the current
 * table.
 */
namespace MeltaRo.WebUI.Admin
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using MeltaRo.Utility;

	/// <summary>
	/// CompanyInfo 的摘要说明。
	/// </summary>
	public class CompanyInfo : Page
	{
		CompanyInfoCatDB catDB = new CompanyInfoCatDB();
		CompanyInfoDB infoDB = new CompanyInfoDB();
		protected System.Web.UI.WebControls.DataGrid dgList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binds only on first load; postbacks keep the grid from view state.
			if(!IsPostBack)Bind();	
		}

		/// <summary>
		/// 绑定DataGrid
		/// </summary>
		private void Bind()
		{			
			DataTable dtblInfo = infoDB.GetCompanyInfosTable();//获得DataTable
			dgList.DataSource = dtblInfo;
			dgList.DataBind();

			//添加鼠标经过产生的背景颜色
			for( int i = 0; i < dgList.Items.Count; i++)
			{
				// Attributes are added after DataBind because the grid's Items exist only once it
				// has bound.
				dgList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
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
			dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		
		private void dgList_DeleteCommand(object source, DataGridCommandEventArgs  e)
		{
			//删除该类型一条记录
			infoDB.DeleteCompanyInfo(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
			
			// Rebinding drops the deleted row and reapplies the hover attributes.
			Bind();		
		}		
		
	}
}
