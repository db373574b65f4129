/*
 * Admin page for editing the single site configuration record, id 1. Page_Load first requires
 * "SystemConfig" in the current admin's Power string. It then configures the three rich-text
 * editors on every request. On the first load only, it fills every control from the stored record,
 * including the pipe-separated Settings string. btnSave_Click checks the required boxes, rebuilds
 * Settings, writes every value through ConfigDB.UpdateConfig, clears cart or favorite data
 * according to the storage-alert choice, then empties the page cache and rewrites a timestamp
 * file. Dropdownlist1 shows or hides the two radio buttons that decide the fifth Settings slot.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.IO;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class SystemConfig : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtSiteName;
		protected System.Web.UI.WebControls.TextBox txtSiteUrl;
		protected System.Web.UI.WebControls.TextBox txtLinkman;
		protected System.Web.UI.WebControls.TextBox txtMobile;
		protected System.Web.UI.WebControls.TextBox txtPhone;
		protected System.Web.UI.WebControls.TextBox txtCompanyName;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.TextBox txtAddress;
		protected System.Web.UI.WebControls.TextBox txtPostalcode;
		protected System.Web.UI.WebControls.DropDownList ddlLanguages;
		protected System.Web.UI.WebControls.DropDownList ddlScores;
		protected System.Web.UI.WebControls.DropDownList ddlUseCache;
		protected System.Web.UI.WebControls.DropDownList ddlTemplates;
		protected System.Web.UI.WebControls.TextBox txtCacheTime;
		protected System.Web.UI.WebControls.TextBox txtSmtpServer;
		protected System.Web.UI.WebControls.TextBox txtSmtpAccount;
		protected System.Web.UI.WebControls.TextBox txtSmtpMailbox;
		protected System.Web.UI.WebControls.TextBox txtSmtpPassword;
		protected System.Web.UI.WebControls.TextBox txtSmtpPort;
		protected System.Web.UI.WebControls.DropDownList ddlSmtpValidation;
		protected System.Web.UI.WebControls.TextBox txtLogo;
		protected System.Web.UI.WebControls.DropDownList ddlShopStop;
		protected System.Web.UI.WebControls.TextBox txtShopStopWords;
		protected System.Web.UI.WebControls.TextBox txtProductPageSize;
		protected System.Web.UI.WebControls.DropDownList ddlLinkAllowApply;
		protected System.Web.UI.WebControls.TextBox txtLinkLogoHeight;
		protected System.Web.UI.WebControls.TextBox txtLinkLogoWidth;
		protected System.Web.UI.WebControls.TextBox txtCommendProductSizeInIndex;
		protected System.Web.UI.WebControls.TextBox txtHotProductSizeInIndex;
		protected System.Web.UI.WebControls.TextBox txtNewProductSizeInIndex;
		protected System.Web.UI.WebControls.TextBox txtDiscountProductSizeInIndex;
		protected System.Web.UI.WebControls.TextBox txtDateFormat;
		protected System.Web.UI.WebControls.TextBox txtSiteTitle;
		protected System.Web.UI.WebControls.TextBox txtHeadAd;
		protected System.Web.UI.WebControls.TextBox txtMetaDesc;
		protected System.Web.UI.WebControls.TextBox txtMetaKeywords;
		protected System.Web.UI.WebControls.TextBox txtMarkUnit;
		protected System.Web.UI.WebControls.TextBox txtBulletinSizeInIndex;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected FreeTextBoxControls.FreeTextBox ftbLogo;
		protected FreeTextBoxControls.FreeTextBox ftbAD;
		private MeltaRo.Utility.ConfigDB configDB=new MeltaRo.Utility.ConfigDB();
		/// <summary>
		/// Replaced on every Page_Load; only its Path is used here, to build the editors' image
		/// gallery paths.
		/// </summary>
		public MeltaRo.Utility.ConfigDetails config1=new MeltaRo.Utility.ConfigDetails();
		protected System.Web.UI.WebControls.RadioButton rb1;
		protected System.Web.UI.WebControls.RadioButton rb2;
		protected System.Web.UI.WebControls.RadioButton rb3;
		protected System.Web.UI.WebControls.CheckBox cbxSendBugs;
		protected System.Web.UI.WebControls.DropDownList ddlReviewPass;
		protected FreeTextBoxControls.FreeTextBox ftbCopyright;
		protected System.Web.UI.WebControls.DropDownList ddlCode;
		protected System.Web.UI.WebControls.DropDownList Dropdownlist1;
		protected System.Web.UI.WebControls.RadioButton RadioButton1;
		protected System.Web.UI.WebControls.RadioButton RadioButton2;
		protected System.Web.UI.WebControls.DropDownList ddlhtml;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			MeltaRo.Utility.AdminDB ada=new MeltaRo.Utility.AdminDB();
			// The check is a substring search, so "SystemConfig" anywhere in Power grants access.
			// Response.End stops the page, so nothing below runs for a refused user.
			if(ada.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("SystemConfig")<0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			ddlShopStop.Attributes.Add("onchange","ShopStop()");
			ddlUseCache.Attributes.Add("onchange","CacheTime()");

			MeltaRo.Utility.ConfigDB configdb=new MeltaRo.Utility.ConfigDB();
			config1=configdb.GetSystemConfig();
			// The editors are set up outside the IsPostBack check so every render, postbacks
			// included, gets the same toolbar. The gallery path is VirtualDir plus config1.Path
			// plus "../upload/uploadfiles".
			ftbCopyright.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
			ftbCopyright.ImageGalleryPath=System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config1.Path+"../upload/uploadfiles";
			ftbAD.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
			ftbAD.ImageGalleryPath=System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config1.Path+"../upload/uploadfiles";
			ftbLogo.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
			ftbLogo.ImageGalleryPath=System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config1.Path+"../upload/uploadfiles";
			
			if(! IsPostBack)
			{
				MeltaRo.Utility.TemplateDB td=new MeltaRo.Utility.TemplateDB();
				this.ddlTemplates.Items.Clear();	
				OleDbDataReader dr;
				// The reader is bound with Name as the visible text and Folder as the value, then
				// closed once DataBind has consumed it.
				dr= td.GetTemplates();	
				this.ddlTemplates.DataSource=dr;
				this.ddlTemplates.DataTextField="Name"; 
				this.ddlTemplates.DataValueField="Folder"; 
				this.ddlTemplates.DataBind();	
				dr.Close();
				
				MeltaRo.Utility.ConfigDetails config;
				// Record 1 is read here and written back by btnSave_Click.
				config=configdb.GetConfigDetails(1);

				this.txtSiteName.Text=config.SiteName;
				this.txtSiteUrl.Text=config.SiteUrl;
				this.txtCompanyName.Text=config.CompanyName;
				this.txtLinkman.Text=config.Linkman;
				this.txtPhone.Text=config.Phone;
				this.txtMobile.Text=config.Mobile;
				this.txtEmail.Text=config.Email;
				this.txtPostalcode.Text=config.Postalcode;
				this.txtAddress.Text=config.Address;

				this.ftbCopyright.Text=config.Copyright;
				this.ddlShopStop.SelectedValue=config.ShopStop? "1":"0";
				this.txtShopStopWords.Text=config.ShopStopWords;
				this.ddlScores.SelectedValue=config.MarkUnit.ToString();
				this.ddlLanguages.SelectedValue=config.Language.Trim();		
				// If the stored folder is not among the listed templates, setting SelectedValue
				// throws; the catch leaves the list's default selection.
				try
				{
					this.ddlTemplates.SelectedValue=config.TemplateFolder;	
				}
				catch
				{}
		
				this.ddlUseCache.SelectedValue=config.UseCache? "1":"0";
				this.txtCacheTime.Text=config.CacheTime.ToString();
				this.txtProductPageSize.Text=config.ProductPageSize.ToString();

				this.ddlLinkAllowApply.SelectedValue=config.LinkAllowApply? "1":"0";
				this.txtLinkLogoHeight.Text=config.LinkLogoHeight.ToString();
				this.txtLinkLogoWidth.Text=config.LinkLogoWidth.ToString();
				
				this.txtSmtpServer.Text=config.SmtpServer;
				this.txtSmtpAccount.Text=config.SmtpAccount;
				this.txtSmtpMailbox.Text=config.SmtpMailbox;
				this.txtSmtpPassword.Text=config.SmtpPassword;
				this.txtSmtpPort.Text=config.SmtpPort;
				
				this.ddlSmtpValidation.SelectedValue= config.SmtpValidate? "1":"0";

				this.txtSiteTitle.Text=config.SiteTitle;
				this.ftbLogo.Text=config.SiteLogo;
				this.ftbAD.Text=config.DefaultHeadAD;
				this.txtMetaDesc.Text=config.MetaDescription;
				this.txtMetaKeywords.Text=config.MetaKeywords;

				this.txtBulletinSizeInIndex.Text=config.BulletinSizeInIndex.ToString();
				this.txtCommendProductSizeInIndex.Text=config.CommendProductSizeInIndex.ToString();
				this.txtHotProductSizeInIndex.Text=config.HotProductSizeInIndex.ToString();
				this.txtNewProductSizeInIndex.Text=config.NewProductSizeInIndex.ToString();
				this.txtDiscountProductSizeInIndex.Text=config.DiscountProductSizeInIndex.ToString();
				// StorageAlert 1, 2 and 3 check rb1, rb2 and rb3. Any other value leaves all three
				// unchecked.
				rb1.Checked = (config.StorageAlert == 1 ? true : false);
				rb2.Checked = (config.StorageAlert == 2 ? true : false);
				rb3.Checked = (config.StorageAlert == 3 ? true : false);

				this.ddlhtml.SelectedValue = config.html;

				// Settings holds five '|'-separated slots: 0 is read into ddlReviewPass, 3 into
				// ddlCode, and 4 decides Dropdownlist1. Slots 1 and 2 are filled at save time from
				// GetCopyRight and GetLicense. A missing slot or unknown value throws;
				// ddlReviewPass then falls back to its first item, and the others keep their
				// defaults.
				try
				{				
					this.ddlReviewPass.SelectedValue=config.Settings.Split('|')[0];
				}
				catch
				{
					this.ddlReviewPass.SelectedIndex=0;
				}
				try
				{				
					this.ddlCode.SelectedValue=config.Settings.Split('|')[3];
				}
				catch
				{
				}
				try
				{
					// An empty slot 4 sets Dropdownlist1 to "0". Any other value sets it to "1"
					// and shows the radios: "0" checks RadioButton1 and "1" checks RadioButton2.
					// For example, Settings "a|b|c|d|1" leads to RadioButton2 being checked.
					if(config.Settings.Split('|')[4]!="")
					{
					
						this.Dropdownlist1.SelectedValue="1";
						RadioButton1.Visible=true;
						RadioButton2.Visible=true;
						if(config.Settings.Split('|')[4]=="0")
						{
							RadioButton1.Checked=true;
						}
						if(config.Settings.Split('|')[4]=="1")
						{
							RadioButton2.Checked=true;
						}
					}
					else
					{
						this.Dropdownlist1.SelectedValue="0";
					}
				}
				catch
				{
				}

			}
		}


		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Dropdownlist1.SelectedIndexChanged += new System.EventHandler(this.Dropdownlist1_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("main.aspx");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Only these boxes are checked for emptiness. The numeric boxes are later converted
			// with int.Parse, so text that is not an integer raises a FormatException instead of
			// showing this message.
			if(this.txtSiteName.Text==""||
				this.txtProductPageSize.Text==""||
				this.txtLinkLogoHeight.Text==""||
				this.txtLinkLogoWidth.Text==""||
				this.txtBulletinSizeInIndex.Text==""||
				this.txtCommendProductSizeInIndex.Text==""||
				this.txtHotProductSizeInIndex.Text==""||
				this.txtNewProductSizeInIndex.Text==""||
				this.txtDiscountProductSizeInIndex.Text=="")
			{
				Response.Write(WebUtils.ShowMsg("The belt * item must fill in"));
				return;
			}
			
			configDB.UpdateSettings();
			// Settings is read back after UpdateSettings and split, so each slot can be replaced
			// on its own while the rest keep their stored text.
			string settings=configDB.GetConfigDetails(1).Settings;

			string[] seting;
			string newSettings="";
			seting=settings.Split('|');
			seting[0]=this.ddlReviewPass.SelectedItem.Value;
			try
			{
				seting[1]=configDB.GetCopyRight();
			}
			catch
			{
			}
			try
			{
				seting[2]=configDB.GetLicense();
			}
			catch
			{
			}
			try
			{
				seting[3]=this.ddlCode.SelectedItem.Value;
			}
			catch
			{
			}
			// Slot 4 is written the same way Page_Load decodes it: "0" when RadioButton1 is
			// checked, "1" otherwise, and empty when Dropdownlist1 is "0".
			if(this.Dropdownlist1.SelectedValue=="1")
			{
				
				if(this.RadioButton1.Checked)
				{
					
					seting[4]="0";
				}
				else
				{
					seting[4]="1";
				}
				
			}
			if(this.Dropdownlist1.SelectedValue=="0")
			{
				seting[4]="";
			}
			// The slots are rejoined in their fixed order, so Page_Load's Split indexes still line
			// up on the next load.
			newSettings=seting[0]+"|"+seting[1]+"|"+seting[2]+"|"+seting[3]+"|"+seting[4];


			// The values are passed by position, so this order must match UpdateConfig's parameter
			// list. For example, the SMTP password comes before the mailbox here. The storage
			// alert is 1 for rb1, 2 for rb2, and 3 whenever neither is checked.
			configDB.UpdateConfig(1,
				this.txtSiteName.Text.Trim(),
				this.txtSiteUrl.Text.Trim(),
				this.txtCompanyName.Text.Trim(),
				this.txtLinkman.Text.Trim(),
				this.txtPhone.Text.Trim(),
				this.txtMobile.Text.Trim(),
				this.txtEmail.Text.Trim(),
				this.txtPostalcode.Text.Trim(),
				this.txtAddress.Text.Trim(),
				this.ftbLogo.Text.Trim(),
				this.txtSiteTitle.Text.Trim(),
				this.txtMetaDesc.Text.Trim(),
				this.txtMetaKeywords.Text.Trim(),
				this.ftbCopyright.Text.Trim(),
				this.txtSmtpServer.Text.Trim(),
				this.txtSmtpAccount.Text.Trim(),
				this.txtSmtpPassword.Text.Trim(),
				this.txtSmtpMailbox.Text.Trim(),
				this.txtSmtpPort.Text.Trim(),
				this.ddlSmtpValidation.SelectedValue=="1"? true:false,
				"",
				"",
				int.Parse(this.ddlScores.SelectedValue),
				this.ddlShopStop.SelectedValue=="1"? true:false,
				this.txtShopStopWords.Text.Trim(),
				this.ddlUseCache.SelectedValue=="1"? true:false,
				int.Parse(this.txtCacheTime.Text.Trim()),
				this.ddlLinkAllowApply.SelectedValue=="1"? true:false,
				int.Parse(this.txtLinkLogoWidth.Text.Trim()),
				int.Parse(this.txtLinkLogoHeight.Text.Trim()),
				"",
				0,
				int.Parse(this.txtProductPageSize.Text.Trim()),
				int.Parse(this.txtBulletinSizeInIndex.Text.Trim()),
				int.Parse(this.txtNewProductSizeInIndex.Text.Trim()),
				int.Parse(this.txtHotProductSizeInIndex.Text.Trim()),
				int.Parse(this.txtCommendProductSizeInIndex.Text.Trim()),
				int.Parse(this.txtDiscountProductSizeInIndex.Text.Trim()),
				this.ddlLanguages.SelectedValue,
				this.ddlTemplates.SelectedValue,
				this.ftbAD.Text,
				rb1.Checked ? 1 : rb2.Checked ? 2 : 3,
				newSettings,this.ddlhtml.SelectedValue);

			// The chosen storage-alert level is acted on right away: level 2 clears cart items,
			// level 3 clears cart items and favorites, and level 1 removes nothing.
			if (rb2.Checked)
			{
				MeltaRo.Utility.ShoppingCartDB cartDB = new ShoppingCartDB();
				cartDB.RemoveItem();
			}
			if (rb3.Checked)
			{
				MeltaRo.Utility.ShoppingCartDB cartDB = new ShoppingCartDB();
				cartDB.RemoveItem();

				MeltaRo.Utility.FavoriteDB favoriteDB = new MeltaRo.Utility.FavoriteDB();
				favoriteDB.DeleteFavorite();
			}

            // The caches are cleared after the record is written, so pages rebuilt afterwards read
            // the new settings.
            this.RemoveAllCaches();
            Response.Write("<font color=red>Save Success</font>");
		}

		private void RemoveAllCaches()
		{
			// Each removal is wrapped on its own, so one failing key does not stop the loop.
			System.Collections.IDictionaryEnumerator ide=this.Cache.GetEnumerator();
			while (ide.MoveNext())
			{
				try
				{
					if(this.IncludeInList(ide.Key.ToString()))
					{
						this.Cache.Remove(ide.Key.ToString());
					}
				}
				catch
				{	
				}
			}
			try
			{
				// allpages.txt under CachePath is recreated (FileMode.Create) with the current
				// time written by BinaryWriter as a length-prefixed string. Any I/O failure is
				// ignored, and the save still reports success.
				string filepath=System.AppDomain.CurrentDomain.BaseDirectory+System.Configuration.ConfigurationSettings.AppSettings["CachePath"] +"allpages.txt";
				FileStream fStream = new FileStream(filepath,System.IO.FileMode.Create,System.IO.FileAccess.Write);
				BinaryWriter bWriter=new BinaryWriter(fStream);
				bWriter.Write(System.DateTime.Now.ToString());
				bWriter.Close();
				fStream.Close();
			}
			catch
			{
			}
		}

		private bool IncludeInList(string text)
		{
			// Keys starting with "ISAPIWo" or "System", compared case-insensitively over the first
			// 7 or 6 characters, are kept. For example, "SystemX" returns false and stays, while
			// "product_1" returns true and is removed.
			if (String.Compare(text,0,"ISAPIWo",0,7,true)==0)
			{
				return false;
			}
			if (String.Compare(text,0,"System",0,6,true)==0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// This only shows or hides the radios. btnSave_Click reads Dropdownlist1 and RadioButton1
		/// directly to build Settings slot 4.
		/// </summary>
		private void Dropdownlist1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.Dropdownlist1.SelectedValue=="0")
			{
				RadioButton1.Visible=false;
				RadioButton2.Visible=false;
			}
			if(this.Dropdownlist1.SelectedValue=="1")
			{
				RadioButton1.Visible=true;
				RadioButton2.Visible=true;
			}
		}

	}
}
