/*
 * Admin page for payment methods, driven by the Action query value: "Manage" lists them in a grid,
 * "Add" shows an empty form, and "Modify" fills the form from the record named by PaymentID.
 * InitSupportCoins rebuilds the currency checkboxes and shows the panels for the chosen interface
 * ID, both when a record is loaded and when the interface dropdown changes. btnSave_Click
 * validates the form, joins the ticked currencies, adds or updates the record, and also stores the
 * AliPay button setting in the shared config. The config field is reloaded on each request and
 * read by InitAliPaySetting.
 */
using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using MeltaRo;
using MeltaRo.Utility;


namespace MeltaRo.WebUI.Admin
{
	public class Payment : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.DataGrid dgPayment;
		protected System.Web.UI.WebControls.TextBox txtUserID;
		protected System.Web.UI.WebControls.TextBox txtPrivateKey;
		protected System.Web.UI.WebControls.DropDownList ddlInterface;
		protected System.Web.UI.WebControls.CheckBoxList cblSupportCoins;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Literal ltrPaymentInfo;
		protected System.Web.UI.WebControls.Panel pnlKeys;
        protected System.Web.UI.WebControls.DropDownList ddlAliPaySetting;
        protected System.Web.UI.WebControls.Panel pnlAliPaySettings;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.Panel pnlPaypal;
		/// <summary>
		/// Replaced in Page_Load on every request with config record 1 before anything reads it.
		/// </summary>
		public ConfigDetails config=new ConfigDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB configDB= new ConfigDB();
			config=configDB.GetConfigDetails(1);
			AdminDB adminApply=new AdminDB();
			// Power holds "|"-separated names, matched whole; Response.End stops the page when "Payment" is
			// absent.
			if(("|" + adminApply.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power + "|").IndexOf("|Payment|")<0)
			{
				this.Response.Write(WebUtils.ShowMsg("You do not hava jurisdiction，Please to Administartor application"));
				this.Response.Write(WebUtils.Redirect("Main.aspx"));
				this.Response.End();
			}


