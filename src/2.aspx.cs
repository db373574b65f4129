/*
 * Inserts test data on every load. It reads each category and calls AddProduct ten times for it,
 * passing fixed placeholder values and the current time. Nothing checks for existing rows, so
 * every request adds another ten products per category.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace MeltaRo.WebUI
{
	/// <summary>
	/// WebForm2 的摘要说明。
	/// </summary>
	public class WebForm2 : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			Utility.CategoryDB Category = new Utility.CategoryDB();
			OleDbDataReader r = Category.GetCategories();
			Utility.ProductDB pro = new Utility.ProductDB();
			while(r.Read())
			{
				// The category ID comes from column 0 through a string parse. ID 5 yields the
				// names ProductName5_0 through ProductName5_9.
				int ID = int.Parse(r[0].ToString());
				for(int i=0;i<10;i++)
				{
					pro.AddProduct("ProductName" + ID.ToString() + "_" + i.ToString(),ID.ToString(),"asdf","ssss","","","",1,1,1,
						0,"nopic.gif",
						"nopic.gif","",100,-1,true,false,false,false,System.DateTime.Now,1,false,true,false,"","",1);
				}
			}
			r.Close();
			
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
		}
		#endregion
	}
}
