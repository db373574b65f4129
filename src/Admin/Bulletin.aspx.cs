/*
 * Lists bulletins, which are stored as articles, with a keyword search and a delete action on each
 * row. Access needs "Bulletin" in the admin's power string.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin {
	/// <summary>
	/// Bulletin 的摘要说明。
	/// </summary>
	public class Bulletin : System.Web.UI.Page {
		protected System.Web.UI.WebControls.TextBox txtKeyword;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.DataGrid dgList;
		ArticleDB articleDB = new ArticleDB();
	    
		private void Page_Load(object sender, System.EventArgs e) {
			// 在此处放置用户代码以初始化页面
			AdminDB admin_db = new AdminDB();
			if(admin_db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Bulletin") < 0) {
				// 没有此权限，返回
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if(!IsPostBack) Bind();
		}
	    
		private void Bind() {
			// The trimmed keyword box text is the search filter, and the search button only
			// rebinds with it.
			OleDbDataReader dr = articleDB.GetArticles(this.txtKeyword.Text.Trim(), 1, 1, "desc");
			dgList.DataSource = dr;
			dgList.DataBind();
			// The reader is closed after DataBind has consumed it. The hover colours can only be
			// attached once the rows exist.
			dr.Close();
			for(int i=0;i<dgList.Items.Count;i++) {
				dgList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
			}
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
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSearch_Click(object sender, System.EventArgs e) {
			Bind();
		}

		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			// DataKeys gives the clicked row's article ID, and the grid is rebound after the
			// delete.
			int bulletinID = int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString());
			articleDB.DeleteArticle(bulletinID);
			Bind();
		}
	}
}
