/*
 * Command endpoint with no page content of its own: the Action query value picks one case, which
 * makes one database change and redirects back to the list page that owns that data. Most flag
 * cases are toggles: the link sends the current state, and the case writes the opposite. A missing
 * or non-numeric parameter makes Trim or int.Parse throw out of Page_Load. A missing Action, or
 * one that matches no case, produces an empty response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
    public class Actions : System.Web.UI.Page
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Request.QueryString["Action"] != null)
            {
                // These helpers are created for every action, whether or not the chosen case uses
                // them; CurrencyDB and PaymentDB are created only inside their own cases.
                ProductDB productDB = new ProductDB();
                ArticleCategoryDB helpCategoryDB = new ArticleCategoryDB();
                LinkDB linkDB = new LinkDB();
                ADDB adDB = new ADDB();
                PollDB pollDB = new PollDB();
                CategoryDB categoryDB = new CategoryDB();
                string action = Request.QueryString["Action"].Trim();
                switch (action)
                {
                    case "DeleteFieldItem":
                        // ItemID picks the custom field item; pid is passed back unchanged so the
                        // field list reopens for the same product.
                        int itemID = int.Parse(Request.QueryString["ItemID"].Trim());
                        productDB.DeleteCustomFieldItem(itemID);
                        Response.Redirect("ProductCustomField.aspx?productID=" + Request.QueryString["pid"]);
                        break;
                    case "DeleteCurrency":
                        CurrencyDB currencyDB = new CurrencyDB();
                        // The CID value is handed to SetDefaultCurrency, then the browser returns
                        // to the currency manage view.
                        currencyDB.SetDefaultCurrency(int.Parse(Request.QueryString["CID"].Trim()));
                        Response.Redirect("Currency.aspx?Action=Manage");
                        break;
                    case "ChangeInNav":
                        // Exact, case-sensitive test: Status "True" writes false, and any other
                        // text, including "true" or "False", writes true.
                        categoryDB.ChangeInNavStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case "ChangeInBar":
                        categoryDB.ChangeInBarStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case "ChangeIsShow":
                        categoryDB.ChangeIsShowStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case "ChangeCatActive":
                        categoryDB.ChangeActiveStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case "ChangeCatSort":
                        // The Type value is passed through untouched; CategoryDB decides what it
                        // means.
                        categoryDB.ChangeCatSort(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Type"].Trim());
                        Response.Redirect("Category.aspx");
                        break;
                    case "ChangeProductStatus":
                        // Toggle by number: Status 0 writes 1, and any other integer writes 0, for
                        // example Status=2 gives 0.
                        int productStatus = int.Parse(Request.QueryString["Status"].Trim()) == 0 ? 1 : 0;
                        productDB.ChangeProductStatus(int.Parse(Request.QueryString["pid"].Trim()), productStatus);
                        // The search keyword is URL-encoded again so the product list reopens with
                        // the same filter and category.
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangeProductIsForSale":
                        // Same numeric toggle as product status: IsForSale 0 writes 1, anything
                        // else writes 0.
                        int IsForSale = int.Parse(Request.QueryString["IsForSale"].Trim()) == 0 ? 1 : 0;
                        productDB.ChangeProductIsForSale(int.Parse(Request.QueryString["pid"].Trim()), IsForSale);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangePCommend":
                        // Not a toggle: IsCommend "true" in any letter case writes 1 and anything
                        // else writes 0, so the link must send the target value. IsSpecial, IsHot
                        // and IsVirtual below follow the same rule.
                        int isCommend = Request.QueryString["IsCommend"].Trim().ToLower() == "true" ? 1 : 0;
                        productDB.ChangeProductCommend(int.Parse(Request.QueryString["PID"].Trim()), isCommend);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangePSpecial":
                        int isSpecial = Request.QueryString["IsSpecial"].Trim().ToLower() == "true" ? 1 : 0;
                        productDB.ChangeProductSpecial(int.Parse(Request.QueryString["PID"].Trim()), isSpecial);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangePHot":
                        int isHot = Request.QueryString["IsHot"].Trim().ToLower() == "true" ? 1 : 0;
                        productDB.ChangeProductHot(int.Parse(Request.QueryString["PID"].Trim()), isHot);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangePVirtual":
                        int isVirtual = Request.QueryString["IsVirtual"].Trim().ToLower() == "true" ? 1 : 0;
                        productDB.ChangeProductVirtual(int.Parse(Request.QueryString["PID"].Trim()), isVirtual);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangePaymentStatus":
                        PaymentDB paymentDB = new PaymentDB();
                        int id = int.Parse(Request.QueryString["PaymentID"].Trim());
                        // Status "1" writes 0, and any other text writes 1.
                        int status = Request.QueryString["Status"].Trim() == "1" ? 0 : 1;
                        paymentDB.ChangePaymentStatus(id, status);
                        Response.Redirect("Payment.aspx?Action=Manage");
                        break;
                    case "ChangeHelpSort":
                        // CategoryID and Type are handed to ArticleCategoryDB.ChangeSort, then the
                        // browser returns to HelpCategory.aspx.
                        helpCategoryDB.ChangeSort(int.Parse(Request.QueryString["CategoryID"].Trim()), Request.QueryString["Type"].Trim());
                        Response.Redirect("HelpCategory.aspx");
                        break;
                    case "ChangeHelpInNav":
                        // Same "1" to 0, otherwise 1, toggle for the help category's navigation
                        // flag.
                        helpCategoryDB.ChangeInNavStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("HelpCategory.aspx");
                        break;
                    case "ChangeLinkSort":
                        linkDB.ChangeSort(int.Parse(Request.QueryString["LinkID"].Trim()), Request.QueryString["Type"].Trim());
                        // passType is passed back raw so Link.aspx reopens on the same link type.
                        Response.Redirect("Link.aspx?type=" + Request.QueryString["passType"]);
                        break;
                    case "ChangeLinkInNav":
                        linkDB.ChangeInNavStatus(int.Parse(Request.QueryString["LinkID"].Trim()), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("Link.aspx?type=" + Request.QueryString["passType"]);
                        break;
                    case "ChangeLinkHome":
                        linkDB.ChangeInNavHome(int.Parse(Request.QueryString["LinkID"].Trim()), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("Link.aspx?type=" + Request.QueryString["passType"]);
                        break;
                    case "ChangeADInNav":
                        // Toggles an ad's navigation flag and returns to the ad list.
                        adDB.ChangeInNavStatus(int.Parse(Request.QueryString["ADID"].Trim()), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("AD.aspx");
                        break;
                    case "ChangePollMultiple":
                        // PollID is parsed without Trim, unlike the other IDs in this switch.
                        pollDB.UpdatePollMultiple(int.Parse(Request.QueryString["PollID"]), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("Poll.aspx");
                        break;
                    case "ChangePollinIndex":
                        pollDB.UpdatePollinIndex(int.Parse(Request.QueryString["PollID"]), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("Poll.aspx");
                        break;
                    case "ClearCache":
                        // Writes only an alert and a client-side redirect; no other work is done
                        // in this case.
                        Response.Write(WebUtils.ShowMsg("The buffer eliminated"));
                        Response.Write(WebUtils.Redirect("Main.aspx"));
                        break;
                    // Unknown actions leave the response empty.
                    default:
                        break;
                }
            }
        }

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // Handler wiring must come before base.OnInit so Page_Load runs on Load.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            Load += new System.EventHandler(this.Page_Load);
        }

        #endregion
    }
}
