// Stand-in for PayPal.Web.Controls (PayPal's "ASP.NET Web Controls", not served by any package
// here): billing, a plain stand-in. UploadCompleteCartButton is a submit button that raises Click on
// postback; once the Click handler has filled its cart, it writes the cart out as a form for
// PayPal's cart upload (cmd=_cart), for the buyer to send on. No payment is ever made here.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PayPal.Web.Controls
{
	public class CartItem
	{
		public string ItemName = "";
		public string Option1FieldName = "";
		public int Quantity = 1;
		public float Amount;
	}

	public class CartItemCollection : CollectionBase
	{
		public int Add(CartItem item)
		{
			return List.Add(item);
		}

		public CartItem this[int index]
		{
			get { return (CartItem)List[index]; }
		}
	}

	/// <summary>The buyer: name, address and phone, in the order of PayPal's form fields.</summary>
	public class CustomerInfo
	{
		internal static readonly string[] FieldNames = { "first_name", "last_name", "address1", "address2", "city", "state", "zip",
			"night_phone_a", "night_phone_b", "night_phone_c", "day_phone_a", "day_phone_b", "day_phone_c" };
		internal string[] Values;

		public CustomerInfo(string firstName, string lastName, string address1, string address2, string city, string state, string zip,
			string nightPhoneA, string nightPhoneB, string nightPhoneC, string dayPhoneA, string dayPhoneB, string dayPhoneC)
		{
			Values = new string[] { firstName, lastName, address1, address2, city, state, zip,
				nightPhoneA, nightPhoneB, nightPhoneC, dayPhoneA, dayPhoneB, dayPhoneC };
		}
	}

	public class UploadCompleteCartButton : WebControl, IPostBackDataHandler, IPostBackEventHandler
	{
		public const string PayPalUrl = "https://www.paypal.com/cgi-bin/webscr";
		private CartItemCollection cartItems = new CartItemCollection();
		public CustomerInfo CustomerInfo;
		public string Custom = "";
		public string ReturnUrl = "";
		public string CancelPurchaseUrl = "";

		public string Text
		{
			get { object text = ViewState["Text"]; return text == null ? "PayPal" : (string)text; }
			set { ViewState["Text"] = value; }
		}

		public event EventHandler Click;

		public CartItemCollection CartItems
		{
			get { return cartItems; }
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			if (postCollection[postDataKey] != null)
			{
				Page.ClientScript.ValidateEvent(UniqueID);
				Page.RegisterRequiresRaiseEvent(this);
			}
			return false;
		}

		public void RaisePostDataChangedEvent() { }

		public void RaisePostBackEvent(string eventArgument)
		{
			if (Click != null) Click(this, EventArgs.Empty);
		}

		/// <summary>After a click that filled the cart, the cart form goes out ahead of the page, outside its form.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (cartItems.Count > 0)
				Page.Response.Write(CartForm());
		}

		public string CartForm()
		{
			StringBuilder form = new StringBuilder("<form id=\"frmPayPalCart\" method=\"post\" action=\"" + PayPalUrl + "\">");
			Field(form, "cmd", "_cart");
			Field(form, "upload", "1");
			for (int i = 0; i < cartItems.Count; i++)
			{
				string n = (i + 1).ToString();
				Field(form, "item_name_" + n, cartItems[i].ItemName);
				Field(form, "on0_" + n, cartItems[i].Option1FieldName);
				Field(form, "quantity_" + n, cartItems[i].Quantity.ToString());
				Field(form, "amount_" + n, cartItems[i].Amount.ToString("0.00", CultureInfo.InvariantCulture));
			}
			Field(form, "custom", Custom);
			Field(form, "return", ReturnUrl);
			Field(form, "cancel_return", CancelPurchaseUrl);
			if (CustomerInfo != null)
				for (int i = 0; i < CustomerInfo.FieldNames.Length; i++)
					Field(form, CustomerInfo.FieldNames[i], CustomerInfo.Values[i]);
			return form.Append("<input type=\"submit\" value=\"Continue to PayPal\"></form>").ToString();
		}

		private static void Field(StringBuilder form, string name, string value)
		{
			form.Append("<input type=\"hidden\" name=\"" + name + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value ?? "") + "\">");
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (Page != null) Page.ClientScript.RegisterForEventValidation(UniqueID);
			writer.Write("<input type=\"submit\" name=\"" + UniqueID + "\" id=\"" + ClientID + "\" value=\""
				+ HttpUtility.HtmlAttributeEncode(Text) + "\">");
		}
	}
}
