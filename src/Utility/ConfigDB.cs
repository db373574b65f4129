using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	public class ConfigDetails
	{
		public int ConfigID;
		public string SiteName = "";
		public string SiteUrl = "";
		public string CompanyName = "";
		public string Linkman = "";
		public string Phone = "";
		public string Mobile = "";
		public string Email = "";
		public string Postalcode = "";
		public string Address = "";
		public string SiteLogo = "";
		public string SiteTitle = "";
		public string MetaDescription = "";
		public string MetaKeywords = "";
		public string Copyright = "";
		public string SmtpServer = "";
		public string SmtpAccount = "";
		public string SmtpPassword = "";
		public string SmtpMailbox = "";
		public string SmtpPort = "";
		public bool SmtpValidate;
		public int MarkUnit;
		public bool ShopStop;
		public string ShopStopWords = "";
		public bool UseCache;
		public int CacheTime;
		public bool LinkAllowApply;
		public int LinkLogoWidth;
		public int LinkLogoHeight;
		public int ProductPageSize = 12;
		public int BulletinSizeInIndex;
		public int NewProductSizeInIndex;
		public int HotProductSizeInIndex;
		public int CommendProductSizeInIndex;
		public int DiscountProductSizeInIndex;
		public string Language = "";
		public string TemplateFolder = "";
		public string DefaultHeadAD = "";
		public int StorageAlert;
		public string Settings = "";
		public string html = "";
		public string Path = "";
		public bool AliPayOpen;
		public string AliPayButtonImage = "";
	}

	/// <summary>
	/// The licence state: how many products the site may hold.
	/// </summary>
	public class LicxDetails
	{
		public bool Licensed;
		public int ProductNum;
	}

	/// <summary>
	/// Site settings: one row, ID 1.
	/// </summary>
	public class ConfigDB
	{
		/// <summary>How many products the free edition may hold.</summary>
		public const int FreeEditionProductNum = 50;

		public ConfigDetails GetConfigDetails(int id)
		{
			ConfigDetails config = new ConfigDetails();
			OleDbDataReader reader = DbHelper.ExecuteReader("SELECT * FROM Config WHERE ConfigID=?", id);
			if (reader.Read())
			{
				config.ConfigID = (int)reader["ConfigID"];
				config.SiteName = reader["SiteName"].ToString();
				config.SiteUrl = reader["SiteUrl"].ToString();
				config.CompanyName = reader["CompanyName"].ToString();
				config.Linkman = reader["Linkman"].ToString();
				config.Phone = reader["Phone"].ToString();
				config.Mobile = reader["Mobile"].ToString();
				config.Email = reader["Email"].ToString();
				config.Postalcode = reader["Postalcode"].ToString();
				config.Address = reader["Address"].ToString();
				config.SiteLogo = reader["SiteLogo"].ToString();
				config.SiteTitle = reader["SiteTitle"].ToString();
				config.MetaDescription = reader["MetaDescription"].ToString();
				config.MetaKeywords = reader["MetaKeywords"].ToString();
				config.Copyright = reader["Copyright"].ToString();
				config.SmtpServer = reader["SmtpServer"].ToString();
				config.SmtpAccount = reader["SmtpAccount"].ToString();
				config.SmtpPassword = reader["SmtpPassword"].ToString();
				config.SmtpMailbox = reader["SmtpMailbox"].ToString();
				config.SmtpPort = reader["SmtpPort"].ToString();
				config.SmtpValidate = (bool)reader["SmtpValidate"];
				config.MarkUnit = (int)reader["MarkUnit"];
				config.ShopStop = (bool)reader["ShopStop"];
				config.ShopStopWords = reader["ShopStopWords"].ToString();
				config.UseCache = (bool)reader["UseCache"];
				config.CacheTime = (int)reader["CacheTime"];
				config.LinkAllowApply = (bool)reader["LinkAllowApply"];
				config.LinkLogoWidth = (int)reader["LinkLogoWidth"];
				config.LinkLogoHeight = (int)reader["LinkLogoHeight"];
				config.ProductPageSize = (int)reader["ProductPageSize"];
				config.BulletinSizeInIndex = (int)reader["BulletinSizeInIndex"];
				config.NewProductSizeInIndex = (int)reader["NewProductSizeInIndex"];
				config.HotProductSizeInIndex = (int)reader["HotProductSizeInIndex"];
				config.CommendProductSizeInIndex = (int)reader["CommendProductSizeInIndex"];
				config.DiscountProductSizeInIndex = (int)reader["DiscountProductSizeInIndex"];
				config.Language = reader["Language"].ToString();
				config.TemplateFolder = reader["TemplateFolder"].ToString();
				config.DefaultHeadAD = reader["DefaultHeadAD"].ToString();
				config.StorageAlert = (int)reader["StorageAlert"];
				config.Settings = reader["Settings"].ToString();
				config.html = reader["html"].ToString();
				config.Path = reader["Path"].ToString();
				config.AliPayOpen = (bool)reader["AliPayOpen"];
				config.AliPayButtonImage = reader["AliPayButtonImage"].ToString();
			}
			reader.Close();
			return config;
		}

		/// <summary>The settings the site runs with.</summary>
		public ConfigDetails GetSystemConfig()
		{
			return GetConfigDetails(1);
		}

		public string GetDefaultLanguage()
		{
			object language = DbHelper.ExecuteScalar("SELECT Language FROM Config WHERE ConfigID=1");
			return language == null ? "" : language.ToString().Trim();
		}

		/// <summary>
		/// No licence key is issued for this site, so it runs as the free edition.
		/// </summary>
		public LicxDetails ValidateLicense(string url)
		{
			LicxDetails licx = new LicxDetails();
			licx.Licensed = false;
			licx.ProductNum = FreeEditionProductNum;
			return licx;
		}

		/// <summary>The order number rule, "pattern|time format|number length".</summary>
		public string GetOrderNumberRule(int id)
		{
			object rule = DbHelper.ExecuteScalar("SELECT OrderNumberRule FROM Config WHERE ConfigID=?", id);
			return rule == null ? "" : rule.ToString();
		}

		public void UpdateOrderNumberRule(int id, string rule, string timeFormat, int numLength)
		{
			DbHelper.ExecuteNonQuery("UPDATE Config SET OrderNumberRule=? WHERE ConfigID=?", rule + "|" + timeFormat + "|" + numLength, id);
		}

		/// <summary>The AliPay button setting, "1|image" (shown) or "0|image" (not shown).</summary>
		public void UpdateAliPayConfig(string setting)
		{
			string[] parts = setting.Split(new char[] { '|' }, 2);
			DbHelper.ExecuteNonQuery("UPDATE Config SET AliPayOpen=?, AliPayButtonImage=? WHERE ConfigID=1",
				parts[0] == "1", parts.Length > 1 ? parts[1] : "");
		}
	}
}
