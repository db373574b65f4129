/*
 * Admin list of advance payments, shown in a paged grid and optionally filtered by an exact member
 * name. Page_Load requires "AdvancePayment" in the power string, then Bind reloads the whole table
 * on each call and writes pager text. Deleting a record first takes its amount back off the
 * member's balance, then deletes the row. A hidden field stores the ID of the grid the pager text
 * describes, so the jump button can find that grid again.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
    public class AdvancePayment : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataGrid dgList;
        protected System.Web.UI.WebControls.TextBox txtKeyword;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.Label lblPager;
        protected System.Web.UI.WebControls.TextBox txtPage;
        protected System.Web.UI.WebControls.Button btnJump;
        /// <summary>
        /// Holds the ID of the grid the pager refers to, which btnJump_Click reads back.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden controlID;

        AdvancePaymentDB payment = new AdvancePaymentDB();
        MemberDB memberDB = new MemberDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            AdminDB adminDB = new AdminDB();
            if (adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("AdvancePayment") < 0)
            {
                Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
                Response.Write(WebUtils.Redirect("Main.aspx"));
                Response.End();
            }
            if (!IsPostBack)
            {
                Bind();
            }
        }

        /// <summary>
        /// Empty keyword lists every payment. An existing member name lists only that member's
        /// payments. An unknown name writes an alert and returns before binding, so the grid keeps
        /// what it showed before.
        /// </summary>
        private void Bind()
        {
            DataTable dt = payment.GetPaymentsTable();
            if (txtKeyword.Text != "")
            {
                if (memberDB.MemberNameExist(txtKeyword.Text.Trim()))
                    dt = payment.GetPaymentsTable(memberDB.GetMemberIDByName(txtKeyword.Text.Trim()));
                else
                {
                    Response.Write(WebUtils.ShowMsg("Not this user"));
                    return;
                }
            }
            dgList.DataSource = dt;
            dgList.DataBind();
            // The count covers every row in the table, not just the visible page, and the page
            // index is shown 1-based.
            SetPagerInfo("dgList", dt.Rows.Count, dgList.CurrentPageIndex + 1, dgList.PageSize);
        }

        /// <summary>
        /// Page count is total divided by page size, rounded up: 23 rows at 10 per page give 2 full
        /// pages plus 3 left over, so 3 pages. Zero rows give 0 pages, and pagesize must be
        /// non-zero.
        /// </summary>
        private void SetPagerInfo(string controlID, int total, int currentPage, int pagesize)
        {
            this.controlID.Value = controlID;
            int pageCount = total / pagesize;
            if (total % pagesize != 0)
            {
                pageCount++;
            }
            lblPager.Text = "Recording total：<font color=blue>" + total + "</font>Strip，Altogether<font color=blue>" + pageCount + "</font>Page，Current page：<font color=red>" + currentPage + "</font>";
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
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.dgList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgList_PageIndexChanged);
            this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
            this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        private void dgList_DeleteCommand(object source, DataGridCommandEventArgs e)
        {
            // The key comes from the row's position on the current page.
            int id = int.Parse(this.dgList.DataKeys[e.Item.ItemIndex].ToString());
            //得到预存款信息
            AdvancePaymentDetails deposit = payment.GetAdvancePaymentDetails(id);
            //更新前台用户的预存款金额
            memberDB.UpdateMemberAdvancePayment(deposit.MemberID, -deposit.AdvancePayment);
            //删除预存款
            payment.DeleteAdvancePayment(id);
            // If the deleted row was the only one on a later page, the grid steps back one page so
            // the rebind does not ask for an empty page; for example, page index 2 becomes 1.
            if (dgList.Items.Count == 1 && dgList.CurrentPageIndex > 0)
                dgList.CurrentPageIndex--;
            Bind();
        }

        private void btnSearch_Click(object sender, System.EventArgs e)
        {
            dgList.CurrentPageIndex = 0;
            this.Bind();
        }

        private void btnJump_Click(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.DataGrid dgtemp;
            // FindControl uses the ID saved by SetPagerInfo; an empty or unknown ID yields null,
            // which then fails inside the try.
            dgtemp = (DataGrid)this.FindControl(this.controlID.Value.Trim());
            try
            {
                // The typed page is 1-based, so "3" becomes index 2. Non-numeric text, or a page
                // the grid cannot show during binding, falls to the catch, which alerts and sends
                // the browser back.
                dgtemp.CurrentPageIndex = int.Parse(this.txtPage.Text.Trim()) - 1;
                this.Bind();
            }
            catch
            {
                this.Response.Write(WebUtils.ShowMsg ("Please inspect whether inputs has harms"));
                this.Response.Write("<script language=javascript>history.back(1)</script>");
            }
        }

        private void dgList_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
        {
            // The pager's new index must be set before rebinding, because Bind always rebuilds the
            // data source.
            this.dgList.CurrentPageIndex = e.NewPageIndex;
            this.Bind();
        }
    }
}
