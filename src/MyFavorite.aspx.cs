/*
 * Lists the signed-in member's saved favourites in a grid and handles the grid's two row commands.
 * Page_Load uses the same login check and first-request binding as the other member pages.
 * InitializeComponent wires the Delete and Update commands, and both read the row's key from
 * dgList.DataKeys by item index. Delete removes the favourite and reloads the page by redirect.
 * Update opens the shopping cart for the favourite's product in a popup, unless the configuration
 * marks the shop as stopped.
 */
using System;
using System.Configuration;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI {
    public class MyFavorite : Page {
        protected DataGrid dgList;
        public ConfigDetails config = new ConfigDetails();
        public MemberDetails user = new MemberDetails();

        private void Page_Load(object sender, EventArgs e) {
            if (WebUtils.CurrentUser == null)
                Response.Redirect("Login.aspx?ReturnUrl=/" + ConfigurationSettings.AppSettings["ShopFolder"] + "MyFavorite.aspx");
            else {
                var configDB = new ConfigDB();
                config = configDB.GetSystemConfig();
                if (WebUtils.CurrentUser != null) {
                    user = WebUtils.CurrentUser;
                    if (WebUtils.CurrentUser.Name == "anonymous") {
                        Response.Write(GetResourceString("MsgPleaseSignInFirst"));
                        Response.Write(
                            WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "default.aspx"));
                    }
                }
                if (!IsPostBack) {
                    Bind();
                }
            }
        }

        private void Bind() {
            var myFavorite = new FavoriteDB();
            // The command handlers read each row's key from dgList.DataKeys, so this table must
            // carry the column the grid uses as its key.
            dgList.DataSource = myFavorite.GetFavoritesTable(WebUtils.CurrentUser.MemberID);
            dgList.DataBind();
            for (var i = 0; i < dgList.Items.Count; i++) {
                dgList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                dgList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#ffffff'");
            }
        }

        public string GetResourceString(string str) => WebUtils.GetString(str);

        public string GetFrameCss(string cssMember, string defaultCss)
            => cssMember.Trim() == "" ? defaultCss : cssMember;

        public string GetTitlePic(string picMember, string title) {
            string titleStr;
            if (picMember.Trim() != "")
                titleStr = "<img src=" + picMember + " border=0 alt=" + title + ">";
            else
                titleStr = "<span class=tt>" + title + "</span>";
            return titleStr;
        }

        public string GetItemPic(string picMember, string title) {
            string itemStr;
            if (picMember.Trim() != "")
                itemStr = "<img src=" + picMember + " border=0 alt=" + title + ">";
            else
                itemStr = "<img src=images/items.gif border=0>";
            return itemStr;
        }

        #region Web 窗体设计器生成的代码

        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            dgList.UpdateCommand += new DataGridCommandEventHandler(this.dgList_UpdateCommand);
            dgList.DeleteCommand += new DataGridCommandEventHandler(this.dgList_DeleteCommand);
            Load += new EventHandler(this.Page_Load);
        }

        #endregion


        private void dgList_DeleteCommand(object source, DataGridCommandEventArgs e) {
            var myFavorite = new FavoriteDB();
            // The key at the clicked row's ItemIndex is parsed as an int favourite ID, and a
            // non-numeric key throws FormatException. The redirect that follows reloads the page,
            // so the list is fetched again without the deleted row.
            myFavorite.DeleteFavorite(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
            Response.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "MyFavorite.aspx");
        }

        private void dgList_UpdateCommand(object source, DataGridCommandEventArgs e) {
            // Page_Load runs before postback event handlers, so config already holds the current
            // system settings when ShopStop is read here.
            if (!config.ShopStop) {
                var myFavorite = new FavoriteDB();
                var favorite = myFavorite.GetFavoriteDetails(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
                // Writes a script that opens ShoppingCart.aspx for the favourite's ProductID in a
                // 700 by 650 popup named shopcat. The redirect markup written next brings the page
                // back to this list.
                Response.Write("<script language=javascript>window.open('../../ShoppingCart.aspx?pid=" +
                               favorite.ProductID.ToString() + "','shopcat','width=700,height=650,scrollbars=yes');</script>");
                Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "MyFavorite.aspx"));
            }
            else {
                // When the shop is stopped, the configured ShopStopWords text is shown in a script
                // alert instead, and no cart window is opened.
                Response.Write("<script language=javascript>alert('" + config.ShopStopWords + "');</script>");
                Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "MyFavorite.aspx"));
            }
        }
    }
}
