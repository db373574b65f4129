using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace MeltaRo.Tests
{
	[Collection("Site")]
	public class AdminSystemTests
	{
		private SiteFixture site;

		public AdminSystemTests(SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void SystemConfigShowsAndSavesTheSettingsTheSiteUses()
		{
			Browser admin = site.Admin("/Admin/SystemConfig.aspx");
			Assert.Contains("value=\"MeltaRo Shop\" name=\"txtSiteName\"", admin.Html);
			Assert.Contains("<option selected=\"selected\" value=\"default\">default</option>", admin.Html);

			admin.PostBack(new Dictionary<string, string> { { "txtProductPageSize", "" } }, "btnSave");
			Assert.Contains("The belt * item must fill in", admin.Html);
			Assert.Equal(12, Convert.ToInt32(site.Sql("SELECT ProductPageSize FROM Config WHERE ConfigID=1")));

			admin.PostBack(new Dictionary<string, string> { { "txtSiteTitle", "Settings title 9" }, { "txtProductPageSize", "15" },
				{ "ddlReviewPass", "1" }, { "txtCompanyName", "Settings Co 9" } }, "btnSave");
			Assert.Contains("Save Success", admin.Html);
			Assert.Equal(15, Convert.ToInt32(site.Sql("SELECT ProductPageSize FROM Config WHERE ConfigID=1")));
			Assert.Equal("1|||0|", site.Sql("SELECT Settings FROM Config WHERE ConfigID=1"));
			Assert.Contains("<title>Settings title 9</title>", site.NewBrowser().Get("/New.aspx"));
			admin.Get("/Admin/SystemConfig.aspx");
			Assert.Contains("value=\"Settings Co 9\"", admin.Html);

			site.Sql("UPDATE Config SET SiteTitle='MeltaRo Shop', ProductPageSize=12, Settings='0||||' WHERE ConfigID=1");
		}

		[Fact]
		public void SystemBackupBacksUpAndRestoresTheDatabase()
		{
			Browser admin = site.Admin("/Admin/SystemBackup.aspx");
			Assert.Contains("value=\"db/backup" + DateTime.Now.ToString("yyyyMMdd") + ".cs\"", admin.Html);
			admin.PostBack(new Dictionary<string, string> { { "txtFilePath", "" } }, "btnBackupDB");
			Assert.Contains("The backup way must fill in", admin.Html);

			string file = "db/backup-test9-" + Guid.NewGuid().ToString("N") + ".cs";
			admin.PostBack(new Dictionary<string, string> { { "txtFilePath", file } }, "btnBackupDB");
			Assert.Contains("The database backup is successful", admin.Html);
			Assert.True(File.Exists(Path.Combine(site.SiteDir, file)));
			admin.PostBack(null, "btnBackupDB");
			Assert.Contains("This document already existed, please input other filename", admin.Html);

			site.Sql("INSERT INTO FiltrateIP (IP) VALUES ('after-backup-9')");
			admin.PostBack(null, "btnRestoreDB");
			Assert.Contains("succ", admin.Html);
			Assert.Equal(0, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM FiltrateIP WHERE IP='after-backup-9'")));
		}

		[Fact]
		public void CacheViewerRemovesOneOrEveryEntryAndWritesTheTime()
		{
			string stamp = Path.Combine(site.SiteDir, "allpages.txt");
			File.Delete(stamp);
			Browser admin = site.Admin("/MyInfo.aspx");
			admin.Get("/Admin/CacheViewer.aspx");
			int resources = admin.Html.IndexOf(">Resource");
			Assert.True(resources > 0);
			int row = System.Text.RegularExpressions.Regex.Matches(admin.Html.Substring(0, resources), "<tr").Count - 2;
			admin.PostBack(eventTarget: admin.PostBackTarget("Remove", row));
			Assert.DoesNotContain(">Resource", admin.Html);
			admin.PostBack(eventTarget: "lbRemoveAll");
			Assert.Contains("Cache entries: 0", admin.Html);
			Assert.True(File.Exists(stamp));
			admin.PostBack(eventTarget: "lbtUpdateNews");
			Assert.Contains("Success renewal NewsIndex.aspx", admin.Html);
		}

		[Fact]
		public void EmailShowsAndSavesATemplate()
		{
			Browser admin = site.Admin("/Admin/Email.aspx?type=1");
			Assert.Contains("Registration mail", admin.Html);
			admin.PostBack(new Dictionary<string, string> { { "ftbContent", "Welcome [Name]" } }, "btnSave");
			Assert.Contains("Save Success", admin.Html);
			admin.PostBack(new Dictionary<string, string> { { "ftbContent", "Hello [Name], since [AddTime]" } }, "btnSave");
			Assert.Equal(1, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM Email WHERE Type=1")));
			admin.Get("/Admin/Email.aspx?type=1");
			Assert.Contains("Hello [Name], since [AddTime]</textarea>", admin.Html);
		}

		[Fact]
		public void FiltrateIPAddsAndDeletesAnAddress()
		{
			Browser admin = site.Admin("/Admin/FiltrateIP.aspx");
			admin.PostBack(new Dictionary<string, string> { { "txtIP", " " } }, "btnSubmit");
			Assert.Contains("IP Cannot be spatial!", admin.Html);
			admin.PostBack(new Dictionary<string, string> { { "txtIP", "10.99.0.9" } }, "btnSubmit");
			Assert.Contains("Increases successfully!", admin.Html);
			Assert.Contains("<td>10.99.0.9</td>", admin.Html);

			// the newest address is the first row
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			Assert.DoesNotContain("<td>10.99.0.9</td>", admin.Html);
			Assert.Equal(0, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM FiltrateIP WHERE IP='10.99.0.9'")));
		}

		[Fact]
		public void ReviewRepliesApprovesAndMailsTheReply()
		{
			site.Sql("INSERT INTO Products (Name, AddTime) VALUES ('Review kettle 9', '2026-01-01 00:00:00')");
			site.Sql("INSERT INTO Reviews (ProductID, MemberID, Email, Body, Score, Status, AddTime) SELECT ProductID, 1, 'buyer9@example.com', 'Boils fast 9', 4, 0, '2026-01-02 00:00:00' FROM Products WHERE Name='Review kettle 9'");
			SmtpListener smtp = new SmtpListener();
			site.Sql("UPDATE Config SET SmtpServer=?, SmtpMailbox='shop@example.com' WHERE ConfigID=1", smtp.Address);

			Browser admin = site.Admin("/Admin/Review.aspx?type=product");
			Assert.Contains("Review kettle 9<br>Grades：4", admin.Html);
			Assert.Contains("admin<br>buyer9@example.com", admin.Html);
			admin.PostBack(eventTarget: admin.PostBackTarget("Edit", 0));
			admin.PostBack(new Dictionary<string, string> { { admin.FieldName("txtReply"), "Thank you 9" }, { admin.FieldName("cbxActive"), "on" },
				{ admin.FieldName("cbxSendEmail"), "on" } }, eventTarget: admin.PostBackTarget("Update", 0));
			Assert.Contains("Reply: Thank you 9", admin.Html);
			Assert.Equal(1, Convert.ToInt32(site.Sql("SELECT Status FROM Reviews WHERE Body='Boils fast 9'")));
			Assert.Equal("Thank you 9", site.Sql("SELECT Reply FROM Reviews WHERE Body='Boils fast 9'"));

			string mail = smtp.Received();
			Assert.Contains("RCPT TO: <buyer9@example.com>", mail);
			Assert.Contains("Our reply: Thank you 9", mail);
			site.Sql("UPDATE Config SET SmtpServer='', SmtpMailbox='' WHERE ConfigID=1");
		}

		[Fact]
		public void ReviewDeletesOneOrTheCheckedGuestbookEntries()
		{
			foreach (string body in new[] { "Guest note A9", "Guest note B9", "Guest note C9" })
				site.Sql("INSERT INTO Reviews (ProductID, MemberID, Email, Body, AddTime) VALUES (0, 0, 'guest9@example.com', ?, '2026-01-03 00:00:00')", body);
			Browser admin = site.Admin("/Admin/Review.aspx?type=guest");
			Assert.Contains("Message management", admin.Html);
			Assert.Contains("Anonymous<br>guest9@example.com", admin.Html);

			// the newest entry (C) is the first row
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete", 0));
			Assert.DoesNotContain("Guest note C9", admin.Html);
			admin.PostBack(null, "btnDelete");
			Assert.Contains("Please choose the message to carry on the deletion operatoin again", admin.Html);
			admin.PostBack(new Dictionary<string, string> { { admin.FieldName("deleteCheckbox", 0), "on" }, { admin.FieldName("deleteCheckbox", 1), "on" } }, "btnDelete");
			Assert.Equal(0, Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM Reviews WHERE Body LIKE 'Guest note %9'")));

			// emptying the last page (20 a page) by either delete shows the page before
			int extra = 22 - Convert.ToInt32(site.Sql("SELECT COUNT(*) FROM Reviews WHERE ProductID=0"));
			site.Sql("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i+1 FROM n WHERE i<?) INSERT INTO Reviews (ProductID, Body) SELECT 0, 'Guest page 9' FROM n", extra);
			admin.Get("/Admin/Review.aspx?type=guest");
			admin.PostBack(eventTarget: admin.PostBackTarget("&gt;"));
			admin.PostBack(new Dictionary<string, string> { { admin.FieldName("deleteCheckbox", 0), "on" }, { admin.FieldName("deleteCheckbox", 1), "on" } }, "btnDelete");
			Assert.Contains("Guest page 9", admin.Html);
			site.Sql("INSERT INTO Reviews (ProductID, Body) VALUES (0, 'Guest page 9')");
			admin.Get("/Admin/Review.aspx?type=guest");
			admin.PostBack(eventTarget: admin.PostBackTarget("&gt;"));
			admin.PostBack(eventTarget: admin.PostBackTarget("Delete"));
			Assert.Contains("Guest page 9", admin.Html);
			site.Sql("DELETE FROM Reviews WHERE Body='Guest page 9'");
		}

		/// <summary>
		/// Takes one mail on port 25 of a loopback address of its own (127.x.y.z), answering as an SMTP
		/// server does, and keeps what the client sent.
		/// </summary>
		private class SmtpListener
		{
			public string Address;
			private Task<string> conversation;

			public SmtpListener()
			{
				Random random = new Random();
				TcpListener listener = null;
				while (listener == null)
				{
					IPAddress address = new IPAddress(new byte[] { 127, 9, (byte)random.Next(1, 255), (byte)random.Next(1, 255) });
					try
					{
						listener = new TcpListener(address, 25);
						listener.Start();
						Address = address.ToString();
					}
					catch (SocketException)
					{
						listener = null;
					}
				}
				conversation = Task.Run(() => Talk(listener));
			}

			public string Received()
			{
				Assert.True(conversation.Wait(60000), "no mail came");
				return conversation.Result;
			}

			private static string Talk(TcpListener listener)
			{
				StringBuilder seen = new StringBuilder();
				using (TcpClient client = listener.AcceptTcpClient())
				using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
				using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII))
				{
					writer.AutoFlush = true;
					writer.Write("220 test\r\n");
					bool data = false;
					int auth = 0;
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						seen.Append(line).Append('\n');
						// Commands are matched on their first four characters in upper case, so
						// EHLO and ehlo are treated alike. A line shorter than four characters
						// gives an empty command and gets 250.
						string command = line.Length >= 4 ? line.Substring(0, 4).ToUpper() : "";
						// In DATA mode lines are only recorded until the lone "." that ends the
						// message. After AUTH sets auth to 2, the next line gets another 334 and
						// the line after it gets 235, taking the two credential lines.
						if (data) { if (line == ".") { data = false; writer.Write("250 ok\r\n"); } }
						else if (auth > 0) writer.Write(--auth > 0 ? "334 UGFzc3dvcmQ6\r\n" : "235 ok\r\n");
						else if (command == "AUTH") { auth = 2; writer.Write("334 VXNlcm5hbWU6\r\n"); }
						else if (command == "DATA") { data = true; writer.Write("354 go on\r\n"); }
						else if (command == "QUIT") { writer.Write("221 bye\r\n"); break; }
						else writer.Write("250 ok\r\n");
					}
				}
				// The listener stops after this single session.
				listener.Stop();
				return seen.ToString();
			}
		}
	}
}
