using System;
using System.Collections.Generic;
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
            Dictionary<string, int> dict = new Dictionary<string, int>(22)
                                               {
                                                   {"DeleteFieldItem", 0},
                                                   {"DeleteCurrency", 1},
                                                   {"ChangeInNav", 2},
                                                   {"ChangeInBar", 3},
                                                   {"ChangeIsShow", 4},
                                                   {"ChangeCatActive", 5},
                                                   {"ChangeCatSort", 6},
                                                   {"ChangeProductStatus", 7},
                                                   {"ChangeProductIsForSale", 8},
                                                   {"ChangePCommend", 9}, {
                                                                              "ChangePSpecial",
                                                                              10
                                                                          }, {
                                                                                 "ChangePHot", 11
                                                                             }, {
                                                                                    "ChangePVirtual", 12
                                                                                }, {
                                                                                       "ChangePaymentStatus",
                                                                                       13
                                                                                   }, {
                                                                                          "ChangeHelpSort", 14
                                                                                      }, {
                                                                                             "ChangeHelpInNav",
                                                                                             15
                                                                                         }, {
                                                                                                "ChangeLinkSort",
                                                                                                16
                                                                                            }, {
                                                                                                   "ChangeLinkInNav",
                                                                                                   17
                                                                                               }, {
                                                                                                      "ChangeLinkHome",
                                                                                                      18
                                                                                                  }, {
                                                                                                         "ChangeADInNav",
                                                                                                         19
                                                                                                     }, {
                                                                                                            "ChangePollMultiple",
                                                                                                            20
                                                                                                        }, {
                                                                                                               "ChangePollinIndex",
                                                                                                               21
                                                                                                           }, {
                                                                                                                  "ClearCache",
                                                                                                                  22
                                                                                                              }
                                                                               };
            if (Request.QueryString["Action"] != null)
            {
                ConfigDB configDB = new ConfigDB();
                ProductDB productDB = new ProductDB();
                ArticleCategoryDB helpCategoryDB = new ArticleCategoryDB();
                LinkDB linkDB = new LinkDB();
                ADDB adDB = new ADDB();
                PollDB pollDB = new PollDB();
                CategoryDB categoryDB = new CategoryDB();
                string action = Request.QueryString["Action"].Trim();
                int actionIndex;
                if (!dict.TryGetValue(action, out actionIndex))
                    return;
                switch (actionIndex)
                {
                    case 0:
                        int itemID = int.Parse(Request.QueryString["ItemID"].Trim());
                        productDB.DeleteCustomFieldItem(itemID);
                        Response.Redirect("ProductCustomField.aspx?productID=" + Request.QueryString["pid"]);
                        break;
                    case 1:
                        CurrencyDB currencyDB = new CurrencyDB();
                        currencyDB.SetDefaultCurrency(int.Parse(Request.QueryString["CID"].Trim()));
                        Response.Redirect("Currency.aspx?Action=Manage");
                        break;
                    case 2:
                        categoryDB.ChangeInNavStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case 3:
                        categoryDB.ChangeInBarStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case 4:
                        categoryDB.ChangeIsShowStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case 5:
                        categoryDB.ChangeActiveStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case 6:
                        categoryDB.ChangeCatSort(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Type"].Trim());
                        Response.Redirect("Category.aspx");
                        break;
                    case 7:
                        int productStatus = int.Parse(Request.QueryString["Status"].Trim()) == 0 ? 1 : 0;
                        productDB.ChangeProductStatus(int.Parse(Request.QueryString["pid"].Trim()), productStatus);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case 8:
                        int IsForSale = int.Parse(Request.QueryString["IsForSale"].Trim()) == 0 ? 1 : 0;
                        productDB.ChangeProductIsForSale(int.Parse(Request.QueryString["pid"].Trim()), IsForSale);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case 9:
                        int isCommend = Request.QueryString["IsCommend"].Trim().ToLower() == "true" ? 1 : 0;
                        productDB.ChangeProductCommend(int.Parse(Request.QueryString["PID"].Trim()), isCommend);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case 10:
                        int isSpecial = Request.QueryString["IsSpecial"].Trim().ToLower() == "true" ? 1 : 0;
                        productDB.ChangeProductSpecial(int.Parse(Request.QueryString["PID"].Trim()), isSpecial);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case 11:
                        int isHot = Request.QueryString["IsHot"].Trim().ToLower() == "true" ? 1 : 0;
                        productDB.ChangeProductHot(int.Parse(Request.QueryString["PID"].Trim()), isHot);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case 12:
                        int isVirtual = Request.QueryString["IsVirtual"].Trim().ToLower() == "true" ? 1 : 0;
                        productDB.ChangeProductVirtual(int.Parse(Request.QueryString["PID"].Trim()), isVirtual);
                        Response.Redirect("Product.aspx?keyword=" + Server.UrlEncode(Request.QueryString["Keyword"]) + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case 13:
                        PaymentDB paymentDB = new PaymentDB();
                        int id = int.Parse(Request.QueryString["PaymentID"].Trim());
                        int status = Request.QueryString["Status"].Trim() == "1" ? 0 : 1;
                        paymentDB.ChangePaymentStatus(id, status);
                        Response.Redirect("Payment.aspx?Action=Manage");
                        break;
                    case 14:
                        helpCategoryDB.ChangeSort(int.Parse(Request.QueryString["CategoryID"].Trim()), Request.QueryString["Type"].Trim());
                        Response.Redirect("HelpCategory.aspx");
                        break;
                    case 15:
                        helpCategoryDB.ChangeInNavStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("HelpCategory.aspx");
                        break;
                    case 16:
                        linkDB.ChangeSort(int.Parse(Request.QueryString["LinkID"].Trim()), Request.QueryString["Type"].Trim());
                        Response.Redirect("Link.aspx?type=" + Request.QueryString["passType"]);
                        break;
                    case 17:
                        linkDB.ChangeInNavStatus(int.Parse(Request.QueryString["LinkID"].Trim()), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("Link.aspx?type=" + Request.QueryString["passType"]);
                        break;
                    case 18:
                        linkDB.ChangeInNavHome(int.Parse(Request.QueryString["LinkID"].Trim()), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("Link.aspx?type=" + Request.QueryString["passType"]);
                        break;
                    case 19:
                        adDB.ChangeInNavStatus(int.Parse(Request.QueryString["ADID"].Trim()), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("AD.aspx");
                        break;
                    case 20:
                        pollDB.UpdatePollMultiple(int.Parse(Request.QueryString["PollID"]), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("Poll.aspx");
                        break;
                    case 21:
                        pollDB.UpdatePollinIndex(int.Parse(Request.QueryString["PollID"]), Request.QueryString["Status"].Trim() == "1" ? 0 : 1);
                        Response.Redirect("Poll.aspx");
                        break;
                    case 22:
                        Response.Write(WebUtils.ShowMsg("The buffer eliminated"));
                        Response.Write(WebUtils.Redirect("Main.aspx"));
                        break;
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
