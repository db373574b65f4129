/*
 * Loads the system configuration into the public config field on the first request, for the markup
 * to read. Nothing is bound to rptCat in this code.
 */
using System;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI {
    public class New : Page {
        protected Repeater rptCat;
        public ConfigDetails config = new ConfigDetails();

        private void Page_Load(object sender, EventArgs e) {
            if (!IsPostBack) {
                var configDB = new ConfigDB();
                config = configDB.GetSystemConfig();
            }
        }

        #region Web 窗体设计器生成的代码

        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() => Load += new EventHandler(Page_Load);

        #endregion
    }
}
