/*
 * Renders the confirmation page for a signed-in member's order. On the first request it loads the
 * order named by the OrderID query value and refuses it unless it belongs to the current member.
 * It then binds the order's line items, builds a bracketed status text and, chosen by the payment
 * setting's InterfaceID, writes a hidden HTML form for the matching online payment gateway into
 * ltrPayment. The Get helpers do small lookups and formatting for display. A postback from the
 * PayPal cart button skips all of that, so SubmitBtn_Click reloads and rechecks the order itself
 * before filling the button's cart.
 */
namespace MeltaRo.WebUI
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using MeltaRo.Utility;
    using cn.com.chinabank.CBSecurity;
    using System.Web.Security;
    using PayPal.Web.Controls;
		
	public class CheckoutSucc : System.Web.UI.Page
	{
        /// <summary>
        /// Field initializers run on every request, so on a postback order, config, payment and the
        /// two strings are fresh empty values unless an event handler reloads them.
        /// </summary>
        public OrderDetails order = new OrderDetails();
        public ConfigDetails config = new ConfigDetails();
        public string orderStatus = "";
        /// <summary>
        /// Set to "none" only for interface 1; every other case leaves it empty.
        /// </summary>
        public string payOnline = "";
        private PaymentDB paymentDB = new PaymentDB();
        public PaymentDetails payment = new PaymentDetails();

        protected System.Web.UI.WebControls.Repeater rptOrderItems;
        protected System.Web.UI.WebControls.Literal ltrPayment;
        protected PayPal.Web.Controls.UploadCompleteCartButton UploadCompleteCartButton1;
        protected System.Web.UI.WebControls.Label lbHidden;

		#region 页面初始化

		private void Page_Load(object sender, System.EventArgs e)
		{
			// All loading and form building happens only on the first request; the postback raised
			// by UploadCompleteCartButton1 is handled in SubmitBtn_Click instead.
			if(!IsPostBack)
			{
                ConfigDB cfgDB = new ConfigDB();
                config = cfgDB.GetSystemConfig();

                // Anonymous visitors get only the output of ShowMsg and CloseWindow; returning
                // here leaves order unloaded and builds no payment form.
                if (WebUtils.CurrentUser == null) 
                {
                    Response.Write(MeltaRo.Utility.WebUtils.ShowMsg(GetResourcestring("MsgPleaseSignInFirst")));
                    Response.Write(MeltaRo.Utility.WebUtils.CloseWindow());
                    return;
                }

                // Without an OrderID value the page shows no order and no form; a non-numeric
                // value makes int.Parse throw FormatException.
                if (Request.QueryString["OrderID"] != null)
                {
                    OrderDB orderDB = new OrderDB();
                    int orderID = int.Parse(Request.QueryString["OrderID"]);
                    order = orderDB.GetOrderDetails(orderID);
                    // Ownership rule: an order whose MemberID differs from the signed-in member
                    // gets the same response as a signed-out visitor, so changing the query value
                    // does not expose another member's order.
                    if (order.MemberID != MeltaRo.Utility.WebUtils.CurrentUser.MemberID) 
                    {
                        Response.Write(MeltaRo.Utility.WebUtils.ShowMsg(GetResourcestring("MsgPleaseSignInFirst")));
                        Response.Write(MeltaRo.Utility.WebUtils.CloseWindow());
                        return;
                    }
                    // The reader keeps its connection open, so it is closed only after DataBind
                    // has read every row into the repeater.
                    OleDbDataReader dr = orderDB.GetOrderItems(orderID);
                    rptOrderItems.DataSource = dr;
                    rptOrderItems.DataBind();
                    dr.Close();

                    // Four bracketed labels are appended in fixed order, e.g. a confirmed, unpaid
                    // order reads
                    // "[OrderConfirmed][OrderNotPayed][OrderNotShipped][OrderNotFinished]" with
                    // each key replaced by its resource text; any PayStatus or ShippingStatus
                    // above zero counts as done.
                    orderStatus += order.IsConfirmed  ? "["+GetResourcestring("OrderConfirmed")+"]" : "["+GetResourcestring("OrderNotConfirmed")+"]";
                    orderStatus += order.PayStatus > 0 ? "["+GetResourcestring("OrderPayed")+"]"    : "["+GetResourcestring("OrderNotPayed")+"]";
                    orderStatus += order.ShippingStatus > 0 ? "["+GetResourcestring("OrderShipped")+"]" : "["+GetResourcestring("OrderNotShipped")+"]";
                    orderStatus += order.IsFinished ? "["+GetResourcestring("OrderFinished")+"]" : "["+GetResourcestring("OrderNotFinished")+"]";
                    // A cancelled order discards the four labels and shows only the cancelled
                    // label.
                    if (order.IsCancelled) orderStatus = "["+GetResourcestring("OrderCancelled")+"]";


                    string payForm = "";
                    // The payment setting for the order supplies the gateway account (UserID), the
                    // signing key (PrivateKey) and InterfaceID, which picks the case below; an
                    // InterfaceID with no case, such as 5, renders no form and leaves payOnline
                    // empty.
                    payment = paymentDB.GetPaymentDetails(order.PaymentType);
                    switch(payment.InterfaceID)
                    {
                        case 1://货到付款
                            payOnline = "none";
                            break;
                        case 2://支付宝
                            //利用支付宝接口组织支付地址
                            OnlinePayments onlinePayments = new OnlinePayments();
                            // Every online case charges the remainder TotalPrice - AdvancePayment,
                            // e.g. 120.50 - 20.00 gives "100.50"; here the whole request travels
                            // in the URL returned by GetAliPayUrl.
                            string payUrlAliPay = onlinePayments.GetAliPayUrl(payment.UserID, payment.PrivateKey, "0001", "订单：" + order.OrderNo + "的费用", "订单：" + order.OrderNo + "的费用", order.OrderNo, (order.TotalPrice - order.AdvancePayment).ToString("0.00"), "0.00", "0.00", orderID);
                            // This form has no inputs, only the built URL as its action; every
                            // case emits its form with the same id frmPay.
                            ltrPayment.Text = "<form id=frmPay name=frmPay method=post action=" + payUrlAliPay + "></form>";
                            break;

                        case 3://网银在线支付接口
                            string v_mid=payment.UserID;
                            DateTime dt=DateTime.Now;
                            // Invariant culture keeps the date and time digits free of local
                            // formatting; the sent order id has the shape
                            // date-merchant-time-OrderID, e.g. "yyyyMMdd-1001-143005-42" for
                            // merchant 1001 and order 42.
                            string datePart=dt.ToString("yyyyMMdd",System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            string timePart=dt.ToString("HHmmss",System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            string v_oid=datePart+"-"+v_mid+"-"+timePart+"-"+order.OrderID.ToString();
                            // ChinaBankReceive.aspx reads this OrderID back and accepts a result
                            // only if v_oid ends with "-" plus the same id, which the suffix built
                            // above provides.
                            string v_url=Request.Url.GetLeftPart(UriPartial.Authority)+"/ChinaBankReceive.aspx?OrderID=" + order.OrderID.ToString();
                            // "{0:f}" uses the current culture with two decimals; ChinaBankReceive
                            // compares the returned amount against the same formatting, so both
                            // pages must run under the same culture.
                            string v_amount=string.Format("{0:f}", (order.TotalPrice-order.AdvancePayment));
                            string v_moneytype="0";
                            // The signature is the MD5 of amount, money type, order id, merchant
                            // id, return URL and key, joined with no separators and upper-cased;
                            // the key goes only into the hash, never into a form field, and any
                            // change to a sent value must also be made in this string.
                            string v_md5str=v_amount+v_moneytype+v_oid+v_mid+v_url+payment.PrivateKey;
                            string v_md5info=MD5Util.getMD5(v_md5str).ToUpper();
                            payForm="<form id=frmPay name=frmPay method=post action=https://pay3.chinabank.com.cn/PayGate>";
                            payForm=payForm+"<input name=v_mid value='"+v_mid+"' type=hidden>";
                            payForm=payForm+"<input name=v_oid value='"+v_oid+"' type=hidden>";
                            payForm=payForm+"<input name=v_amount value='"+v_amount+"' type=hidden>";
                            payForm=payForm+"<input name=v_moneytype value='0' type=hidden>";
                            payForm=payForm+"<input name=v_url value='"+v_url+"' type=hidden>";
                            payForm=payForm+"<input name=remark1 value='UserID:" + order.MemberID.ToString() + ",OrderID:" + order.OrderID.ToString() + "' type=hidden>";
                            payForm=payForm+"<input name=v_md5info value='"+ v_md5info +"' type=hidden>";
                            payForm=payForm+"</form>";
                            ltrPayment.Text = payForm;
                            break;
                        case 4://Paypal
                            string v_amount2 = string.Format("{0:f}", (order.TotalPrice - order.AdvancePayment));
                            payForm = "<form id=frmPay name=frmPay action=https://www.paypal.com/cgi-bin/webscr method=POST>";
                            payForm = payForm + "<input type=hidden name=cmd value=_xclick>";
                            payForm = payForm + "<input type=hidden name=business value=" + payment.UserID + ">";
                            // The currency code is the trimmed text of lbHidden, so that label
                            // must hold the code to send.
                            payForm = payForm + "<input type=hidden name=currency_code value=" + lbHidden.Text.Trim() + ">";
                            payForm = payForm + "<input type=hidden name=item_name value=orderNo:" + order.OrderNo + ">";
                            payForm = payForm + "<input type=hidden name=quantity value=1>";
                            payForm = payForm + "<input type=hidden name=amount value=" + v_amount2 + ">";
                            // Return and cancel addresses use the scheme and authority of the
                            // current request, pointing to OrderComplete.aspx for this order or to
                            // the home page.
                            payForm = payForm + "<input type=hidden name=return value=" + Request.Url.GetLeftPart(UriPartial.Authority) + "/OrderComplete.aspx?orderID=" + order.OrderID + ">";
                            payForm = payForm + "<input type=hidden name=cancel_return value=" + Request.Url.GetLeftPart(UriPartial.Authority) + "/default.aspx>";
                            // Buyer name and address come from order data and sit inside
                            // single-quoted values, hence the attribute encoding.
                            payForm = payForm + "<input type=hidden name=first_name value='" + HttpUtility.HtmlAttributeEncode(order.BuyerName) + "'>";
                            payForm = payForm + "<input type=hidden name=address1 value='" + HttpUtility.HtmlAttributeEncode(order.BuyerAddress) + "'>";
                            payForm = payForm + "</form>";
                            ltrPayment.Text = payForm;
                            break;

                        // Builds the same signed form as case 3, with identical order id, return
                        // URL and hash inputs, plus bankid and v_language, which are not part of
                        // the signature.
                        case 6://Chinabank3DES
                            string v_B2Cmid = payment.UserID;
                            DateTime B2Cdt = DateTime.Now;
                            string B2CdatePart = B2Cdt.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            string B2CtimePart = B2Cdt.ToString("HHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            string v_B2Coid = B2CdatePart + "-" + v_B2Cmid + "-" + B2CtimePart + "-" + order.OrderID.ToString();
                            string v_B2Curl = Request.Url.GetLeftPart(UriPartial.Authority) + "/ChinaBankReceive.aspx?OrderID=" + order.OrderID.ToString();
                            string v_B2Camount = string.Format("{0:f}", (order.TotalPrice - order.AdvancePayment));
                            string v_B2Cmoneytype = "0";
                            string v_B2Cmd5str = v_B2Camount + v_B2Cmoneytype + v_B2Coid + v_B2Cmid + v_B2Curl + payment.PrivateKey;
                            string v_B2Cmd5info = MD5Util.getMD5(v_B2Cmd5str).ToUpper();
                            payForm = "<form id=frmPay name=frmPay method=post action=https://pay3.chinabank.com.cn/PayGate>";
                            payForm = payForm + "<input name=v_mid value='" + v_B2Cmid + "' type=hidden>";
                            payForm = payForm + "<input name=v_oid value='" + v_B2Coid + "' type=hidden>";
                            payForm = payForm + "<input name=v_amount value='" + v_B2Camount + "' type=hidden>";
                            payForm = payForm + "<input name=v_moneytype value='0' type=hidden>";
                            payForm = payForm + "<input name=v_url value='" + v_B2Curl + "' type=hidden>";
                            payForm = payForm + "<input name=remark1 value='UserID:" + order.MemberID.ToString() + ",OrderID:" + order.OrderID.ToString() + "' type=hidden>";
                            payForm = payForm + "<input name=v_md5info value='" + v_B2Cmd5info + "' type=hidden>";
                            payForm = payForm + "<input name=bankid value='3D' type=hidden>";
                            payForm = payForm + "<input name=v_language value='EN' type=hidden>";
                            payForm = payForm + "</form>";
                            ltrPayment.Text = payForm;
                            break;
                        // Unlike the other gateways this one receives OrderNo, not OrderID, as its
                        // order id, and its return address BillReceive.aspx carries no order query
                        // value.
                        case 7://快钱
                            string merchant_id = payment.UserID;
                            string key = payment.PrivateKey;
                            string orderid = order.OrderNo;
                            string amount = string.Format("{0:f}", (order.TotalPrice - order.AdvancePayment));
                            string currency = "1";
                            string isSupportDES = "2";
                            string merchant_url = Request.Url.GetLeftPart(UriPartial.Authority) + "/BillReceive.aspx";
                            // The buyer name is URL-encoded with the GB2312 code page before going
                            // into the form.
                            string pname = HttpUtility.UrlEncode(order.BuyerName, System.Text.Encoding.GetEncoding("GB2312"));
                            string commodity_info = "";
                            string merchant_param = "";
                            string pemail=order.BuyerEmail;
                            string pid="";

                            // The mac input is query-style name=value pairs in fixed order ending
                            // with the merchant key, e.g.
                            // "merchant_id=M&orderid=N&amount=100.50&merchant_url=...&merchant_key=K";
                            // the key appears only in this hashed string.
                            string strTemp = "merchant_id=" + merchant_id + "&orderid=" + orderid + "&amount=" + amount + "&merchant_url=" + merchant_url + "&merchant_key=" + key;

                            // HashPasswordForStoringInConfigFile with "MD5" returns the hex
                            // digest, and upper-casing fixes the case of the sent mac.
                            string mac = FormsAuthentication.HashPasswordForStoringInConfigFile(strTemp, "MD5").ToUpper();

                            payForm = "<form id=frmPay name=frmPay method=post action=https://www.99bill.com/webapp/receiveMerchantInfoAction.do>";
                            payForm = payForm + "<input name=merchant_id value='" + merchant_id + "' type=hidden>";
                            payForm = payForm + "<input name=orderid value='" + orderid + "' type=hidden>";
                            payForm = payForm + "<input name=amount value='" + amount + "' type=hidden>";
                            payForm = payForm + "<input name=currency  value='" + currency + "' type=hidden>";
                            payForm = payForm + "<input name=isSupportDES value='" + isSupportDES + "' type=hidden>";
                            payForm = payForm + "<input name=mac value='" + mac + "' type=hidden>";
                            payForm = payForm + "<input name=merchant_url value='" + merchant_url + "' type=hidden>";
                            payForm = payForm + "<input name=pname value='" + pname + "' type=hidden>";
                            payForm = payForm + "<input name=commodity_info value='" + commodity_info + "' type=hidden>";
                            payForm = payForm + "<input name=merchant_param value='" + merchant_param + "' type=hidden>";
                            payForm = payForm + "<input name=pemail value='" + pemail + "' type=hidden>";
                            payForm = payForm + "<input name=pid value='" + pid + "' type=hidden>";

                            payForm = payForm + "</form>";
                            ltrPayment.Text = payForm;
                            break;
                    }
                }
			}
		}

		#endregion

        public string GetResourcestring(string str)
        {
            return WebUtils.GetString(str);
        }

        /// <summary>
        /// Returns the option lines of one order product as HTML, or an empty string when it has
        /// none; the id arrives as a string, so int.Parse throws on non-numeric input.
        /// </summary>
        public string GetItemNames(string orderProductID)
        {
            string names = "";
            OrderDB orderDB = new OrderDB();
            OleDbDataReader dr = orderDB.GetOrderProductItems(int.Parse(orderProductID));
            if (dr.HasRows) 
            {
                names = "<font color=blue>";
                while (dr.Read())
                {
                    // Column 4 is the option name and column 5 its extra charge, which is left out
                    // when zero: "Red" with 5.00 gives "Red(" + CheckOut_AddPay text + "5.00
                    // )<br>", while "Blue" with 0 gives "Blue<br>".
                    names += dr.GetString(4) + (dr.GetDecimal(5) == 0 ? "" : "(" + GetResourcestring("CheckOut_AddPay") + dr.GetDecimal(5).ToString() + " )" )+ "<br>";
                }
            }
            dr.Close();
            return names;
        }

        /// <summary>
        /// Each call runs its own lookup and returns only the Name of the loaded details;
        /// GetShippingName and GetPaymentName work the same way.
        /// </summary>
        public string GetMemberName(int memberID)
        {
            MemberDB memberDB = new MemberDB();
            return memberDB.GetMemberDetails(memberID).Name;
        }

        public string GetShippingName(int shippingID)
        {
            ShippingDB shippingDB = new ShippingDB();
            return shippingDB.GetShippingDetails(shippingID).Name;
        }

        public string GetPaymentName(int paymentID)
        {
            PaymentDB paymentDB = new PaymentDB();
            return paymentDB.GetPaymentDetails(paymentID).Name;
        }

        /// <summary>
        /// Only the exact string "1" maps to Yes; null, "0", "True" or anything else map to No.
        /// </summary>
        public string GetIsDiscount(string isDiscount)
        {
            if (isDiscount == "1") return GetResourcestring("Yes");
            else return GetResourcestring("No");
        }

        /// <summary>
        /// Amount still due on the order, two decimals in the current culture; on a postback it is
        /// right only after SubmitBtn_Click has reloaded order.
        /// </summary>
        public string GetPay()
        {
            return string.Format("{0:f}", order.TotalPrice - order.AdvancePayment);
        }

        #region WebForm 设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit so the Load and Click handlers are attached
        /// before the page raises those events.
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.UploadCompleteCartButton1.Click += new System.EventHandler(this.SubmitBtn_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        #region Paypal

        /// <summary>
        /// Handles the postback from the PayPal cart button; because Page_Load skips postbacks, the
        /// order is loaded and the member check repeated here.
        /// </summary>
        private void SubmitBtn_Click(object sender, System.EventArgs e)
        {
            OrderDB orderDB = new OrderDB();
            int orderID = int.Parse(Request.QueryString["OrderID"]);
            order = orderDB.GetOrderDetails(orderID);
            // The null test comes first, so CurrentUser.MemberID is never read for an anonymous
            // visitor.
            if (WebUtils.CurrentUser == null || order.MemberID != WebUtils.CurrentUser.MemberID)
            {
                Response.Write(MeltaRo.Utility.WebUtils.ShowMsg(GetResourcestring("MsgPleaseSignInFirst")));
                Response.Write(MeltaRo.Utility.WebUtils.CloseWindow());
                return;
            }

            CartItem cartItem = new CartItem();
            cartItem.ItemName = "OrderNo:" + order.OrderNo;
            cartItem.Option1FieldName = "Member:" + WebUtils.CurrentUser.Name;
            cartItem.Quantity = 1;
            // GetPay formats and float.Parse reads in the same current culture, so "100.50"
            // round-trips to 100.5.
            cartItem.Amount = float.Parse(GetPay());
            // The cart carries a single item for the whole amount due, named after the order
            // number and tagged with the member's name.
            this.UploadCompleteCartButton1.CartItems.Add(cartItem);
            UploadCompleteCartButton1.CustomerInfo = GetCustomerInfo();
            // Custom carries the numeric OrderID, not OrderNo.
            UploadCompleteCartButton1.Custom = order.OrderID.ToString();
            // These URLs start with the SERVER_NAME host only, with no scheme or port.
            UploadCompleteCartButton1.ReturnUrl = Request.ServerVariables["SERVER_NAME"] + "/OrderComplete.aspx?orderID=" + order.OrderID;
            UploadCompleteCartButton1.CancelPurchaseUrl = Request.ServerVariables["SERVER_NAME"] + "/Default.aspx";
        }

        private CustomerInfo GetCustomerInfo()
        {
            // Passes the buyer's name, address, postal code and phone from the order, with empty
            // strings in every other position.
            return new CustomerInfo(order.BuyerName, "", order.BuyerAddress, "", "", "", order.BuyerPostalcode, order.BuyerPhone, "", "", "", "", "");
        }

        #endregion
        
        public string GetCurrency()
        {
            CurrencyDB currencyDB = new CurrencyDB();
            return currencyDB.GetDefaultCurrencySign();
        }
    }
}
