/*
 * Tests for pupil summary lists, registration-history memberships with their gap check and save
 * XML, exceptional teaching arrangements, the registration group context and school histories.
 * Memberships and Registration build one shared fixture. It has year 7 followed by year 8, reg
 * group 7A, admission on 1 September 2019 and one part-time row. The context test here and the
 * BRuleTests tests reuse it. Tests that read group or lookup data call LoadGroups or
 * LoadStudentLookups before building any entity.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using SYMETRO.Entities.GroupManagement;
using Xunit;
using static SYMETRO.Tests.Pupils.BData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>Pupil lists, registration history and its groups, and the history of schools attended.</summary>
    public class BRegistrationTests
    {
        /// <summary>
        /// Year 7 ends at 23:59 on 31 August 2020, which is 1439 minutes after midnight. Year 8
        /// starts on 1 September with no end date, so the two rows meet with no gap, and the 7A row
        /// is open-ended. Valid relies on this to report NoError.
        /// </summary>
        internal static DataTable Memberships()
        {
            return Tables.Make("group_type_code, base_group_id, base_group_type_id, code, start_date, end_date",
                Tables.Row("YearGp", 71, 1, "7", D(2019, 9, 1), D(2020, 8, 31).AddMinutes(1439)),
                Tables.Row("YearGp", 72, 1, "8", D(2020, 9, 1), DBNull.Value),
                Tables.Row("RegGrp", 81, 2, "7A", D(2019, 9, 1), DBNull.Value));
        }

        /// <summary>
        /// The effective date of 1 October 2020 falls inside the open year-8 and 7A rows, which the
        /// tests read back as the current groups. PersonID 5 is the person id written into both
        /// save XMLs.
        /// </summary>
        internal static StudentRegistrationDetails Registration()
        {
            return new StudentRegistrationDetails(Memberships(), Tables.Make("doa, dol", Tables.Row(D(2019, 9, 1), DBNull.Value)),
                Tables.Make("base_group_id, start_date, end_date", Tables.Row(99, D(2020, 1, 1), DBNull.Value)), new DataTable(), new DataTable())
            { EffectiveDate = D(2020, 10, 1), PersonID = 5 };
        }

        /// <summary>
        /// SetYearGroup takes its start and end as attributes, so each date is wrapped in a
        /// default-domain attribute here.
        /// </summary>
        static DateTimeAttribute At(DateTime date)
        {
            return new DateTimeAttribute(InformationDomainEnum.Default) { Value = date };
        }

        [Fact]
        public void PupilListsHoldEachPupilOnce()
        {
            // Two pupils with every column a summary reads, so each property can be checked
            // against a known source column.
            DataTable rows = Tables.Make("ID, Surname, Forename, RegGroup, Year, House, Latest_AdNo, DateOfAdmission, NC_Year",
                Tables.Row(5, "Moss", "Ann", "7A", "7", "Red", "001234", D(2019, 9, 1), "7"),
                Tables.Row(6, "Lee", "Bo", "7B", "7", "Blue", "001235", D(2019, 9, 1), "7"));
            StudentSummarys list = new StudentSummarys();
            list.Add(new StudentSummary(rows.Rows[0]));
            StudentSummarys more = new StudentSummarys();
            more.Add(new StudentSummary(rows.Rows[0]));
            more.Add(new StudentSummary(rows.Rows[1]));
            // Pupil 5 is in both lists. The expected IDs 5, 6 show that Append skips a summary
            // already present and keeps the existing order.
            list.Append(more);

            Assert.Equal(new[] { 5, 6 }, list.Cast<StudentSummary>().Select(s => s.ID));
            StudentSummary bo = (StudentSummary)list[1];
            // The joined values pin the column behind each property: RegGroup, Year, House,
            // Latest_AdNo and NC_Year feed RegGroup, YearGroup, House, AdmissionNumber and YTI.
            Assert.Equal("Lee 7B 7 Blue 001235 7", string.Join(" ", bo.Surname, bo.RegGroup, bo.YearGroup, bo.House, bo.AdmissionNumber, bo.YTI));
            // A new summary built from the same row is found, so Contains does not match by
            // reference.
            Assert.True(list.Contains(new StudentSummary(rows.Rows[1])));
        }

        [Fact]
        public void RegistrationHistoryIsCheckedForGapsAndSaved()
        {
            LoadGroups();
            StudentRegistrationDetails details = Registration();
            Assert.Equal("8 7A", details.CurrentYearGroup.Code + " " + details.CurrentRegGroup.Code);
            Assert.Equal(StudentHistoryMembershipErrorsEnum.NoError, details.Valid().Result);
            Assert.False(details.Changed());

            // Setting no year group from 1 September to 23:59 on 31 December 2020 pushes year 8 to
            // start on 1 January 2021. Year 7 ends on 31 August, so nothing covers the four months
            // between, and Valid returns GapInMembership.
            details.SetYearGroup(null, At(D(2020, 9, 1)), At(D(2020, 12, 31).AddMinutes(1439)));
            DateRangeValidation gap = details.Valid();
            Assert.Equal(StudentHistoryMembershipErrorsEnum.GapInMembership, gap.Result);
            Assert.True(details.Changed());
            // The change is saved as two rows for group 72: a delete of the row starting
            // 2020-09-01 and an insert starting 2021-01-01. Both carry person 5.
            Assert.Equal("<data><membership><base_group_id>72</base_group_id><person_id>5</person_id><start_date>2020-09-01T00:00:00</start_date><action>D</action></membership>"
                + "<membership><base_group_id>72</base_group_id><person_id>5</person_id><start_date>2021-01-01T00:00:00</start_date><action>I</action></membership></data>", details.ToXml());
            // Part-time rows use a different XML shape from memberships, with one element per row
            // and the values as attributes.
            Assert.Equal("<ROOT><ROW BaseGroupId=\"99\" PersonId=\"5\" StartDate=\"2020-01-01T00:00:00\" /></ROOT>", details.GetPartTimeDetailsXML());
        }

        [Fact]
        public void EveryEditedTeachingArrangementIsSavedAndACopyKeepsItsRules()
        {
            StudentExceptionalTeachingArrangements arrangements = new StudentExceptionalTeachingArrangements(Tables.Make("stud_eta_id, start_date, description",
                Tables.Row(1, D(2023, 9, 1), "Tutor"), Tables.Row(2, D(2024, 1, 8), "Ward")));
            arrangements.Item(0).Description = "Home tutor";
            arrangements.Item(1).Description = "Hospital";
            Assert.True(arrangements.Changed());
            // Editing both loaded rows makes Changed true, and the save XML must not carry status
            // "-1" for either.
            Assert.DoesNotContain("status=\"-1\"", arrangements.GetStudentExceptionalTeachingArrangementXML());

            StudentExceptionalTeachingArrangement copy = arrangements.Item(0).DeepCopyExceptionalTeachingArrangement();
            copy.ExpTechStartDateAttribute.IsNull = true;
            // The copy runs its own validation, so a null start date fails it without touching the
            // collection.
            Assert.False(copy.Valid());
        }

        [Fact]
        public void TheRegistrationContextKeepsOnlyTheInactiveGroupsInUse()
        {
            // Group 71 is active and groups 70, 81 and 80 are inactive. The registration fixture
            // holds memberships in 71 and 81 only.
            DataTable groups = Tables.Make("base_group_id, code, description, short_name, base_group_type_id, active_state",
                Tables.Row(71, "7", "Year 7", "7", 1, "A"), Tables.Row(70, "6", "Year 6", "6", 1, "I"),
                Tables.Row(81, "7A", "7A", "7A", 2, "I"), Tables.Row(80, "6A", "6A", "6A", 2, "I"));
            DataTable none = new DataTable();
            StudentRegistrationContext context = new StudentRegistrationContext(Set(none.Clone(),
                Tables.Make("base_group_type_id, code, description", Tables.Row(1, "YearGp", "Year"), Tables.Row(2, "RegGrp", "Reg")),
                groups, Tables.Make("base_group_set_id, base_group_type_id, start_date, end_date", Tables.Row(1, 1, D(2019, 9, 1), DBNull.Value)),
                Tables.Make("base_group_id, base_group_set_id", Tables.Row(71, 1)), none.Clone(),
                Tables.Make("parent_group_id, child_group_id, relation_type, start_date, end_date", Tables.Row(71, 81, "RY", DBNull.Value, DBNull.Value)),
                none.Clone(), Tables.Make("base_group_id")));
            Assert.Equal(2, context.GroupSetCollection.Count);
            Assert.Single(context.BaseGroupRelationships);

            context.RemoveUnusedInactives(Registration());
            // Only 80 is removed, and the remaining groups keep their original order.
            Assert.Equal(new[] { 71, 70, 81 }, context.BaseGroupsCollection.Cast<BaseGroup>().Select(g => g.BaseGroupIdAttribute.Value));
        }

        internal static DataTable Histories(params object[][] rows)
        {
            // A school-history result set with fixed columns. Each row passed in must give its ten
            // values in this order.
            return Tables.Make("school_history_id, person_id, school_id, school_name, school_status, enrolment_mode_id, doa, dol, current, destination_institution_id", rows);
        }

        [Fact]
        public void SchoolHistoryAllowsOneSchoolOnRollAtATime()
        {
            LoadStudentLookups();
            // Hill runs from 1 September 2019 with no leaving date. Vale ends on 31 August 2019,
            // the day before Hill starts, so the two do not overlap and Valid passes.
            StudentSchoolHistorys histories = new StudentSchoolHistorys(InformationDomainEnum.StudentSchoolHistory, Histories(
                Tables.Row(1, 5, 100, "Hill", "S", 1, D(2019, 9, 1), DBNull.Value, "T", DBNull.Value),
                Tables.Row(2, 5, 200, "Vale", "S", 4, D(2018, 9, 1), D(2019, 8, 31), "F", DBNull.Value)));
            Assert.True(histories.Valid());
            // Only Hill, the row flagged current "T" with no leaving date, is current for this
            // school.
            Assert.Equal(new[] { true, false }, histories.Value.Cast<StudentSchoolHistory>().Select(StudentSchoolHistory.IsCurrentForThisSchool));
            Assert.False(histories.Changed());

            // Changing Vale's roll mode to code C and moving its leaving date to 31 December 2019
            // makes it overlap Hill's open range by four months.
            histories.Item(1).RollMode = (DFESEnrolmentStatus)LookupCache.DFESEnrolmentStatuses.ItemByCode("C");
            histories.Item(1).DOL = D(2019, 12, 31);
            // The edits leave Status at Existing, yet Valid still sees the overlap and reports the
            // single on-roll message.
            Assert.Equal(SchoolHistoryStatus.Existing, histories.Item(1).Status);
            Assert.False(histories.Valid());
            Assert.Equal(new[] { "More than one school is marked as 'On Roll' at a point in time" },
                histories.ValidationErrors.Cast<ValidationError>().Select(e => e.Message));
        }
    }
}
