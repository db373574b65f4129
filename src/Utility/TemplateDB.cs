using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// The storefront templates: each a folder under Template/.
	/// </summary>
	public class TemplateDB
	{
		public OleDbDataReader GetTemplates()
		{
			return DbHelper.ExecuteReader("SELECT TemplateID, Name, Folder FROM Templates ORDER BY TemplateID");
		}
	}
}
