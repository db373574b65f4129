/*
 * Runs other pages in-process with Server.Execute, writing their output into the current response.
 * Most targets sit under "Template/<TemplateFolder>/", so the site's chosen template set decides
 * which files run. Page_Load loads the system configuration that supplies TemplateFolder. Trans
 * and TransFile read it, so they depend on Page_Load having run; before that they use the folder
 * of a default ConfigDetails. Trans maps a short key to a fixed file name and falls back to using
 * the key itself. TransFile takes the file name directly.
 */
namespace MeltaRo.WebUI 
{
	using System;
	using System.Web;

	/// <summary>
	///		TempTran 模板转移功能的类，通过调用模板文件件的相关文件进行转移
	/// </summary>

	public class TempTrans : System.Web.UI.Page
	{
		/// <summary>
		/// 页面装载入口函数
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			// This replaces the default config from the field initializer, so TemplateFolder comes
			// from the stored system settings.
			MeltaRo.Utility.ConfigDB db=new MeltaRo.Utility.ConfigDB();
			config=db.GetSystemConfig();
		}
		/// <summary>
		/// 转移模板的函数
		/// </summary>
		/// <param name="page">模板文件的名称</param>
		public void TransFile(string page)
		{
			// The page argument is appended unchanged, so it must include the extension and any
			// subfolder, such as "Modules/Poll.aspx".
			Server.Execute("Template/"+config.TemplateFolder+"/"+page);

		}

