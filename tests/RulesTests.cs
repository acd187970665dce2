/*
 * Checks the data and business rules directly against the local store, without showing any page.
 * Each test calls Fill to reset the store to a signed-in user with the unit file's households and
 * callings, then queries the DAL and BL classes. Tests that need records call Fill a second time,
 * which truncates everything and refills it with those records. The constructor initialises
 * Phone.Forms and creates an Application, so Application.Current.Properties exists for the code
 * that reads it. xUnit builds a fresh instance for each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AreaBook;
using Xamarin.Forms;
using Xunit;
using Record = AreaBook.Record;
using static Ui;

/// <summary>
/// The rules AreaBook's jobs rest on, on a local store filled through the DAL classes.
/// </summary>
public class RulesTests
{
	public RulesTests ()
	{
		Phone.Forms.Init ();
		new Application ();
	}

	[Fact]
	public void ListsSurviveTheStore ()
	{
		Fill (Bishop);
		// Level, MemberIds and ViewerIds come back unchanged from the database. A record with no
		// lists reads back with an empty viewer list, and a household stored without members gets
		// an empty list, not null, since Assert.Empty throws on null.
		var record = NewRecord ("note", "4001");
		RecordsDAL.InsertOrReplace (record);
		var stored = SharedDAL.GetDb ().Query<Record> ().Single (r => r.Id == record.Id);
		Assert.Equal (record.ViewerIds, stored.ViewerIds);
		Assert.Equal (new [] { "4001" }, stored.MemberIds);
		Assert.Equal (PermissionLevel.WardCouncil, stored.Level);
		Assert.Equal (new [] { "4001", "4002", "4003" }, Household ("4001").FamilyMembers.Select (m => m.IndividualId));
		Assert.Empty (RecordsDAL.InsertOrReplace (new Record ()).ViewerIds);
		HouseholdsDAL.RefreshAll (new List<Household> { new Household { Id = "9999" } });
		Assert.Empty (Household ("9999").FamilyMembers);
	}

	[Fact]
	public void CallingGroupsAndTheirSummaries ()
	{
		Fill (Bishop);
		var bishop = new User { Id = Bishop };
		var president = new User { Id = ReliefSocietyPresident };
		var member = new User { Id = Member };
		// With the unit file's callings, the four levels hold 1, 5, 13 and 35 callings, and JustMe
		// holds only calling 4. Each id list maps back to its level's summary text, and PEC's ids
		// also give the Bishopric text.
		var counts = new [] { PermissionLevel.JustMe, PermissionLevel.Bishopric, PermissionLevel.WardCouncil, PermissionLevel.AllWardCouncilPresidencies }
			.Select (level => CallingsBL.GetAll (level).Select (c => c.Id).ToList ()).ToList ();
		Assert.Equal (new [] { 1, 5, 13, 35 }, counts.Select (c => c.Count));
		Assert.Equal (new [] { "4" }, counts [0]);
		Assert.Equal (new [] { Strings.JustMe, Strings.Bishopric, Strings.WardCouncil, Strings.AllAuxilliaryPresidencies }, counts.Select (CallingsBL.IdsToSummaryString));
		Assert.Equal (Strings.Bishopric, CallingsBL.IdsToSummaryString (CallingsBL.PEC ().Select (c => c.Id).ToList ()));

		// Membership and organization follow the user's calling in the unit file. User 3001 has
		// none, so it belongs to no group and gets Unknown. IsUserFemale is true for 2001 and
		// false for 1001.
		Assert.True (CallingsBL.IsUserMemberOfOrganization (bishop, CallingsBL.Bishopric ()));
		Assert.True (CallingsBL.IsUserMemberOfOrganization (president, CallingsBL.WardCouncil ()));
		Assert.False (CallingsBL.IsUserMemberOfOrganization (president, CallingsBL.PEC ()));
		Assert.False (CallingsBL.IsUserMemberOfOrganization (member, CallingsBL.AllAuxilliaries ()));
		Assert.Equal ("Bishopric", CallingsBL.GetOrganization (bishop, null));
		Assert.Equal ("Relief Society", CallingsBL.GetOrganization (president, null));
		Assert.Equal ("Elders Quorum", CallingsBL.GetOrganization (new User { Id = "6001" }, null));
		Assert.Equal ("Unknown", CallingsBL.GetOrganization (member, null));
		Assert.True (CallingsBL.IsUserFemale (president));
		Assert.False (CallingsBL.IsUserFemale (bishop));
	}

	[Fact]
	public void TwoHoldersOfOnePositionAreBothKept ()
	{
		Fill (Bishop);
		// Both callings share id 221, yet the refresh keeps both holders. Looking up each
		// individual returns 221.
		CallingsDAL.RefreshAll (new List<Calling> { new Calling { Id = "221", IndividualId = "6001" }, new Calling { Id = "221", IndividualId = "6002" } });
		Assert.Equal (new [] { "6001", "6002" }, CallingsBL.WardMissionary ().Select (c => c.IndividualId));
		Assert.Equal ("221", CallingsDAL.Get ("6001").Id);
		Assert.Equal ("221", CallingsDAL.Get ("6002").Id);
	}

	[Fact]
	public void HouseholdsStarredFilteredAndOwn ()
	{
		Fill (ReliefSocietyPresident);
		// Starred household 5001 heads its own group and still counts among the six in the all
		// group. The filter FOST matches Foster regardless of case and leaves only the all group.
		// A filter with no match gives no groups, and unstarring leaves one group.
		FavoritesBL.Save (Household ("5001"));
		var groups = HouseholdsBL.GetAllAsCollection (false).Result;
		Assert.Equal (new [] { "Starred Households", "All Households" }, groups.Select (g => g.Title));
		Assert.Equal (new [] { "5001" }, groups [0].Select (h => h.Id));
		Assert.Equal (6, groups [1].Count);
		Assert.True (FavoritesBL.IsHouseholdFavorited (Household ("5001")));

		var filtered = HouseholdsBL.GetAllAsCollection (false, "FOST").Result;
		Assert.Equal ("All Households", Assert.Single (filtered).Title);
		Assert.Equal ("Foster, Henry & Ruth", Assert.Single (filtered [0]).CoupleName);
		Assert.Empty (HouseholdsBL.GetAllAsCollection (false, "nobody").Result);

		FavoritesBL.Delete (Household ("5001"));
		Assert.Single (HouseholdsBL.GetAllAsCollection (false).Result);
		// Signed in as 2001, only household 2001 contains the current user.
		Assert.True (HouseholdsBL.ContainsCurrentUser (Household ("2001")));
		Assert.False (HouseholdsBL.ContainsCurrentUser (Household ("1001")));
	}

	[Fact]
	public void HistoryGroupsByDateAndFilters ()
	{
		Fill (Bishop);
		// Records are grouped by local short date, newest first. The record for member 8888
		// belongs to no household and is left out, so today's group holds two. The evans filter
		// keeps only the record on household 5001.
		Fill (Bishop, NewRecord ("today", "4001"), NewRecord ("older", "5001", daysAgo: 3), NewRecord ("also today", "6001"), NewRecord ("no household", "8888"));
		var history = HistoryBL.GetAllAsCollection (false).Result;
		Assert.Equal (new [] { DateTime.Now.ToString ("d"), DateTime.Now.AddDays (-3).ToString ("d") }, history.Select (g => g.Title));
		Assert.Equal (2, history [0].Count);
		var filtered = HistoryBL.GetAllAsCollection (false, "evans").Result;
		Assert.Equal ("older", Assert.Single (Assert.Single (filtered)).Record.Value);
	}

	[Fact]
	public void RecordsAreFilteredByUnitViewerExcludeAndMember ()
	{
		Fill (Bishop);
		var otherUnit = NewRecord ("other unit", "4001");
		otherUnit.UnitNumber = "99999";
		var notViewer = NewRecord ("relief society only", "4001");
		notViewer.ViewerIds = new List<string> { "143" };
		var noExclusions = NewRecord ("no exclusions", "4001", daysAgo: 3);
		noExclusions.ExcludeIds.Clear ();
		var excludedAmongOthers = NewRecord ("excluded among others", "4001");
		excludedAmongOthers.ExcludeIds.Add (Bishop);
		// A household's records must be from unit 12345, list one of the user's callings as a
		// viewer, leave the user out of ExcludeIds, and concern a member of the household. They
		// come newest first: 0, 1, then 3 days old. An empty exclusion list hides nothing.
		Fill (Bishop, NewRecord ("shown", "4001"), otherUnit, notViewer, NewRecord ("excluded", "4001", exclude: Bishop), NewRecord ("other household", "5001", daysAgo: 2),
			NewRecord ("older", "4002", daysAgo: 1), noExclusions, excludedAmongOthers);
		Assert.Equal (new [] { "shown", "older", "no exclusions" }, RecordsDAL.GetAll (Household ("4001")).Select (r => r.Value));
		Assert.Equal (new [] { "shown", "older", "other household", "no exclusions" }, RecordsDAL.GetAll ().Result.Select (r => r.Value));

		// User 3001, who holds no calling, sees none of the records.
		Fill (Member, NewRecord ("shown", "4001"));
		Assert.Empty (RecordsDAL.GetAll (Household ("4001")));
	}

	[Fact]
	public void SignInIsValidForThreeMonths ()
	{
		Fill (Bishop);
		var properties = Application.Current.Properties;
		// One minute inside three months passes, and one day past it fails. A missing date fails,
		// and so does a fresh date once TruncateAll has removed the stored user.
		properties [Strings.LastLoginDateKey] = DateTime.Now.AddMonths (-3).AddMinutes (1).ToString ();
		Assert.True (UserBL.Validate ());
		properties [Strings.LastLoginDateKey] = DateTime.Now.AddMonths (-3).AddDays (-1).ToString ();
		Assert.False (UserBL.Validate ());
		properties.Remove (Strings.LastLoginDateKey);
		Assert.False (UserBL.Validate ());
		properties [Strings.LastLoginDateKey] = DateTime.Now.ToString ();
		SharedDAL.TruncateAll ();
		Assert.False (UserBL.Validate ());
	}

	[Fact]
	public void RecordEncryptionIsReversedAndRepeatable ()
	{
		Fill (Bishop);
		var record = NewRecord ("confidential", "4001");
		// Two encryptions of the same record give equal values that hide the plain text. An empty
		// record gives a null recorder calling. Copying the DTO fields into a Record and
		// decrypting restores the value, the unit number and the id lists.
		var dto = new RecordDTO (record);
		Assert.Equal (dto.Value, new RecordDTO (record).Value);
		Assert.DoesNotContain ("confidential", dto.Value);
		Assert.Null (new RecordDTO (new Record ()).RecorderCalling);
		var back = new Record { Value = dto.Value, UnitNumber = dto.UnitNumber, RecorderCalling = dto.RecorderCalling, MemberIds = dto.MemberIds, ViewerIds = dto.ViewerIds, ExcludeIds = dto.ExcludeIds };
		RecordsSAL.DecryptRecords (new List<Record> { back });
		Assert.Equal (("confidential", "12345"), (back.Value, back.UnitNumber));
		Assert.Equal (record.ViewerIds, back.ViewerIds);
		Assert.Equal (new [] { "4001" }, back.MemberIds);
	}
}
