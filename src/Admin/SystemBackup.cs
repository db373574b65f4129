/*
 * Lets an admin back up the site database to a file, or restore it from one, using a path typed
 * into the page. Page_Load loads the system configuration into the shared config field. On the
 * first request it also proposes a date-stamped file name. Both click handlers use config.Path to
 * decide how that name becomes a physical path. A backup branches on the DbType app setting: for
 * "sqlserver" it calls DbOperator.DbBackup, and for "access" it copies the MDB file. A restore
 * always goes through DbOperator.DbRestore.
 */
using System;
using System.Data.OleDb;
using System.Web.UI.HtmlControls;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin
{
	public class SystemBackup : System.Web.UI.Page
	{
		public MeltaRo.Utility.ConfigDetails config = new MeltaRo.Utility.ConfigDetails();
		protected System.Web.UI.WebControls.TextBox txtFilePath;
		protected System.Web.UI.WebControls.Button btnBackupDB;
		protected System.Web.UI.WebControls.Button btnRestoreDB;
		protected System.Web.UI.WebControls.Button btnCompress;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs on every request, postbacks included, so the click handlers, which run
			// after Load, see the current config.Path.
			config = new ConfigDB().GetSystemConfig();
			if (!IsPostBack)
			{
                // The first value stands only when config.Path is empty, giving "db/backup" plus
                // the yyyyMMdd date plus ".cs". Otherwise the next line replaces it with
                // config.Path followed by "backup", the date and ".cs", without the "db/" folder.
                txtFilePath.Text = config.Path + "db/backup" + System.DateTime.Now.ToString("yyyyMMdd") + ".cs";
                if (config.Path != "") txtFilePath.Text = config.Path + "backup" + System.DateTime.Now.ToString("yyyyMMdd") + ".cs";
			}
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.btnBackupDB.Click += new System.EventHandler(this.btnBackupDB_Click);
			this.btnRestoreDB.Click += new System.EventHandler(this.btnRestoreDB_Click);
			this.btnCompress.Click += new System.EventHandler(this.btnCompress_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void btnBackupDB_Click(object sender, System.EventArgs e)
		{
            if (txtFilePath.Text == "") Response.Write(WebUtils.ShowMsg("The backup way must fill in"));
            else
            {
                // The name is resolved under the application base directory and VirtualDir, but
                // VirtualDir is skipped when config.Path is set. Restore builds the path the same
                // way, so a file written here is found there.
                string filepath = System.AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + txtFilePath.Text;
                if (config.Path != "") filepath = System.AppDomain.CurrentDomain.BaseDirectory + txtFilePath.Text;
				// An existing file is never overwritten; the handler reports it and stops.
				if(System.IO.File.Exists(filepath))
                {
                    Response.Write(WebUtils.ShowMsg("This document already existed, please input other filename"));
                    return;
                }
                // DbType is compared after trimming and lower-casing, so " SQLServer " also
                // matches. Any value other than sqlserver or access writes no response at all.
                if (System.Configuration.ConfigurationSettings.AppSettings["DbType"].Trim().ToLower() == "sqlserver")
                {
                    MeltaRo.Utility.DbOperator dbop = new MeltaRo.Utility.DbOperator();
                    if (dbop.DbBackup(filepath))
                    {
                        Response.Write("<font color=red>The database backup is successful, welcome to corresponding positiondownloading</font>");
                    }
                    else
                    {
                        Response.Write("The backup database appears the mistake, please inspect the databaseand the Web procedure whether do move on the identical server");
                    }
                }
                else if (System.Configuration.ConfigurationSettings.AppSettings["DbType"].Trim().ToLower() == "access")
                {
                    string originalFilepath = System.AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["MDBpath"];
                    try
                    {
                        // The MDB file named by the MDBpath setting is copied as-is. Any failure,
                        // such as a missing source file, shows the error and returns, so the
                        // success message is never written after a failed copy.
                        System.IO.File.Copy(originalFilepath, filepath);
                    }
                    catch
                    {
                        Response.Write("The backup database appears the mistake, please inspect the databaseand the Web procedure whether do move on the identical server");
                        return;
                    }
                    Response.Write("<font color=red>The database backup is successful, welcome to corresponding positiondownloading</font>");
                }
            }
		}

		private void btnRestoreDB_Click(object sender, System.EventArgs e)
		{
            if (txtFilePath.Text == "") Response.Write(WebUtils.ShowMsg("The backup way must fill in"));
            else
            {
                MeltaRo.Utility.DbOperator dbop = new MeltaRo.Utility.DbOperator();
                string filepath = System.AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + txtFilePath.Text;
                if (config.Path != "") filepath = System.AppDomain.CurrentDomain.BaseDirectory + txtFilePath.Text;
                // Success or failure comes only from the boolean that DbRestore returns.
                if (dbop.DbRestore(filepath)) Response.Write("succ");
                else Response.Write("The backup database appears the mistake");
            }
		}

		private void btnCompress_Click(object sender, System.EventArgs e)
		{
		}
	}
}
