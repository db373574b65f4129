/*
 * Admin news list page that shows articles in a paged DataGrid, filtered by the keyword, CatID and
 * PageSize values in the query string, and lets the user delete one article, delete the checked
 * ones, or jump to a page. Searching does not filter in place: btnSearch_Click redirects with the
 * filter in the URL, and SearchNews reads it back from the query string on every rebind. Every
 * handler that changes data or the page index ends by calling SearchNews, which re-queries,
 * rebinds and refreshes the pager label. dgNewsList_PreRender then emits the script that ties the
 * header check-all box to the row checkboxes.
 */
namespace MeltaRo.WebUI.Admin
{
    using FreeTextBoxControls;
    using System;
    using System.Data;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using MeltaRo.Utility;

    public class News : Page
    {
        protected Button btnDelete;
        protected Button btnJump;
        protected Button btnSearch;
        protected DataGrid dgNewsList;
        protected DropDownList ddlCategory;
        protected Label lblPager;
        protected TextBox txtKeyword;
        protected TextBox txtPage;
        protected TextBox txtPageSize;
        protected HtmlInputHidden controlID;

        /// <summary>
        /// Fills the category filter with an all-categories entry of value 0, then the tree from
        /// GetSortCategories, putting one spacer before a name for each Depth level. For example, a
        /// row with Depth 2 shows two spacers and then the branch mark. The entry whose ID matches
        /// the CatID query value is preselected, so the chosen filter stays shown after the
        /// redirect from btnSearch_Click.
        /// </summary>
        private void BindCategories()
        {
            NewsCategoryDB ndb = new NewsCategoryDB();
            this.ddlCategory.Items.Clear();
            ListItem all = new ListItem("All categories", "0");
            this.ddlCategory.Items.Add(all);
            DataTable dt = ndb.GetSortCategories(true);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string spaceString = "";
                for (int n = 0; n < ((int) dt.Rows[i]["Depth"]); n++)
                {
                    spaceString = spaceString + "　";
                }
                ListItem li = new ListItem(spaceString + "├" + dt.Rows[i]["CategoryName"].ToString(), dt.Rows[i]["CategoryID"].ToString());
                this.ddlCategory.Items.Add(li);
                if ((base.Request.QueryString["CatID"] != null) && (dt.Rows[i]["CategoryID"].ToString() == base.Request.QueryString["CatID"]))
                {
                    li.Selected = true;
                }
            }
            dt.Clear();
        }

