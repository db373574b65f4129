/*
 * Shows a customer's orders, and also lets guests look up a single order by its number. Page_Load
 * uses the OrderByMember app setting to decide whether login is required, then loads the
 * configuration and the current member. On the first request it binds either the member's orders
 * or, for a guest, the order named in the OrderNo query string. The markup calls the other public
 * methods once per row to turn stored IDs into shipping and payment names, the amount still to pay
 * and a status text in brackets. GetFeedback builds a list of replies to order reviews.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI {
    public class MyOrders : Page {
        protected DataGrid dgOrderList;
        protected DropDownList ddlID;
        protected TextBox txtContent;
        protected Button btnSent;
        public ConfigDetails config = new ConfigDetails();
        public MemberDetails user = new MemberDetails();

        private void Page_Load(object sender, EventArgs e) {
            try {
                // With OrderByMember set to "1", guests are sent to login. If the setting is
                // absent, ToString on null throws, and the catch block applies the login
                // requirement instead.
                if (ConfigurationSettings.AppSettings["OrderByMember"].ToString() == "1" &&
                    WebUtils.CurrentUser == null) {
                    Response.Redirect("Login.aspx?ReturnUrl=/" + ConfigurationSettings.AppSettings["ShopFolder"] +
                                      "MyOrders.aspx");
                    return;
                }
            }
            catch {
                if (WebUtils.CurrentUser == null) {
                    Response.Redirect("Login.aspx?ReturnUrl=/" + ConfigurationSettings.AppSettings["ShopFolder"] +
                                      "MyOrders.aspx");
                    return;
                }
            }

            var configDB = new ConfigDB();
            config = configDB.GetSystemConfig();
            if (WebUtils.CurrentUser != null) {
                user = WebUtils.CurrentUser;
                if (WebUtils.CurrentUser.Name == "anonymous") {
                    Response.Write(GetResourceString("MsgPleaseSignInFirst"));
                    Response.Write(
                        WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "default.aspx"));
                }
            }

            if (!IsPostBack)
                try {
                    // Members always get their own list. Guests get the anonymous lookup only when
                    // OrderByMember is not "1". If reading the setting throws, the catch rethrows
                    // for guests and binds the member list otherwise.
                    if (ConfigurationSettings.AppSettings["OrderByMember"].ToString() == "1")
                        BindOrderList();
                    else if (WebUtils.CurrentUser != null)
                        BindOrderList();
                    else
                        BindAnonymousOrderList();
                }
                catch {
                    if (WebUtils.CurrentUser == null)
                        throw;
                    BindOrderList();
                }
        }

        private void BindOrderList() {
            var orderDB = new OrderDB();
            // When OrderNo is present, the list is narrowed to that number with the two-argument
            // overload. The unfiltered query above still runs first.
            var ordersTable = orderDB.GetOrdersTable(WebUtils.CurrentUser.MemberID);
            if (Request.QueryString["OrderNo"] != null)
                ordersTable = orderDB.GetOrdersTable(WebUtils.CurrentUser.MemberID, Request.QueryString["OrderNo"]);
            dgOrderList.DataSource = ordersTable;
            dgOrderList.DataBind();
            for (var i = 0; i < dgOrderList.Items.Count; i++) {
                dgOrderList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                dgOrderList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#ffffff'");
            }
        }

        private void BindAnonymousOrderList() {
            var orderDB = new OrderDB();
            var orderTable = new DataTable();
            // Guests see nothing unless OrderNo is given and not blank. In that case the empty
            // DataTable binds a grid with no rows.
            if (Request.QueryString["OrderNo"] != null)
                if (Request.QueryString["OrderNo"].Trim() != "")
                    orderTable = orderDB.GetOrdersTable(Request.QueryString["OrderNo"]);
            dgOrderList.DataSource = orderTable;
            dgOrderList.DataBind();
            for (var i = 0; i < dgOrderList.Items.Count; i++) {
                dgOrderList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                dgOrderList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#ffffff'");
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
        /// shippingID must parse as an int, and the Name of the looked-up shipping record is
        /// returned directly.
        /// </summary>
        public string GetShippingName(string shippingID) {
            var myShipping = new ShippingDB();
            return myShipping.GetShippingDetails(int.Parse(shippingID)).Name;
        }

        public string GetPaymentName(string paymentID) {
            var myPayment = new PaymentDB();
            return myPayment.GetPaymentDetails(int.Parse(paymentID)).Name;
        }

        /// <summary>
        /// Returns total minus advance in the fixed-point format, with two decimals by default. For
        /// example, "100" and "30.5" give "69.50".
        /// </summary>
        public string GetPay(string total, string advance) => string.Format("{0:f}", decimal.Parse(total) - decimal.Parse(advance));

        /// <summary>
        /// Loads the order again on every call and joins four bracketed flags. PayStatus and
        /// ShippingStatus count as done when they are above 0. A cancelled order replaces the whole
        /// text with the single cancelled tag.
        /// </summary>
        public string GetStatus(string orderID) {
            var orderDB = new OrderDB();
            var order = orderDB.GetOrderDetails(int.Parse(orderID));
            var orderStatus = "";
            orderStatus += order.IsConfirmed ? "[" + GetResourceString("OrderConfirmed") + "]" : "[" + GetResourceString("OrderNotConfirmed") + "]";
            orderStatus += order.PayStatus > 0 ? "[" + GetResourceString("OrderPayed") + "]" : "[" + GetResourceString("OrderNotPayed") + "]";
            orderStatus += order.ShippingStatus > 0 ? "[" + GetResourceString("OrderShipped") + "]" : "[" + GetResourceString("OrderNotShipped") + "]";
            orderStatus += order.IsFinished ? "[" + GetResourceString("OrderFinished") + "]" : "[" + GetResourceString("OrderNotFinished") + "]";
            if (order.IsCancelled)
                orderStatus = "[" + GetResourceString("OrderCancelled") + "]";
            return orderStatus;
        }

        public string GetFeedback() {
            try {
                var feedback = "<table>";
                var reviewDB = new OrderReviewDB();
                // In each reader row, column 1 is used as the order number and column 3 as the
                // link text. Both go into a link to OrderFeedback.aspx.
                var orderReviews = reviewDB.GetOrderReviewsReply(WebUtils.CurrentUser.MemberID);
                while (orderReviews.Read())
                    feedback = feedback + "<tr><td>○<a href='OrderFeedback.aspx?OrderID=" +
                               orderReviews[1].ToString() + "'>" + orderReviews[3].ToString() + " (" + GetResourceString("OrderNo") +
                               ":" + orderReviews[1].ToString() + ")</a></td></tr>";
                orderReviews.Close();
                feedback = feedback + "<tr><td align=right><a href='OrderFeedback.aspx'>" +
                           GetResourceString("More") + "</a></td></tr></table>";
                return feedback;
            }
            catch {
                return "";
            }
        }

        public string GetItemPic(string picMember, string title) {
            string itemStr;
            if (picMember.Trim() != "")
                itemStr = "<img src=" + picMember + " border=0 alt=" + title + ">";
            else
                itemStr = "<img src=images/items.gif border=0>";
            return itemStr;
        }

        #region Web 窗体设计器生成的代码

        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() => Load += new EventHandler(Page_Load);
        #endregion
    }
}
