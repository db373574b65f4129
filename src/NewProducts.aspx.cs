/*
 * Lists new products one page at a time, with numbered, previous, next and go-to-page navigation.
 * Page_Load loads the configuration and, when caching is on, ties the output cache to a shared
 * allpages.txt file. BindProductList is public and is not called from this code. It fetches the
 * "New" product set, wraps it in a PagedDataSource sized by ProductPageSize, reads the page number
 * from the query string and fills the labels and links. Links use NewProducts.aspx?Page=n when
 * config.html is empty. Otherwise they take the form NewProducts-n plus that extension.
 */
using System;
using System.Configuration;
using System.Data.OleDb;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI {
    public class NewProducts : Page {
        protected DataList dlProducts;
        protected HyperLink hplPrev;
        protected Label lbPage;
        protected HyperLink hplNext;
        protected Label lblTotalPage;
        protected Label lblCurrentPage;
        protected TextBox txtGOPage;
        protected Button btnGo;
        protected HtmlForm Form1;
        public ConfigDetails config = new ConfigDetails();

        private void Page_Load(object sender, EventArgs e) {
            var confDB = new ConfigDB();
            config = confDB.GetSystemConfig();
            // The cached page expires after CacheTime seconds or when allpages.txt changes, and
            // its ETag and Last-Modified headers come from that file. Any failure here is
            // swallowed, so the page is still served.
            if (config.UseCache) {
                try {
                    var cacheFile = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["CachePath"] +
                                    "allpages.txt";
                    // The file path is built from the application directory plus CachePath, with
                    // forward slashes turned into backslashes.
                    Response.AddFileDependency(cacheFile.Replace("/", "\\"));
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(config.CacheTime));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetETagFromFileDependencies();
                    Response.Cache.SetLastModifiedFromFileDependencies();
                }
                catch {
                }
            }
        }

        public string GetResourceString(string str) => WebUtils.GetString(str);

        public string GetFrameCss(string cssMember, string defaultCss)
            => cssMember.Trim() == "" ? defaultCss : cssMember;

        public string GetTitlePic(string picMember, string title) {
            string titleStr;
            if (picMember.Trim() != "")
                titleStr = "<img src=" + picMember + " border=0 alt=" + title + ">";
            else
                titleStr = "<span class=tt>" + title + "</span>";
            return titleStr;
        }

        /// <summary>
        /// Returns a link to AliPay.aspx for the product, using the configured button image, only
        /// when AliPayOpen is set. Otherwise it returns an empty string.
        /// </summary>
        public string GetAliPayButton(string pid) {
            if (config.AliPayOpen)
                return "<a href='AliPay.aspx?Pid=" + pid + "' target=_blank><img src='upload/alipay_buttons/" +
                       config.AliPayButtonImage + "' border=0></a>";
            return "";
        }

        public void BindProductList() {
            var productPageSize = config.ProductPageSize;
            var prdDB = new ProductDB();
            // The "New" argument selects the product set listed here, and only the first table of
            // the returned DataSet is used.
            var dataTable = prdDB.GetProducts("", "", "", "0", "New", "").Tables[0];
            if (dataTable.Rows.Count != 0) {
                var pagedDataSource = new PagedDataSource {
                    DataSource = dataTable.DefaultView,
                    AllowPaging = true,
                    PageSize = productPageSize
                };
                int curpage;
                // A missing, non-numeric or below-1 Page value falls back to page 1. A number past
                // the last page is kept as it is.
                if (!int.TryParse(Request.QueryString["Page"], out curpage) || curpage < 1)
                    curpage = 1;
                pagedDataSource.CurrentPageIndex = curpage - 1;
                // GetTotalPage rounds up, so 23 products at 10 per page give 3 pages.
                lblTotalPage.Text = "<b>" + GetTotalPage(dataTable.Rows.Count, productPageSize) +
                                    "</b> Pages,<b>" + dataTable.Rows.Count.ToString() +
                                    "</b> Products";
                var currentCount = "0 - 0";
                // Shows the 1-based range of rows on the current page. With 23 rows and 10 per
                // page, page 2 shows "11 - 20". On page 3, 3*10 is not below 23, so it shows "21 -
                // 23".
                if (dataTable.Rows.Count != 0)
                    if (curpage * productPageSize < dataTable.Rows.Count)
                        currentCount = ((curpage - 1) * productPageSize + 1).ToString() + " - " +
                                       (curpage * productPageSize).ToString();
                    else
                        currentCount = (curpage - 1) * productPageSize + 1 + " - " + dataTable.Rows.Count;
                lblCurrentPage.Text = currentCount;
                var navigate = "";
                // The current page appears in bold and without a link. From page 5 on, only the
                // zero-based indexes strictly between curpage-6 and curpage+5 are linked, so
                // curpage 7 lists pages 3 to 12. Below page 5, the first ten pages are linked.
                for (var i = 0; i < GetTotalPage(dataTable.Rows.Count, productPageSize); i++)
                    if (i + 1 == curpage) {
                        navigate = navigate + "<b>" + (i + 1).ToString() + "</b>  ";
                    }
                    else if (curpage >= 5) {
                        if (i > curpage - 6 && i < curpage + 5)
                            if (config.html == "")
                                navigate = navigate + "<a href='NewProducts.aspx?Page=" +
                                           (i + 1).ToString() + "'>" + (i + 1).ToString() + "</a>  ";
                            else
                                navigate = navigate + "<a href='NewProducts-" + (i + 1).ToString() + "." +
                                           config.html + "'>" + (i + 1).ToString() + "</a>  ";
                    }
                    else if (i < 10) {
                        if (config.html == "")
                            navigate = navigate + "<a href='NewProducts.aspx?Page=" +
                                       (i + 1).ToString() + "'>" + (i + 1).ToString() + "</a>  ";
                        else
                            navigate = navigate + "<a href='NewProducts-" + (i + 1).ToString() + "." +
                                       config.html + "'>" + (i + 1).ToString() + "</a>  ";
                    }

                lbPage.Text = navigate;
                // Only the links that apply get a URL: next on the first page, both in the middle
                // and previous on the last. A single page is both first and last, so neither link
                // gets a URL.
                if (pagedDataSource.IsFirstPage) {
                    if (!pagedDataSource.IsLastPage)
                        if (config.html == "")
                            hplNext.NavigateUrl = Request.FilePath + "?Page=" + Convert.ToString(curpage + 1);
                        else
                            hplNext.NavigateUrl = "/" + ConfigurationSettings.AppSettings["ShopFolder"] +
                                                  "NewProducts-" + Convert.ToString(curpage + 1) + "." + config.html;
                }
                else if (!pagedDataSource.IsFirstPage && !pagedDataSource.IsLastPage) {
                    if (config.html == "") {
                        hplPrev.NavigateUrl = Request.FilePath + "?Page=" + Convert.ToString(curpage - 1);
                        hplNext.NavigateUrl = Request.FilePath + "?Page=" + Convert.ToString(curpage + 1);
                    }
                    else {
                        hplPrev.NavigateUrl = "/" + ConfigurationSettings.AppSettings["ShopFolder"] +
                                              "NewProducts-" + Convert.ToString(curpage - 1) + "." + config.html;
                        hplNext.NavigateUrl = "/" + ConfigurationSettings.AppSettings["ShopFolder"] +
                                              "NewProducts-" + Convert.ToString(curpage + 1) + "." + config.html;
                    }
                }
                else if (config.html == "")
                    hplPrev.NavigateUrl = Request.FilePath + "?Page=" + Convert.ToString(curpage - 1);
                else
                    hplPrev.NavigateUrl = "/" + ConfigurationSettings.AppSettings["ShopFolder"] +
                                          "NewProducts-" + Convert.ToString(curpage - 1) + "." + config.html;

                dlProducts.DataSource = pagedDataSource;
                dlProducts.DataBind();
            }
            else {
                // With no products, the empty table is bound directly, and the labels show a zero
                // range and a single bold page 1.
                dlProducts.DataSource = dataTable;
                dlProducts.DataBind();
                lblCurrentPage.Text = "0 - 0";
                lblTotalPage.Text = "0页";
                lbPage.Text = "<b>1</b> ";
            }
        }

        /// <summary>
        /// Divides and rounds up: an exact multiple gives count/page, otherwise one more, so 20/10
        /// gives 2 and 21/10 gives 3. A page size of 0 throws DivideByZeroException.
        /// </summary>
        private int GetTotalPage(int count, int page) {
            int result;
            if (count%page == 0)
                result = count/page;
            else
                result = count/page + 1;
            return result;
        }

        public string GetCurrency() {
            var currencyDB = new CurrencyDB();
            return currencyDB.GetDefaultCurrencySign();
        }

        #region Web 窗体设计器生成的代码

        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            btnGo.Click += new EventHandler(btnGo_Click);
            Load += new EventHandler(Page_Load);
        }

        #endregion

        /// <summary>
        /// Redirects to the typed page in the same two URL styles as the links. The text is not
        /// checked here, and BindProductList falls back to page 1 when it does not parse. Query
        /// keys are matched without regard to case, so "page" reaches the Page lookup.
        /// </summary>
        private void btnGo_Click(object sender, EventArgs e) {
            var url = "";
            if (config.html == "")
                url = "NewProducts.aspx?page=" + txtGOPage.Text.Trim();
            else
                url = "NewProducts-" + txtGOPage.Text.Trim() + "." + config.html;
            Context.Response.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + url);
        }
    }
}
