/*
 * Lets an administrator list, add, edit and delete currencies, chosen by the Action query value.
 * Page_Load checks the admin's Power string, then on a first load fills the grid (Manage), leaves
 * the form blank (Add) or loads one currency by CID (Modify). Save and delete run on postback
 * through the handlers wired in InitializeComponent, all going through the one CurrencyDB field.
 * Picking a name in ddlName fills the code and sign boxes from a fixed table.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	/// <summary>
	/// Currency 的摘要说明。
	/// </summary>
	public class Currency : Page
	{
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.TextBox txtCode;
		protected System.Web.UI.WebControls.TextBox txtSign;
		protected System.Web.UI.WebControls.CheckBox cbxDefault;
		protected System.Web.UI.WebControls.DataGrid dgCurrency;
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.TextBox txtRate;
		protected System.Web.UI.WebControls.DropDownList ddlName;

		/// <summary>
		/// One data-access object per page instance, shared by load, save, delete and grid binding.
		/// </summary>
		private CurrencyDB currencyDB = new CurrencyDB();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//Check the manager authority
			AdminDB db = new AdminDB();
			// Access needs the text "Currency" anywhere in the admin's Power string; otherwise a
			// message and redirect script are written and Response.End stops the rest of the
			// request, so no handler runs.
			if (db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Currency") < 0)
			{
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));		
				Response.End();
			}
			
			// Form values are set only on the first request; on postback they come from view state
			// and the posted fields. With no Action value nothing is filled in.
			if (!IsPostBack)
				if (Request.QueryString["Action"] != null)
				switch (Request.QueryString["Action"].Trim())
				{
					case "Manage":
						lblAction.Text = "Currency management";
						BindCurrencies();
						return;
					case "Add":
						lblAction.Text = "Currency Add";
						return;
					case "Modify":
						lblAction.Text = "Currency Edit";
						// A missing CID makes the Trim call throw, and a non-numeric one makes
						// Int32.Parse throw.
						CurrencyDetails currencyDetails=currencyDB.GetCurrencyDetails(Int32.Parse(Request.QueryString["CID"].Trim()));
						ddlName.SelectedValue=currencyDetails.Code;
						txtCode.Text=currencyDetails.Code;
						txtSign.Text=currencyDetails.Sign;
						txtRate.Text=currencyDetails.Rate.ToString();
						cbxDefault.Checked=currencyDetails.IsDefault;
						return;
					default:
						lblAction.Text = "<font color=red>Illegal operation</font>";
						return;
				}
		}
		
		/// <summary>
		/// 根据输入的代码取得资源文件
		/// </summary>
		/// <param name="str">资源代码</param>
		/// <returns></returns>
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
	
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///单击此处以编辑代码
		/// </summary>
		private void InitializeComponent()
		{
			this.dgCurrency.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCurrency_DeleteCommand);
			this.ddlName.SelectedIndexChanged += new System.EventHandler(this.ddlName_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Currency.aspx?Action=Manage");
		}
	
		private void btnSave_Click(object sender, EventArgs e)
		{
			// Without Action nothing is checked or saved. Only the first empty field among code,
			// sign and rate is reported.
			if (Request.QueryString["Action"] != null)
			{
				if (txtCode.Text.Trim() == "")
					Response.Write(WebUtils.ShowMsg("The currency code must provide"));
				else
					if (txtSign.Text.Trim() == "")
					Response.Write(WebUtils.ShowMsg("The monetary symbol must fill in"));
				else
					if (txtRate.Text.Trim() == "")
					Response.Write(WebUtils.ShowMsg("The current exchange rate must fill in"));
				else
				{
					//如果没有输入汇率,则检查所输入的值是否合法
					decimal rate;
					try
					{
						// This parse only validates the rate, as Decimal.Parse below reads it for
						// storing; both use the server's current culture.
						rate = Decimal.Parse(txtRate.Text.Trim());
					}
					catch
					{
						Response.Write(WebUtils.ShowMsg("The exchange rate must be the legitimate value"));
						return;
					}
					
					// AddCurrency's result is taken as the new row's ID and UpdateCurrency's as a
					// success value; if Action is neither Add nor Modify both stay 0 and no
					// message is shown.
					int intResult = 0;
					int CurrencyID=0;
					switch (Request.QueryString["Action"].Trim())
					{
						case "Add":
							// The stored name is the dropdown's display text, while the code comes
							// from the textbox, which may have been edited after a name was
							// picked.
							intResult = currencyDB.AddCurrency(ddlName.SelectedItem.Text.Trim(), txtCode.Text.Trim(), txtSign.Text.Trim(), Decimal.Parse(txtRate.Text.Trim()), cbxDefault.Checked);
							CurrencyID=intResult;
							break;
						case "Modify":
							intResult = currencyDB.UpdateCurrency(Int32.Parse(Request.QueryString["CID"].Trim()), ddlName.SelectedItem.Text.Trim(), txtCode.Text.Trim(), txtSign.Text.Trim(), Decimal.Parse(txtRate.Text.Trim()), cbxDefault.Checked);
							CurrencyID=Int32.Parse(Request.QueryString["CID"].Trim());
							break;
					}
					
					// The default flag is applied only after the row is saved, so
					// SetDefaultCurrency gets an ID that exists.
					if (intResult > 0)
					{
						//设置一个币值为首选币值
						if(cbxDefault.Checked)
							currencyDB.SetDefaultCurrency(CurrencyID);
						
						//转至目录
						Response.Write(WebUtils.ShowMsg("Success preservation currency information"));
						Response.Write(WebUtils.Redirect("Currency.aspx?Action=Manage"));
					}
				}
			}
		}
	
		private void dgCurrency_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			int CurrencyID = Int32.Parse(dgCurrency.DataKeys[e.Item.ItemIndex].ToString());
			
			//要删除的币种如果是缺省币值则不能删除
			CurrencyDetails currencyDetails = currencyDB.GetCurrencyDetails(CurrencyID);
			// The default currency is refused first, then the last remaining currency, so this
			// handler never removes either.
			if(currencyDetails.IsDefault)
			{
				Response.Write(WebUtils.ShowMsg(GetResourceString("AdminCurrency_DeleteDefaultCurrencyNotAllow")));
				return;
			}
			else
			{
				if(currencyDB.GetCurrentyNum()==1)
				{
					//只有一种货币
					Response.Write(WebUtils.ShowMsg(GetResourceString("AdminCurrency_DeleteNotAllow")));
					return;
				}
				else
				{
					//删除货币
					currencyDB.DeleteCurrency(CurrencyID);
					BindCurrencies();
					Response.Write(WebUtils.ShowMsg(GetResourceString("MsgYourRequestHasBeenCompleted")));
				}
			}
		}
		
		
		private void BindCurrencies()
		{
			// The reader must stay open through DataBind, which reads every row; it is closed only
			// after the hover attributes are added.
			OleDbDataReader dr = currencyDB.GetCurrencies();
			dgCurrency.DataSource = dr;
			dgCurrency.DataBind();
			// Rows exist only after DataBind, so the mouse-over and mouse-out colours are added to
			// each row after each bind.
			for (int i = 0; i < dgCurrency.Items.Count; i++)
			{
				dgCurrency.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgCurrency.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
			dr.Close();
		}
		
		private void ddlName_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Maps the selected value to a code and sign: "0" clears both boxes, KRW sets an empty
			// sign, and any other unlisted value leaves the boxes as they were. For example
			// choosing GBP puts GBP in txtCode and ￡ in txtSign.
			switch (ddlName.SelectedValue)
			{
				case "0":
					txtCode.Text = "";
					txtSign.Text = "";
					return;
				case "CNY":
					txtCode.Text = "CNY";
					txtSign.Text = "RMB￥";
					return;
				case "HKD":
					txtCode.Text = "HKD";
					txtSign.Text = "HK＄";
					return;
				case "TWD":
					txtCode.Text = "TWD";
					txtSign.Text = "TW＄";
					return;
				case "USD":
					txtCode.Text = "USD";
					txtSign.Text = "U.S.＄";
					return;
				case "EUR":
					txtCode.Text = "EUR";
					txtSign.Text = "EUR";
					return;
				case "GBP":
					txtCode.Text = "GBP";
					txtSign.Text = "￡";
					return;
				case "CAD":
					txtCode.Text = "CAD";
					txtSign.Text = "Can.＄";
					return;
				case "AUD":
					txtCode.Text = "AUD";
					txtSign.Text = "＄A.";
					return;
				case "KRW":
					txtCode.Text = "KRW";
					txtSign.Text = "";
					return;
				case "SGD":
					txtCode.Text = "SGD";
					txtSign.Text = "S.＄";
					return;
				case "JPY":
					txtCode.Text = "JPY";
					txtSign.Text = "J.￥";
					return;
				default :
					return;
			}
		}
	}
}
