using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class CurrencyDetails
	{
		public string Code = "";
		public string Sign = "";
		public decimal Rate;
		public bool IsDefault;
	}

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

		public OleDbDataReader GetCurrencies()
		{
			return DbHelper.ExecuteReader("SELECT CurrencyID, Name, Code, Sign, Rate, IsDefault FROM Currency ORDER BY CurrencyID");
		}

		public CurrencyDetails GetCurrencyDetails(int id)
		{
			CurrencyDetails currency = new CurrencyDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM Currency WHERE CurrencyID=?", id);
			if (reader.Read())
			{
				currency.Code = reader["Code"].ToString();
				currency.Sign = reader["Sign"].ToString();
				currency.Rate = (decimal)reader["Rate"];
				currency.IsDefault = (bool)reader["IsDefault"];
			}
			reader.Close();
			return currency;
		}

		/// <summary>How many currencies there are.</summary>
		public int GetCurrentyNum()
		{
			return DbHelper.ExecuteInt("SELECT COUNT(*) FROM Currency");
		}

		/// <summary>The new currency's ID.</summary>
		public int AddCurrency(string name, string code, string sign, decimal rate, bool isDefault)
		{
			return DbHelper.Insert("INSERT INTO Currency (Name, Code, Sign, Rate, IsDefault) VALUES (?, ?, ?, ?, ?)", name, code, sign, rate, isDefault);
		}

		/// <summary>The number of rows changed.</summary>
		public int UpdateCurrency(int id, string name, string code, string sign, decimal rate, bool isDefault)
		{
			return DbHelper.ExecuteNonQuery("UPDATE Currency SET Name=?, Code=?, Sign=?, Rate=?, IsDefault=? WHERE CurrencyID=?", name, code, sign, rate, isDefault, id);
		}

		public void DeleteCurrency(int id)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM Currency WHERE CurrencyID=?", id);
		}

		/// <summary>Makes this currency the only default one.</summary>
		public void SetDefaultCurrency(int id)
		{
			DbHelper.ExecuteNonQuery("UPDATE Currency SET IsDefault=CASE WHEN CurrencyID=? THEN 1 ELSE 0 END", id);
		}
	}
}
