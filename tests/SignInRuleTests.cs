/*
 * Calls the data classes directly, without the web pages, to check sign-in rules: MD5 hashing,
 * which members may sign in, the licence result and administrator powers.
 */
using System;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	[Collection("Rules")]
	public class SignInRuleTests
	{
		private RulesFixture db;

		public SignInRuleTests(RulesFixture db)
		{
			this.db = db;
		}

		[Fact]
		public void PasswordsAreHashedAndOnlyActiveMembersSignIn()
		{
			Assert.Equal("21232f297a57a5a743894a0e4a801fc3", new MeltaRoMD5().MD5Encrypt("admin", 32));
			MemberDB members = new MemberDB();
			// MemberLogin returns the member's ID on success and 0 on failure, and the password
			// check is case-sensitive.
			Assert.Equal(1, members.MemberLogin("admin", "admin"));
			Assert.Equal(0, members.MemberLogin("admin", "Admin"));
			// The member is stored with the 16-character hash, yet signs in with the plain
			// password.
			int id = members.AddMemberPassEncrypted("locked", new MeltaRoMD5().MD5Encrypt("pw", 16), "l@example.com", true, "0", "", DateTime.Now, "", "", "", "q", "a", true, DateTime.Now, "locked", DateTime.Now, 1, "nophoto.gif", "", 0, 0, 1);
			Assert.Equal(id, members.MemberLogin("locked", "pw"));
			// Setting status 0 blocks later sign-ins.
			members.UpdateMemberStatus(id, 0);
			Assert.Equal(0, members.MemberLogin("locked", "pw"));
		}

		[Fact]
		public void TheLicenceIsNeverGranted()
		{
			LicxDetails licence = new ConfigDB().ValidateLicense("http://127.0.0.1/Admin/ProductAdd.aspx");
			Assert.False(licence.Licensed);
			// The refused licence falls back to the free edition's product count.
			Assert.Equal(ConfigDB.FreeEditionProductNum, licence.ProductNum);
		}

		[Fact]
		public void NonAdministratorsHoldNoPower()
		{
			AdminDetails none = new AdminDB().GetAdminDetailsFromMemberID(12345);
			// A member with no administrator row gets an empty power string, not null.
			Assert.Equal("", none.Power);
			Assert.True(new AdminDB().GetAdminDetailsFromMemberID(1).Power.IndexOf("Manager") >= 0);
		}
	}
}
