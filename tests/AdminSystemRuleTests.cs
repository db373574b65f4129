/*
 * Calls the MeltaRo.Utility classes directly against the database that RulesFixture builds,
 * covering a settings round trip, file backup and restore, and counts of unanswered entries. All
 * tests in the "Rules" collection share one database file. The settings test therefore copies
 * Config aside and puts it back at the end. The restore test rolls the file back to its state when
 * the backup was taken.
 */
using System;
using System.IO;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	[Collection("Rules")]
	public class AdminSystemRuleTests
	{
		private RulesFixture db;

		public AdminSystemRuleTests(RulesFixture db)
		{
			this.db = db;
		}

		[Fact]
		public void SettingsRoundTripAndTheLicenceGrantsNothing()
		{
			ConfigDB configDB = new ConfigDB();
			ConfigDetails before = configDB.GetConfigDetails(1);
			// Keeps a copy of every Config row so that the table can be restored after the update
			// below.
			db.Sql("CREATE TABLE ConfigKept AS SELECT * FROM Config");
			// The arguments are positional, and the integers 10, 30, 90, 32, 20, 3, 4, 5, 6, 7 and
			// 2 are read back in that order by the array comparison below.
			configDB.UpdateConfig(1, "Rules shop", "http://shop.example/", "Co", "Li", "1", "2", "s@example.com", "100000", "Street",
				"<b>logo</b>", "Title", "desc", "keys", "(c)", "smtp.example", "acc", "pw", "box@example.com", "2525", true, "", "",
				10, true, "closed", true, 30, false, 90, 32, "", 0, 20, 3, 4, 5, 6, 7, "zh-cn", "default", "<i>ad</i>", 2, "1|||1|0", "htm");
			ConfigDetails after = configDB.GetConfigDetails(1);
			Assert.Equal("Rules shop", after.SiteName);
			Assert.Equal("2525", after.SmtpPort);
			Assert.True(after.SmtpValidate && after.ShopStop && after.UseCache && !after.LinkAllowApply);
			Assert.Equal(new[] { 10, 30, 90, 32, 20, 3, 4, 5, 6, 7, 2 }, new[] { after.MarkUnit, after.CacheTime, after.LinkLogoWidth,
				after.LinkLogoHeight, after.ProductPageSize, after.BulletinSizeInIndex, after.NewProductSizeInIndex,
				after.HotProductSizeInIndex, after.CommendProductSizeInIndex, after.DiscountProductSizeInIndex, after.StorageAlert });
			Assert.Equal("<i>ad</i>", after.DefaultHeadAD);
			Assert.Equal("htm", after.html);
			// Path is not among the values passed to UpdateConfig, so it must keep its earlier
			// value.
			Assert.Equal(before.Path, after.Path);

			// SystemConfig sets five parts of Settings: a shorter stored value is brought to five
			db.Sql("UPDATE Config SET Settings='1|x' WHERE ConfigID=1");
			configDB.UpdateSettings();
			// For example, "1|x" is two parts, and three empty parts are appended to reach
			// "1|x|||".
			Assert.Equal("1|x|||", configDB.GetConfigDetails(1).Settings);
			Assert.Equal("", configDB.GetCopyRight());
			Assert.Equal("", configDB.GetLicense());
			// Puts back the saved rows and drops the copy, leaving Config as it was before the
			// test.
			db.Sql("DELETE FROM Config");
			db.Sql("INSERT INTO Config SELECT * FROM ConfigKept");
			db.Sql("DROP TABLE ConfigKept");
		}

		[Fact]
		public void BackupAndRestoreCopyTheDatabaseFile()
		{
			// A GUID makes the backup name unique, so runs cannot collide in the temp folder.
			string backup = Path.Combine(Path.GetTempPath(), "rules-backup-" + Guid.NewGuid().ToString("N") + ".cs");
			DbOperator dbOperator = new DbOperator();
			Assert.True(dbOperator.DbBackup(backup));
			// Backing up to a path that already exists returns false.
			Assert.False(dbOperator.DbBackup(backup));

			// The row is added after the backup, so a successful restore must remove it.
			new FiltrateIPDB().AddFiltrateIP("rules-after-backup");
			// Restoring from a missing file returns false and leaves the current data in place, as
			// the next check confirms.
			Assert.False(dbOperator.DbRestore(backup + ".missing"));
			Assert.Equal(1, Convert.ToInt32(db.Sql("SELECT COUNT(*) FROM FiltrateIP WHERE IP='rules-after-backup'")));

			Assert.True(dbOperator.DbRestore(backup));
			Assert.Equal(0, Convert.ToInt32(db.Sql("SELECT COUNT(*) FROM FiltrateIP WHERE IP='rules-after-backup'")));
			File.Delete(backup);
		}

		[Fact]
		public void EntriesAwaitAnAnswerUntilReplied()
		{
			ReviewDB reviews = new ReviewDB();
			// Takes baseline counts first, because other tests may have added rows to the shared
			// database.
			int products = reviews.GetProductReviewsNoReply(), guests = reviews.GetGuestNoReply();
			db.Sql("INSERT INTO Reviews (ProductID, Body) VALUES (7, 'rules review')");
			db.Sql("INSERT INTO Reviews (ProductID, Body) VALUES (0, 'rules guest')");
			Assert.Equal(products + 1, reviews.GetProductReviewsNoReply());
			Assert.Equal(guests + 1, reviews.GetGuestNoReply());

			int id = Convert.ToInt32(db.Sql("SELECT ReviewID FROM Reviews WHERE Body='rules review'"));
			// Saving a reply takes the product review out of the unanswered count, while the guest
			// count stays one above its baseline.
			reviews.UpdateReview(id, "rules review", "answered", 1);
			Assert.Equal(products, reviews.GetProductReviewsNoReply());
			Assert.Equal(1, reviews.GetReviewDetails(id).Status);
			Assert.Equal(guests + 1, reviews.GetGuestNoReply());
		}
	}
}
