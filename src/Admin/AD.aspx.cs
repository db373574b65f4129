/*
 * Admin page for ads that works in two modes chosen by the ADID query value. Without ADID, it
 * fills three grids with ads of type 1, 2 and 3 and hides the editor. With ADID, it shows a form:
 * a blank add form when ADID is "0", otherwise the stored ad. Page_Load checks the member's power
 * string before either mode runs. The shared adDB field feeds the binding methods and
 * btnSave_Click, which reads ADID again to choose between adding and updating.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;
using FreeTextBoxControls;

namespace MeltaRo.WebUI.Admin
{
    public class AD : System.Web.UI.Page
    {
        /// <summary>
        /// Replaced in Page_Load by the stored system config; only its Path value is used, to build
        /// the editor's image gallery path.
        /// </summary>
        public MeltaRo.Utility.ConfigDetails config = new MeltaRo.Utility.ConfigDetails();
        /// <summary>
        /// Shared by the bind methods and btnSave_Click; the two delete handlers create their own
        /// ADDB instead.
        /// </summary>
        ADDB adDB = new ADDB();
        protected System.Web.UI.WebControls.DataGrid dgList;
        protected FreeTextBox ftbContent;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.CheckBox cbOpen;
        protected System.Web.UI.WebControls.TextBox txtWidth;
        /// <summary>
        /// Filled from and saved back as the ad's ADHight value.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtHigth;
        protected System.Web.UI.WebControls.TextBox txtTop;
        protected System.Web.UI.WebControls.TextBox txtLeft;
        protected System.Web.UI.WebControls.Button btnCancel;
        protected System.Web.UI.WebControls.DataGrid dgCustomADList;
        protected System.Web.UI.WebControls.DropDownList ddlAdType;
        protected System.Web.UI.WebControls.DataGrid dgLeftAdList;
        /// <summary>
        /// Set only in add mode (ADID "0"); the edit path leaves it as the markup defines it.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltrAction;

        private void Page_Load(object sender, System.EventArgs e)
        {
            ConfigDB configDB = new ConfigDB();
            config = configDB.GetSystemConfig();
            // The three parts are joined exactly as they are, with no separator added, so
            // VirtualDir and config.Path must end with the slashes the final path needs.
            ftbContent.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "../upload/uploadfiles";
            AdminDB adminDB = new AdminDB();
            // Substring test: any power string containing "AD" passes. Otherwise an alert and a
            // client-side redirect are written, and Response.End stops the request so no binding
            // or handler runs.
            if (adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("AD") < 0)
            {
                Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
                Response.Write(WebUtils.Redirect("Main.aspx"));
                Response.End();
            }
            // Binding happens only on the first request; on postbacks the grids and form keep
            // their view state and the event handlers do the work.
            if (!IsPostBack)
            {
                if (Request.QueryString["ADID"] != null)
                {
                    BindAdInfo();
                }
                else
                {
                    BindStaticADs();
                    BindLeftADs();
                    BindCustomADs();
                }
                // The rich-text editor is needed only in form mode, so it is hidden whenever the
                // grids are shown.
                if (Request.QueryString["ADID"] == null)
                {
                    ftbContent.Visible = false;
                }
            }
        }

        /// <summary>
        /// ADID "0" means a new ad; any other value is parsed as an ad ID, and a non-numeric value
        /// makes int.Parse throw uncaught here.
        /// </summary>
        private void BindAdInfo()
        {
            if (Request.QueryString["ADID"] != "0")
            {
                ADDetails adDetails = adDB.GetADDetails(int.Parse(Request.QueryString["ADID"]));
                txtHigth.Text = adDetails.ADHight.ToString();
                txtName.Text = adDetails.Name;
                txtWidth.Text = adDetails.ADWidth.ToString();
                txtTop.Text = adDetails.ADTop.ToString();
                txtLeft.Text = adDetails.ADLeft.ToString();
                ftbContent.Text = adDetails.Content;
                cbOpen.Checked = adDetails.IsOpen;
                // The stored AdType must match an item value in ddlAdType, and the control is
                // locked because UpdateAD takes no type argument, so a change would not be saved.
                ddlAdType.SelectedValue = adDetails.AdType.ToString();
                ddlAdType.Enabled = false;
            }
            else
            {
                ltrAction.Text = "Add";
                txtName.Text = "";
                ftbContent.Text = "";
                cbOpen.Checked = false;
                // In add mode the type list holds only 2 and 3, so type 1 ads cannot be created
                // from this page; the type 1 grid also has no delete handler.
                ddlAdType.Items.Clear();
                ListItem li = new ListItem("Side advertisement", "2");
                ListItem li1 = new ListItem("From definition advertisement", "3");
                ddlAdType.Items.Add(li);
                ddlAdType.Items.Add(li1);
            }
        }

        /// <summary>
        /// Binds type 1 ads straight from a data reader, which DataBind reads to the end, so the
        /// reader is closed right after. Row hover colours can only be added after binding, because
        /// Items is empty until then.
        /// </summary>
        private void BindStaticADs()
        {
            IDataReader dr = adDB.GetADs(1);
            dgList.DataSource = dr;
            dgList.DataBind();
            dr.Close();
            //为DataGrid加入鼠标划过及离开的事件处理
            for (int i = 0; i < dgList.Items.Count; i++)
            {
                dgList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                dgList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
            }
        }

        /// <summary>
        /// Same as BindStaticADs for type 3 ads, except that any error while adding hover
        /// attributes is swallowed.
        /// </summary>
        private void BindCustomADs()
        {
            IDataReader dr = adDB.GetADs(3);
            dgCustomADList.DataSource = dr;
            dgCustomADList.DataBind();
            dr.Close();
            //为DataGrid加入鼠标划过及离开的事件处理
            try
            {
                for (int i = 0; i < dgCustomADList.Items.Count; i++)
                {
                    dgCustomADList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                    dgCustomADList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
                }
            }
            catch { }
        }

        /// <summary>
        /// Same pattern for type 2 ads, also rebound after a side-ad delete.
        /// </summary>
        private void BindLeftADs()
        {
            IDataReader dr = adDB.GetADs(2);
            dgLeftAdList.DataSource = dr;
            dgLeftAdList.DataBind();
            dr.Close();
            //为DataGrid加入鼠标划过及离开的事件处理
            try
            {
                for (int i = 0; i < dgLeftAdList.Items.Count; i++)
                {
                    dgLeftAdList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                    dgLeftAdList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
                }
            }
            catch { }
        }
        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Handlers are wired before base.OnInit so Page_Load is attached before the Load event
            // fires.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgLeftAdList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgLeftAdList_DeleteCommand);
            this.dgCustomADList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCustomADList_DeleteCommand);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// 删除左侧广告
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void dgLeftAdList_DeleteCommand(object source, DataGridCommandEventArgs e)
        {
            ADDB adDB = new ADDB();
            // DataKeys is indexed by the row's position on the current grid page, and the key is
            // parsed as the ad ID.
            int adID = int.Parse(dgLeftAdList.DataKeys[e.Item.ItemIndex].ToString());
            adDB.DeleteAD(adID);
            // Only this grid is rebound; the other two keep their view state.
            BindLeftADs();
        }

        /// <summary>
        /// 删除自定义广告
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void dgCustomADList_DeleteCommand(object source, DataGridCommandEventArgs e)
        {
            ADDB adDB = new ADDB();
            int adID = int.Parse(dgCustomADList.DataKeys[e.Item.ItemIndex].ToString());
            adDB.DeleteAD(adID);
            BindCustomADs();
        }

        /// <summary>
        /// The ADID query value picks the path. "0" adds with zero size and position and the
        /// selected type. Exactly "3" updates with width, height, top and left parsed from the text
        /// boxes. Any other value updates with all four set to 0.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (Request.QueryString["ADID"] == "0")
                    adDB.AddAD(txtName.Text.Trim(), ftbContent.Text, 0, 0, 0, 0, cbOpen.Checked, int.Parse(ddlAdType.SelectedValue));
                else if (Request.QueryString["ADID"] == "3")
                    adDB.UpdateAD(int.Parse(Request.QueryString["ADID"]), txtName.Text.Trim(), ftbContent.Text, int.Parse(txtWidth.Text.Trim()), int.Parse(txtHigth.Text.Trim()), int.Parse(txtTop.Text.Trim()), int.Parse(txtLeft.Text.Trim()), cbOpen.Checked);
                else
                    adDB.UpdateAD(int.Parse(Request.QueryString["ADID"]), txtName.Text.Trim(), ftbContent.Text, 0, 0, 0, 0, cbOpen.Checked);
                // The alert and the script redirect are written into the page, so the browser
                // returns to the list once it renders the response.
                Response.Write(WebUtils.ShowMsg("Save Success"));
                Response.Write(WebUtils.Redirect("AD.aspx"));
            }
            catch
            {
                // Any exception, such as a non-numeric size box under ADID "3" or a database
                // error, ends here and leaves the form on screen.
                Response.Write(WebUtils.ShowMsg("The input is not correct"));
            }

        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Server-side redirect; nothing is saved.
            this.Response.Redirect("Ad.aspx");
        }



    }
}
