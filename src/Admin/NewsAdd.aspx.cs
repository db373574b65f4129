/*
 * Admin form that creates an article or, when the query string carries NewsID, edits that article.
 * Page_Load runs on every request: it loads the system config, points the editor's image gallery
 * at the upload folder and, in edit mode, fetches the stored article into the news field, but
 * fills the form only on the first load. btnSave_Click relies on that per-request fetch, taking
 * the existing picture name from news when no file is posted. Saving calls UpdateNews or AddNews
 * with the same argument list, then writes a message and a redirect to News.aspx.
 */
namespace MeltaRo.WebUI.Admin
{
    using FreeTextBoxControls;
    using System;
    using System.Configuration;
    using System.Data;
    using System.IO;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using MeltaRo.Utility;

    public class NewsAdd : Page
    {
        protected Button btnBack;
        protected Button btnSave;
        protected CheckBox cbxIsBest;
        protected CheckBox cbxIsTop;
        /// <summary>
        /// Replaced in Page_Load by the stored system config; its Path feeds both the gallery path
        /// and the upload folder.
        /// </summary>
        public ConfigDetails config = new ConfigDetails();
        protected DropDownList ddlNewsCategories;
        protected FreeTextBox ftbContent;
        protected Label lblAction;
        /// <summary>
        /// Holds the article being edited; when adding, it stays a new empty instance.
        /// </summary>
        private NewsDetails news = new NewsDetails();
        private NewsDB newsDB = new NewsDB();
        protected TextBox txtAuthor;
        protected TextBox txtFrom;
        protected TextBox txtKeys;
        protected TextBox txtTitle;
        protected HtmlInputFile File1;

        /// <summary>
        /// Builds the same indented tree as the list page but preselects the entry that matches the
        /// edited article's CategoryID. In add mode nothing is marked, so the list falls back to
        /// its first entry.
        /// </summary>
        private void BindNewsCategoryList()
        {
            NewsCategoryDB ndb = new NewsCategoryDB();
            this.ddlNewsCategories.Items.Clear();
            DataTable dt = ndb.GetSortCategories(true);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string spaceString = "";
                for (int n = 0; n < ((int) dt.Rows[i]["Depth"]); n++)
                {
                    spaceString = spaceString + "　";
                }
                ListItem li = new ListItem(spaceString + "├" + dt.Rows[i]["CategoryName"].ToString(), dt.Rows[i]["CategoryID"].ToString());
                this.ddlNewsCategories.Items.Add(li);
                if ((base.Request.QueryString["NewsID"] != null) && (dt.Rows[i]["CategoryID"].ToString() == this.news.CategoryID.ToString()))
                {
                    li.Selected = true;
                }
            }
            dt.Clear();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            base.Response.Redirect("News.aspx");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string title = this.txtTitle.Text.Trim();
            // An empty title stops the save with a message, and nothing is written.
            if (title == "")
            {
                base.Response.Write(WebUtils.ShowMsg("Please input the article title"));
            }
            else
            {
                string keys = this.txtKeys.Text.Trim();
                int catID = int.Parse(this.ddlNewsCategories.SelectedValue);
                NewsCategoryDB ncDB = new NewsCategoryDB();
                // The category name is looked up and stored alongside its ID.
                string catName = ncDB.GetNewsCategoryDetails(catID).CategoryName;
                bool isTop = this.cbxIsTop.Checked;
                bool isBest = this.cbxIsBest.Checked;
                string writer = this.txtAuthor.Text.Trim();
                string articleFrom = this.txtFrom.Text.Trim();
                string contents = this.ftbContent.Text;
                // In edit mode the article's current picture is kept, so saving without a new file
                // does not clear it.
                string images = (base.Request.QueryString["NewsID"] != null) ? this.news.images : "";
                HttpPostedFile file = this.File1.PostedFile;
                // A ContentLength of 0 means no file was chosen.
                if (file.ContentLength > 0)
                {
                    // Only the extension is checked, ignoring case, against jpg, jpeg, gif, png
                    // and bmp; any other extension returns before anything is saved or written.
                    if (!SimplexRegex.IsMatch(Path.GetExtension(file.FileName), "^\\.(?i:jpg|jpeg|gif|png|bmp)$"))
                    {
                        base.Response.Write(WebUtils.ShowMsg("The picture format is not correct"));
                        return;
                    }
                    // Path.GetFileName drops any client folder part, and a yyMMddHHmmss timestamp
                    // is put in front. For example, photo.jpg becomes twelve digits followed by
                    // photo.jpg, and only that name is stored in images.
                    images = DateTime.Now.ToString("yyMMddHHmmss") + Path.GetFileName(file.FileName);
                    // The file goes to the Upload/uploadfiles folder one level up from this page,
                    // under config.Path.
                    this.File1.PostedFile.SaveAs(base.Server.MapPath("../" + this.config.Path + "Upload/uploadfiles/") + images);
                }
                if (base.Request.QueryString["NewsID"] != null)
                {
                    // Both calls pass catID twice and fixed values for the flag and count
                    // arguments; only the form fields, the picture name and the current user vary.
                    this.newsDB.UpdateNews(int.Parse(base.Request.QueryString["NewsID"]), title, contents, catID, catID, catName, images, DateTime.Now, writer, articleFrom, 1, keys, true, false, isTop, true, WebUtils.CurrentUser.Name, isBest, true, 0);
                }
                else
                {
                    this.newsDB.AddNews(title, contents, catID, catID, catName, images, DateTime.Now, writer, articleFrom, 1, keys, true, false, isTop, true, WebUtils.CurrentUser.Name, isBest, true, 0);
                }
                base.Response.Write(WebUtils.ShowMsg("Save Success"));
                base.Response.Write(WebUtils.Redirect("News.aspx"));
            }
        }

        private void Page_Load(object sender, EventArgs e)
        {
            ConfigDB configDB = new ConfigDB();
            this.config = configDB.GetSystemConfig();
            // The gallery path is the VirtualDir app setting, then config.Path, then a relative
            // step to the upload folder.
            this.ftbContent.ImageGalleryPath = ConfigurationSettings.AppSettings["VirtualDir"] + this.config.Path + "../upload/uploadfiles";
            if (base.Request.QueryString["NewsID"] != null)
            {
                // Runs on postbacks too, so btnSave_Click can read the stored picture name.
                this.news = this.newsDB.GetNewsDetails(int.Parse(base.Request.QueryString["NewsID"]));
                this.lblAction.Text = "Edit";
            }
            // Fields are filled only on the first load, so a postback keeps the user's edits.
            if (!base.IsPostBack)
            {
                if (base.Request.QueryString["NewsID"] != null)
                {
                    this.txtTitle.Text = this.news.Title;
                    this.txtKeys.Text = this.news.Keys;
                    this.cbxIsBest.Checked = this.news.IsBest;
                    this.cbxIsTop.Checked = this.news.IsTop;
                    this.txtAuthor.Text = this.news.Writer;
                    this.txtFrom.Text = this.news.ArticleFrom;
                    this.ftbContent.Text = this.news.Content;
                }
                // Called after news is loaded, because the selection compares against
                // news.CategoryID.
                this.BindNewsCategoryList();
            }
        }

        private void InitializeComponent()
        {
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
