/*
 * Admin page for the news category tree. Its mode comes from the Action query value: manage shows
 * all categories in an editable grid, while add and modify hide the grid and show a form with a
 * parent picker. In the grid, the paired upper and lower buttons share DeleteList and ModifyList,
 * which act on checked rows or on every row and then rebind. btnSave_Click adds or updates one
 * category, calls ResetAllNewsCategories with the affected ID, and returns to manage mode. An
 * absent or unknown Action leaves everything unbound on first load.
 */
namespace MeltaRo.WebUI.Admin
{
    using System;
    using System.Data;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using MeltaRo.Utility;

    public class NewsCategory : Page
    {
        protected Button btnBack;
        protected Button btnDeleteDn;
        protected Button btnDeleteUp;
        protected Button btnModifyDn;
        protected Button btnModifyUp;
        protected Button btnSave;
        protected CheckBox cbxActive;
        protected DataGrid dgCategoryList;
        protected DropDownList ddlNewsCategories;
        /// <summary>
        /// A single data access instance serves every handler within the request.
        /// </summary>
        private NewsCategoryDB ncDB = new NewsCategoryDB();
        private NewsCategoryDetails newsCategory = new NewsCategoryDetails();
        protected TextBox txtCategoryDesc;
        protected TextBox txtCategoryName;

        /// <summary>
        /// Builds the parent picker: 0 means top level, followed by the indented tree. In add mode,
        /// the category named by CategoryID is preselected as the parent. In modify mode, that
        /// category's own parent is looked up and selected instead; for example, editing category 7
        /// whose parent is 3 preselects 3.
        /// </summary>
        private void BindCategoryList()
        {
            this.ddlNewsCategories.Items.Clear();
            DataTable dt = this.ncDB.GetSortCategories(true);
            ListItem first = new ListItem("As level of classifications", "0");
            this.ddlNewsCategories.Items.Add(first);
            string catID = "0";
            if (base.Request.QueryString["CategoryID"] != null)
            {
                catID = base.Request.QueryString["CategoryID"];
                if (base.Request.QueryString["Action"] == "Modify")
                {
                    catID = this.ncDB.GetParentID(int.Parse(base.Request.QueryString["CategoryID"])).ToString();
                }
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string spaceString = "";
                for (int n = 0; n < ((int) dt.Rows[i]["Depth"]); n++)
                {
                    spaceString = spaceString + "　";
                }
                ListItem li = new ListItem(spaceString + "├" + dt.Rows[i]["CategoryName"].ToString(), dt.Rows[i]["CategoryID"].ToString());
                this.ddlNewsCategories.Items.Add(li);
                if ((base.Request.QueryString["CategoryID"] != null) && (dt.Rows[i]["CategoryID"].ToString() == catID))
                {
                    li.Selected = true;
                }
            }
            dt.Clear();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            base.Response.Redirect("NewsCategory.aspx?Action=Manage");
        }

        private void btnDeleteDn_Click(object sender, EventArgs e)
        {
            this.DeleteList();
        }

        private void btnDeleteUp_Click(object sender, EventArgs e)
        {
            this.DeleteList();
        }

        private void btnModifyDn_Click(object sender, EventArgs e)
        {
            this.ModifyList();
        }

        private void btnModifyUp_Click(object sender, EventArgs e)
        {
            this.ModifyList();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Without an Action value the click does nothing.
            if (base.Request.QueryString["Action"] != null)
            {
                // Stays 0 when modify arrives without CategoryID or the action is neither add nor
                // modify, and that 0 is still passed to ResetAllNewsCategories.
                int categoryID = 0;
                switch (base.Request.QueryString["Action"].Trim().ToLower())
                {
                    case "add":
                        // The new ID returned here is the one handed to the reset call below.
                        categoryID = this.ncDB.AddNewsCategory(this.txtCategoryName.Text, int.Parse(this.ddlNewsCategories.SelectedValue.Trim()), this.cbxActive.Checked, this.txtCategoryDesc.Text);
                        base.Response.Write(WebUtils.ShowMsg("Operation Successfully"));
                        break;

                    case "modify":
                        if (base.Request.QueryString["CategoryID"] != null)
                        {
                            categoryID = int.Parse(base.Request.QueryString["CategoryID"]);
                            int catID = int.Parse(base.Request.QueryString["CategoryID"]);
                            // The selected picker entry becomes the new parent; 0 makes the
                            // category top level.
                            this.ncDB.UpdateNewsCategoryInfo(catID, this.txtCategoryName.Text, int.Parse(this.ddlNewsCategories.SelectedValue), this.cbxActive.Checked, this.txtCategoryDesc.Text);
                            base.Response.Write(WebUtils.ShowMsg("Operation Successfully"));
                        }
                        else
                        {
                            base.Response.Write(WebUtils.ShowMsg("Please Reoperates"));
                        }
                        break;
                }
                // Runs after add or modify and before the redirect back to manage mode.
                this.ncDB.ResetAllNewsCategories(categoryID);
                base.Response.Write(WebUtils.Redirect("NewsCategory.aspx?Action=Manage"));
            }
        }

        private void dgCategoryList_DeleteCommand(object source, DataGridCommandEventArgs e)
        {
            // The row's DataKeys entry gives the category ID; after the delete, the grid is
            // rebound from the store.
            int catID = int.Parse(this.dgCategoryList.DataKeys[e.Item.ItemIndex].ToString());
            this.ncDB.DeleteNewsCategory(catID);
            this.BindNewsCategoryList();
        }

