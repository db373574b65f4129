/*
 * Admin page that lists, adds, edits and deletes shipping areas, which are kept as a tree of
 * parent and child areas. On first load, the query-string Action picks the mode. Manage fills the
 * grid by walking the tree from parent 0. Add and Modify fill the parent drop-down from the top
 * areas, where value 0 means the area is itself a top area. Saving reads Action again, so the URL
 * that loaded the form decides whether the save inserts or updates. A grid delete removes the
 * row's area by its data key and rebuilds the grid.
 */
using System;
using System.Data;
using System.Text;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class ShippingArea : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.DataGrid dgShippingArea;
		/// <summary>
		/// Parent choice for the form; the item with value "0" stands for no parent.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlArea;
		/// <summary>
		/// Shows why the parent list is locked when a top area already has sub-areas.
		/// </summary>
		protected System.Web.UI.WebControls.Label lblNotify;
		protected System.Web.UI.WebControls.TextBox txtCode;
		protected System.Web.UI.WebControls.Button btnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Fields are filled only on the first request; on postback, view state keeps them for
			// the save handler to read.
			if( !IsPostBack )
			{
                // With no Action, nothing is bound and lblAction keeps its markup text.
                if( Request.QueryString["Action"] != null )
                {
                    ShippingAreaDB areaDB = new ShippingAreaDB();
                    // The value is trimmed, and any other value falls to the default branch.
                    switch( Request.QueryString["Action"].Trim() )
                    {
                        case "Manage":
                            lblAction.Text = "Shipping Area Manage";
                            BindShippingArea();
                            break;

                        case "Add":
                            lblAction.Text = "Shipping Area Add";

                            // In this reader, column 0 is the area id and column 1 its name; it is
                            // closed after the loop.
                            OleDbDataReader areaReader = areaDB.GetTopShippingAreas();
                            ddlArea.Items.Clear();
                            ListItem firstTop = new ListItem("As level of areas", "0");
                            ddlArea.Items.Add(firstTop);
                            while( areaReader.Read() )
                            {
                                ListItem lstItem = new ListItem(areaReader.GetString(1), areaReader.GetInt32(0).ToString());
                                ddlArea.Items.Add(lstItem);
                            }
                            areaReader.Close();
                            break;

                        case "Modify":
                            lblAction.Text = "Shipping Area Edit";

                            // int.Parse throws if ShippingAreaID is missing or not a number.
                            ShippingAreaDetails areaDetails = areaDB.GetShippingAreaDetails( int.Parse(Request.QueryString["ShippingAreaID"]) );
                            txtName.Text = areaDetails.Name;
                            txtCode.Text = areaDetails.Code;

                            OleDbDataReader areaReader2 = areaDB.GetTopShippingAreas();
                            ddlArea.Items.Clear();
                            ListItem firstTop2 = new ListItem("As level of areas", "0");
                            ddlArea.Items.Add(firstTop2);
                            while( areaReader2.Read() )
                            {
                                ListItem lstItem2 = new ListItem(areaReader2.GetString(1), areaReader2.GetInt32(0).ToString());
                                ddlArea.Items.Add(lstItem2);
                                // Preselects the current parent; for a top area, ParentID 0
                                // matches no top-area row here, so the first item, "0", stays
                                // selected.
                                if( areaDetails.ParentID == areaReader2.GetInt32(0) )
                                    lstItem2.Selected = true;
                            }
                            areaReader2.Close();

                            // A top area that already has sub-areas cannot be moved under another
                            // area, so its parent list is disabled.
                            if( areaDetails.ParentID == 0 )//有子类的省份不允许修改父级地区
                            {
                                int count = areaDB.GetSubAreaCount(areaDetails.ShippingAreaID);
                                if( count > 0 )
                                {
                                    ddlArea.Enabled = false;
                                    lblNotify.Text = " * This area has the subclass area, only can take level of areas";
                                }
                            }

                            txtDescription.Text = areaDetails.Description;
                            break;

                        default:
                            lblAction.Text = "<font color=red>Illegal operation</font>";
                            break;
                    }
                }
			}
		}

		/// <summary>
		/// Builds a flat table in tree order, binds it to the grid, then adds hover colours to each
		/// row.
		/// </summary>
		private void BindShippingArea()
		{
			DataTable dtShippingArea = new DataTable();
			dtShippingArea.Columns.Add( new DataColumn("ShippingAreaID",typeof(int)));
			dtShippingArea.Columns.Add( new DataColumn("Name",typeof(string)));
			dtShippingArea.Columns.Add( new DataColumn("Code",typeof(string)));
			dtShippingArea.Columns.Add( new DataColumn("Description",typeof(string)));			

			// Starting at parent 0 gives the top areas; each is followed by its own children. For
			// example, top area A with children B and C gives the rows A, ├B, ├C.
			BindSubAreasToDataTable(0,dtShippingArea);

			dgShippingArea.DataSource = dtShippingArea.DefaultView;
			dgShippingArea.DataBind();
			// DataBind has already built the grid items, so clearing the table afterwards does not
			// empty the grid.
			dtShippingArea.Clear();

			for( int i = 0;i < dgShippingArea.Items.Count;i++ )
			{
				dgShippingArea.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgShippingArea.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}

		/// <summary>
		/// Recursive, depth first: after adding a row, it reads that area's children before moving
		/// on, so the outer reader stays open while each child's reader is read.
		/// </summary>
		private void BindSubAreasToDataTable(int parentID, DataTable dtAreas)
		{
			ShippingAreaDB areaDB = new ShippingAreaDB();
			OleDbDataReader reader = areaDB.GetSubAreas(parentID);
			try
			{
				while( reader.Read() )
				{
					DataRow dataRow = dtAreas.NewRow();
                    dataRow[0] = reader.GetInt32(0);
                    // Column 3 is the parent id; 0 marks a top area, shown plain, while any other
                    // row gets one indent prefix whatever its depth.
                    if (reader.GetInt32(3) == 0)  //省份标题
                        dataRow[1] = reader.GetString(1);
                    else
                        dataRow[1] = "　├" + reader.GetString(1);
					// GetValue(...).ToString() turns a DBNull code into an empty string instead of
					// throwing.
					dataRow[2] = reader.GetValue(2).ToString();;
                    dataRow[3] = reader.GetString(4);
					dtAreas.Rows.Add(dataRow);

					//累加调用，得到下级地区  
					BindSubAreasToDataTable( reader.GetInt32(0), dtAreas);
				}
			}
			finally
			{
				// The finally block closes this level's reader even when a nested call throws.
				reader.Close();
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
			this.dgShippingArea.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgShippingArea_DeleteCommand);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect( "ShippingArea.aspx?Action=Manage" );
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
            if (Request.QueryString["Action"] != null)
            {
                // Only the name is required; the check looks at the untrimmed text, while the
                // values saved below are trimmed.
                if (txtName.Text == "")
                    Response.Write( WebUtils.ShowMsg("The local name must fill in") );
                else
                {
                    ShippingAreaDB areaDB = new ShippingAreaDB();

                    // Stays 0 unless the Add or Modify branch runs; a result above 0 counts as
                    // saved.
                    int success = 0;
                    switch (Request.QueryString["Action"].Trim())
                    {
                        case "Add":
                            success = areaDB.AddShippingArea(txtName.Text.Trim(), txtCode.Text.Trim(), int.Parse(ddlArea.SelectedValue.Trim()), txtDescription.Text.Trim());
                            break;

                        case "Modify":
                            // Refuses an area chosen as its own parent: editing area 7 with parent
                            // 7 stops here before any update.
                            if (int.Parse(Request.QueryString["ShippingAreaID"].Trim()) == int.Parse(ddlArea.SelectedValue.Trim()))
                            {
                                Response.Write(WebUtils.ShowMsg("Cannot take own sub- area, please rechoose！"));
                                return;
                            }

                            success = areaDB.UpdateShippingArea(int.Parse(Request.QueryString["ShippingAreaID"].Trim()), txtName.Text.Trim(), txtCode.Text.Trim(), int.Parse(ddlArea.SelectedValue.Trim()), txtDescription.Text.Trim());
                            break;

                        default:
                            break;
                    }

                    // On success, it writes a message and then a client-side redirect to the list;
                    // otherwise it writes the returned number.
                    if (success > 0)
                    {
                        Response.Write( WebUtils.ShowMsg("Save Success") );
                        Response.Write( WebUtils.Redirect("ShippingArea.aspx?Action=Manage") );
                    }
                    else
                        Response.Write( success.ToString() );
                }
            }
		}

		private void dgShippingArea_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// DataKeys is indexed by the clicked row's position and holds that row's area id.
			int shippingAreaID = int.Parse( dgShippingArea.DataKeys[e.Item.ItemIndex].ToString() );
			ShippingAreaDB areaDB = new ShippingAreaDB(  );

			areaDB.DeleteShippingArea( shippingAreaID );

			// Rebinding rebuilds the tree from the database so the deleted row disappears.
			BindShippingArea();
		}
	}
}
