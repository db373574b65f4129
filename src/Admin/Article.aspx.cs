/*
 * Admin list of articles whose category type is 3, filtered by keyword and category. Page_Load
 * checks permission, then on first load fills the category list before binding, because Bind reads
 * the selected category. Deleting an article also calls ResetAllCategory and, if needed, steps the
 * pager back before rebinding.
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
    public class Article : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txtKeyword;
        protected System.Web.UI.WebControls.DropDownList ddlCategory;
        protected System.Web.UI.WebControls.DataGrid dgList;
        protected System.Web.UI.WebControls.Button btnSearch;

        ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();
        ArticleDB articleDB = new ArticleDB();
        private void Page_Load(object sender, System.EventArgs e)
        {
            AdminDB adminDB = new AdminDB();
            // Wrapping the power string in pipes matches "Article" only as a whole entry:
            // "Link|Article" becomes "|Link|Article|" and passes, while "ArticleCategory|Link"
            // does not.
            if (("|" + adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power + "|").IndexOf("|Article|") < 0)
            {
                Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
                Response.Write(WebUtils.Redirect("Main.aspx"));
                Response.End();
            }
            if (!IsPostBack)
            {
                BindCategory();
                Bind();
            }
        }

        /// <summary>
        /// The "0" placeholder comes first, so Bind's int.Parse always has a numeric value, and 0
        /// is passed when no category is chosen.
        /// </summary>
        private void BindCategory()
        {
            ddlCategory.Items.Clear();
            // The data reader is read row by row and closed once all categories are added.
            System.Data.OleDb.OleDbDataReader dr = articleCategoryDB.GetArticleCategorysByType(3);
            ListItem li1 = new ListItem("Please first chooses the article category", "0");
            ddlCategory.Items.Add(li1);
            while (dr.Read())
            {
                ListItem li = new ListItem(dr["CategoryName"].ToString(), dr["ArticleCategoryID"].ToString());
                ddlCategory.Items.Add(li);
            }
            dr.Close();
        }

        #region 绑定数据
        private void Bind()
        {

            // The query takes the trimmed keyword, the selected category ID, type 3 and "desc";
            // DataGrid paging then shows the current page of the returned table.
            DataTable dt = articleDB.GetArticlesTable(this.txtKeyword.Text.Trim(), int.Parse(this.ddlCategory.SelectedItem.Value), 3, "desc");
            dgList.DataSource = dt;
            this.dgList.DataBind();
            for (int i = 0; i < dgList.Items.Count; i++)
            {
                dgList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                dgList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
            }
        }
        #endregion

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
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Rebinds with the current keyword and category.
        /// </summary>
        private void btnSearch_Click(object sender, System.EventArgs e)
        {
            this.Bind();
        }

        private void dgList_DeleteCommand(object source, DataGridCommandEventArgs e)
        {
            this.articleDB.DeleteArticle(int.Parse(this.dgList.DataKeys[e.Item.ItemIndex].ToString()));
            // Called after every delete and before the rebind.
            articleDB.ResetAllCategory();
            // Same step back as on other lists: deleting the last row of a later page moves to the
            // previous page.
            if (this.dgList.Items.Count == 1 && this.dgList.CurrentPageIndex > 0)
                this.dgList.CurrentPageIndex--;
            this.Bind();
        }

        private void dgList_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
        {
            // The new index is stored before Bind runs the query again.
            this.dgList.CurrentPageIndex = e.NewPageIndex;
            this.Bind();
        }
    }
}
