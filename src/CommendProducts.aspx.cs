/*
 * Shows the paged list of commended products. Page_Load reads the system configuration on every
 * request and, when caching is on, ties the response cache to a shared file. BindProductList pages
 * the product table by the Page query value and builds the page-number links, counters and
 * previous/next links. When config.html is empty the links read CommendProducts.aspx?Page=N;
 * otherwise they read CommendProducts-N plus that extension under the ShopFolder setting, and
 * btnGo_Click redirects using the same two forms.
 */
namespace MeltaRo.WebUI
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Configuration;
    using MeltaRo.Utility;

    public class CommendProducts : System.Web.UI.Page
    {
        public ConfigDetails config=new ConfigDetails();

        #region 页面初始化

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
            // Loaded outside any IsPostBack test because btnGo_Click reads config.html during its
            // postback.
            ConfigDB confDB = new ConfigDB();
            config = confDB.GetSystemConfig();

            if (config.UseCache)
            {
                //对全部页进行最后修改日期检测，可缓存读取
                try
                {
                    // Any change to allpages.txt in the CachePath folder invalidates cached copies
                    // and drives the ETag and Last-Modified headers; otherwise the cache expires
                    // after config.CacheTime seconds. If anything here fails, the empty catch lets
                    // the page render without these headers.
                    string cacheFile = System.AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["CachePath"] + "allpages.txt";
                    // Forward slashes from the setting become backslashes to form a Windows file
                    // path.
                    Response.AddFileDependency(cacheFile.Replace("/", "\\"));
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(config.CacheTime));
                    Response.Cache.SetCacheability(HttpCacheability.ServerAndPrivate);
                    Response.Cache.SetETagFromFileDependencies();
                    Response.Cache.SetLastModifiedFromFileDependencies();
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Functions

        public string GetResourceString(string str)
        { 
            return WebUtils.GetString(str);
        }

        public string GetFrameCss(string cssMember,string defaultCss)
        {
            // A value of only spaces counts as empty and returns defaultCss.
            if (cssMember.Trim() == "")
                return defaultCss;
            else
                return cssMember;
        }

        public string GetTitlePic(string picMember,string title)
        {
            string strImg;
            // With a picture, the title becomes the unquoted alt text; without one, it is shown as
            // text in a span of class tt.
            if (picMember.Trim() != "")
            {
                strImg = "<img src=" + picMember + " border=0 alt=" + title + ">";
            }
            else
            {
                strImg = "<span class=tt>" + title + "</span>";
            }
            return strImg;
        }
        public string GetAliPayButton(string pid)
        {
            // When AliPayOpen is off, an empty string is returned and nothing renders for the
            // product.
            if (config.AliPayOpen)
            {
                return "<a href='AliPay.aspx?Pid=" + pid + "' target=_blank><img src='upload/alipay_buttons/" + config.AliPayButtonImage + "' border=0></a>";
            }
            else
                return "";
        }

        #endregion

        #region 显示列表过程

        public void BindProductList()
        {
            // Relies on config loaded by Page_Load; a ProductPageSize of zero would make
            // GetTotalPage divide by zero.
            int pageSize = config.ProductPageSize;
            ProductDB prdDB=new ProductDB();
            DataTable dt=prdDB.GetProducts("","","","0","Commend","").Tables[0];
            if (dt.Rows.Count != 0)
            {
                PagedDataSource objPds = new PagedDataSource();
                objPds.DataSource = dt.DefaultView;
                objPds.AllowPaging = true;
                objPds.PageSize = pageSize;
                int curpage;
                // A missing, non-numeric or below-1 Page value falls back to page 1.
                if (!int.TryParse(Request.QueryString["Page"], out curpage) || curpage < 1)
                    curpage = 1;
                objPds.CurrentPageIndex = curpage - 1;
                lblTotalPage.Text = "<b>" + GetTotalPage(dt.Rows.Count, pageSize) + "</b> Pages," + "<b>" + dt.Rows.Count.ToString() + "</b> Products";

                // Shows the item range of the current page: with 25 products at 10 per page, page
                // 3 gives 30, not below 25, so "21 - 25", while page 2 gives "11 - 20".
                string currentCount = "0 - 0";
                if (dt.Rows.Count != 0)
                    if (curpage * pageSize < dt.Rows.Count)
                        currentCount = ((curpage - 1) * pageSize + 1).ToString() + " - " + (curpage * pageSize).ToString();
                    else
                        currentCount = ((curpage - 1) * pageSize + 1).ToString() + " - " + dt.Rows.Count;
                lblCurrentPage.Text = currentCount;

                string navigate = "";
                // From page 5 on, links cover indexes strictly between curpage - 6 and curpage +
                // 5, so page 7 lists pages 3 to 12; before page 5 the first ten pages are listed;
                // the current page is bold, not a link.
                for (int i = 0; i < GetTotalPage(dt.Rows.Count, pageSize); i++)
                    if (i + 1 == curpage)
                        navigate = navigate + "<b>" + (i + 1).ToString() + "</b>  ";
                    else if (curpage >= 5)
                    {
                        if (i > curpage - 6 && i < curpage + 5)
                            if (config.html == "")
                                navigate = navigate + "<a href='CommendProducts.aspx?Page=" + (i + 1).ToString() + "'>" + (i + 1).ToString() + "</a>  ";
                            else
                                navigate = navigate + "<a href='CommendProducts-" + (i + 1).ToString() + "." + config.html + "'>" + (i + 1).ToString() + "</a>  ";
                    }
                    else
                        if (i < 10)
                            if (config.html == "")
                                navigate += "<a href='CommendProducts.aspx?Page=" + (i + 1).ToString() + "'>" + (i + 1).ToString() + "</a>  ";
                            else
                                navigate = navigate + "<a href='CommendProducts-" + (i + 1).ToString() + "." + config.html + "'>" + (i + 1).ToString() + "</a>  ";

                lbPage.Text = navigate;

                // The first page gets only a next link, middle pages get both, and the last page
                // only a previous link; a single page, both first and last, gets neither.
                if (objPds.IsFirstPage)
                {
                    if (!objPds.IsLastPage)
                        if (config.html == "")
                            hplNext.NavigateUrl = Request.FilePath + "?Page=" + System.Convert.ToString(curpage + 1);
                        else
                            hplNext.NavigateUrl = "/" + ConfigurationSettings.AppSettings["ShopFolder"] + "CommendProducts-" + System.Convert.ToString(curpage + 1) + "." + config.html;
                }
                else if (!objPds.IsFirstPage && !objPds.IsLastPage)
                    if (config.html == "")
                    {
                        hplPrev.NavigateUrl = Request.FilePath + "?Page=" + System.Convert.ToString(curpage - 1);
                        hplNext.NavigateUrl = Request.FilePath + "?Page=" +System.Convert.ToString(curpage + 1);
                    }
                    else
                    {
                        hplPrev.NavigateUrl = "/" + ConfigurationSettings.AppSettings["ShopFolder"] + "CommendProducts-" + System.Convert.ToString(curpage - 1) + "." + config.html;
                        hplNext.NavigateUrl = "/" + ConfigurationSettings.AppSettings["ShopFolder"] + "CommendProducts-" + System.Convert.ToString(curpage + 1) + "." + config.html;
                    }
                else
                    if (config.html == "")
                        hplPrev.NavigateUrl = Request.FilePath + "?Page=" + System.Convert.ToString(curpage - 1);
                    else
                        hplPrev.NavigateUrl = "/" + ConfigurationSettings.AppSettings["ShopFolder"] + "CommendProducts-" + System.Convert.ToString(curpage - 1) + "." + config.html;

                dlProducts.DataSource = objPds;
                dlProducts.DataBind();
            }
            else
            {
                // An empty table is still bound so the list renders with no items, and the
                // counters show zero.
                dlProducts.DataSource = dt;
                dlProducts.DataBind();
                lblCurrentPage.Text = "0 - 0";
                lblTotalPage.Text = "0页";
                lbPage.Text = "<b>1</b> ";
            }
        }
        /// <summary>
        /// Ceiling division: 25 items at 10 per page give 2 full pages plus 1, so 3, while 20 give
        /// exactly 2.
        /// </summary>
        private int GetTotalPage(int count, int page)
        {
            int totalpage = 0;
            if (count % page == 0)
                totalpage = count / page;
            else
                totalpage = count / page + 1;
            return totalpage;
        }
        #endregion

        public string GetCurrency()
        {
            CurrencyDB currencyDB = new CurrencyDB();
            return currencyDB.GetDefaultCurrencySign();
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
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// The typed text is not checked here; the target page falls back to page 1 for anything
        /// that is not a positive number, and the lowercase page key still matches because query
        /// string lookups ignore case.
        /// </summary>
        private void btnGo_Click(object sender, System.EventArgs e)
        {

            string url = "";
            if (config.html == "")
                url = "CommendProducts.aspx?page=" + txtGOPage.Text.Trim();
            else
                url = "CommendProducts-" + txtGOPage.Text.Trim() + "." + config.html;

            // The redirect path is the ShopFolder setting under the site root, followed by
            // whichever URL form config.html selects.
            Context.Response.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + url);
        }

    }
}