			if(!this.IsPostBack)
			{
				// With no Action value the page renders without a heading and with nothing bound.
				if(Request.QueryString["Action"]!=null)
				{
					switch (Request.QueryString["Action"].Trim())
					{
						case "Manage":	//管理支付方式
							lblAction.Text="Payment method manage";
							BindPayments();
							break;
						case "Add":		//增加支付方式
                            // InitAliPaySetting runs for Add and Modify only, so the AliPay button
                            // choice reflects the saved config when the form opens.
                            InitAliPaySetting();
							lblAction.Text="Payment method Add";
							break;
						case "Modify":	//修改支付方式
                            InitAliPaySetting();
							PaymentDB paymentControl=new PaymentDB();
							//获取支付方式信息
							PaymentDetails paymentDetails=paymentControl.GetPaymentDetails(int.Parse(Request.QueryString["PaymentID"].Trim()));
							lblAction.Text="Payment method Edit";
							txtName.Text=paymentDetails.Name;
							ddlInterface.SelectedValue=paymentDetails.InterfaceID.ToString();
							txtUserID.Text=paymentDetails.UserID;
							txtPrivateKey.Text=paymentDetails.PrivateKey;
							txtDescription.Text=paymentDetails.Description;
							// Interfaces 4 and 5 keep their email account in UserID, so the same
							// stored value fills both the user ID and email boxes.
							txtEmail.Text=paymentDetails.UserID;
							//选中支持的货币列表
							string[] coins=paymentDetails.SupportCoins.Split(',');
							// InitSupportCoins clears and refills the checkbox list, so it must
							// run before the loop that ticks saved currencies; a stored "CNY,USD"
							// ticks the items whose Value is CNY and USD, and codes this interface
							// does not offer are skipped.
							this.InitSupportCoins(paymentDetails.InterfaceID.ToString());
							foreach (string c in coins)
							{
								foreach (ListItem li in this.cblSupportCoins.Items)
									if (li.Value == c)
										li.Selected = true;
							}
							break;
						default:
							this.lblAction.Text="<font color=red>Illegal Operation</font>";
							break;
					}
				}
			}		
		}

        private void InitAliPaySetting()
        {
            // When AliPay is off the dropdown keeps its default selection; otherwise the item
            // matching the saved button image, compared case-insensitively, is selected.
            if (config.AliPayOpen)
            {
                foreach (ListItem li in ddlAliPaySetting.Items)
                    if (li.Value.ToLower() == config.AliPayButtonImage.ToLower())
                        li.Selected = true;
            }
        }

		//获取接口名称
		public string GetInterfaceName(string interfaceID)
		{
			// IDs not in the switch, including "0", return an empty string.
			string name="";
			switch(interfaceID)
			{
				case "1":	//线下支付
					name="Under the NET pays";
					break;
				case "2":	//支付宝
					name="Pays the valuable payment";
					break;
				case "3":	//网银在线
					name="Net silver on-line payment";
					break;
				case "4":	//贝宝支付
					name="Paypal Payment";
					break;
				case "5":	//贝宝支付
					name="贝宝支付";
					break;
				case "6":	//网银在线
					name="Net silver on-line international payment";
					break;
				case "7":	//快钱支付
					name="快钱支付";
					break;
			}
			return name;
		}

		//绑定支付方式
		private void BindPayments()
		{
			PaymentDB paymentControl=new PaymentDB();
			// The reader is closed only after DataBind has read every row from it.
			OleDbDataReader dataReader=paymentControl.GetPayments();
			dgPayment.DataSource=dataReader;
			dgPayment.DataBind();
			dataReader.Close();

			//添加鼠标事件
			for(int i=0; i<dgPayment.Items.Count; i++)
			{
				// Hover colours are added after binding, since grid items exist only then.
				dgPayment.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgPayment.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}
		
		//初始化支持的货币列表
		private void InitSupportCoins(string interfaceID)
		{			
			// Clearing first means each call leaves only the chosen interface's currencies; an ID
			// outside "0" to "7" leaves the list empty and the panels' visibility unchanged.
			this.cblSupportCoins.Items.Clear();			
			//根据接口ID加载支持的货币类型
			switch (interfaceID)
			{
				case "0":	//无效设置
					this.cblSupportCoins.Visible=false;
					this.ltrPaymentInfo.Text="";
					this.pnlKeys.Visible=false;
                    this.pnlAliPaySettings.Visible = false;
					this.pnlPaypal.Visible=false;
					break;
				case "1":	//线下支付
					ltrPaymentInfo.Text="Under then line pays";
					this.pnlKeys.Visible=false;
					this.cblSupportCoins.Visible=true; 
                    this.pnlAliPaySettings.Visible = false;
					this.pnlPaypal.Visible=false;
					AddItemToCoins("CNY","CNY￥",this.cblSupportCoins);
					AddItemToCoins("HKD","HKD＄",this.cblSupportCoins);
					AddItemToCoins("TWD","TW＄",this.cblSupportCoins);
					AddItemToCoins("USD","U.S.＄",this.cblSupportCoins);
					AddItemToCoins("EUR","EUR",this.cblSupportCoins);
					AddItemToCoins("GBP","￡",this.cblSupportCoins);
					AddItemToCoins("CAD","Can.＄",this.cblSupportCoins);
					AddItemToCoins("AUD","＄A",this.cblSupportCoins);
					AddItemToCoins("KRW","KRW",this.cblSupportCoins);
					AddItemToCoins("SGD","S.＄",this.cblSupportCoins);
					AddItemToCoins("JPY","J.￥",this.cblSupportCoins);
					break;
				case "2":	//支付宝
                    // The onchange attribute makes the browser call a ShowAlipayButton script
                    // function when the AliPay button choice changes.
                    this.ddlAliPaySetting.Attributes.Add("onchange", "ShowAlipayButton()");
					ltrPaymentInfo.Text="Pays The Valuable Payment";
					this.pnlKeys.Visible=true;
					this.pnlAliPaySettings.Visible =true;
					this.cblSupportCoins.Visible=true;					
                    this.pnlPaypal.Visible=false;
					AddItemToCoins("CNY","人民币",this.cblSupportCoins);
					break;
				case "3":	//网银在线
					ltrPaymentInfo.Text="Net silver payment connection (domestic)";
					this.pnlKeys.Visible=true;
					this.cblSupportCoins.Visible=true;
                    this.pnlAliPaySettings.Visible = false;
					this.pnlPaypal.Visible=false;
					AddItemToCoins("CNY","CNY￥",this.cblSupportCoins);
					AddItemToCoins("USD","U.S.＄.",this.cblSupportCoins);
					break;
				case "4":	//Paypal
					ltrPaymentInfo.Text="Paypal Payment Connection";
					this.pnlKeys.Visible=false;
					this.cblSupportCoins.Visible=true;
                    this.pnlAliPaySettings.Visible = false;
					this.pnlPaypal.Visible=true;
					AddItemToCoins("CNY","CNY￥",this.cblSupportCoins);
					AddItemToCoins("USD","U.S.＄",this.cblSupportCoins);
					break;
				case "5":	//贝宝
					ltrPaymentInfo.Text="贝宝 Payment Connection";
					this.pnlKeys.Visible=false;
					this.cblSupportCoins.Visible=true;
                    this.pnlAliPaySettings.Visible = false;
					this.pnlPaypal.Visible=true;
					AddItemToCoins("CNY","CNY￥",this.cblSupportCoins);
					AddItemToCoins("USD","U.S.＄",this.cblSupportCoins);
					break;
				case "6":	//网银在线
					ltrPaymentInfo.Text="Net silver payment connection (domestic)";
					this.pnlKeys.Visible=true;
					this.cblSupportCoins.Visible=true;
                    this.pnlAliPaySettings.Visible = false;
					this.pnlPaypal.Visible=false;
					AddItemToCoins("CNY","CNY￥",this.cblSupportCoins);
					AddItemToCoins("USD","U.S.＄",this.cblSupportCoins);
					break;
				case "7":	//快钱
					ltrPaymentInfo.Text="快钱 Payment";
					this.pnlKeys.Visible=true;
					this.cblSupportCoins.Visible=true;
                    this.pnlAliPaySettings.Visible = false;
					this.pnlPaypal.Visible=false;
					AddItemToCoins("CNY","CNY￥",this.cblSupportCoins);
					break;
			}
		}

		private void AddItemToCoins(string liValue,string liText,CheckBoxList cblCoins)
		{
			// ListItem takes the text first and the value second, so the shown label differs from
			// the code stored in SupportCoins.
			System.Web.UI.WebControls.ListItem li=new ListItem(liText ,liValue);
			cblCoins.Items.Add(li);
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires the handlers before base.OnInit, so Page_Load and the control
		/// events are attached before they fire.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.dgPayment.DeleteCommand +=new DataGridCommandEventHandler(dgPayment_DeleteCommand);
			this.ddlInterface.SelectedIndexChanged +=new System.EventHandler(this.ddlInterface_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click +=new EventHandler(btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// 取消按钮事件
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Response.Redirect("Payment.aspx?Action=Manage");
		}
		/// <summary>
		/// Checks run in order, and each failure writes one message and stops: no interface, then
		/// no name, then for AliPay (2) a user ID and a private key, then for interfaces 4 and 5 an
		/// email.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			//输入合法性验证
			if(ddlInterface.SelectedValue=="0")
				Response.Write(WebUtils.ShowMsg("Please choose pays the connection"));
			else if (txtName.Text=="")
				Response.Write(WebUtils.ShowMsg("The payment name must provide"));
			else
			{
				if(ddlInterface.SelectedValue=="2")
				{
					if(txtUserID.Text=="")
					{
						Response.Write(WebUtils.ShowMsg("User ID  must provide"));
						return;
					}
					if(txtPrivateKey.Text=="")
					{
						Response.Write(WebUtils.ShowMsg("The private key must provide"));
						return;
					}
				}
				// The following if is the sole body of this if, so the email is required only for
				// interfaces 4 and 5.
				if(ddlInterface.SelectedValue=="4" || ddlInterface.SelectedValue=="5")
				if (txtEmail.Text=="")
				{
					Response.Write(WebUtils.ShowMsg("The Email account number must provide"));
					return;
				}
				if(Request.QueryString["Action"]!=null)
				{
					PaymentDB paymentControl=new PaymentDB();
					int result=0;
					//格式化支持的货币类型
					string suppCoins="";
					// Ticked values are joined with a trailing comma, which is then removed, e.g.
					// CNY and USD give "CNY,USD"; nothing ticked gives an empty string.
					foreach (ListItem li in this.cblSupportCoins.Items)
						if (li.Selected)
							suppCoins = suppCoins + li.Value + ",";
					if (suppCoins.Length > 0)
						suppCoins = suppCoins.Remove(suppCoins.Length - 1, 1);
					switch (Request.QueryString["Action"].Trim())
					{
						case "Add":		//增加支付方式
							// Interfaces 4 and 5 store the email box in the user ID column; all
							// others store the user ID box.
							if(ddlInterface.SelectedItem.Value!="4"&&ddlInterface.SelectedItem.Value!="5")
							result=paymentControl.AddPayment(txtName.Text.Trim(),int.Parse(ddlInterface.SelectedValue.Trim()),txtUserID.Text.Trim(),txtPrivateKey.Text.Trim(),suppCoins,txtDescription.Text.Trim(),1);
							else
							result=paymentControl.AddPayment(txtName.Text.Trim(),int.Parse(ddlInterface.SelectedValue.Trim()),txtEmail.Text.Trim(),txtPrivateKey.Text.Trim(),suppCoins,txtDescription.Text.Trim(),1);
							break;
						case "Modify":	//修改支付方式
							// Same column choice as for Add; the record updated is the one named
							// by PaymentID in the query string.
							if(ddlInterface.SelectedItem.Value!="4"&&ddlInterface.SelectedItem.Value!="5")
							result=paymentControl.UpdatePayment(int.Parse(Request.QueryString["PaymentID"].Trim()),txtName.Text.Trim(),int.Parse(ddlInterface.SelectedValue.Trim()),txtUserID.Text.Trim(),txtPrivateKey.Text.Trim(),suppCoins,txtDescription.Text.Trim());
							else
							result=paymentControl.UpdatePayment(int.Parse(Request.QueryString["PaymentID"].Trim()),txtName.Text.Trim(),int.Parse(ddlInterface.SelectedValue.Trim()),txtEmail.Text.Trim(),txtPrivateKey.Text.Trim(),suppCoins,txtDescription.Text.Trim());
							break;
					}

                    // 保存支付宝配置
                    string switchValue = ddlAliPaySetting.SelectedValue == "0" ? "0" : "1";
                    // The AliPay setting is saved as "switch|image": selecting "0" gives "0|0",
                    // and any other value v gives "1|v". It is written whatever interface was
                    // chosen and whether or not the payment save succeeded.
                    string alipayButtonImage = ddlAliPaySetting.SelectedValue;
                    ConfigDB configHandle = new ConfigDB();
                    configHandle.UpdateAliPayConfig(switchValue + "|" + alipayButtonImage);

					// Success is a positive result; otherwise the raw number is written to the
					// page, including when an Action other than Add or Modify leaves result at 0.
					if(result>0)
					{
						Response.Write(WebUtils.ShowMsg("Save Success"));
						Response.Write(WebUtils.Redirect("Payment.aspx?Action=Manage"));
					}else{
						Response.Write(result.ToString());
					}
				}
			}
		}

		private void ddlInterface_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// InitSupportCoins runs first; the switch below then overwrites its info text and
			// panel settings for the listed IDs, while "6" keeps what InitSupportCoins set.
			InitSupportCoins(this.ddlInterface.SelectedValue);
			switch (ddlInterface.SelectedValue)
			{
				case "0":	//无效设置
					this.ltrPaymentInfo.Text="";
					this.pnlKeys.Visible=false;
					break;
				case "1":	//线下支付
					ltrPaymentInfo.Text="Under then line pays";
					this.pnlKeys.Visible=false;
					break;
				case "2":	//支付宝
					ltrPaymentInfo.Text="支付宝 Payment";
					this.pnlKeys.Visible=true;
					break;
				case "3":	//网银在线
					ltrPaymentInfo.Text="Net silver payment connection";
					this.pnlKeys.Visible=true;
					break;
				case "4":	//Paypal
					ltrPaymentInfo.Text="Paypal Payment";
					this.pnlKeys.Visible=false;
					this.pnlPaypal.Visible=true;
					break;
				case "5":	//贝宝
					ltrPaymentInfo.Text="贝宝 Payment";
					this.pnlKeys.Visible=false;
					this.pnlPaypal.Visible=true;
					break;
				case "7":	//快钱
					ltrPaymentInfo.Text="快钱 Payment";
					this.pnlKeys.Visible=true;
					break;

			}
		}

		private void dgPayment_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			// The key is looked up by the row's position on the current grid page, and the list is
			// rebound afterwards so the deleted row disappears.
			int paymentID=int.Parse(dgPayment.DataKeys[e.Item.ItemIndex].ToString());

			PaymentDB paymentControl=new PaymentDB();
			paymentControl.DeletePayment(paymentID);
			BindPayments();
		}
	}
}
