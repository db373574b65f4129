/*
 * Lists, adds and deletes filtered IP entries in a paged grid. After the Power check for "IP", the
 * grid is bound on the first load and rebound after each add, delete or page change, each time
 * through BinddgList with a fresh FiltrateIPDB.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// FiltrateIP 的摘要说明。
	/// </summary>
	public class FiltrateIP : Page
	{
		protected System.Web.UI.WebControls.TextBox txtIP;
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.WebControls.DataGrid dgList;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//Check the manager authority
			AdminDB db = new AdminDB();
			// Any Power string containing "IP" passes; otherwise Response.End stops the request.
			if (db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("IP") < 0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));		
				Response.End();
			}
			if(!Page.IsPostBack)
				BinddgList();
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
		///单击此处以编辑代码
		/// </summary>
		private void InitializeComponent()
		{
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.dgList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgList_PageIndexChanged);
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		private void BinddgList()
		{
			FiltrateIPDB myFiltrateIP=new FiltrateIPDB();
			OleDbDataReader dr;
			dr=myFiltrateIP.GetFiltrateIPs();
			dgList.DataSource = dr;
			// The reader is closed before the hover loop, also when DataBind throws; the grid
			// rows already exist once DataBind has run.
			try
			{
				dgList.DataBind();
			}
			finally
			{
				dr.Close();
			}
			for (int i = 0; i < dgList.Items.Count; i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}
		
		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			// Only empty input is refused; the trimmed text is stored as typed.
			if(txtIP.Text.Trim()=="")
			{
				Response.Write(WebUtils.ShowMsg("IP Cannot be spatial!"));
				return;
			}
			FiltrateIPDB myFiltrateIP=new FiltrateIPDB();
			myFiltrateIP.AddFiltrateIP(txtIP.Text.Trim());
			Response.Write(WebUtils.ShowMsg("Increases successfully!"));
			BinddgList();
		}
		#region 翻页时发生事件
		private void dgList_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
		{
			// The new page index must be set before rebinding, since DataBind renders the current
			// page.
			dgList.CurrentPageIndex = e.NewPageIndex;
			BinddgList();
		}
		#endregion
		#region 删除子目录
		private void dgList_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			FiltrateIPDB myFiltrateIP=new FiltrateIPDB();
			// The row's data key is the entry ID.
			myFiltrateIP.DeleteFiltrateIP(Int32.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
			// If the rebind after a delete throws, the page index steps back and the grid is bound
			// again outside the try. For example index 2 becomes 1, while index 1 goes to 0
			// through the else branch.
			try
			{
				BinddgList();
			}
			catch
			{
				if(dgList.CurrentPageIndex > 1)
					dgList.CurrentPageIndex=dgList.CurrentPageIndex-1;
				else
					dgList.CurrentPageIndex=0;
				BinddgList();
			}
		}
		#endregion
	
	}
}