        private void dgCategoryList_PreRender(object sender, EventArgs e)
        {
            try
            {
                // Builds the same check-all script as the news list: it takes the first header
                // row, refers to each row's chkItem by ClientID, and registers once under
                // checkStatus.
                foreach (DataGridItem itemTemp in this.dgCategoryList.Controls[0].Controls)
                {
                    if (itemTemp.ItemType == ListItemType.Header)
                    {
                        CheckBox cbxChk = (CheckBox) itemTemp.FindControl("chkAll");
                        StringBuilder scripts = new StringBuilder("<script language='javascript'> \n");
                        scripts.Append("    function checkStatus() { \n");
                        scripts.Append("        var bAll = true; \n");
                        scripts.Append("        bAll = document.all('" + cbxChk.ClientID + "').checked; \n");
                        for (int i = 0; i < this.dgCategoryList.Items.Count; i++)
                        {
                            scripts.Append("        document.all('" + this.dgCategoryList.Items[i].Cells[0].FindControl("chkItem").ClientID + "').checked = bAll; \n");
                        }
                        scripts.Append("    } \n");
                        scripts.Append("</script> \n");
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
                base.Response.Write(WebUtils.ShowMsg("Please inspect whether input has harms"));
                base.Response.Write("<script language=javascript>history.back(1)</script>");
            }
        }

        /// <summary>
        /// Deletes each checked row by the key at its index, then rebinds once after the loop.
        /// </summary>
        private void DeleteList()
        {
            for (int i = 0; i < this.dgCategoryList.Items.Count; i++)
            {
                CheckBox cb = (CheckBox) this.dgCategoryList.Items[i].FindControl("chkItem");
                if (cb.Checked)
                {
                    int catID = int.Parse(this.dgCategoryList.DataKeys[i].ToString());
                    this.ncDB.DeleteNewsCategory(catID);
                }
            }
            this.BindNewsCategoryList();
        }

        /// <summary>
        /// Writes back every row, checked or not, taking its name box, active box and sort box. The
        /// sort text is trimmed and parsed, so a blank or non-numeric entry throws before later
        /// rows are written and before the rebind.
        /// </summary>
        private void ModifyList()
        {
            for (int i = 0; i < this.dgCategoryList.Items.Count; i++)
            {
                TextBox tb = (TextBox) this.dgCategoryList.Items[i].FindControl("txtSort");
                TextBox tbCatName = (TextBox) this.dgCategoryList.Items[i].FindControl("categoryName");
                CheckBox cbxActive = (CheckBox) this.dgCategoryList.Items[i].FindControl("isActive");
                int catID = int.Parse(this.dgCategoryList.DataKeys[i].ToString());
                this.ncDB.UpdateNewsCategory(catID, tbCatName.Text, int.Parse(tb.Text.Trim()), cbxActive.Checked);
            }
            this.BindNewsCategoryList();
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Binding happens only on the first load; postbacks rely on view state, and handlers
            // rebind when they change data.
            if (!base.IsPostBack && (base.Request.QueryString["Action"] != null))
            {
                switch (base.Request.QueryString["Action"].Trim().ToLower())
                {
                    case "manage":
                        this.BindNewsCategoryList();
                        break;

                    case "add":
                        this.dgCategoryList.Visible = false;
                        this.BindCategoryList();
                        break;

                    case "modify":
                        this.dgCategoryList.Visible = false;
                        this.BindCategoryList();
                        // The form fields are filled after BindCategoryList has selected the
                        // parent; CategoryID must be present and numeric here.
                        this.newsCategory = this.ncDB.GetNewsCategoryDetails(int.Parse(base.Request.QueryString["CategoryID"]));
                        this.txtCategoryName.Text = this.newsCategory.CategoryName;
                        this.txtCategoryDesc.Text = this.newsCategory.Readme;
                        this.cbxActive.Checked = this.newsCategory.IsActive;
                        break;
                }
            }
        }

        /// <summary>
        /// Binds the full sorted tree to the grid and adds hover color attributes to each row.
        /// Every grid handler ends with this rebind, so edits and deletes show at once.
        /// </summary>
        private void BindNewsCategoryList()
        {
            DataTable dt = this.ncDB.GetSortCategories(true);
            this.dgCategoryList.DataSource = dt.DefaultView;
            this.dgCategoryList.DataBind();
            for (int i = 0; i < this.dgCategoryList.Items.Count; i++)
            {
                this.dgCategoryList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                this.dgCategoryList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
            }
            dt.Clear();
        }

        private void InitializeComponent()
        {
            this.btnDeleteUp.Click += new EventHandler(this.btnDeleteUp_Click);
            this.btnModifyUp.Click += new EventHandler(this.btnModifyUp_Click);
            this.dgCategoryList.PreRender += new EventHandler(this.dgCategoryList_PreRender);
            this.dgCategoryList.DeleteCommand += new DataGridCommandEventHandler(this.dgCategoryList_DeleteCommand);
            this.btnDeleteDn.Click += new EventHandler(this.btnDeleteDn_Click);
            this.btnModifyDn.Click += new EventHandler(this.btnModifyDn_Click);
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }
    }
}