		/// <summary>
		/// 转移模板到模板的函数
		/// </summary>
		/// <param name="type">模板的文件名称</param>
		public void Trans(string type)	
		{
			// The folder is read once so that every case below uses the same value.
			string templatefolder=config.TemplateFolder;
			// Trimming and lowercasing let "Show " or "SHOW" match the "show" case. The fallback
			// case uses the untrimmed, original-case string.
			switch(type.Trim().ToLower())
			{
				// "temp" is the only case that runs a page outside the template folder: the
				// application's own Default.aspx.
				case "temp":			//temp.aspx
					Server.Execute("Default.aspx");
					break;
				case "default":			//Default.aspx
					Server.Execute("Template/"+templatefolder+"/Default.aspx");
					break;
				// "index" is an alias for "default", and both run the template's Default.aspx.
				case "index":			//Default.aspx
					Server.Execute("Template/"+templatefolder+"/Default.aspx");
					break;
				// The keys from "list" through "hotproducts" run pages at the top level of the
				// template folder. The mixed-case file names are fixed here, whatever the case of
				// the key.
				case "list":			//list.aspx
					Server.Execute("Template/"+templatefolder+"/list.aspx");
					break;
				case "category":		//category.aspx
					Server.Execute("Template/"+templatefolder+"/category.aspx");
					break;
				case "listother":		//listother.aspx
					Server.Execute("Template/"+templatefolder+"/listother.aspx");
					break;
				case "show":			//show.aspx
					Server.Execute("Template/"+templatefolder+"/show.aspx");
					break;
				case "bulletin":		//bulletin.aspx
					Server.Execute("Template/"+templatefolder+"/bulletin.aspx");
					break;
				case "changepw":		//changepw.aspx
					Server.Execute("Template/"+templatefolder+"/ChangePW.aspx");
					break;
				case "guest":			//guest.aspx
					Server.Execute("Template/"+templatefolder+"/Guest.aspx");
					break;
				case "helplist":		//helplist.aspx
					Server.Execute("Template/"+templatefolder+"/HelpList.aspx");
					break;
				case "links":			//links.aspx
					Server.Execute("Template/"+templatefolder+"/Links.aspx");
					break;
				case "membercenter":	//membercenter.aspx
					Server.Execute("Template/"+templatefolder+"/MemberCenter.aspx");
					break;
				case "memberregister":	//memberregister.aspx
					Server.Execute("Template/"+templatefolder+"/MemberRegister.aspx");
					break;
				case "myadvancepayment"://myadvancepayment.aspx
					Server.Execute("Template/"+templatefolder+"/MyAdvancePayment.aspx");
					break;
				case "myfavorite":		//myfavorite.aspx
					Server.Execute("Template/"+templatefolder+"/MyFavorite.aspx");
					break;
				case "myinfo":			//myinfo.aspx
					Server.Execute("Template/"+templatefolder+"/MyInfo.aspx");
					break;
				case "myorders":		//myorders.aspx
					Server.Execute("Template/"+templatefolder+"/MyOrders.aspx");
					break;
				case "news":			//news.aspx
					Server.Execute("Template/"+templatefolder+"/News.aspx");
					break;
				case "newsdetail":		//newsdetail.aspx
					Server.Execute("Template/"+templatefolder+"/NewsDetail.aspx");
					break;
				case "newslist":		//newslist.aspx
					Server.Execute("Template/"+templatefolder+"/NewsList.aspx");
					break;
				case "login":			//login.aspx
					Server.Execute("Template/"+templatefolder+"/Login.aspx");
					break;
				case "search":			//search.aspx
					Server.Execute("Template/"+templatefolder+"/Search.aspx");
					break;
				case "linkadd":			//linkadd.aspx
					Server.Execute("Template/"+templatefolder+"/LinkAdd.aspx");
					break;
				case "orderfeedback":	//orderfeedback.aspx
					Server.Execute("Template/"+templatefolder+"/OrderFeedback.aspx");
					break;
				case "memberlostpass":	//memberlostpass.aspx
					Server.Execute("Template/"+templatefolder+"/MemberLostpass.aspx");
					break;
				case "commendproducts":	//commendproducts.aspx
					Server.Execute("Template/"+templatefolder+"/CommendProducts.aspx");
					break;
				case "newproducts":		//newproducts.aspx
					Server.Execute("Template/"+templatefolder+"/NewProducts.aspx");
					break;
				case "specialproducts":	//specialproducts.aspx
					Server.Execute("Template/"+templatefolder+"/SpecialProducts.aspx");
					break;
				case "hotproducts":	//hotproducts.aspx
					Server.Execute("Template/"+templatefolder+"/HotProducts.aspx");
					break;
				// Keys starting with "modules" run pages in the template's Modules subfolder. The
				// prefix is dropped, so "modulespoll" runs Modules/Poll.aspx.
				case "modulesloginform"://loginform.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/LoginForm.aspx");
					break;
				case "modulesnewproduct"://newproduct.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/NewProduct.aspx");
					break;
				// "modulesbulletin" and "bulletin" run different pages: Modules/Bulletin.aspx and
				// the top-level bulletin.aspx.
				case "modulesbulletin":	//bulletin.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/Bulletin.aspx");
					break;
				case "modulescatnav":	//catnav.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/CatNav.aspx");
					break;
				case "modulescommendproduct"://commendproduct.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/CommendProduct.aspx");
					break;
				case "modulesheader":	//header.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/Header.aspx");
					break;
				case "moduleshelper":	//helper.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/Helper.aspx");
					break;
				case "moduleshotproduct"://hotproduct.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/HotProduct.aspx");
					break;
				case "modulesleftnav":	//leftnav.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/LeftNav.aspx");
					break;
				case "moduleslink":		//link.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/Link.aspx");
					break;
				case "modulesmembermenu"://membermenu.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/MemberMenu.aspx");
					break;
				case "modulesnavbar"://navbar.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/NavBar.aspx");
					break;
				case "modulesnewslist":	//newslist.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/NewsList.aspx");
					break;
				case "modulespoll":		//poll.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/Poll.aspx");
					break;
				case "modulessmallcart":	//smallcart.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/SmallCart.aspx");
					break;
				case "modulesleftnavtop2level":	//leftnavtop2level.aspx
					Server.Execute("Template/"+templatefolder+"/Modules/LeftNavTop2Level.aspx");
					break;
				// An unmatched key is used as the file name with no extension added. For example,
				// "Cart.aspx" lowercases to "cart.aspx", matches no case, and runs
				// "Template/<folder>/Cart.aspx".
				default:
					Server.Execute("Template/"+templatefolder+"/"+type);
					break;
			}
		}
		#region 加载层模板数

		/// <summary>
		/// 当前系统参数
		/// </summary>
		public	MeltaRo.Utility.ConfigDetails config=new MeltaRo.Utility.ConfigDetails();
		#endregion
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs, so the handler is in
		/// place when Load fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
