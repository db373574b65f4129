using System;
using System.Configuration;
using System.IO;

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

		/// <summary>Puts the database file back from path; false when the copy fails.</summary>
		public bool DbRestore(string path)
		{
			try
			{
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
