/*
 * Manages shipping methods, switching on the query-string "Action": Manage lists them, Add shows
 * an empty form, and Modify fills the form from the method named by "ShippingID". The price is a
 * formula kept as text. Save and the test calculation both check it against the same character
 * pattern. Both also reject any formula containing "c" unless AppSettings "DbType" is "SqlServer".
 * Save adds or updates according to Action, while the test passes the entered weight, order total
 * and quantity with the formula to ShippingPriceDB.CountExpression. Deleting and cancelling both
 * redirect to the Manage view, which reloads the list.
 */
using System;
using System.Data; 
using System.Configuration;
using System.Text.RegularExpressions;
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
	/// Shipping 的摘要说明。
	/// </summary>
	public class Shipping : System.Web.UI.Page
	{


		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.DataGrid dgShipping;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtPrice;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtWeight;
		protected System.Web.UI.WebControls.TextBox txtTotalPrice;
		protected System.Web.UI.WebControls.TextBox txtQuantity;
		protected System.Web.UI.WebControls.Button btnCount;
		protected System.Web.UI.WebControls.Button btnCancel;
		private void Page_Load(object sender, EventArgs e)
		{
			if(!IsPostBack)
			{
				// With no Action in the query string the page sets nothing, not even the title.
				if(Request.QueryString["Action"]!=null)
				{
					ShippingDB shipping = new ShippingDB();
					switch(Request.QueryString["Action"].Trim())
					{
						case "Manage":
							lblAction.Text="Shipping Manage";
							OleDbDataReader dataR= shipping.GetShippings();
							dgShipping.DataSource=dataR;
							dgShipping.DataBind();
							// The reader is closed right after DataBind, which has already read
							// every row into the grid items.
							dataR.Close();
							for(int i=0;i<dgShipping.Items.Count;i++)
							{
								dgShipping.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
								dgShipping.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");

							}
							break;
						case "Add":
							lblAction.Text="Shipping Add";
							break;
						case "Modify":
							// A missing or non-numeric ShippingID throws from int.Parse.
							ShippingDetails shippingInfo= shipping.GetShippingDetails(int.Parse(Request.QueryString["ShippingID"]));
							txtName.Text=shippingInfo.Name;
							txtPrice.Text=shippingInfo.Price;
							txtDescription.Text=shippingInfo.Description;
							lblAction.Text="Shipping Edit";
							break;
						default:
							lblAction.Text="<font color=red>Illegal operation</font>";
							break;
					}
				}
			}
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
			this.dgShipping.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgShipping_DeleteCommand);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnCount.Click += new System.EventHandler(this.btnCount_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Shipping.aspx?Action=Manage");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// This if has no braces and governs the whole validation chain, so without an Action
			// the button does nothing.
			if(Request.QueryString["Action"]!=null)
				//验证运送方式名称是否为空
				if(txtName.Text=="")
					Response.Write(WebUtils.ShowMsg("The payment name must provide"));
				//验证运费公式是否为空
				else if(txtPrice.Text=="")
					Response.Write(WebUtils.ShowMsg("Tacitly approves the price to have to provide"));
				else
				{
					//匹配运费公式
					Regex regex = new Regex(@"^(^[\]\[\}\{\)\(0-9WwPpQqCc\+-\/\*]*)+$");
					Match match = regex.Match(txtPrice.Text.Trim());
					if(!match.Success)
						Response.Write(WebUtils.ShowMsg("The input formula has harms, please reinputs"));
					//非SQLServer数据库时不允许使用ceil函数
					else if(System.Configuration.ConfigurationSettings.AppSettings["DbType"].Trim()!="SqlServer" && txtPrice.Text.ToLower().IndexOf("c")>=0)
						Response.Write(WebUtils.ShowMsg("Uses the Access edition not to be able to use the ceil function"));
					else
					{
						ShippingDB shipping = new ShippingDB();
						// result stays 0 for any Action other than Add or Modify, which leads to
						// the not-saved message.
						int result=0;
						//判断是添加运送方法还是修改运送方法
						switch(Request.QueryString["Action"].Trim())
						{
							case "Add":
								result=shipping.AddShipping(txtName.Text.Trim(),txtPrice.Text.Trim(),txtDescription.Text.Trim());
								break;
							case "Modify":
								result=shipping.UpdateShipping(int.Parse(Request.QueryString["ShippingID"].Trim()),txtName.Text.Trim(),txtPrice.Text.Trim(),txtDescription.Text.Trim());
								break;
						}
						if(result>0)
						{
							Response.Write(WebUtils.ShowMsg("The success preservation matches delivers the way"));
							// Both outputs are written into the response: first the message, then
							// the redirect to the list.
							Response.Write(WebUtils.Redirect("Shipping.aspx?Action=Manage"));
						}
						else
							Response.Write(WebUtils.ShowMsg("The way of delivery was not saved"));

					}

				}
		}

		/// <summary>
		/// Test calculation with the entered weight, order total and quantity; input that does not
		/// parse as a number, or a formula that is not well formed, gives a message.
		/// </summary>
		private void btnCount_Click(object sender, System.EventArgs e)
		{
			decimal weight, price;
			int quantity;
			// A parse failure in any of the three fields shows a single message and stops before
			// the formula is checked.
			try
			{
				weight = decimal.Parse(txtWeight.Text.Trim());
				price = decimal.Parse(txtTotalPrice.Text.Trim());
				quantity = int.Parse(txtQuantity.Text.Trim());
			}
			catch
			{
				Response.Write(WebUtils.ShowMsg("The weight, the total price and the quantity must be numbers"));
				return;
			}
			// The formula is trimmed before it is matched and evaluated, so surrounding spaces do
			// not affect the result.
			string priceExpression =txtPrice.Text.Trim();
			//匹配运费公式
			Regex regex = new Regex(@"^(^[\]\[\}\{\)\(0-9WwPpQqCc\+-\/\*]*)+$");
			Match match = regex.Match(txtPrice.Text.Trim());
			if(!match.Success)
				Response.Write(WebUtils.ShowMsg("The input formula has harms, please reinputs"));
			else if(System.Configuration.ConfigurationSettings.AppSettings["DbType"].Trim()!="SqlServer" && txtPrice.Text.ToLower().IndexOf("c")>=0)
				Response.Write(WebUtils.ShowMsg("Uses the Access edition not to be able to use ceil greatly to take theintegral function"));
			else
			{
				ShippingPriceDB calPrice = new ShippingPriceDB();
				try
				{
					Response.Write(WebUtils.ShowMsg("The computed result is："+calPrice.CountExpression(weight,price,quantity,priceExpression)));
				}
				catch(FormatException)
				{
					Response.Write(WebUtils.ShowMsg("The input formula has harms, please reinputs"));
				}
			}
						
		}

		private void dgShipping_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			ShippingDB shipping = new ShippingDB();
			shipping.DeleteShipping(int.Parse(dgShipping.DataKeys[e.Item.ItemIndex].ToString()));
			// The redirect reloads the Manage view, so the grid is rebuilt from the database
			// without the deleted method.
			Response.Redirect("Shipping.aspx?Action=Manage");		
		}
	}
}
