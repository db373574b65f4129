using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>
	/// The site, copied from src/ (with bin/) to a temp folder and served by the start script on
	/// free ports with a fresh database; both servers stop at the end.
	/// </summary>
	public class SiteFixture : IDisposable
	{
		public string BaseUrl;
		public string SiteDir;
		private Process server;

		public SiteFixture()
		{
			string root = RepoRoot();
			SiteDir = Path.Combine(Path.GetTempPath(), "meltaro-site-" + Guid.NewGuid().ToString("N"));
			Copy(Path.Combine(root, "src"), SiteDir);
			int port = FreePort(), fcgiPort = FreePort();
			BaseUrl = "http://127.0.0.1:" + port + "/";
			ProcessStartInfo info = new ProcessStartInfo("setsid", "bash \"" + Path.Combine(root, "start.sh") + "\"");
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			info.EnvironmentVariables["SITE"] = SiteDir;
			info.EnvironmentVariables["PORT"] = port.ToString();
			info.EnvironmentVariables["FCGI_PORT"] = fcgiPort.ToString();
			info.EnvironmentVariables["NO_BUILD"] = "1";
			server = Process.Start(info);
			server.BeginOutputReadLine();
			server.BeginErrorReadLine();
			DateTime until = DateTime.Now.AddSeconds(120);
			while (true)
			{
				try
				{
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + "templates.aspx");
					using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
						if (response.StatusCode == HttpStatusCode.OK) break;
				}
				catch (WebException) { }
				if (DateTime.Now > until || server.HasExited)
					throw new Exception("the site did not start");
				Thread.Sleep(500);
			}
		}

		/// <summary>Runs SQL on the site's database (test data, and reading what a page saved).</summary>
		public object Sql(string sql, params object[] values)
		{
			return RulesFixture.Sql(Path.Combine(SiteDir, "db/shop.db"), sql, values);
		}

		/// <summary>The first value SQL gives, as an int.</summary>
		public int Int(string sql, params object[] values)
		{
			return Convert.ToInt32(Sql(sql, values));
		}

		public Browser NewBrowser()
		{
			return new Browser(BaseUrl);
		}

		/// <summary>A browser signed in as the seeded administrator, on url.</summary>
		public Browser Admin(string url)
		{
			Browser admin = NewBrowser();
			admin.SignIn("admin", "admin", url);
			return admin;
		}

		public void Dispose()
		{
			try
			{
				Process.Start("kill", "-TERM -- -" + server.Id).WaitForExit();
				server.WaitForExit(10000);
			}
			catch { }
			try { Directory.Delete(SiteDir, true); } catch { }
		}

		internal static string RepoRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "start.sh")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}

		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				if (!file.EndsWith(".db"))
					File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string dir in Directory.GetDirectories(from))
				if (Path.GetFileName(dir) != "obj")
					Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
		}

		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}

	[CollectionDefinition("Site")]
	public class SiteCollection : ICollectionFixture<SiteFixture> { }

	/// <summary>
	/// A fresh database from src/db/schema.sql at the path the tests' App.config names, for the rule
	/// tests that call MeltaRo.Utility directly.
	/// </summary>
	public class RulesFixture
	{
		public string DbPath;

		public RulesFixture()
		{
			// the path as MeltaRo.Utility.DbHelper makes it: the base folder followed by MDBpath
			DbPath = AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationManager.AppSettings["MDBpath"];
			if (File.Exists(DbPath)) File.Delete(DbPath);
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + DbPath))
			{
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(File.ReadAllText(Path.Combine(SiteFixture.RepoRoot(), "src/db/schema.sql")), connection))
					command.ExecuteNonQuery();
			}
		}

		public object Sql(string sql, params object[] values)
		{
			return Sql(DbPath, sql, values);
		}

		internal static object Sql(string dbPath, string sql, object[] values)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + dbPath))
			{
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(sql, connection))
				{
					foreach (object value in values)
						command.Parameters.Add(new SqliteParameter { Value = value });
					return command.ExecuteScalar();
				}
			}
		}
	}

	[CollectionDefinition("Rules")]
	public class RulesCollection : ICollectionFixture<RulesFixture> { }
}
