/*
 * Form that records a deposit for a member named by login name and raises that member's balance by
 * the same amount. Page_Load applies the same "AdvancePayment" power check as the list page. On
 * save, the name must exist. Then the payment record is added with the current admin's name and
 * time, the balance is updated, and the browser returns to the list.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
    public class AdvancePaymentAdd : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.TextBox txtCost;
        protected System.Web.UI.WebControls.TextBox txtDoPeople;
        protected System.Web.UI.WebControls.Label lbTitle;
        protected System.Web.UI.WebControls.TextBox txtRemark;
        protected System.Web.UI.WebControls.Button btnAdd;

        private void Page_Load(object sender, System.EventArgs e)
        {
            AdminDB adminDB = new AdminDB();
            if (adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("AdvancePayment") < 0)
            {
                Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
                Response.Write(WebUtils.Redirect("Main.aspx"));
                Response.End();
            }
        }

        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            AdvancePaymentDB payment = new AdvancePaymentDB();
            MemberDB memberDB = new MemberDB();
            // An unknown name stops here with an alert, before anything is written.
            if (!memberDB.MemberNameExist(txtName.Text.Trim()))
            {
                Response.Write(WebUtils.ShowMsg("This user, please have not inspected user is whether correct"));
                return;
            }
            try
            {
                // Arguments are evaluated before the call, so a non-decimal amount throws before
                // any record is added. The amount is parsed again for the balance update.
                payment.AddAdvancePayment(memberDB.GetMemberIDByName(txtName.Text.Trim()), decimal.Parse(txtCost.Text.Trim()), txtRemark.Text, WebUtils.CurrentUser.Name, DateTime.Now);
                //更新用户的预存款金额
                memberDB.UpdateMemberAdvancePayment(memberDB.GetMemberIDByName(txtName.Text.Trim()), decimal.Parse(txtCost.Text.Trim()));
                Response.Write(WebUtils.ShowMsg("Save Success"));
                Response.Write(WebUtils.Redirect("AdvancePayment.aspx"));
            }
            catch
            {
                // Reached on a bad amount or a database failure. If the record was added but the
                // balance update failed, the record stays.
                Response.Write(WebUtils.ShowMsg("Makes a mistake, please inspect inputs whether correctly"));
            }
        }
    }
}
