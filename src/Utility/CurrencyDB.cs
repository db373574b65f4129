using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// Currencies; one of them is the default, whose sign the prices show.
	/// </summary>
	public class CurrencyDB
	{
		public string GetDefaultCurrencySign()
		{
			object sign = DbHelper.ExecuteScalar("SELECT Sign FROM Currency WHERE IsDefault=1 ORDER BY CurrencyID LIMIT 1");
			return sign == null ? "" : sign.ToString();
		}
	}
}
