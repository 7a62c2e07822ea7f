/*
 * Tests the pupil premium indicator list, which holds one entry per academic year, and the premium
 * funding periods for a pupil. Premiums loads the information domains with no rows, then builds
 * the list from one stored year. Details loads the premium types FSM and LAC, then builds two
 * funding periods for pupil 7. The tests check cloning, updating and the save XML, lookups by type
 * and dates, the deleted status, and field length limits.
 */
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.AData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The pupil premium indicator per year and the premium funding periods.</summary>
    public class APremiumTests
    {
        static PupilPremiums Premiums()
        {
            // The domains table has columns but no rows. The copy test expects the attributes to
            // be read-only under these empty rights.
            Cache.InformationDomains.Populate(Tables.Make("domain, view, update"));
            return new PupilPremiums(Tables.Make("id, acad_year, eligible, notes", Tables.Row(5, "2021", "T", "FSM")));
        }

        static PupilPremiumDetails Details()
        {
            Students(48, Lookup(1, "FSM", "Free school meals", 2, "LAC", "Looked after"));
            return new PupilPremiumDetails(Tables.Make("Person_Id, UPN, Surname, Forename, Gender, DOB, PupilPremiumFTE, PupilPremiumFYStartDate, PupilPremiumFYEndDate, PremiumType, LastFSM",
                Tables.Row(7, "A123", "Ash", "Ann", "F", D(2012, 3, 4), 1.0, D(2023, 4, 1), D(2024, 3, 31), 1, "2023"),
                Tables.Row(7, "A123", "Ash", "Ann", "F", D(2012, 3, 4), 0.5, D(2023, 4, 1), D(2024, 3, 31), 2, "")));
        }

        [Fact]
        public void EveryYearHasAnIndicatorAndOnlyChangesAreSaved()
        {
            PupilPremiums premiums = Premiums();
            int current = premiums.CurrentYear;
            // There is one entry for each year from 2010 to the year after CurrentYear, newest
            // first, so Value[0] is for current + 1.
            Assert.Equal(current + 1 - 2010, premiums.Value.Count);
            Assert.Equal((current + 1).ToString(), ((PupilPremium)premiums.Value[0]).AcadYear);
            Assert.Equal("2021/2022", premiums.GetPupilPremium("2021").AcadYearDescriptionAttribute.Value);
            Assert.Equal("Pupil Premium Indicator for year " + current + "/" + (current + 1), premiums.CurrentYearLabel());
            // Nothing has been edited yet, so ToXmlParameter gives null rather than an empty root.
            Assert.Null(premiums.ToXmlParameter());

            PupilPremiums edited = premiums.Clone();
            edited.GetPupilPremium("2022").Eligible = true;
            edited.GetPupilPremium("2021").Notes = "FSM6";
            // UpdateFrom brings the clone's edits back. Only the two edited years are written, and
            // 2022, which had no stored row, gets empty notes.
            premiums.UpdateFrom(edited);
            Assert.Equal("<ROOT><ROW acad_year=\"2022\" eligible=\"T\" notes=\"\" /><ROW acad_year=\"2021\" eligible=\"T\" notes=\"FSM6\" /></ROOT>", premiums.ToXmlParameter());
        }

        [Fact]
        public void ACopiedIndicatorKeepsTheUsersRights()
        {
            PupilPremium copy = Premiums().GetPupilPremium("2021").Clone();
            // The clone keeps the read-only state that the empty rights gave the original.
            Assert.True(copy.EligibleAttribute.ReadOnly && copy.NotesAttribute.ReadOnly && copy.AcadYearAttribute.ReadOnly);
        }

        [Fact]
        public void FundingPeriodsAreFoundByTypeAndSaved()
        {
            PupilPremiumDetails details = Details();
            // Looking up by pupil and type code LAC finds the second row, whose FTE is 0.5.
            Assert.Equal(0.5, details.GetPupilPremiumDetailForStudentWithType(7, "LAC").FTE);
            // The probe sets only the pupil, start date and premium type, yet IndexOf finds the
            // LAC row at 1.
            PupilPremiumDetail probe = new PupilPremiumDetail { PersonID = 7, PPFYStartDate = D(2023, 4, 1) };
            probe.PremiumTypeLookup = (premiumType)StudentCache.PremiumTypes.ItemByCode("LAC");
            Assert.Equal(1, details.IndexOf(probe));
            // Freshly loaded periods are valid and unchanged.
            Assert.True(details.Valid() && !details.Changed());

            // Marking the row Deleted counts as a change.
            details.ObjectAtIndex(1).Status = SYMETRO.Entities.DinnerMoney.StatusEnum.Deleted;
            Assert.True(details.Changed());
            // The lookup by type and period then no longer finds the deleted row.
            Assert.Null(details.GetPupilPremiumDetailForStudentWithType(7, "LAC", D(2023, 4, 1), D(2024, 3, 31)));
            // Both rows are still written. The unchanged row has status_id 1 and the deleted one
            // 5, and the premium type is written both as premium_type and as premium_type_id.
            Assert.Equal("<ROOT><ROW person_id=\"7\" upn=\"A123\" surname=\"Ash\" forename=\"Ann\" gender=\"F\" dob=\"2012-03-04\" fte=\"1\" fy_start_date=\"2023-04-01\" fy_end_date=\"2024-03-31\" premium_type=\"1\" premium_type_id=\"1\" last_fsm=\"2023\" status_id=\"1\" />"
                + "<ROW person_id=\"7\" upn=\"A123\" surname=\"Ash\" forename=\"Ann\" gender=\"F\" dob=\"2012-03-04\" fte=\"0.5\" fy_start_date=\"2023-04-01\" fy_end_date=\"2024-03-31\" premium_type=\"2\" premium_type_id=\"2\" last_fsm=\"\" status_id=\"5\" /></ROOT>",
                details.GetSaveXML());
        }

        [Fact]
        public void FundingPeriodsAreCopied()
        {
            PupilPremiumDetails details = Details();
            // The copy constructor creates new detail objects, not shared ones, and keeps each
            // type and FTE.
            PupilPremiumDetails copy = new PupilPremiumDetails(details);
            Assert.NotSame(details.ObjectAtIndex(1), copy.ObjectAtIndex(1));
            Assert.Equal(new[] { "FSM 1", "LAC 0.5" }, copy.Value.Cast<PupilPremiumDetail>().Select(d => d.PremiumTypeValue + " " + d.FTE));
        }

        [Fact]
        public void EveryFundingPeriodIsValidatedAfresh()
        {
            PupilPremiumDetails details = Details();
            // A 19-character UPN fails validation.
            details.ObjectAtIndex(1).UPN = new string('A', 19);
            Assert.False(details.Valid());
            details.ObjectAtIndex(1).UPN = "A123";
            // A 101-character surname also fails, once the UPN is put back to a valid value.
            details.ObjectAtIndex(0).Surname = new string('a', 101);

            Assert.False(details.Valid());
            // Only one error is left, so the errors from the earlier Valid call are not carried
            // over.
            Assert.Single(details.ValidationErrors);
        }
    }
}
