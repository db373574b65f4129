/*
 * Exercises the member rules directly through MemberDB, AdvancePaymentDB and MemberGroupDB, with
 * no pages involved. Every test shares the RulesFixture database, so each one uses its own names
 * (hashrule, balancerule, grouprule…) to keep clear of rows that other tests leave behind. Add
 * fills AddMember's long argument list with fixed values so that only the name, password and group
 * vary. Results are read back through GetMemberDetails, MemberLogin and the listing calls to check
 * hashing, balances, group release and uniqueness.
 */
using System;
using System.Data;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	/// <summary>
	/// Tests in the "Rules" collection share one RulesFixture and xUnit does not run them in
	/// parallel, so state left by one test is visible to the next.
	/// </summary>
	[Collection("Rules")]
	public class MemberRuleTests
	{
		/// <summary>
		/// Used only for raw SQL lookups that MemberGroupDB has no call for.
		/// </summary>
		private RulesFixture db;
		/// <summary>
		/// xUnit builds a new class instance for each test, so each test gets a fresh MemberDB.
		/// </summary>
		private MemberDB members = new MemberDB();

		public MemberRuleTests(RulesFixture db)
		{
			this.db = db;
		}

		private int Add(string name, string password, string groupID = "0")
		{
			return members.AddMember(name, password, name + "@example.com", false, groupID, "", DateTime.Now, "", "", "", "q", "a", true, DateTime.Now, name, DateTime.Now, 1, "nophoto.gif", "", 0, 0, 1);
		}

		[Fact]
		public void PasswordsAreStoredHashedAndChecked()
		{
			MeltaRoMD5 md5 = new MeltaRoMD5();
			int id = Add("hashrule", "Open Sesame");
			MemberDetails member = members.GetMemberDetails(id);
			// AddMember was given plain text, yet the stored value equals MD5Encrypt(…, 16), so
			// the hashing happens inside AddMember.
			Assert.Equal(md5.MD5Encrypt("Open Sesame", 16), member.Password);
			Assert.Equal(id, members.MemberLogin("hashrule", "Open Sesame"));
			// MemberLogin hashes what it is given before it compares, so posting the stored hash
			// itself gives 0, meaning no match.
			Assert.Equal(0, members.MemberLogin("hashrule", md5.MD5Encrypt("Open Sesame", 16)));

			// saving without a password keeps it; with one, the new one is stored hashed
			members.UpdateMember(id, "hashrule", "h@example.com", true, "0", "", member.AddDate, "1", "2", "3", "q", "a", true, member.Birthday, "", member.LastLog, 1, "", "", 9, 0, 1);
			// This overload has no password argument, and the old plain password still logs in
			// afterwards.
			Assert.Equal(id, members.MemberLogin("hashrule", "Open Sesame"));
			Assert.Equal("h@example.com", members.GetMemberDetails(id).Email);
			// The overload with "changed" as its third argument replaces the password, so the old
			// one now fails.
			members.UpdateMember(id, "hashrule", "changed", "h@example.com", true, "0", "", member.AddDate, "1", "2", "3", "q", "a", true, member.Birthday, "", member.LastLog, 1, "", "", 9, 0, 1);
			Assert.Equal(0, members.MemberLogin("hashrule", "Open Sesame"));
			Assert.Equal(id, members.MemberLogin("hashrule", "changed"));
			// UpdatePW stores what it is given: the pages hash first
			members.UpdatePW(id, md5.MD5Encrypt("third", 16));
			// UpdatePW got the hash of "third", so a plain "third" now logs in.
			Assert.Equal(id, members.MemberLogin("hashrule", "third"));
		}

		[Fact]
		public void BalancesFollowDepositsAddedAndDeleted()
		{
			int id = Add("balancerule", "pw");
			AdvancePaymentDB payments = new AdvancePaymentDB();
			payments.AddAdvancePayment(id, 10.25m, "first", "admin", DateTime.Now);
			// A balance of 14.75 = 10.25 + 4.5 shows that the balance moves only by the
			// UpdateMemberAdvancePayment deltas. Recording the deposit alone does not change it.
			members.UpdateMemberAdvancePayment(id, 10.25m);
			payments.AddAdvancePayment(id, 4.5m, "second", "admin", DateTime.Now);
			members.UpdateMemberAdvancePayment(id, 4.5m);
			Assert.Equal(14.75m, members.GetMemberDetails(id).AdvancePayment);

			DataTable table = payments.GetPaymentsTable(id);
			Assert.Equal(2, table.Rows.Count);
			// Rows come newest first and are joined to the member's Name, so row 0 is the "second"
			// deposit.
			Assert.Equal("second", table.Rows[0]["Remark"]);
			Assert.Equal("balancerule", table.Rows[0]["Name"]);
			// The overload without an ID lists every member's deposits, and other tests add their
			// own, hence ">=".
			Assert.True(payments.GetPaymentsTable().Rows.Count >= 2);

			// deleting a deposit as Admin/AdvancePayment does: its amount comes off the balance
			AdvancePaymentDetails first = payments.GetAdvancePaymentDetails((int)table.Rows[1]["PaymentID"]);
			Assert.Equal(10.25m, first.AdvancePayment);
			// The negative delta subtracts: 14.75 − 10.25 = 4.5.
			members.UpdateMemberAdvancePayment(first.MemberID, -first.AdvancePayment);
			payments.DeleteAdvancePayment(first.PaymentID);
			Assert.Equal(4.5m, members.GetMemberDetails(id).AdvancePayment);
			Assert.Equal(1, payments.GetPaymentsTable(id).Rows.Count);
		}

		[Fact]
		public void GroupsCountListAndReleaseTheirMembers()
		{
			MemberGroupDB groups = new MemberGroupDB();
			groups.AddMemberGroup("RuleGroup", "95");
			// The scalar comes back boxed as a long, and unboxing needs the exact type, so it is
			// cast to long before int.
			int group = (int)(long)db.Sql("SELECT GroupID FROM MemberGroups WHERE GroupName='RuleGroup'");
			int one = Add("grouprule1", "pw", group.ToString()), two = Add("grouprule2", "pw", group.ToString());
			// Status -1 marks a deleted member, so the count and both listings below leave "two"
			// out.
			members.UpdateMemberStatus(two, -1);
			Assert.Equal(1, groups.GetMemberCount(group));
			DataTable listed = members.GetMembersByGroupID(group.ToString()).Tables[0];
			Assert.Equal(1, listed.Rows.Count);
			// Column 0 holds the ID and column 1 the name.
			Assert.Equal(one, listed.Rows[0][0]);
			Assert.Equal("grouprule1", listed.Rows[0][1]);
			Assert.Equal(1, members.GetMembers("grouprule", "Name", group.ToString()).Tables[0].Rows.Count);
			// A group that has no members matches nothing, even though the keyword fits.
			Assert.Equal(0, members.GetMembers("grouprule", "Name", "12345").Tables[0].Rows.Count);

			// Members are moved back to group "0" before the group goes, so none is left pointing
			// at a missing group.
			members.UpdateMemberGroupID(group.ToString());
			groups.DeleteMemberGroup(group);
			Assert.Equal("0", members.GetMemberDetails(one).GroupId);
			// A missing group gives an empty GroupName rather than throwing.
			Assert.Equal("", groups.GetMemberGroupDetails(group).GroupName);
		}

		[Fact]
		public void NamesAndEmailsAreUniqueAmongOtherMembers()
		{
			int id = Add("uniquerule", "pw");
			Assert.True(members.MemberNameExist("uniquerule"));
			// The second argument excludes that member, so a member saving its own name is not a
			// clash. With any other ID, such as id + 1, the name counts as taken.
			Assert.False(members.MemberNameExist("uniquerule", id));
			Assert.True(members.MemberNameExist("uniquerule", id + 1));
			Assert.True(members.MemberEmailExist("uniquerule@example.com"));
			Assert.False(members.MemberEmailExist("uniquerule@example.com", id));
			Assert.True(members.MemberEmailExist("uniquerule@example.com", 1));
			// as under Access, names and addresses compare without regard to case
			Assert.True(members.MemberNameExist("UniqueRule"));
			Assert.True(members.MemberEmailExist("UNIQUERULE@example.com"));
			// Login matches the name without regard to case too.
			Assert.Equal(id, members.MemberLogin("UNIQUERULE", "pw"));
		}
	}
}
