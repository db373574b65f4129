/*
 * Lists the links of the type named in the query string in a grid, after checking that the current
 * admin's power text contains "Link". The grid calls GetVisibility and GetLogo for each row. Its
 * delete command removes a link by its data key and rebinds, so every change is redrawn from the
 * database.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class Link : System.Web.UI.Page {
		protected System.Web.UI.WebControls.DataGrid dgList;
		LinkDB linkDB=new LinkDB();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限验证
			AdminDB adminDB=new AdminDB();
			int loginID = WebUtils.CurrentUser.MemberID;

			AdminDetails adminDetails=adminDB.GetAdminDetailsFromMemberID(loginID);
			// A plain substring test on the power text. When it fails, the message and redirect
			// script are written and Response.End stops the page before any binding.
			if(adminDetails.Power.IndexOf("Link")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if(!IsPostBack)
				Bind();
		}
		private void Bind()
		{
			//dgList页面使用dg绑定
			OleDbDataReader reader=linkDB.GetLinks(Request.QueryString["type"]);
			dgList.DataSource=reader;
			dgList.DataBind();
			// The reader is closed only after DataBind has read every row into the grid items; the
			// hover colours are then added to those items.
			reader.Close();
			for(int i=0;i<dgList.Items.Count;i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}
		//计算列visible
		public string GetVisibility(string sort,string type)
		{
			string returnStr="visible";
			// The row's sort is compared with GetSort for the same type. "U" is hidden on the row
			// that matches the "asc" value and "D" on the one that matches "desc", and everything
			// else stays "visible".
			if(type=="U" && Int32.Parse(sort)==linkDB.GetSort(Request.QueryString["type"],"asc"))
				returnStr="hidden";
			if(type=="D" && Int32.Parse(sort)==linkDB.GetSort(Request.QueryString["type"],"desc"))
				returnStr="hidden";
			return returnStr;
		}
		//计算列 logo加<a></a>
		public string GetLogo(string url,string logo)
		{
			string returnStr="";
			// An empty logo gives an empty cell; otherwise both url and logo are HTML-encoded into
			// a linked image.
			if(logo!="")
				returnStr="<a href='"+HttpUtility.HtmlEncode(url)+"' target=_blank><img src='"+HttpUtility.HtmlEncode(logo)+"' border='0'></a>";
			return returnStr;
		}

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
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// 删除友情链接
			int linkID=Int32.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString());
			linkDB.DeleteLink(linkID);
			Bind();
		}
	}
}
