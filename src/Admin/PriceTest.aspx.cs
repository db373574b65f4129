/*
 * Admin test page for shipping price formulas. On first load it fills the top-area list, then the
 * sub-area list for the selected top area, and it rebuilds the sub-areas whenever the top area
 * changes. GetShippingPrice picks the most specific selected area, fetches the formula for that
 * area and the given shipping method, and evaluates it with the weight, total price and quantity
 * typed in.
 */
namespace MeltaRo.WebUI.Admin
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using MeltaRo.Utility;

	/// <summary>
	///		PriceTest 的摘要说明。
	/// </summary>
	public class PriceTest : System.Web.UI.Page
	{ 
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.DropDownList ddlTopAreas;
		protected System.Web.UI.WebControls.DropDownList ddlSubAreas;
		protected System.Web.UI.WebControls.TextBox txtPrice;
		protected System.Web.UI.WebControls.TextBox txtWeight;
		protected System.Web.UI.WebControls.TextBox txtQuantity; 
		protected System.Web.UI.WebControls.Button btnTest;
  
  

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				ShippingAreaDB shippingAreaDB=new ShippingAreaDB();	
				System.Data.OleDb.OleDbDataReader reader=shippingAreaDB.GetTopShippingAreas();
				ddlTopAreas.Items.Clear();
				while(reader.Read())
				{
					// Column 0 is the numeric area ID, used as the item value, and column 1 is the
					// display name.
					ListItem li=new ListItem(reader.GetString(1),reader.GetInt32(0).ToString());
					ddlTopAreas.Items.Add(li);
				}
				reader.Close(); 
				// BindShippingArea reads the selected top area, so it must run after the top list
				// is filled and needs at least one top area.
				BindShippingArea();
			} 
		} 
		
		private void BindShippingArea()  //绑定配送地区下拉菜单
		{
			ShippingAreaDB shippingAreaDB=new ShippingAreaDB();
			int topAreaID=int.Parse(ddlTopAreas.SelectedItem.Value);
			System.Data.OleDb.OleDbDataReader reader=shippingAreaDB.GetSubAreas(topAreaID);
			// Clearing first stops sub-areas of the previously selected top area from piling up.
			ddlSubAreas.Items.Clear();
			while(reader.Read())
			{
				ListItem li=new ListItem(reader.GetString(1),reader.GetInt32(0).ToString());
				ddlSubAreas.Items.Add(li);
			}  
			reader.Close(); 
		}
		
		public string GetShippingPrice(int shippingID) //获取运送价格
		{
			ShoppingCartDB shoppingCartDB=new ShoppingCartDB(); 
			// If the chosen top area has no sub-areas, the price is worked out for the top area
			// itself.
			int shippingAreaID=ddlSubAreas.Items.Count>0?int.Parse(ddlSubAreas.SelectedValue):int.Parse(ddlTopAreas.SelectedValue);
			ShippingPriceDB shippingPriceDB=new ShippingPriceDB();
			string expression=shippingPriceDB.GetShippingPriceExpression(shippingAreaID,shippingID);
			try
			{
				// A FormatException from parsing the three text boxes, or from CountExpression,
				// becomes a red message; other exceptions pass through.
				return shippingPriceDB.CountExpression(decimal.Parse(txtWeight.Text.Trim()),decimal.Parse(txtPrice.Text.Trim()),int.Parse(txtQuantity.Text.Trim()),expression);
			}
			catch(FormatException)
			{
				return "<font color=red>The weight, the total price and the quantity must be numbers, and the formula well formed</font>";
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
			this.ddlTopAreas.SelectedIndexChanged += new System.EventHandler(this.ddlTopAreas_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
 
		/// <summary>
		/// The sub-areas are rebuilt so they always belong to the top area now selected.
		/// </summary>
		private void ddlTopAreas_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindShippingArea();
		}
}
}
