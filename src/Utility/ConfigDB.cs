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

		/// <summary>
		/// Saves every setting of config row id. The page also hands four values that have no
		/// column here (s22, s23, s32 and i33, always "" and 0): they are not stored.
		/// </summary>
		public int UpdateConfig(int id, string siteName, string siteUrl, string companyName, string linkman, string phone,
			string mobile, string email, string postalcode, string address, string siteLogo, string siteTitle,
			string metaDescription, string metaKeywords, string copyright, string smtpServer, string smtpAccount,
			string smtpPassword, string smtpMailbox, string smtpPort, bool smtpValidate, string s22, string s23,
			int markUnit, bool shopStop, string shopStopWords, bool useCache, int cacheTime, bool linkAllowApply,
			int linkLogoWidth, int linkLogoHeight, string s32, int i33, int productPageSize, int bulletinSizeInIndex,
			int newProductSizeInIndex, int hotProductSizeInIndex, int commendProductSizeInIndex,
			int discountProductSizeInIndex, string language, string templateFolder, string defaultHeadAD,
			int storageAlert, string settings, string html)
		{
			return DbHelper.ExecuteNonQuery("UPDATE Config SET SiteName=?, SiteUrl=?, CompanyName=?, Linkman=?, Phone=?, Mobile=?, Email=?, "
				+ "Postalcode=?, Address=?, SiteLogo=?, SiteTitle=?, MetaDescription=?, MetaKeywords=?, Copyright=?, SmtpServer=?, "
				+ "SmtpAccount=?, SmtpPassword=?, SmtpMailbox=?, SmtpPort=?, SmtpValidate=?, MarkUnit=?, ShopStop=?, ShopStopWords=?, "
				+ "UseCache=?, CacheTime=?, LinkAllowApply=?, LinkLogoWidth=?, LinkLogoHeight=?, ProductPageSize=?, BulletinSizeInIndex=?, "
				+ "NewProductSizeInIndex=?, HotProductSizeInIndex=?, CommendProductSizeInIndex=?, DiscountProductSizeInIndex=?, "
				+ "Language=?, TemplateFolder=?, DefaultHeadAD=?, StorageAlert=?, Settings=?, html=? WHERE ConfigID=?",
				siteName, siteUrl, companyName, linkman, phone, mobile, email, postalcode, address, siteLogo, siteTitle,
				metaDescription, metaKeywords, copyright, smtpServer, smtpAccount, smtpPassword, smtpMailbox, smtpPort,
				smtpValidate, markUnit, shopStop, shopStopWords, useCache, cacheTime, linkAllowApply, linkLogoWidth,
				linkLogoHeight, productPageSize, bulletinSizeInIndex, newProductSizeInIndex, hotProductSizeInIndex,
				commendProductSizeInIndex, discountProductSizeInIndex, language, templateFolder, defaultHeadAD,
				storageAlert, settings, html, id);
		}

		/// <summary>
		/// Brings the stored Settings ("reviewPass|copyright|license|code|x") to its five parts, so
		/// that SystemConfig can set each of them: missing parts are added empty, extra ones dropped.
		/// </summary>
		public void UpdateSettings()
		{
			object stored = DbHelper.ExecuteScalar("SELECT Settings FROM Config WHERE ConfigID=1");
			string[] parts = (stored == null ? "" : stored.ToString()).Split('|');
			string[] settings = new string[5];
			for (int i = 0; i < settings.Length; i++)
				settings[i] = i < parts.Length ? parts[i] : "";
			DbHelper.ExecuteNonQuery("UPDATE Config SET Settings=? WHERE ConfigID=1", String.Join("|", settings));
		}

		/// <summary>
		/// The copyright part of Settings: "1", the grant to leave out the maker's copyright line, only
		/// for a licensed site (see ValidateLicense).
		/// </summary>
		public string GetCopyRight()
		{
			return ValidateLicense(GetSystemConfig().SiteUrl).Licensed ? "1" : "";
		}

		/// <summary>
		/// The licence part of Settings: the product number a licence allows, "" for an unlicensed site.
		/// </summary>
		public string GetLicense()
		{
			LicxDetails licx = ValidateLicense(GetSystemConfig().SiteUrl);
			return licx.Licensed ? licx.ProductNum.ToString() : "";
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
