/*
 * Lists the products fetched with the "SpecialOffer" filter, one page at a time, with page links,
 * previous/next links and a jump-to-page button. Page_Load loads the system configuration into
 * config on every request. When caching is on, it also sets public cache headers tied to a cache
 * file. BindProductList, GetAliPayButton and btnGo_Click all read config, so they rely on
 * Page_Load having run first. Until then they see a default ConfigDetails. The config.html setting
 * picks the link style: when it is empty, links use a Page query string; otherwise they use names
 * of the form "SpecialProducts-N.<html>".
 */
namespace MeltaRo.WebUI 
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	/// <summary>
	///		SpecialProducts 的摘要说明。
	/// </summary>
	public class SpecialProducts : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList dlProducts;
		protected System.Web.UI.WebControls.HyperLink hplPrev;
		protected System.Web.UI.WebControls.Label lbPage;
		protected System.Web.UI.WebControls.HyperLink hplNext;
		protected System.Web.UI.WebControls.Label lblTotalPage;
		protected System.Web.UI.WebControls.Label lblCurrentPage;
		protected System.Web.UI.WebControls.TextBox txtGOPage;
		protected System.Web.UI.WebControls.Button btnGo;

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The settings are loaded again on every request, replacing the default ConfigDetails
			// from the field initializer.
			MeltaRo.Utility.ConfigDB ConfigDB=new MeltaRo.Utility.ConfigDB();
			config=ConfigDB.GetSystemConfig();
			if(config.UseCache) 
			{
				// Any exception during cache setup is swallowed, so the page still renders.
				// Settings applied before the failure stay in effect.
				try
				{
					// The path is the application base directory, then the CachePath app setting,
					// then "allpages.txt". Forward slashes become backslashes so it forms a
					// Windows file path.
					string cacheFile=AppDomain.CurrentDomain.BaseDirectory+System.Configuration.ConfigurationSettings.AppSettings["CachePath"]+"allpages.txt";
					// With this dependency, a change to allpages.txt invalidates the cached
					// response before CacheTime runs out.
					Response.AddFileDependency(cacheFile.Replace("/","\\"));
					Response.Cache.SetExpires(System.DateTime.Now.AddSeconds(config.CacheTime));
					Response.Cache.SetCacheability(HttpCacheability.Public);
					Response.Cache.SetETagFromFileDependencies();
					Response.Cache.SetLastModifiedFromFileDependencies();
				}
				catch
				{
				}
			}
		}
        public string GetResourceString(string str)
        {
            return MeltaRo.Utility.WebUtils.GetString(str);
        }

        /// <summary>
        /// Blank or whitespace-only cssMember falls back to defaultCss.
        /// </summary>
        public string GetFrameCss(string cssMember, string defaultCss)
        {
            if (cssMember.Trim() == "")
                return defaultCss;
            else
                return cssMember;
        }

        /// <summary>
        /// A non-blank picture path gives an img tag with the title as alt text. Otherwise the
        /// title is shown as text in a span of class tt.
        /// </summary>
        public string GetTitlePic(string picMember, string title)
        {
            string titlepic;
            if (picMember.Trim() != "")
                titlepic = "<img src=" + picMember + " border=0 alt=" + title + ">";
            else
                titlepic = "<span class=tt>" + title + "</span>";
            return titlepic;
        }

        /// <summary>
        /// When AliPayOpen is false this returns an empty string, so the template renders nothing.
        /// </summary>
        public string GetAliPayButton(string pid)
        {
            if (config.AliPayOpen)
                return "<a href='AliPay.aspx?Pid=" + pid + "' target=_blank><img src='upload/alipay_buttons/" + config.AliPayButtonImage + "' border=0></a>";
            else
                return "";
        }
		
		
		public void BindProductList()
		{
			// GetTotalPage divides by this value, so a page size of 0 throws
			// DivideByZeroException.
			int pagesize=config.ProductPageSize;
			MeltaRo.Utility.ProductDB productdb=new MeltaRo.Utility.ProductDB();
			DataTable dt=productdb.GetProducts("","","","0","SpecialOffer","").Tables[0];
			
			// With no rows, the else branch binds the empty table and writes placeholder labels.
			if(dt.Rows.Count!=0)
			{
				
				PagedDataSource pds=new PagedDataSource();
				pds.DataSource=dt.DefaultView;
				pds.AllowPaging=true;
				pds.PageSize=pagesize;
				
				int cpnum;
				// Page is 1-based in the URL and is 1 when missing, not a number or below 1, while
				// CurrentPageIndex is 0-based. The key is read case-insensitively, which lets
				// btnGo_Click send "page".
				if(!int.TryParse(Request.QueryString["Page"],out cpnum) || cpnum<1)
					cpnum=1;

				pds.CurrentPageIndex=cpnum-1;
				lblTotalPage.Text="<b>"+GetTotalPage(dt.Rows.Count,pagesize)+"</b> Pages,<b>"+dt.Rows.Count.ToString()+"</b> Products";
				string currentCount="0 - 0";				
				if(dt.Rows.Count!=0)
				{
					// Example with pagesize 10 and 25 rows: page 2 gives "11 - 20". Page 3 gives
					// "21 - 25", because 30 is not below 25.
					if(cpnum*pagesize<dt.Rows.Count)
						currentCount=((cpnum-1)*pagesize+1).ToString()+" - "+(cpnum*pagesize).ToString();
					else
						currentCount=((cpnum-1)*pagesize+1).ToString()+" - "+dt.Rows.Count;
				}
				lblCurrentPage.Text=currentCount;
				string pagelink="";
				// The current page is bold and unlinked. From page 5 on, the links cover pages
				// cpnum-4 to cpnum+5, so page 7 shows pages 3 to 12. Below page 5, the links cover
				// pages 1 to 10.
				for(int k=0;k<GetTotalPage(dt.Rows.Count,pagesize);k++)
				{
					if(k+1==cpnum)
					{
						pagelink=pagelink+"<b>"+(k+1).ToString()+"</b>  ";
					}
					else
					{
						if (cpnum>=5)
						{
							if (k>cpnum-6 && k<(cpnum+5))
							{
								if(config.html=="")
									pagelink=pagelink+"<a href='SpecialProducts.aspx?Page="+(k+1).ToString()+"'>"+(k+1).ToString()+"</a>  ";
								else
									pagelink=pagelink+"<a href='SpecialProducts-"+(k+1).ToString()+"."+config.html+"'>"+(k+1).ToString()+"</a>  ";
							}
						}
						else
						{
							if(k<10)
							{
								if(config.html=="")
									pagelink=pagelink+"<a href='SpecialProducts.aspx?Page="+(k+1).ToString()+"'>"+(k+1).ToString()+"</a>  ";
								else
									pagelink=pagelink+"<a href='SpecialProducts-"+(k+1).ToString()+"."+config.html+"'>"+(k+1).ToString()+"</a>  ";
							}
						}
					}
				}
				lbPage.Text=pagelink;

				// The first page gets only a next link, the last page only a previous link, and
				// middle pages get both. A single page gets neither.
				if(pds.IsFirstPage)
				{
					if(!pds.IsLastPage)
						if(config.html=="")
                            hplNext.NavigateUrl = Request.FilePath + "?Page=" + Convert.ToString(cpnum + 1);
						else
                            hplNext.NavigateUrl = "/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "SpecialProducts-" + Convert.ToString(cpnum + 1) + "." + config.html;
				}
				else if(!pds.IsFirstPage && !pds.IsLastPage)
				{
					if(config.html=="")
					{
                        hplPrev.NavigateUrl = Request.FilePath + "?Page=" + Convert.ToString(cpnum - 1);
                        hplNext.NavigateUrl = Request.FilePath + "?Page=" + Convert.ToString(cpnum + 1);
					}
					else
					{
                        hplPrev.NavigateUrl = "/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "SpecialProducts-" + Convert.ToString(cpnum - 1) + "." + config.html;
                        hplNext.NavigateUrl = "/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "SpecialProducts-" + Convert.ToString(cpnum + 1) + "." + config.html;
					}
				}
				else
				{
					if(config.html=="")
						hplPrev.NavigateUrl=Request.FilePath+"?Page="+System.Convert.ToString(cpnum-1);
					else
                        hplPrev.NavigateUrl = "/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "SpecialProducts-" + Convert.ToString(cpnum - 1) + "." + config.html;
				}
				// Binding the PagedDataSource makes the DataList show only the rows of
				// CurrentPageIndex.
				dlProducts.DataSource=pds;
				dlProducts.DataBind();
			}
			else
			{
				dlProducts.DataSource=dt;
				dlProducts.DataBind();
				lblCurrentPage.Text="0 - 0";
				lblTotalPage.Text="0页";
				lbPage.Text="<b>1</b> ";
			}
		}
		/// <summary>
		/// This is ceiling division. For example, 25 rows at 10 per page give 3 pages, and 20 rows
		/// give 2.
		/// </summary>
		int GetTotalPage(int count,int page)
		{
			int totalpage;
			if(count%page==0)
				totalpage=count/page;
			else
				totalpage=count/page+1;
			return totalpage;
		}
        /// <summary>
        /// A new CurrencyDB is created on each call to read the default currency sign.
        /// </summary>
        public string GetCurrency()
        {
            MeltaRo.Utility.CurrencyDB currencydb = new MeltaRo.Utility.CurrencyDB();
            return currencydb.GetDefaultCurrencySign();
        }
        
		/// <summary>
		/// InitializeComponent attaches the Load and Click handlers, which must happen before those
		/// events fire.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.btnGo.Click+=new EventHandler(btnGo_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#region 加载层模板数

		/// <summary>
		/// 当前系统参数
		/// </summary>
		public	MeltaRo.Utility.ConfigDetails config=new MeltaRo.Utility.ConfigDetails();
		#endregion

		/// <summary>
		/// The typed text is only trimmed here. A value that is not a number, or is below 1, makes
		/// BindProductList fall back to page 1.
		/// </summary>
		private void btnGo_Click(object sender, EventArgs e)
		{
			string url="";
			if(config.html=="")
				url="SpecialProducts.aspx?page="+txtGOPage.Text.Trim();
			else
				url="SpecialProducts-"+txtGOPage.Text.Trim()+"."+config.html;
            // The URL is rooted at "/" plus the ShopFolder app setting.
            Context.Response.Redirect("/" + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + url);
		}
		

	}
}
