/*
 * Receives the payment result for an order paid through the signed form that CheckoutSucc builds
 * for interfaces 3 and 6. It reloads the order from the OrderID query value, then checks the
 * returned MD5 with the order's signing key, the amount against the amount due and the v_oid
 * suffix against the order id. Only when all pass does it mark an unpaid order as paid; status_msg
 * holds the outcome text.
 */
namespace MeltaRo.WebUI
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;	
	using MeltaRo.Utility;


    public class ChinaBankReceive : System.Web.UI.Page
    {
        public OrderDetails order = new OrderDetails();
        #region 返回参数
        protected string v_oid;        //商户发送的v_oid定单编号
        protected string v_pstatus;    //支付结果，20支付完成；30支付失败；
        protected string v_pstring;    //对支付结果的说明，成功时（v_pstatus=20）为"支付成功",支付失败时（v_pstatus=30）为"支付失败",当支付子系统发生故障，可能为"支付出错"
        protected string v_pmode;      //支付方式（字符串）
        protected string v_md5str;     //拼凑后的MD5校验值,支付结果数据拼凑后做的MD5校验值，可用于商户收到支付结果时进行校验
        protected string v_amount;     //支付结果,实际成交订单总金额,即商户在B2C支付中传送的订单总金额
        protected string v_moneytype;  //币种,实际成交的币种
        //以下为商户B2C传送的端口参数
        protected string remark1;      //备注字段1
        protected string remark2;      //备注字段2

        protected string status_msg;

        #endregion
		#region 页面初始化

		private void Page_Load(object sender, System.EventArgs e)
		{
            OrderDB orderDB = new OrderDB();
            // A missing or non-numeric OrderID throws here, before any check runs.
            int orderID = int.Parse(Request.QueryString["OrderID"]);
            order = orderDB.GetOrderDetails(orderID);
            PaymentDB paymentDB = new PaymentDB();
            PaymentDetails payment = paymentDB.GetPaymentDetails(order.PaymentType);
            string key = payment.PrivateKey;

            v_oid = Request["v_oid"];
            v_pstatus = Request["v_pstatus"];
            v_pstring = Request["v_pstring"];
            v_pmode = Request["v_pmode"];
            v_md5str = Request["v_md5str"];
            v_amount = Request["v_amount"];
            v_moneytype = Request["v_moneytype"];
            remark1 = Request["remark1"];
            remark2 = Request["remark2"];
            // Covered values: v_oid, v_pstatus, v_amount and v_moneytype joined without
            // separators, then the key; v_pstring, v_pmode and the remarks are not covered.
            string resource = v_oid + v_pstatus + v_amount + v_moneytype + key;
            bool md5Valid = cn.com.chinabank.CBSecurity.MD5Util.verifyMD5(resource, v_md5str);

            // Starts at -1, so a v_pstatus that fails int.Parse falls through the empty catch as a
            // failed check.
            int status=-1;
            try
            {
                    status=int.Parse(v_pstatus);
                    // Any failed check forces -1 even when v_pstatus is 20, e.g. amount "100.5"
                    // against expected "100.50" fails; a value other than -1, 20 or 30 leaves
                    // status_msg null.
                    if (md5Valid==false || !MatchesOrderAmount(v_amount) || v_oid == null || !v_oid.EndsWith("-" + orderID)) status=-1;
            }
            catch
            {}

            switch(status)
            {
                case -1:
                    status_msg = "MD5校验码错误！";
                    break;
                case 20:
                    status_msg = "支付成功!";
                    // Only an order with PayStatus 0 moves to 2, so a repeated notice for the same
                    // payment adds no second memo.
                    if (order.PayStatus == 0)
                    {
                        //处理订金和在线付款
                        string memo = "<font color=red>Modified By 网银在线支付,本次在线交易号:" + v_oid + ",完成时间:" + System.DateTime.Now.ToString() + "</font><br>";
                        orderDB.UpdateOrderPayStatus(int.Parse(Request.QueryString["OrderID"]), 2, memo);
                    }
                    break;
                case 30:
                    status_msg = "支付失败!";
                    break;
            }
		}

		#endregion

        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }

        /// <summary>
        /// Exact string match after trimming, with the expected value formatted as in CheckoutSucc.
        /// </summary>
        private bool MatchesOrderAmount(string amount)
        {
            string expected = string.Format("{0:f}", (order.TotalPrice - order.AdvancePayment));
            return amount != null && amount.Trim() == expected;
        }

        #region WebForm 设计器生成的代码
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
        #endregion
	}
}
