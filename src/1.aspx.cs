/*
 * Fills dListParent with the top-level shipping areas on every request, whether or not it is a
 * postback. When the query string carries parent_id, the sub-areas of that parent are written
 * straight into the response as text rather than into a control. When it carries num, twice that
 * number is written after them. Both values are parsed with int.Parse, so a non-numeric value
 * throws FormatException.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace MeltaRo.WebUI
{
	/// <summary>
	/// WebForm1 的摘要说明。
	/// </summary>
	public class WebForm1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.LinkButton LinkButton1;
		protected System.Web.UI.WebControls.LinkButton LinkButton2;
		protected System.Web.UI.WebControls.DropDownList dListParent;
		protected System.Web.UI.WebControls.DropDownList dListChild;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Button Button1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			BindDrop();
			// This runs after BindDrop, so any sub-area text comes before the number. For example,
			// num=21 writes "42".
			if(Request.QueryString["num"] != null)
				Response.Write((2*int.Parse(Request.QueryString["num"])).ToString());
		}

		private void BindDrop()
		{
			BindParent();
			if (Request.QueryString["parent_id"] != null)
				BindChild(int.Parse(Request.QueryString["parent_id"]));
		}

		/// <summary>
		/// Clears dListParent before refilling it, so repeated loads replace the items instead of
		/// adding to them.
		/// </summary>
		private void BindParent()
		{
			Utility.ShippingAreaDB shippingArea = new Utility.ShippingAreaDB();
			OleDbDataReader reader = shippingArea.GetTopShippingAreas();

			dListParent.Items.Clear();
			try
			{
				while(reader.Read())
				{
					// Column 0 must be an integer and becomes the item value; column 1 must be a
					// string and becomes the display text. A null name makes GetString throw.
					ListItem li = new ListItem(reader.GetString(1),reader.GetInt32(0).ToString());
					dListParent.Items.Add(li);
				}
			}
			finally
			{
				// The finally block closes the reader even when Read or GetString throws partway
				// through the rows.
				reader.Close();
			}
		}
		private void BindChild(int parentID)
		{
			string strList = "";
			Utility.ShippingAreaDB shippingArea = new Utility.ShippingAreaDB();
			OleDbDataReader reader = shippingArea.GetSubAreas(parentID);
			dListChild.Items.Clear();
			while(reader.Read())
			{
				// Every row adds a leading comma, so the text always starts with one. Rows (3,"A")
				// and (4,"B") give ",3|A,4|B", and no rows writes an empty string.
				strList = strList + "," + reader[0] +"|" + reader[1];
			}
			reader.Close();

			Response.Write(strList);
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
