/*
 * Shows the entries of the application Cache in a grid and removes them one at a time or all at
 * once. BindGrid walks the cache and skips system keys through IncludeInList, as well as the
 * "Licenses" key. It wraps each remaining entry in a CachedItem holding its type name and, for
 * IList values, its element count. Clearing everything also writes the current time to
 * allpages.txt under the CachePath setting. The five update links all clear the whole cache and
 * differ only in the message they print.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.IO;
using MeltaRo.Utility;

namespace MeltaRo.WebUI.Admin {
	/// <summary>
	/// CacheViewer 的摘要说明。
	/// </summary>
	public class CacheViewer : System.Web.UI.Page {

		protected System.Web.UI.WebControls.Literal litCount;
		protected System.Web.UI.WebControls.LinkButton lbRemoveAll;
		protected System.Web.UI.WebControls.DataGrid dgCachedItems;
		protected System.Web.UI.WebControls.LinkButton lbtUpdate;
		protected System.Web.UI.WebControls.LinkButton lbtUpdateList;
		protected System.Web.UI.WebControls.LinkButton lbtUpdateNews;
		protected System.Web.UI.WebControls.LinkButton lbtUpdatePrice;
		protected System.Web.UI.WebControls.LinkButton lbtUpdateSearch;
		protected System.Web.UI.WebControls.HyperLink hlRefresh;
		private void Page_Load(System.Object sender, System.EventArgs e) {   
			// 在此处放置用户代码以初始化页面
			AdminDB admin_db = new AdminDB();
			if(admin_db.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Cache") < 0) {
				// 没有此权限，返回
				Response.Write(WebUtils.ShowMsg("You do not have this jurisdiction, please to Administrator application"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if (!IsPostBack) {
				// The refresh link points at the current raw URL, including its query string.
				hlRefresh.NavigateUrl = Request.RawUrl;
				BindGrid();
			}
		}

		/// <summary>
		/// This is the row object for the grid. Count is kept as text and is "0" for values that
		/// are not lists.
		/// </summary>
		public class CachedItem {
			private string _cacheKey;
			private string _cacheType;
			private string _count;
                    
			public CachedItem () {
			}
                    
			public CachedItem (string key, string type, int count) {
				CacheKey = key;
				CacheType = type;
				_count = count.ToString();
			}
                    
			public CachedItem (string key, string type)
				: this(key, type, 0) {
			}
                    
			public string CacheKey {
				get { return _cacheKey; }
				set { _cacheKey = value; }
			}
                    
			public string CacheType {
				get { return _cacheType; }
				set { _cacheType = value; }
			}
                    
			public string Count {
				get { return _count; }
			}
		}

		private void BindGrid () {
			ArrayList CachedItems = new ArrayList();

			System.Collections.IDictionaryEnumerator CacheEnum = Cache.GetEnumerator();
			while (CacheEnum.MoveNext()) {
				try {
					// An exception for one entry is swallowed so the rest of the listing still
					// completes.
					if (IncludeInList(CacheEnum.Key.ToString())) {
						// The as cast yields null for non-list values, which then use the
						// two-argument constructor and get count "0".
						System.Collections.IList cachedList = CacheEnum.Value as System.Collections.IList;
						if (CacheEnum.Key.ToString()!="Licenses") 
							if (cachedList != null) 
								CachedItems.Add(new CachedItem(CacheEnum.Key.ToString(), CacheEnum.Value.GetType().ToString(), cachedList.Count));
							else 
								CachedItems.Add(new CachedItem(CacheEnum.Key.ToString(), CacheEnum.Value.GetType().ToString()));
					}
				}
				catch {
				}
			}
			litCount.Text = CachedItems.Count.ToString();
			dgCachedItems.DataSource = CachedItems;
			dgCachedItems.DataBind();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent() 
		{   
			this.lbRemoveAll.Click += new System.EventHandler(this.lbRemoveAll_Click);
			this.dgCachedItems.ItemCreated += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dgCachedItems_ItemCreated);
			this.dgCachedItems.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCachedItems_ItemCommand);
			this.lbtUpdate.Click += new System.EventHandler(this.lbtUpdate_Click);
			this.lbtUpdateList.Click += new System.EventHandler(this.lbtUpdateList_Click);
			this.lbtUpdateNews.Click += new System.EventHandler(this.lbtUpdateNews_Click);
			this.lbtUpdatePrice.Click += new System.EventHandler(this.lbtUpdatePrice_Click);
			this.lbtUpdateSearch.Click += new System.EventHandler(this.lbtUpdateSearch_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void dgCachedItems_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			// Any grid command removes the row's key, taken from the CacheItemName literal. A row
			// without that literal only triggers a rebind.
			Literal name = (Literal) e.Item.FindControl("CacheItemName");
			if (name != null) 
				Cache.Remove(name.Text);
			BindGrid();
		}

		private void dgCachedItems_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) {
			if (e.Item.ItemType == ListItemType.AlternatingItem ||
			    e.Item.ItemType == ListItemType.Item)
				((Literal) e.Item.FindControl("Counter")).Text = (e.Item.ItemIndex + 1).ToString();
		}

		private bool IncludeInList (string text){
			// Only the first 7 or 6 characters are compared, ignoring case. "SystemX" and
			// "isapiwork" are excluded, while "MyKey" is included.
			return ((string.Compare(text, 0, "ISAPIWo", 0, 7, true) != 0) 
				&& (string.Compare(text, 0, "System", 0, 6, true) != 0));
		}

		public void lbRemoveAll_Click(System.Object sender, System.EventArgs e) {
			RemoveAllCaches();
		}

		private void RemoveAllCaches() {
			System.Collections.IDictionaryEnumerator CacheEnum = Cache.GetEnumerator();
			while (CacheEnum.MoveNext()) {
				try {
					// Only the prefix filter applies here, so the "Licenses" entry that is hidden
					// from the grid is still removed.
					if (IncludeInList(CacheEnum.Key.ToString()))
						Cache.Remove(CacheEnum.Key.ToString());
				}
				catch {
				}
			}
			// 首页缓存时间记录
			try {
				string strcachefile = AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["CachePath"]+"allpages.txt";
				FileStream myfs = new FileStream(strcachefile, FileMode.OpenOrCreate, FileAccess.Write);
				//创建BinaryWriter进行写入
				BinaryWriter bWriter=new BinaryWriter(myfs);
				//向文件写入字符串
				bWriter.Write(DateTime.Now.ToString());
				bWriter.Close();
				myfs.Close();
			} catch {}
			
			// Rebinding shows what is left in the cache after the removal.
			BindGrid();
		}

		private void lbtUpdate_Click(object sender, System.EventArgs e) {
			// This is the same full clear as Remove All, and only the page name in the message
			// differs.
			RemoveAllCaches();
			Response.Write("<div align=center>Success renewal Default.aspx</div>");
		}

		private void lbtUpdateList_Click(object sender, System.EventArgs e) {
			RemoveAllCaches();
			Response.Write("<div align=center>Success renewal List.aspx</div>");
		}

		private void lbtUpdateNews_Click(object sender, System.EventArgs e) {
			RemoveAllCaches();
			Response.Write("<div align=center>Success renewal NewsIndex.aspx</div>");
		}

		private void lbtUpdatePrice_Click(object sender, System.EventArgs e) {
			RemoveAllCaches();
			Response.Write("<div align=center>Success renewal Price.aspx</div>");
		}

		private void lbtUpdateSearch_Click(object sender, System.EventArgs e) {
			RemoveAllCaches();
			Response.Write("<div align=center>Success renewal Search.aspx</div>");
		}
	}
}
