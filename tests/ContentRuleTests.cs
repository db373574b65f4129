/*
 * Exercises the link, poll and advertisement data classes directly against the database of the
 * shared RulesFixture, checking list membership, ordering, flags and stored values. Rows carry an
 * r8 prefix, and Names filters on it so rows left by other tests in the same tables don't disturb
 * the assertions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	[Collection("Rules")]
	public class ContentRuleTests
	{
		private RulesFixture db;

		public ContentRuleTests(RulesFixture db)
		{
			this.db = db;
		}

		/// <summary>
		/// Reads to the end, keeping the prefixed names in the order the query returns them, and
		/// closes the reader so callers need not.
		/// </summary>
		private static List<string> Names(IDataReader reader, string prefix)
		{
			List<string> names = new List<string>();
			while (reader.Read())
				if (reader["Name"].ToString().StartsWith(prefix)) names.Add(reader["Name"].ToString());
			reader.Close();
			return names;
		}

		[Fact]
		public void LinksMoveWithinTheirOwnListAndApprovalMovesThemBetweenLists()
		{
			LinkDB links = new LinkDB();
			// Only the last argument differs between a and b, and it decides the list: a and c are
			// listed under pass, b under nopass.
			int a = links.AddLink("r8 a", "http://a.example/", "", "", DateTime.Now, false, true);
			int b = links.AddLink("r8 b", "http://b.example/", "", "", DateTime.Now, false, false);
			int c = links.AddLink("r8 c", "http://c.example/", "", "", DateTime.Now, true, true);
			Assert.Equal(new[] { "r8 a", "r8 c" }, Names(links.GetLinks("pass"), "r8 "));
			Assert.Equal(new[] { "r8 b" }, Names(links.GetLinks("nopass"), "r8 "));
			// GetSort with desc is expected to equal the Sort of the link added last to that list.
			Assert.Equal(links.GetLinkDetails(c).Sort, links.GetSort("pass", "desc"));
			Assert.Equal(links.GetLinkDetails(b).Sort, links.GetSort("nopass", "desc"));

			// c trades places with a, over b, which awaits approval; the first stays first
			links.ChangeSort(c, "U");
			Assert.Equal(new[] { "r8 c", "r8 a" }, Names(links.GetLinks("pass"), "r8 "));
			Assert.Equal(links.GetLinkDetails(a).Sort, links.GetSort("pass", "desc"));
			// a is now last in the pass list, so moving it down leaves the order unchanged.
			links.ChangeSort(a, "D");
			Assert.Equal(new[] { "r8 c", "r8 a" }, Names(links.GetLinks("pass"), "r8 "));
			links.ChangeSort(a, "U");
			Assert.Equal(new[] { "r8 a", "r8 c" }, Names(links.GetLinks("pass"), "r8 "));

			// Approving b places it between a and c, because b's Sort, given when it was added
			// second, lies between theirs.
			links.ChangeInNavStatus(b, 1);
			Assert.Equal(new[] { "r8 a", "r8 b", "r8 c" }, Names(links.GetLinks("pass"), "r8 "));
			links.ChangeInNavStatus(a, 0);
			Assert.Equal(new[] { "r8 a" }, Names(links.GetLinks("nopass"), "r8 "));
			links.ChangeInNavHome(c, 0);
			links.ChangeInNavHome(b, 1);
			Assert.False(links.GetLinkDetails(c).Home);
			Assert.True(links.GetLinkDetails(b).Home);
		}

		[Fact]
		public void PollsKeepTheirItemsAndVotesAndTheirFlagsToggle()
		{
			PollDB polls = new PollDB();
			polls.AddPoll("r8 poll", "Yes\rNo", "0,0", false, true);
			int id = Convert.ToInt32(db.Sql("SELECT PollID FROM Poll WHERE Title='r8 poll'"));
			// The votes are set directly so that the update can be seen to replace them with the
			// counts it is given.
			db.Sql("UPDATE Poll SET VoteResult='5,2' WHERE PollID=?", id);
			polls.UpdatePoll(id, "r8 poll", "Yes\rNo\rMaybe", "0,0,0", false, true);
			Assert.Equal("0,0,0", db.Sql("SELECT VoteResult FROM Poll WHERE PollID=?", id));
			PollDetails poll = polls.GetPollDetails(id);
			// Items are stored separated by carriage returns, with one vote count per item.
			Assert.Equal(new[] { "Yes", "No", "Maybe" }, poll.Items.Split('\r'));

			polls.UpdatePollMultiple(id, 1);
			polls.UpdatePollinIndex(id, 0);
			poll = polls.GetPollDetails(id);
			Assert.True(poll.Multiple);
			Assert.False(poll.inIndex);
			polls.DeletePoll(id);
			// A deleted poll still yields details, with an empty Title.
			Assert.Equal("", polls.GetPollDetails(id).Title);
		}

		[Fact]
		public void AnAdvertisementsHtmlIsGivenOnlyWhileItIsOpen()
		{
			ADDB ads = new ADDB();
			int id = ads.AddAD("r8 ad", "<b>r8</b>", 0, 0, 0, 0, false, 3);
			// The false passed to AddAD leaves the advertisement closed: GetAD gives an empty
			// string while ADInfo still returns the content.
			Assert.Equal("", WebUtils.GetAD(id));
			Assert.Equal("<b>r8</b>", WebUtils.ADInfo(id).Content);
			ads.ChangeInNavStatus(id, 1);
			Assert.Equal("<b>r8</b>", WebUtils.GetAD(id));

			ads.UpdateAD(id, "r8 ad", "<i>r8</i>", 50, 60, 7, 8, true);
			ADDetails ad = WebUtils.ADInfo(id);
			Assert.Equal("<i>r8</i>", WebUtils.GetAD(id));
			// UpdateAD takes no type, so the type 3 given to AddAD is kept.
			Assert.Equal(3, ad.AdType);
			Assert.Equal(60, ad.ADHight);
			ads.ChangeInNavStatus(id, 0);
			Assert.Equal("", WebUtils.GetAD(id));
		}
	}
}
