// Stand-in for FreeTextBoxControls.FreeTextBox, the rich-text editor control (not served by any
// package here): a textarea that shows Text and reads it back on postback. The toolbar and the image
// gallery are not drawn; their settings are kept.
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FreeTextBoxControls
{
	public class FreeTextBox : WebControl, IPostBackDataHandler
	{
		public string Text
		{
			get { object text = ViewState["Text"]; return text == null ? "" : (string)text; }
			set { ViewState["Text"] = value; }
		}

		public string ImageGalleryPath
		{
			get { object path = ViewState["ImageGalleryPath"]; return path == null ? "" : (string)path; }
			set { ViewState["ImageGalleryPath"] = value; }
		}

		public string ToolbarLayout
		{
			get { object layout = ViewState["ToolbarLayout"]; return layout == null ? "" : (string)layout; }
			set { ViewState["ToolbarLayout"] = value; }
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Page != null) Page.RegisterRequiresPostBack(this);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<textarea id=\"" + ClientID + "\" name=\"" + UniqueID + "\" rows=\"10\" cols=\"80\">");
			writer.Write(HttpUtility.HtmlEncode(Text));
			writer.Write("</textarea>");
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (posted == null || posted == Text) return false;
			Text = posted;
			return true;
		}

		public void RaisePostDataChangedEvent() { }
	}
}
