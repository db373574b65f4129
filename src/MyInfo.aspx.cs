/*
 * Lets the signed-in member edit their security question and answer, contact IDs and email
 * address. On the first request Page_Load fills the text boxes from the current member.
 * btnRegister_Click checks the email and the question and answer, then saves through MemberDB. It
 * then reloads the member into Session["CurrentUser"] and redirects back to this page. GetLevel
 * turns a member group ID into a display string that includes the group's discount, for the markup
 * to show.
 */
using System;
using System.Configuration;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI {
    public class MyInfo : Page {
        protected Button btnSubmit;
        protected HtmlForm Form1;
        protected TextBox txtQuestion;
        protected TextBox txtAnswer;
        protected TextBox txtQQ;
        protected TextBox txtICQ;
        protected TextBox txtMSN;
        protected Button btnRegister;
        protected TextBox txtEmail;
        public ConfigDetails config = new ConfigDetails();
        public MemberDetails user = new MemberDetails();

        private void Page_Load(object sender, EventArgs e) {
            if (WebUtils.CurrentUser == null)
                Response.Redirect("Login.aspx?ReturnUrl=/" + ConfigurationSettings.AppSettings["ShopFolder"] + "MyInfo.aspx");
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

                // The boxes are filled only on the first request. On a postback they keep what the
                // member typed, and btnRegister_Click reads those values.
                if (!IsPostBack) {
                    txtAnswer.Text = user.Answer;
                    txtQuestion.Text = user.Question;
                    txtICQ.Text = user.ICQ;
                    txtMSN.Text = user.MSN;
                    txtQQ.Text = user.QQ;
                    txtEmail.Text = user.Email;
                }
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

        /// <summary>
        /// Group "0" gets the NormalMember text without a database lookup. Any other ID must parse
        /// as an int.
        /// </summary>
        public string GetLevel(string groupID) {
            if (groupID == "0")
                return GetResourceString("NormalMember");
            var memberGroupDB = new MemberGroupDB();
            var memberGroup = memberGroupDB.GetMemberGroupDetails(int.Parse(groupID));
            // The discount string is divided by 10 and formatted with one decimal, so a Discount
            // of "85" becomes "8.5". That value goes into the DiscountInfo format, which follows
            // the group name.
            return memberGroup.GroupName + string.Format(GetResourceString("DiscountInfo"),
                       string.Format("{0:f1}", decimal.Parse(memberGroup.Discount) / 10));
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
            btnRegister.Click += new EventHandler(btnRegister_Click);
            Load += new EventHandler(this.Page_Load);
        }

        #endregion

        private void btnRegister_Click(object sender, EventArgs e) {
            // errorCount gates the save: each failed check adds one, and the update runs only if
            // it is still 0.
            var errorCount = 0;
            var atIndex = txtEmail.Text.IndexOf("@");
            var lastDotIndex = txtEmail.Text.LastIndexOf(".");
            var spaceIndex = txtEmail.Text.IndexOf(" ");
            var length = txtEmail.Text.Length;
            if (atIndex < 1 || lastDotIndex < atIndex || length - lastDotIndex <= 2 || spaceIndex != -1) {
                errorCount++;
                Response.Write(WebUtils.ShowMsg(GetResourceString("MsgEmailIncorrect")));
                Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "MyInfo.aspx"));
            }

            // Both fields must be non-empty. A value made only of spaces passes this check but is
            // saved after trimming.
            if (txtQuestion.Text == "" || txtAnswer.Text == "") {
                errorCount++;
                Response.Write(WebUtils.ShowMsg(GetResourceString("MsgQuestionAndAnswerRequest")));
                Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "MyInfo.aspx"));
            }

            if (errorCount == 0) {
                var myMember = new MemberDB();
                // Every value is trimmed before saving. The arguments follow UpdateMember's
                // parameter order, so the answer comes before the question.
                myMember.UpdateMember(WebUtils.CurrentUser.MemberID, txtAnswer.Text.Trim(), txtQuestion.Text.Trim(),
                    txtICQ.Text.Trim(), txtMSN.Text.Trim(), txtQQ.Text.Trim(), txtEmail.Text.Trim());
                // After the update, the member object in Session["CurrentUser"] is replaced with a
                // fresh copy read from the database.
                Session["CurrentUser"] = myMember.GetMemberDetails(WebUtils.CurrentUser.MemberID);
                Response.Write(WebUtils.ShowMsg(GetResourceString("MsgYourRequestHasBeenCompleted")));
                Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "MyInfo.aspx"));
            }
        }
    }
}
