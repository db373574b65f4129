/*
 * Acts as the HTTP client for the site tests. Get and SignIn send requests, and PostBack rebuilds
 * the current page's form from its HTML and submits it. Every request goes through Send, which
 * follows redirects and records the final Url, Html and Status. Those three are shared state: each
 * response replaces them, relative URLs resolve against Url, and PostBack, FieldName and
 * PostBackTarget all read the last Html, so a page must be loaded before any of them. The cookie
 * jar lasts across calls, so a sign-in carries into every later request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace MeltaRo.Tests
{
	/// <summary>
	/// Drives the site as a browser would: keeps cookies, follows redirects, and posts a page's form
	/// back with every field the page holds (hidden, text, ticked boxes, selected options).
	/// </summary>
	public class Browser
	{
		/// <summary>
		/// Used only until the first response; after that, relative URLs resolve against Url.
		/// </summary>
		private string baseUrl;
		/// <summary>
		/// Replaced by a new container whenever the site clears a cookie, so no other reference to
		/// it should be kept.
		/// </summary>
		private CookieContainer cookies = new CookieContainer();
		/// <summary>
		/// The address of the last response after redirects, and the base for relative URLs and
		/// form actions.
		/// </summary>
		public string Url;
		/// <summary>
		/// The body of the final response, decoded as UTF-8; Status is that response's HTTP code,
		/// including error codes.
		/// </summary>
		public string Html;
		public int Status;

		public Browser(string baseUrl)
		{
			this.baseUrl = baseUrl;
		}

		/// <summary>Form fields from name, value pairs.</summary>
		public static Dictionary<string, string> Fields(params string[] pairs)
		{
			// Pairs are read two at a time, so Fields("a", "1", "b", null) maps a to 1 and b to
			// null, and PostBack drops b. A repeated name keeps its last value, and an odd count
			// throws on the missing value.
			Dictionary<string, string> fields = new Dictionary<string, string>();
			for (int i = 0; i < pairs.Length; i += 2)
				fields[pairs[i]] = pairs[i + 1];
			return fields;
		}

		/// <summary>Signs a member in through Upi.aspx, then opens returnUrl.</summary>
		public string SignIn(string name, string password, string returnUrl = "/Admin/Default.aspx")
		{
			// The Md5Info parameter is a hash of the name joined with a fixed string. The page
			// returned is the one reached after Send follows any redirects.
			string md5 = new MeltaRo.Utility.MeltaRoMD5().MD5Encrypt(name + "MeltaRoUpiKey", 32);
			return Get("/Upi.aspx?action=loginuser&name=" + Uri.EscapeDataString(name) + "&pass=" + Uri.EscapeDataString(password)
				+ "&Md5Info=" + md5 + "&returnUrl=" + Uri.EscapeDataString(returnUrl));
		}

		public string Get(string url)
		{
			// Before any page is loaded, url resolves against baseUrl; after that, against the
			// current Url, so "/x" keeps the host and "x" is relative to the current page's
			// folder.
			return Send((HttpWebRequest)WebRequest.Create(new Uri(new Uri(Url ?? baseUrl), url)), null, null);
		}

		/// <summary>
		/// Posts the last page's form back: its own fields, changed by fields; button is the name of the
		/// clicked submit button; eventTarget a link button or grid command (__doPostBack).
		/// </summary>
		public string PostBack(Dictionary<string, string> fields = null, string button = null, string eventTarget = null, string eventArgument = "", Dictionary<string, byte[]> files = null, string fileName = "upload.jpg")
		{
			// Starting from what the current Html would submit sends unchanged inputs, hidden ones
			// included, back as the page had them. The overrides below apply in order, so fields
			// wins over button and eventTarget.
			Dictionary<string, string> form = FormFields(Html);
			if (eventTarget != null)
			{
				form["__EVENTTARGET"] = eventTarget;
				form["__EVENTARGUMENT"] = eventArgument;
			}
			if (button != null)
				form[button] = FieldValue(button) ?? button;
			if (fields != null)
				foreach (KeyValuePair<string, string> field in fields)
				{
					// A null value removes the field, which is how a test unticks a checkbox.
					if (field.Value == null) form.Remove(field.Key);
					else form[field.Key] = field.Value;
				}
			// Only the first form tag's action is used. When none is found, the empty group
			// resolves to the current Url.
			Match action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase);
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(Url), WebUtility.HtmlDecode(action.Groups[1].Value)));
			request.Method = "POST";
			if (files != null)
			{
				// multipart/form-data, each file under its field name with the name fileName
				string boundary = "----MeltaRoTest" + Guid.NewGuid().ToString("N");
				request.ContentType = "multipart/form-data; boundary=" + boundary;
				MemoryStream data = new MemoryStream();
				// Text fields come before the files. Each part is a boundary line, headers, a
				// blank line and the value, and the closing boundary ending in dashes ends the
				// body.
				foreach (KeyValuePair<string, string> field in form)
					Write(data, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field.Key + "\"\r\n\r\n" + field.Value + "\r\n");
				foreach (KeyValuePair<string, byte[]> file in files)
				{
					// Every file gets the same fileName and the image/jpeg type, whatever its
					// bytes.
					Write(data, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + file.Key + "\"; filename=\"" + fileName + "\"\r\nContent-Type: image/jpeg\r\n\r\n");
					data.Write(file.Value, 0, file.Value.Length);
					Write(data, "\r\n");
				}
				Write(data, "--" + boundary + "--\r\n");
				return Send(request, data.ToArray(), null);
			}
			StringBuilder body = new StringBuilder();
			// Keys and values are percent-encoded and joined with & in dictionary order; for
			// example, a with value "x y" gives a=x%20y.
			foreach (KeyValuePair<string, string> field in form)
				body.Append(body.Length == 0 ? "" : "&").Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value));
			request.ContentType = "application/x-www-form-urlencoded";
			return Send(request, Encoding.UTF8.GetBytes(body.ToString()), null);
		}

		/// <summary>The name of the first form field whose name ends with suffix (a control in a grid row).</summary>
		public string FieldName(string suffix, int index = 0)
		{
			// The suffix is matched as literal text; index picks the nth match in page order, and
			// the result is null when there are fewer matches.
			MatchCollection names = Regex.Matches(Html, "name=\"([^\"]*" + Regex.Escape(suffix) + ")\"");
			return names.Count > index ? names[index].Groups[1].Value : null;
		}

		/// <summary>The __doPostBack target of the first link whose text is text (after start, if given).</summary>
		public string PostBackTarget(string text, int index = 0)
		{
			// The first pattern takes quotes written as &#39;, the second plain single quotes, and
			// the second is tried only when the first finds too few. The link text must be exactly
			// text followed by a tag, and index counts such links in page order.
			MatchCollection links = Regex.Matches(Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;[^&]*&#39;\\)\"[^>]*>" + Regex.Escape(text) + "<");
			if (links.Count <= index)
				links = Regex.Matches(Html, "__doPostBack\\('([^']*)','[^']*'\\)\"[^>]*>" + Regex.Escape(text) + "<");
			return links.Count > index ? links[index].Groups[1].Value : null;
		}

		private static void Write(MemoryStream data, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			data.Write(bytes, 0, bytes.Length);
		}

		private string FieldValue(string name)
		{
			// Only the first input with exactly this name is read; the result is null when that
			// input is absent or has no value attribute.
			Match input = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>", RegexOptions.IgnoreCase);
			if (!input.Success) return null;
			Match value = Regex.Match(input.Value, "value=\"([^\"]*)\"");
			return value.Success ? WebUtility.HtmlDecode(value.Groups[1].Value) : null;
		}

		private static Dictionary<string, string> FormFields(string html)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			// Inputs are read first, then textareas and selects, so a later tag with the same name
			// overwrites an earlier value.
			foreach (Match input in Regex.Matches(html, "<input[^>]*>", RegexOptions.IgnoreCase))
			{
				string tag = input.Value;
				Match name = Regex.Match(tag, "name=\"([^\"]*)\"");
				if (!name.Success) continue;
				Match typeMatch = Regex.Match(tag, "type=\"([^\"]*)\"", RegexOptions.IgnoreCase);
				// A tag without a type counts as text.
				string type = typeMatch.Success ? typeMatch.Groups[1].Value.ToLower() : "text";
				Match value = Regex.Match(tag, "value=\"([^\"]*)\"");
				string v = value.Success ? WebUtility.HtmlDecode(value.Groups[1].Value) : "";
				// Buttons and file inputs are never sent from here; PostBack adds the clicked
				// button and any files itself.
				if (type == "submit" || type == "button" || type == "image" || type == "file" || type == "reset") continue;
				// Unticked checkboxes and radios are left out; "ticked" is a case-insensitive
				// search for checked anywhere in the tag.
				if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(tag, "checked", RegexOptions.IgnoreCase)) continue;
				// A ticked checkbox with no value attribute posts "on".
				if (type == "checkbox" && !value.Success) v = "on";
				form[WebUtility.HtmlDecode(name.Groups[1].Value)] = v;
			}
			foreach (Match area in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
				form[WebUtility.HtmlDecode(area.Groups[1].Value)] = WebUtility.HtmlDecode(area.Groups[2].Value.TrimStart('\r', '\n'));
			foreach (Match select in Regex.Matches(html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				// Only options with a value attribute count, and only the attributes written
				// before value are searched for "selected". The first option is the default and
				// the last selected one wins; a select with no such option is left out.
				MatchCollection options = Regex.Matches(select.Groups[2].Value, "<option([^>]*)value=\"([^\"]*)\"", RegexOptions.IgnoreCase);
				string chosen = options.Count > 0 ? options[0].Groups[2].Value : null;
				foreach (Match option in options)
					if (option.Groups[1].Value.Contains("selected")) chosen = option.Groups[2].Value;
				if (chosen != null) form[WebUtility.HtmlDecode(select.Groups[1].Value)] = WebUtility.HtmlDecode(chosen);
			}
			return form;
		}

		private string Send(HttpWebRequest request, byte[] body, string contentType)
		{
			// Each turn of the loop is one request, and hop counts the redirects already followed.
			for (int hop = 0; ; hop++)
			{
				// Automatic redirects are off, so each hop's Set-Cookie headers are stored in the
				// jar and pass through the clearing below.
				request.CookieContainer = cookies;
				request.AllowAutoRedirect = false;
				request.Timeout = 120000;
				if (body != null)
				{
					// Only the first hop has a body; redirected requests get a null body and go
					// out with the default GET.
					request.ContentLength = body.Length;
					using (Stream stream = request.GetRequestStream())
						stream.Write(body, 0, body.Length);
				}
				HttpWebResponse response;
				try
				{
					response = (HttpWebResponse)request.GetResponse();
				}
				catch (WebException e)
				{
					// Error statuses arrive as a WebException that carries a response, which is
					// read like any other so tests can inspect error pages. Failures without a
					// response propagate.
					if (e.Response == null) throw;
					response = (HttpWebResponse)e.Response;
				}
				using (response)
				using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				{
					// a cookie the site clears (sign-out) goes from the jar, as in a browser
					string cleared = "";
					// A Set-Cookie with an empty value, such as "auth=; path=/", adds ";auth;" to
					// cleared; the semicolons make the later Contains match whole names only.
					foreach (string set in response.Headers.GetValues("Set-Cookie") ?? new string[0])
						if (set.Contains("=;")) cleared += ";" + set.Substring(0, set.IndexOf('=')).Trim() + ";";
					if (cleared != "")
					{
						// The new jar keeps only the cookies held for this response's URI whose
						// names were not cleared.
						CookieContainer kept = new CookieContainer();
						foreach (Cookie held in cookies.GetCookies(response.ResponseUri))
							if (!cleared.Contains(";" + held.Name + ";")) kept.Add(held);
						cookies = kept;
					}
					// These are set on every hop, so after a redirect chain they describe the last
					// response.
					Status = (int)response.StatusCode;
					Url = response.ResponseUri.ToString();
					Html = reader.ReadToEnd();
					string location = response.Headers["Location"];
					// Returns on any non-3xx status, on a 3xx without Location, or after 10
					// redirects, in which case the last redirect page is returned.
					if (Status < 300 || Status > 399 || location == null || hop >= 10)
						return Html;
					// Location may be relative, so it is resolved against the responding URI.
					request = (HttpWebRequest)WebRequest.Create(new Uri(response.ResponseUri, location));
					body = null;
				}
			}
		}
	}
}
