using System;
using System.Collections;
using System.Text;

namespace MeltaRo.Utility
{
	/// <summary>
	/// Online payment gateways' addresses.
	/// </summary>
	public class OnlinePayments
	{
		public const string AliPayGateway = "https://www.alipay.com/cooperate/gateway.do";

		/// <summary>
		/// The AliPay (支付宝) gateway URL for a buyer's trade: its parameters sorted by name, each
		/// percent-encoded (UTF-8), then sign, the lower-case hex MD5 of "name=value&amp;..." (sorted, not
		/// encoded) followed by the partner's key, and sign_type=MD5. The order's ID goes along as
		/// extra_common_param, which AliPay hands back.
		/// </summary>
		public string GetAliPayUrl(string partner, string key, string paymentType, string subject, string body, string outTradeNo,
			string price, string logisticsFee, string discount, int orderID)
		{
			SortedList fields = new SortedList(StringComparer.Ordinal);
			fields["service"] = "trade_create_by_buyer";
			fields["partner"] = partner;
			fields["seller_id"] = partner;
			fields["_input_charset"] = "utf-8";
			fields["payment_type"] = paymentType;
			fields["subject"] = subject;
			fields["body"] = body;
			fields["out_trade_no"] = outTradeNo;
			fields["price"] = price;
			fields["quantity"] = "1";
			fields["logistics_type"] = "EXPRESS";
			fields["logistics_fee"] = logisticsFee;
			fields["logistics_payment"] = "SELLER_PAY";
			fields["discount"] = discount;
			fields["extra_common_param"] = orderID.ToString();

			StringBuilder signed = new StringBuilder();
			StringBuilder url = new StringBuilder(AliPayGateway + "?");
			foreach (DictionaryEntry field in fields)
			{
				if (signed.Length > 0) signed.Append('&');
				signed.Append(field.Key).Append('=').Append(field.Value);
				url.Append(field.Key).Append('=').Append(Uri.EscapeDataString((string)field.Value)).Append('&');
			}
			string sign = new MeltaRoMD5().MD5Encrypt(signed.ToString() + key, 32);
			return url.Append("sign=").Append(sign).Append("&sign_type=MD5").ToString();
		}
	}
}