        /// <summary>
        /// Deletes each checked row using the DataKeys entry at the same index, so keys and Items
        /// must both describe the rows currently bound on this page.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            NewsDB nDB = new NewsDB();
            int count = 0;
            for (int i = 0; i < this.dgNewsList.Items.Count; i++)
            {
                CheckBox cb = (CheckBox) this.dgNewsList.Items[i].FindControl("chkItem");
                if (cb.Checked)
                {
                    nDB.DeleteNews(int.Parse(this.dgNewsList.DataKeys[i].ToString()));
                    count++;
                }
            }
            // If every row on the page was deleted and this is not the first page, step back one
            // page so the rebind does not ask for a page past the end. For example, deleting all 3
            // rows at index 3 rebinds at index 2.
            if ((count == this.dgNewsList.Items.Count) && (this.dgNewsList.CurrentPageIndex > 0))
            {
                this.dgNewsList.CurrentPageIndex--;
            }
            this.SearchNews();
        }

        private void btnJump_Click(object sender, EventArgs e)
        {
            try
            {
                // The box is 1-based and CurrentPageIndex is 0-based, so entering 3 sets index 2.
                // A non-numeric entry makes int.Parse throw, and the catch shows a message
                // instead.
                this.dgNewsList.CurrentPageIndex = int.Parse(this.txtPage.Text) - 1;
                this.SearchNews();
            }
            catch
            {
                base.Response.Write(WebUtils.ShowMsg("Please input the correct value"));
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // The filter travels in the URL, so the new request's first load reruns BindCategories
            // and SearchNews with it. Only the keyword is URL-encoded; category and page size are
            // appended as they are.
            base.Response.Redirect("News.aspx?keyword=" + base.Server.UrlEncode(this.txtKeyword.Text.Trim()) + "&CatID=" + this.ddlCategory.SelectedValue + "&PageSize=" + this.txtPageSize.Text);
        }

        private void dgNewsList_DeleteCommand(object source, DataGridCommandEventArgs e)
        {
            NewsDB nDB = new NewsDB();
            // ItemIndex is the row's position on the current page, which matches its DataKeys
            // slot.
            nDB.DeleteNews(int.Parse(this.dgNewsList.DataKeys[e.Item.ItemIndex].ToString()));
            // When the deleted row was the only one on a page past the first, the index steps back
            // so the rebind shows the previous page.
            if ((this.dgNewsList.Items.Count == 1) && (this.dgNewsList.CurrentPageIndex > 0))
            {
                this.dgNewsList.CurrentPageIndex--;
            }
            this.SearchNews();
        }

        private void dgNewsList_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
        {
            // The grid does not move by itself; the new index must be set and the data bound
            // again.
            this.dgNewsList.CurrentPageIndex = e.NewPageIndex;
            this.SearchNews();
        }

        private void dgNewsList_PreRender(object sender, EventArgs e)
        {
            try
            {
                // Controls[0] is the grid's inner table. The first header row found supplies the
                // chkAll box, and the method returns after it, so the script is built once.
                foreach (DataGridItem itemTemp in this.dgNewsList.Controls[0].Controls)
                {
                    if (itemTemp.ItemType == ListItemType.Header)
                    {
                        CheckBox cbxChk = (CheckBox) itemTemp.FindControl("chkAll");
                        StringBuilder scripts = new StringBuilder("<script language='javascript'> \n");
                        scripts.Append("    function checkStatus() { \n");
                        scripts.Append("        var bAll = true; \n");
                        // The script reads the header box and copies its state to each row's
                        // chkItem by rendered ClientID. It therefore covers only the rows bound
                        // when PreRender runs.
                        scripts.Append("        bAll = document.all('" + cbxChk.ClientID + "').checked; \n");
                        for (int i = 0; i < this.dgNewsList.Items.Count; i++)
                        {
                            scripts.Append("        document.all('" + this.dgNewsList.Items[i].Cells[0].FindControl("chkItem").ClientID + "').checked = bAll; \n");
                        }
                        scripts.Append("    } \n");
                        scripts.Append("</script> \n");
                        // The fixed key checkStatus means a second registration in the same
                        // request adds nothing.
                        if (!base.Page.IsClientScriptBlockRegistered("checkStatus"))
                        {
                            base.Page.RegisterClientScriptBlock("checkStatus", scripts.ToString());
                        }
                        cbxChk.Attributes.Add("onclick", "checkStatus()");
                        return;
                    }
                }
            }
            catch
            {
                base.Response.Write(WebUtils.ShowMsg("Please inspect whether inputs has harms"));
                base.Response.Write("<script language=javascript>history.back(1)</script>");
            }
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip this because the controls keep their state, and every handler rebinds
            // on its own.
            if (!base.IsPostBack)
            {
                this.BindCategories();
                this.SearchNews();
            }
        }

        private void SearchNews()
        {
            string keyword = base.Request.QueryString["keyword"];
            int catID = 0;
            // An absent or empty CatID gives 0, the same value the all-categories entry uses.
            if ((base.Request.QueryString["CatID"] != "") && (base.Request.QueryString["CatID"] != null))
            {
                catID = int.Parse(base.Request.QueryString["CatID"].Trim());
            }
            NewsDB newsDB = new NewsDB();
            // The whole result set is fetched. The DataGrid's own paging picks the rows for
            // CurrentPageIndex, and dt.Rows.Count gives the total for the pager label.
            DataTable dt = newsDB.SearchNews(keyword, catID, 0, "Order By IsTop DESC,ArticleID DESC").Tables[0];
            // PageSize applies only when present. A value int.Parse rejects falls back to 20,
            // while the box still shows the raw query value.
            if (base.Request.QueryString["PageSize"] != null)
            {
                try
                {
                    this.dgNewsList.PageSize = int.Parse(base.Request.QueryString["PageSize"]);
                }
                catch
                {
                    this.dgNewsList.PageSize = 20;
                }
                this.txtPageSize.Text = base.Request.QueryString["PageSize"];
            }
            this.dgNewsList.DataSource = dt;
            this.dgNewsList.DataBind();
            // Passes the 1-based page number for display.
            this.SetPagerInfo("dgNewsList", dt.Rows.Count, this.dgNewsList.CurrentPageIndex + 1, this.dgNewsList.PageSize);
            for (int i = 0; i < this.dgNewsList.Items.Count; i++)
            {
                this.dgNewsList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                this.dgNewsList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
            }
            // The keyword box is refilled from the query only when it is blank, so text typed in
            // the current post is kept.
            if (this.txtKeyword.Text.Trim() == "")
            {
                this.txtKeyword.Text = base.Request.QueryString["keyword"];
            }
        }

        /// <summary>
        /// Stores the grid ID in the hidden field and writes the totals to the pager label. The
        /// page count is total divided by page size, rounded up: 45 rows at 20 per page gives 2
        /// with remainder 5, so 3 pages; 0 rows gives 0 pages.
        /// </summary>
        private void SetPagerInfo(string controlID, int total, int currentPage, int pagesize)
        {
            this.controlID.Value = controlID;
            int pageCount = total / pagesize;
            if ((total % pagesize) != 0)
            {
                pageCount++;
            }
            this.lblPager.Text = "News total：<font color=blue>" + total + "</font>Strip，Altogether<font color=blue>" + pageCount + "</font>Page，Current page：<font color=red>" + currentPage + "</font>";
        }

        private void InitializeComponent()
        {
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            this.dgNewsList.PageIndexChanged += new DataGridPageChangedEventHandler(this.dgNewsList_PageIndexChanged);
            this.dgNewsList.PreRender += new EventHandler(this.dgNewsList_PreRender);
            this.dgNewsList.DeleteCommand += new DataGridCommandEventHandler(this.dgNewsList_DeleteCommand);
            this.btnJump.Click += new EventHandler(this.btnJump_Click);
            base.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Handlers are attached during Init, before the Load event and postback events are raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }
    }
}
