/*
 * Loads the system config and the current admin's record on each request, for the navigation
 * markup to read through its public fields. That markup calls GetUrl and IsPowerIncluded to build
 * links and decide which sections to show.
 */
using System;

using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class Left : System.Web.UI.Page {
		public ConfigDetails config=new ConfigDetails();
		public AdminDetails admin=new AdminDetails();
		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB configDB=new ConfigDB();
			config=configDB.GetSystemConfig();
			AdminDB adminDB=new AdminDB();
			
			admin = adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);


		}
		public string GetUrl(string url)
		{
			// An empty URL falls back to VisitStat.aspx.
			if(url=="")
				return "VisitStat.aspx";
			else
				return url;
		}public bool IsPowerIncluded(string power)
		 {
			 // Whole-token match over the pipe-delimited power text, the same as the power editing
			 // page uses. For example, "Link|" matches "Link" but not "Lin".
			 if(("|" + admin.Power + "|").IndexOf("|" + power + "|")>=0)
				 return true;
			 else
				 return false;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
