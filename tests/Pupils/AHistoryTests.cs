/*
 * Tests records of a pupil's past and status: attendance at earlier schools, child protection
 * records, school history and leaving details, the leavers form, time in care with its education
 * plans, and the enrolment status log. Each test builds its records from hand-made result sets,
 * then checks validation messages and the XML the records produce for saving. Several cases show
 * that edited records give fuller rows than deleted ones, and that unchanged ones give none.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using SYMETRO.Entities.GroupManagement;
using SYMETRO.EntityCommon;
using Xunit;
using static SYMETRO.Tests.Pupils.AData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>Earlier schools' attendance, child protection, school history, leavers, time in care and the enrolment status log.</summary>
    public class AHistoryTests
    {
        const InformationDomainEnum Domain = InformationDomainEnum.StudentTransferredFiles;

        static CTFAttendanceHistorys Attendance()
        {
            return new CTFAttendanceHistorys(Domain, Tables.Make("attendance_history_id, person_id, year, sessions_possible, sessions_attended, sessions_authorised, sessions_unauthorised, school_id",
                Tables.Row(1, 7, "2021", 300, 280, 15, 5, 90),
                Tables.Row(2, 7, "2022", 300, 290, 10, 0, 90)));
        }

        static void StudentLookups(DataTable leavingReasons, DataTable destinations)
        {
            // Of the sixteen student lookup result sets, position 1 gets the leaving reasons and
            // position 2 the destinations. The rest are empty.
            LookupCache.PopulateStudentLookups(Set(Enumerable.Range(0, 16).Select(i => i == 1 ? leavingReasons : i == 2 ? destinations : new DataTable()).ToArray()));
        }

        [Fact]
        public void AttendanceAtEarlierSchoolsIsCheckedAndSaved()
        {
            Cache.PopulateUserInterfaceLabels(Tables.Make("label, text"));
            CTFAttendanceHistorys histories = Attendance();
            ValidationErrors errors = new ValidationErrors();
            // Both Valid calls fill the same collection, yet it ends holding only the three later
            // messages.
            Assert.True(histories.Valid(errors));

            histories[0].SessionsAttended = 295;
            histories[0].Status = CTFAttendanceHistoryStatus.Updated;
            histories[1].Status = CTFAttendanceHistoryStatus.Deleted;
            CTFAttendanceHistory added = new CTFAttendanceHistory(7) { Year = "1899", SessionsPossible = 10, SessionsAttended = 10, SessionsAuthorised = 0, SessionsUnauthorised = 0 };
            histories.Add(added);
            Assert.False(histories.Valid(errors));
            // Row 1's sum is 295 + 15 + 5 = 315, over its 300 possible sessions. The added row's
            // year, 1899, is below 1900, and the row has no school.
            Assert.Equal(new[] { "Sum of sessionsAttended, sessionsAuthorised and sessionsUnauthorised must not exceed sessionsPossible.",
                " is not a valid year (must be between 1900 and 2099).", "School is required." }, errors.Cast<ValidationError>().Select(e => e.Message));

            // The added row is removed before saving. The updated row is written in full with
            // status 0, and the deleted one with only its id and status 2.
            histories.RemoveAt(2);
            Assert.Equal("<ROOT><ROW attendance_history_id=\"1\" person_id=\"7\" year=\"2021\" school_id=\"90\" sessions_possible=\"300\" sessions_attended=\"295\" sessions_unauthorised=\"5\" sessions_authorised=\"15\" status=\"0\" />"
                + "<ROW attendance_history_id=\"2\" status=\"2\" /></ROOT>", histories.GetAttendanceHistorysSaveXMLContent());
        }

        [Fact]
        public void EveryAttendanceRecordIsCheckedAfterAFailure()
        {
            CTFAttendanceHistorys histories = Attendance();
            histories[0].Year = "1850";
            histories[1].Year = "1851";
            ValidationErrors errors = new ValidationErrors();
            // Years 1850 and 1851 both fail, and each gives its own error.
            Assert.False(histories.Valid(errors));
            Assert.Equal(2, errors.Count);
        }

        [Fact]
        public void ChildProtectionRecordsAreFoundByDateAndSaved()
        {
            ChildProtectionRecords records = new ChildProtectionRecords(7, Tables.Make("record_id, person_id, start_date, end_date, comment, lea_id, lea_code, lea_description",
                Tables.Row(2, 7, D(2022, 1, 10), D(2022, 6, 30), "Plan ended", 380, "380", "Leeds"),
                Tables.Row(1, 7, D(2020, 3, 1), D(2021, 2, 1), DBNull.Value, 381, "381", "York")));

            // RecordOnDate finds the record whose span holds the date. The date 2021-06-01 lies in
            // the gap between 2021-02-01 and 2022-01-10, so it gives null.
            Assert.Equal("Leeds", records.RecordOnDate(D(2022, 3, 1)).LEAAttribute.Value.Description);
            Assert.Null(records.RecordOnDate(D(2021, 6, 1)));
            records[1].CommentAttribute.Value = "Plan closed";
            // records[1] is record 2, although record 2 was the first row given, so the records
            // are not kept in input order. Only the edited record is written.
            Assert.Equal("<ROOT><ROW RecordId=\"2\" PersonId=\"7\" StartDate=\"2022-01-10\" EndDate=\"2022-06-30\" LocalAuthorityId=\"380\" Comment=\"Plan closed\" /></ROOT>",
                records.ToXmlParameter(true));
            // GetNewDetail(true) returns a detail with a read-only comment and does not add it,
            // since the count stays at two.
            Assert.True(records.GetNewDetail(true).CommentAttribute.ReadOnly);
            Assert.Equal(2, records.Count);
        }

        [Fact]
        public void LeavingDetailsAreTakenFromAndGivenToTheCurrentSchoolHistory()
        {
            StudentLookups(Lookup(1, "MOV", "Moved"), Lookup(5, "MOV", "Moved away"));
            DataTable[] tables = new DataTable[56];
            // Result set 0 holds the pupil's own leaving fields and set 6 the school history, in
            // which the school 90 row is marked current.
            tables[0] = Tables.Make("DateOfLeaving, ThisSchoolDestination, NI_Reg_Sure_Start", Tables.Row(DBNull.Value, DBNull.Value, "Y"));
            tables[6] = Tables.Make("school_history_id, person_id, school_id, doa, dol, destination_id, current, destination_institution_id",
                Tables.Row(1, 7, 80, D(2015, 9, 1), D(2019, 7, 19), DBNull.Value, "F", DBNull.Value), Tables.Row(2, 7, 90, D(2019, 9, 1), D(2024, 7, 19), 5, "T", DBNull.Value));
            SchoolHistoryDetails details = new SchoolHistoryDetails(Set(tables.Select(t => t ?? new DataTable()).ToArray()).Tables);
            // The stored Y is shown as Yes.
            Assert.Equal("Yes", details.RegSureStartAttribute.Value);

            // The current history supplies destination 5 and the leaving date 2024-07-19. Copying
            // them in does not count as a change.
            details.SetCurrentHistoryValues();
            Assert.Equal("Moved away " + D(2024, 7, 19), details.DestinationAttribute.Value.Description + " " + details.DateOfLeavingAttribute.Value);
            Assert.False(details.Changed());

            details.DateOfLeavingAttribute.Value = D(2024, 7, 20);
            // Updating pushes the new leaving date into the current history, whose leaving reason
            // then has code MOV.
            details.UpdateCurrentSchoolHistory(new DateAttribute(), null);
            Assert.Equal("MOV " + D(2024, 7, 20), details.CurrentSchoolHistory.LeavingReason.Code + " " + details.CurrentSchoolHistory.DOL);

            details.DateOfLeavingAttribute.IsNull = true;
            ValidationErrors errors = new ValidationErrors();
            // Clearing only the date while the reason stays set breaks the rule that the two are
            // either both empty or both filled.
            Assert.False(details.Valid(errors));
            Assert.Equal("Date of Leaving and Reason for Leaving, should be either empty or filled", errors.Item(0).Message);
        }

        [Fact]
        public void TheLeaversFormCopiesTheLeaversAndCountsItsOwnValues()
        {
            StudentLeavers chosen = new StudentLeavers();
            chosen.Add(new StudentLeaver(Tables.Make("person_id, Surname, school_history_id, start_date", Tables.Row(7, "Ash", 70, D(2019, 9, 1))).Rows[0]));
            Leavers leavers = new Leavers(chosen);
            StudentLeaver leaver = (StudentLeaver)leavers.StudLeavers[0];
            // Leavers holds a copy of each chosen leaver rather than the same object.
            Assert.NotSame(chosen[0], leaver);
            Assert.False(leavers.Changed());

            leavers.DateOfLeaving = D(2024, 7, 19);
            Assert.True(leavers.Changed());
            // The form's date is copied to the leaver here, before the save XML is read.
            leaver.DateOfLeaving = leavers.DateOfLeaving;
            Assert.StartsWith("<ROOT><ROW ID=\"7\" HistoryID=\"70\" LeavingDate=\"2024-07-19\"", leavers.StudLeavers.GetSaveXMLContent());
        }

        [Fact]
        public void TimeInCareHoldsThePlansMadeDuringIt()
        {
            // Position 46 of the student cache holds the living arrangements, so arrangement 3
            // shows as Foster care.
            Students(46, Lookup(3, "FOS", "Foster care"));
            // Keys 0, 1 and 2 hold the plans, their contributors and their documents. Only plan 1,
            // started 2023-10-01 after the care start of 2023-09-01, is kept; plan 2, from 2020,
            // lies before it.
            Hashtable plans = new Hashtable
            {
                { 0, Tables.Make("record_id, person_id, start_date, end_date", Tables.Row(1, 7, D(2023, 10, 1), DBNull.Value), Tables.Row(2, 7, D(2020, 1, 1), D(2020, 6, 1))) },
                { 1, Tables.Make("record_id, contributor_id, role", Tables.Row(1, 60, "Social worker")) },
                { 2, Tables.Make("record_id, document_id, document_type_id", Tables.Row(1, 80, 1)) }
            };
            DataRow row = Tables.Make("base_group_id, start_date, end_date, person_id, living_arrangement", Tables.Row(500, D(2023, 9, 1), DBNull.Value, 7, 3)).Rows[0];
            InCareMembership care = new InCareMembership(row, plans);

            Assert.Equal("Foster care", care.LivingArrangement.Description);
            Assert.Single(care.PersonalEducationPlans);
            DatabaseXMLParameter xml = new DatabaseXMLParameter();
            ((PersonalEducationPlan)care.PersonalEducationPlans[0]).GetContributorsXML(xml);
            Assert.Equal("<ROOT><ROW RecordId=\"1\" PersonId=\"7\" ContributorId=\"60\" Role=\"Social worker\" /></ROOT>", xml.XMLContent(PersonalEducationPlan.GetFieldContributorNames()));
            care.LivingArrangement = null;
            Assert.True(care.Changed());

            // Built with a BaseGroup instead of the plan tables, the membership still takes its
            // person and living arrangement from the row.
            InCareMembership loaded = new InCareMembership(row, new BaseGroup());
            Assert.Equal("7 Foster care", loaded.Member.PersonID + " " + loaded.LivingArrangement.Description);
        }

        [Fact]
        public void EnrolmentStatusChangesRecordedTodayAreValidAndEditsSaved()
        {
            EnrolmentStatusLogEntries log = new EnrolmentStatusLogEntries(Tables.Make("enrolment_status_history_id, changed_from_status, changed_to_status, student_date_of_change, notes, modified_by, date_recorded",
                Tables.Row(3, "Guest", "Current", D(2023, 9, 4), "Joined", "office", D(2023, 9, 4).AddHours(10)),
                Tables.Row(4, "Current", "Leaver", DateTime.Today, "Left", "office", DateTime.Today.AddMinutes(1))));
            Assert.True(log.Valid());
            // The entries are unchanged after loading, so the save XML is an empty ROOT.
            Assert.Equal("<ROOT />", log.GetSaveXML());

            log.Item(0).NotesAttribute.Value = "Joined late";
            // An edited entry writes only its id, its date of change and its notes.
            Assert.Equal("<ROOT><ROW enrolment_status_history_id=\"3\" student_date_of_change=\"2023-09-04\" notes=\"Joined late\" /></ROOT>", log.GetSaveXML());
            // A change dated tomorrow is not valid, while the entry dated today was.
            log.Item(1).DateOfChangeAttribute.Value = DateTime.Today.AddDays(1);
            Assert.False(log.Valid());
        }
    }
}
