/*
 * Static helpers shared by the pages. GetString returns localized text from a per-culture XML file
 * kept in the ASP.NET cache, and CurrentUser resolves the signed-in member from the session or the
 * forms identity. Other helpers build HTML fragments for help links, news lists, news images and
 * ads. The configuration's html value picks between .aspx links and static-style links. The script
 * helpers return script blocks that the caller must write itself, and the mail helpers send
 * GB2312-encoded HTML mail through authenticated SMTP.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.Caching;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Resources;
using System.Data.OleDb;
using System.Web.Mail;
using System.Text.RegularExpressions;
using MeltaRo.Utility;

namespace MeltaRo.Utility
{
	/// <summary>
	/// Summary description for WebUtils.
	/// </summary>
	public class WebUtils
	{
		
		public WebUtils()
		{

		}

		public static string GetString(string name)
		{	
			CultureInfo Info=CultureInfo.CurrentCulture;
			string value="";
			// Each culture has a cache key "Resource" plus the culture name. The entry holds a
			// Hashtable containing a single XmlDocument for that culture.
			Hashtable hash=(Hashtable)(HttpContext.Current.Cache["Resource"+Info.Name]);
			if(hash==null)
			{
				hash=new Hashtable();
				string  xmlpath=AppDomain.CurrentDomain.BaseDirectory+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"Languages/"+Info.Name+"/Resources.xml";
				// A culture without its own file falls back to zh-cn.
				if(!File.Exists(xmlpath))
					xmlpath=AppDomain.CurrentDomain.BaseDirectory+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"Languages/zh-cn/Resources.xml";
				XmlDocument xml=new XmlDocument();
				
				try
				{					
					xml.Load(xmlpath);		
				}
				catch
				{
					// If loading from under ShopFolder throws, the same lookup is repeated under
					// the VirtualDir folder. A second failure propagates to the caller.
					string shFolder=System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"];
					xmlpath=AppDomain.CurrentDomain.BaseDirectory+shFolder+"Languages/"+Info.Name+"/Resources.xml";
					if(!File.Exists(xmlpath))
						xmlpath=AppDomain.CurrentDomain.BaseDirectory+shFolder+"Languages/zh-cn/Resources.xml";
					xml.Load(xmlpath);	
				}
				hash.Add(Info.Name,xml);
				// DateTime.MaxValue equals Cache.NoAbsoluteExpiration, so the entry is dropped
				// only after 30 minutes without use or when the file changes. Slashes become
				// backslashes to form the dependency path.
				HttpContext.Current.Cache.Add("Resource"+Info.Name,hash,new CacheDependency(xmlpath.Replace("/","\\")),System.DateTime.MaxValue,new System.TimeSpan(0,0,30,0),CacheItemPriority.High,null);
			}		
			XmlDocument Doc=hash[Info.Name] as XmlDocument;
			// This assumes the document's second child is the root element, meaning a declaration
			// or other node comes first.
			XmlNode Root=Doc.ChildNodes[1];
			foreach(XmlNode node in Root.ChildNodes)
			{
				// Names match case-insensitively. Every non-comment child must have a name
				// attribute, or reading it throws.
				if(node.NodeType!=XmlNodeType.Comment )
					if(node.Attributes["name"].Value.ToLower()==name.ToLower())
					{
						value=node.InnerText;
						// Each run of line breaks and each run of tabs becomes one space, so
						// "a\r\n\tb" becomes "a  b".
						value=Regex.Replace(value,@"[\r\n]+"," ",RegexOptions.IgnoreCase);
						value=Regex.Replace(value,@"[\t]+"," ",RegexOptions.IgnoreCase);
						break;
					}
			}
			// When no entry matches or its text is empty, the root element's name is returned
			// instead.
			if(value=="")
				value=Doc.ChildNodes[1].Name;
			return value;
		}

		public static string GetDefaultLanguage()
		{
			ConfigDB myConfig = new ConfigDB();
			return myConfig.GetDefaultLanguage();
		}

		public static MemberDetails CurrentUser
		{
			get
			{
				MemberDB memberdb = new MemberDB();
				HttpContext hContext = HttpContext.Current;
				System.Web.SessionState.HttpSessionState session = hContext.Session;
				// On the first access in a session, the member is loaded from the forms identity
				// name parsed as a member ID. With no session entry and an empty identity name,
				// the result is null.
				if ((session["CurrentUser"] == null)
					&& (hContext.User.Identity.Name != string.Empty))
				{
					session["CurrentUser"] = memberdb.GetMemberDetails(int.Parse(hContext.User.Identity.Name));
				}
				return ((MemberDetails)session["CurrentUser"] );
			}
		}

		public static string GetHelp(string compart) 
		{
			ConfigDetails myConfig = new ConfigDetails();
			ConfigDB cfDB= new ConfigDB();
			myConfig = cfDB.GetSystemConfig();
			string htmlHelp="";
			Utility.ArticleCategoryDB category = new Utility.ArticleCategoryDB();
			OleDbDataReader reader = category.GetArticleCategorys(4,1);
			while(reader.Read())
			{
				// Only the string "True" opens the link in a new window.
				string showWindow=(reader["NewWindow"].ToString()=="True")?"_blank":"_self";
				// A category without a Url links to its help list. When config.html is set, the
				// link takes the form help-{id}.{html}.
				if(reader["Url"].ToString()=="")
				{
					if(myConfig.html=="")
					{
						htmlHelp = htmlHelp + "<a href='HelpList.aspx?id="+ reader["ArticleCategoryID"].ToString() +"' target=" + showWindow + ">" + reader["CategoryName"].ToString() +"</a>" + compart;
					}
					else
					{
						htmlHelp = htmlHelp + "<a href='help-"+ reader["ArticleCategoryID"].ToString() +"."+myConfig.html+"' target=" + showWindow + ">" + reader["CategoryName"].ToString() +"</a>" + compart;
					}
				}
				else
				{
					htmlHelp = htmlHelp + "<a href='" + reader["Url"]  +"' target=" + showWindow + ">" + reader["CategoryName"].ToString() +"</a>" + compart;
				}
			}
			reader.Close();
			try
			{
				// Every link is followed by compart, and this strips the trailing one. Two links
				// with " | " give "a | b". When htmlHelp is shorter than compart, for example
				// empty, Remove throws and the catch returns the text unchanged.
				if(htmlHelp.Remove(0,htmlHelp.Length-compart.Length)==compart)
					htmlHelp = htmlHelp.Remove((htmlHelp.Length-compart.Length),compart.Length);
			}
			catch{}

	
			return htmlHelp;
		}

		public static  ADDetails ADInfo(int adID) 
		{
			ADDB myAD = new ADDB();
			return myAD.GetADDetails(adID);
		}

		public static  string GetAD(int adID) 
		{
			ADDB myAD = new ADDB();
			ADDetails myADDetails = myAD.GetADDetails(adID);
			// A closed ad returns an empty string rather than its content.
			if(myADDetails.IsOpen)
			{
				return myADDetails.Content;
			}
			else
			{
				return "";
			}
		}

		public static  string ProductNum(string categoryID)
		{
			ProductDB pDB = new ProductDB();
			// Counts the rows of the category's product table. A non-numeric categoryID makes
			// int.Parse throw.
			return pDB.GetCategoryProductsTable(int.Parse(categoryID)).Rows.Count.ToString();
			
		}

		public static  string GetNews(int categoryID,int topNumber,int tlen,string image,string order,string sort) 
		{
			ConfigDetails myConfig = new ConfigDetails();
			ConfigDB cfDB= new ConfigDB();
			myConfig = cfDB.GetSystemConfig();
			string html = "<table width=100%>";
			string condition="";
			// A custom order is used only when order looks like a column name and sort is asc or
			// desc in any case. Otherwise newest ArticleID comes first. Rows with IsTop always
			// sort first.
			if(order!=null && sort!=null && order!="" && sort!=""
				&& Regex.IsMatch(order,@"^[A-Za-z_][A-Za-z0-9_.]*$") && Regex.IsMatch(sort,@"^(?i:asc|desc)$"))
				condition = "Order By IsTop DESC," + order + " " + sort;
			else
				condition = "Order By IsTop DESC,ArticleID DESC";
			try
			{
				Utility.NewsDB news = new Utility.NewsDB();
				DataTable t =news.SearchNews("" ,categoryID ,topNumber,condition).Tables[0];
				for(int i=0;i<t.Rows.Count;i++)
				{
					html = html + ((image=="")?"<tr><td>":"<tr><td><img src='images/" +image+"'> " );
					string shownTitle = t.Rows[i][1].ToString();
					// A tlen of 0 disables truncation. With tlen 5, "Hello World" becomes
					// "Hello...". The title attribute always keeps the full text.
					if((tlen!=0) && (shownTitle.Length>tlen))
						shownTitle = t.Rows[i][1].ToString().Remove(tlen,(t.Rows[i][1].ToString().Length-tlen)) + "...";					
					if(myConfig.html=="")
					{
						html = html + "<a href='NewsShow.aspx?NewsID="+t.Rows[i][0]+"' title='"+t.Rows[i][1].ToString()+"'>"+ shownTitle +"</a></td></tr>";
					}
					else
					{
						html = html + "<a href='news-"+ t.Rows[i][0] +"."+myConfig.html+"' title='"+t.Rows[i][1].ToString()+"'>"+ shownTitle +"</a></td></tr>";
					}
				}
			}
			catch{}
			html = html + "</table>";
			return html;
		}

		public static  string GetNewsImage(int categoryID) 
		{
			Utility.NewsDB news = new Utility.NewsDB();
			// This link always points to NewsShow.aspx, whatever config.html holds.
			if(news.GetNewsImage(categoryID)!="")
				return "<a href='NewsShow.aspx?NewsID=" + news.GetNewsID(categoryID) + "'><img src='upload/uploadfiles/"+
					news.GetNewsImage(categoryID)+"' border=0></a>";
			else
				return "";
		}

		/// <summary>
		/// These helpers only return script text; nothing is written to the response here.
		/// </summary>
		public static string CloseWindow()
		{
			return "<script language=javascript>window.close();</script>";
		}

		public static string Redirect(string url)
		{
			return "<script language=javascript>this.location = \"" + url + "\";</script>";
		}

		public static string RedirectParent(string url)
		{
			return "<script language=javascript>parent.location = \"" + url + "\";</script>";
		}

		public static string ShowMsg(string msg)
		{
			return "<script language=javascript>alert(\"" + msg + "\");</script>";
		}
		public static void SendEMail(string to, string subject, string body)
		{
			ConfigDB config = new ConfigDB();
			ConfigDetails configInfo = config.GetSystemConfig();
			MailMessage objMail = new MailMessage();
			// The configured mailbox serves as both the display name and the address of the
			// sender.
			objMail.From = "\"" + configInfo.SmtpMailbox + "\" <" + configInfo.SmtpMailbox + ">";
			objMail.BodyFormat = MailFormat.Html; 
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");   
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", configInfo.SmtpAccount);   
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", configInfo.SmtpPassword);
			// SmtpMail.SmtpServer is a static setting shared by every sender in the process. It
			// must be set before Send.
			SmtpMail.SmtpServer=configInfo.SmtpServer;

			objMail.To = to;
			// The site name is prefixed to the subject, so "Order" becomes "{SiteName}-Order".
			objMail.Subject = configInfo.SiteName + "-" + subject;
			objMail.Body = body;
			objMail.BodyEncoding = System.Text.Encoding.GetEncoding("gb2312");
			SmtpMail.Send(objMail);
		}
		public static void SendErrorEMail(string body)
		{	
			// Uses a fixed sender, account and server instead of the configuration, and addresses
			// recipients only through Bcc.
			MailMessage objMail = new MailMessage();
			objMail.From = "\"MeltaRo.Net 1.0错误信息\" <shopmail@mail.example>";
			objMail.BodyFormat = MailFormat.Html; 
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");   
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", "SMTP_USERNAME");   
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", "SMTP_PASSWORD");
			SmtpMail.SmtpServer="smtp.163.com";

			objMail.Bcc = "developer1@mail.example,developer2@mail.example";
			objMail.Subject = "MeltaRo.Net 1.0错误信息";
			objMail.Body = body;
			objMail.BodyEncoding = System.Text.Encoding.GetEncoding("gb2312");
			SmtpMail.Send(objMail);
		}
		public static void SendFeedbackEMail(string to, string subject, string body)
		{	
			// Uses the same fixed SMTP setup as the error mail but sends to the caller's recipient
			// with the subject as given.
			MailMessage objMail = new MailMessage();
			objMail.From = "\"MeltaRo.Net 1.0使用反馈信息\" <shopmail@mail.example>";
			objMail.BodyFormat = MailFormat.Html; 
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");   
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", "SMTP_USERNAME");   
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", "SMTP_PASSWORD");
			SmtpMail.SmtpServer="smtp.163.com";

			objMail.To = to;
			objMail.Subject = subject;
			objMail.Body = body;
			objMail.BodyEncoding = System.Text.Encoding.GetEncoding("gb2312");
			SmtpMail.Send(objMail);
		}

	}
}
