/*
 * Admin page for setting, per delivery method, the price formula of a top area and each of its
 * sub-areas. The two drop-downs pick an area and a method. btnSet puts their values in the query
 * string and redirects. The next first load reads ShippingAreaID and ShippingID back to preselect
 * the lists and build the grid. Each grid row carries an "areaID,shippingID" key, which the save
 * handlers split to know where each formula belongs, and formulas must pass a character whitelist
 * before being stored.
 */
using System;
using System.Data;
using System.Text;
using System.Configuration;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class ShippingPrice : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlArea;
		protected System.Web.UI.WebControls.DropDownList ddlShipping;
		protected System.Web.UI.WebControls.Button btnSet;
		protected System.Web.UI.WebControls.DataGrid dgShippingPrice;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Label lblInfo;
		protected System.Web.UI.WebControls.Label lblAction;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( !IsPostBack )
			{
				// The lists are bound first because BindShippingPrice reads their selected texts
				// for its labels.
				BindShippingInfos();
				
				if( Request.QueryString["ShippingID"] != null  && Request.QueryString["ShippingAreaID"] != null )
					BindShippingPrice();
			}
		}

		public string GetShippingName()
		{
			return ddlShipping.SelectedItem.Text;
		}

		private void BindShippingPrice()
		{
            // Both values come from the redirect made by btnSet_Click; int.Parse throws on
            // anything else.
            int shippingID = int.Parse(Request.QueryString["ShippingID"].Trim());
            int shippingAreaID = int.Parse(Request.QueryString["ShippingAreaID"].Trim());

			ShippingPriceDB priceDB = new ShippingPriceDB();
			ShippingAreaDB areaDB = new ShippingAreaDB();


			DataTable dtPrice = new DataTable();
			dtPrice.Columns.Add( new DataColumn("PriceID",typeof(string)));
			dtPrice.Columns.Add( new DataColumn("AreaName",typeof(string)));
			dtPrice.Columns.Add( new DataColumn("Expression",typeof(string)));

			DataRow dr = dtPrice.NewRow();
			// The key joins area and method ids, for example area 3 and method 2 give "3,2"; the
			// save handlers split it back.
			dr[0] = shippingAreaID.ToString() + "," + shippingID.ToString();
			dr[1] = areaDB.GetShippingAreaName(shippingAreaID);
			dr[2] = priceDB.GetShippingPriceExpression(shippingAreaID,shippingID);
			dtPrice.Rows.Add(dr);

			//加载子区域 
			OleDbDataReader subReader = areaDB.GetSubAreasForPrice(shippingAreaID);
			while(subReader.Read())
			{
				dr = dtPrice.NewRow();
				dr[0] = subReader.GetInt32(0).ToString() + "," + shippingID.ToString();
				dr[1] = areaDB.GetShippingAreaName( subReader.GetInt32(2) ) + "->" + subReader.GetString(1);
				dr[2] = priceDB.GetShippingPriceExpression(subReader.GetInt32(0),shippingID);
				dtPrice.Rows.Add(dr);
			}
			subReader.Close();
            if (dtPrice.Rows.Count > 0)
            {
                btnSave.Visible = true;
                // The formula column header names the chosen delivery method.
                dgShippingPrice.Columns[1].HeaderText = "“" + ddlShipping.SelectedItem.Text + "”The correspondence matches delivers the formula";
                dgShippingPrice.DataSource = dtPrice.DefaultView;
                dgShippingPrice.DataBind();
                lblInfo.Text = "You are establishing<b>" + ddlArea.SelectedItem.Text + "</b>With<b>" + ddlShipping.SelectedItem.Text + "</b>Matches delivers the formula";
            }
            else
            {
                btnSave.Visible = false;
                lblInfo.Text = "You choose the area does not have the data";
            }
            // The grid already holds its items after DataBind, so clearing the table does not
            // affect it.
            dtPrice.Clear();
		}

		/// <summary>
		/// Fills the area and method lists, each with a "0" placeholder, and preselects entries
		/// from the query string.
		/// </summary>
		private void BindShippingInfos()
		{
			ShippingAreaDB areaDB = new ShippingAreaDB();
			
			//首先读取地区信息
			OleDbDataReader areaReader = areaDB.GetTopShippingAreas();

			ddlArea.Items.Clear();
            ListItem firstItem = new ListItem("==Please choose Matches delivers the region==", "0");
			ddlArea.Items.Add(firstItem);
			
			// Stays 0 when the query string has no ShippingAreaID.
			int selectedArea = 0;
			if( Request.QueryString["ShippingAreaID"] != null  )
				selectedArea = int.Parse(Request.QueryString["ShippingAreaID"].Trim());

			while( areaReader.Read() )
			{
				ListItem lstItem = new ListItem(areaReader.GetString(1), areaReader.GetInt32(0).ToString());
				ddlArea.Items.Add(lstItem);

				if( areaReader.GetInt32(0) == selectedArea )
					lstItem.Selected = true;
			}
			areaReader.Close();

			//加载快递方式
			ShippingDB shippingDB = new ShippingDB();
			OleDbDataReader shippingReader = shippingDB.GetShippings();

			ddlShipping.Items.Clear();
			ListItem firstItem2 = new ListItem("==Please choose Matches delivers the way==", "0");
			ddlShipping.Items.Add(firstItem2);

			int selectedShipping = 0;
			if( Request.QueryString["ShippingID"] != null )
				selectedShipping = int.Parse(Request.QueryString["ShippingID"].Trim());
			while( shippingReader.Read() )
			{
				ListItem lstItem2 = new ListItem(shippingReader.GetString(1), shippingReader.GetInt32(0).ToString());
				ddlShipping.Items.Add( lstItem2 );

				if( shippingReader.GetInt32(0) == selectedShipping )
					lstItem2.Selected = true;
			}
			shippingReader.Close();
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
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.dgShippingPrice.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgShippingPrice_EditCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSet_Click(object sender, System.EventArgs e)
		{
            // "0" is the placeholder value, so both an area and a method must be chosen.
            if (ddlArea.SelectedValue.Trim() == "0" | ddlShipping.SelectedValue.Trim() == "0")
                Response.Write( WebUtils.ShowMsg("Please choose Matches delivers the region and matches delivers the way！") );
            else
                Response.Redirect("ShippingPrice.aspx?ShippingAreaID=" + ddlArea.SelectedValue + "&ShippingID=" + ddlShipping.SelectedValue);
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// DataKeys and Items share row indexes, so key i belongs to the text box in row i.
			for(int i = 0;i < dgShippingPrice.Items.Count;i++)
			{
				string keyValue = (string)dgShippingPrice.DataKeys[i];
				string[] keyValues = keyValue.Split(',');

				int areaID = int.Parse(keyValues[0]);
				int shippingID = int.Parse(keyValues[1]);
                
				ShippingPriceDB priceDB = new ShippingPriceDB();
				TextBox txtExpression = (TextBox)dgShippingPrice.Items[i].FindControl("txtExpression");
				// A formula that fails the check is reported and skipped; the remaining rows are
				// still saved.
				if( CheckExpression( txtExpression.Text ) )
				{
                    // On any DbType other than SqlServer, a formula with "c" or "C" is not saved;
                    // the rows after it are still checked and saved.
                    if ( ConfigurationSettings.AppSettings["DbType"].Trim() != "SqlServer" && txtExpression.Text.ToLower().IndexOf("c")>=0 )
                    {
                        Response.Write("Uses the Access edition not to be able to use ceil greatly to take theintegral function");                      
                        continue;
                    }
                    priceDB.UpdateShippingPrice( areaID,shippingID,txtExpression.Text );
				}
				else
					Response.Write("Formula<font color=red>" + Server.HtmlEncode(txtExpression.Text) +"</font>Does not conform to the requirement, this recording has not  renewed<br>" );
			}

			// Written after the loop whatever the per-row messages were.
			Response.Write("Save Success");
		}

		private bool CheckExpression( string express )
		{
			// Accepts only digits, round, square and curly brackets, the letters W, P, Q and C in
			// either case, *, and the range from + to /, which takes + , - . and /. An empty
			// string also matches. "W*2+(P-1)" passes; "W^2" fails.
			Regex r = new Regex("^(^[\\]\\[\\}\\{\\)\\(0-9WwPpQqCc\\+-\\/\\*]*)+$");
			Match m = r.Match(express); 

			return m.Success;
		}

		/// <summary>
		/// Saves a single row, checked by CheckExpression as in the bulk save.
		/// </summary>
		private void dgShippingPrice_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The clicked row's index selects both its key and its text box.
			string keyValue = (string)dgShippingPrice.DataKeys[e.Item.ItemIndex];
			string[] keyValues = keyValue.Split(',');

			int areaID = int.Parse(keyValues[0]);
			int shippingID = int.Parse(keyValues[1]);

			ShippingPriceDB priceDB = new ShippingPriceDB();
			TextBox txtExpression = (TextBox)dgShippingPrice.Items[e.Item.ItemIndex].FindControl("txtExpression");
			if( CheckExpression( txtExpression.Text ) )
				priceDB.UpdateShippingPrice( areaID,shippingID,txtExpression.Text );
			else
				Response.Write("Formula<font color=red>" + Server.HtmlEncode(txtExpression.Text) +"</font>Does not conform to the requirement, this recording has not  renewed<br>" );
		}
	}
}
