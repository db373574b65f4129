using System;
using System.Configuration;
using System.IO;
using System.Text;

namespace MeltaRo.Utility
{
	/// <summary>
	/// Backs the shop database up to a file and restores it from one, by copying the database file
	/// (the file that appSettings MDBpath names under the site folder).
	/// </summary>
	public class DbOperator
	{
		private static string DbPath
		{
			get { return AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["MDBpath"]; }
		}

		/// <summary>Copies the database to path; false when path exists already or the copy fails.</summary>
		public bool DbBackup(string path)
		{
			try
			{
				File.Copy(DbPath, path, false);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Puts the database file back from path; false when path is not a database file (so that a
		/// mistyped name does not overwrite the shop) or the copy fails.
		/// </summary>
		public bool DbRestore(string path)
		{
			try
			{
				byte[] header = new byte[16];
				using (FileStream file = File.OpenRead(path))
					if (file.Read(header, 0, 16) < 16 || Encoding.ASCII.GetString(header) != "SQLite format 3\0")
						return false;
				File.Copy(path, DbPath, true);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
