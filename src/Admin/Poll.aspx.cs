/*
 * Lists polls in a grid for admins whose Power text contains "Poll" and deletes the poll behind a
 * row's delete command, rebinding the grid afterwards. Bind and the delete handler both use the
 * one pollDB instance created with the page.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using MeltaRo;
using MeltaRo.Utility;


namespace MeltaRo.WebUI.Admin
{
	public class Poll : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgList;
		PollDB pollDB=new PollDB();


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
			this.dgList.DeleteCommand += new DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminApply=new AdminDB();
			if(adminApply.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Poll")<0)
			{
				this.Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction，Please to Administartor application"));
				this.Response.Write(WebUtils.Redirect("Main.aspx"));
				this.Response.End();
			}

			if(!IsPostBack)
			{
				Bind();
			}
		}

		#region Main method

		private void Bind()
		{
		
			// The reader is closed right after DataBind, which has already copied every row into
			// the grid.
			OleDbDataReader dataReader=pollDB.GetPolls();
			dgList.DataSource=dataReader;
			dgList.DataBind();
			dataReader.Close();

			//添加鼠标事件
			for(int i=0; i<dgList.Items.Count; i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}

		#endregion

		//删除调查记录
		private void dgList_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			// The poll ID comes from the grid's DataKeys at the clicked row's position on the
			// current page.
			pollDB.DeletePoll(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
			Bind();
		}
	}
}
