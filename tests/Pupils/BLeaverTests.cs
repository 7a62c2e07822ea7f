/*
 * Tests two flows over lists of pupils: choosing leavers and generating salutations. In the first,
 * a selection that mixes StudentLeaver rows with a bare StudentSummary reaches a Leavers form
 * through a StudentSelectedEventHandler. The test then sets leaving details, validates, and reads
 * both the leaving XML and the application XML. In the second, extended summaries are merged,
 * generated salutations and addressees are applied from a result table, and the save XML is
 * compared. Coded values come from LookupCache after LoadStudentLookups.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.BData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>Pupils chosen to leave, and the salutations and addressees generated for a list of pupils.</summary>
    public class BLeaverTests
    {
        internal static DataTable LeaverRows()
        {
            // Both pupils have a school history id but no end date, leaving reason or destination,
            // so neither is leaving yet.
            return Tables.Make("person_id, Surname, Forename, MiddleName, current_reg, school_history_id, start_date, end_date, reason_for_leaving_id, destination_id, destination, gap_year, dob",
                Tables.Row(5, "Moss", "Ann", "Jo", "11A", 40, D(2015, 9, 1), DBNull.Value, DBNull.Value, DBNull.Value, "", "F", D(2004, 5, 6)),
                Tables.Row(6, "Lee", "Bo", DBNull.Value, "11B", 41, D(2015, 9, 1), DBNull.Value, DBNull.Value, DBNull.Value, "", "F", D(2004, 7, 8)));
        }

        [Fact]
        public void SelectedLeaversAreValidatedAndSaved()
        {
            LoadStudentLookups();
            StudentLeavers selection = new StudentLeavers();
            foreach (DataRow row in LeaverRows().Rows)
                selection.Add(new StudentLeaver(row));
            // Dee is added as a plain summary, yet the form lists him as a StudentLeaver, as the
            // ID check below shows.
            selection.Add(new StudentSummary(Tables.Make("ID, Surname, Forename", Tables.Row(7, "Dee", "Cy")).Rows[0]));
            StudentLeaver first = (StudentLeaver)selection[0];
            first.IntakeGroupID = 90;
            first.AppStatusID = 3;
            // These values are set before the form exists and still appear in the application XML
            // at the end.
            first.LearningAimsWithdrawalReason = (LearningAimsWithdrawalReason)LookupCache.GetLearningAimsWithrawalReasons().ItemByCode("W1");
            Leavers form = null;
            // The handler is invoked directly, so form is assigned before it is read.
            StudentSelectedEventHandler selected = (sender, e) => form = new Leavers(e.SelectedStudents);
            selected(this, new StudentsSelectedEventArgs(selection));

            StudentLeavers leavers = form.StudLeavers;
            Assert.Equal(new[] { 5, 6, 7 }, leavers.Cast<StudentLeaver>().Select(l => l.ID));
            // No leaving dates are set yet, so no rows are written.
            Assert.Equal("<ROOT />", leavers.GetSaveXMLContent());
            StudentLeaver ann = (StudentLeaver)leavers[0];
            Assert.Equal("Jo", ann.MiddleName);
            ann.DateOfLeaving = D(2021, 7, 20);
            ann.LeavingReason = (LeavingReason)LookupCache.LeavingReasons.ItemByCode("END");
            ann.Destination = (StudentDestination)LookupCache.GetStudentDestinations().ItemByCode("TT");
            ((StudentLeaver)leavers[1]).DateOfLeaving = D(2015, 9, 1);

            // Ann passes with date, reason and destination set. Bo has only a date, equal to his
            // start date, and Dee has nothing; both fail.
            Assert.False(leavers.Valid());
            // Each error message is just the pupil's name, in list order.
            Assert.Equal(new[] { "Lee, Bo", "Dee, Cy" }, leavers.ValidationErrors.Cast<ValidationError>().Select(e => e.Message));
            // Dee has no leaving date and is left out. Bo's row has an empty reason and
            // destination and no LearningAimReason attribute. Ann's row carries the ids of the
            // cached END, TT and W1 entries.
            Assert.Equal("<ROOT><ROW ID=\"5\" HistoryID=\"40\" LeavingDate=\"2021-07-20\" LeavingReason=\"12\" Destination=\"21\" DestinationDescription=\"\" GapYear=\"F\" LearningAimReason=\"41\" GroundsForRemoval=\"\" DestinationInstitutionId=\"0\" />"
                + "<ROW ID=\"6\" HistoryID=\"41\" LeavingDate=\"2015-09-01\" LeavingReason=\"\" Destination=\"\" DestinationDescription=\"\" GapYear=\"F\" GroundsForRemoval=\"\" DestinationInstitutionId=\"0\" /></ROOT>",
                leavers.GetSaveXMLContent());
            // Only Ann is written, with the intake group and application status set on her and her
            // leaving date.
            Assert.Equal("<ROOT><ROW ID=\"5\" intake_group_id=\"90\" app_status_id=\"3\" date_of_leaving=\"2021-07-20\" /></ROOT>", leavers.GetXMLContentToCreateApp());
        }

        [Fact]
        public void GeneratedSalutationsAreReviewedThenSaved()
        {
            // Ann has a parent address and a salutation; Bo has neither.
            DataTable rows = Tables.Make("person_id, Surname, Forename, current_reg, parent_address, Salutation",
                Tables.Row(5, "Moss", "Ann", "7A", "Mr T Moss", "Dear Mr Moss"),
                Tables.Row(6, "Lee", "Bo", "7B", DBNull.Value, ""));
            StudentExtendedSummarys summarys = new StudentExtendedSummarys();
            summarys.Add(new StudentExtendedSummary(rows.Rows[0]));
            StudentExtendedSummarys more = new StudentExtendedSummarys();
            more.Add(new StudentExtendedSummary(rows.Rows[0]));
            more.Add(new StudentExtendedSummary(rows.Rows[1]));
            // Appending a list that also holds Ann keeps her once, as the single student_id 5 row
            // below shows.
            summarys.AppendSummarys(more);
            summarys.Add(new StudentSummary(Tables.Make("ID, Surname, Forename", Tables.Row(7, "Dee", "Cy")).Rows[0]));
            // T or F says whether each pupil already has a salutation and an addressee. Dee, added
            // as a plain summary, counts as having neither.
            Assert.Equal("<ROOT><ROW student_id=\"5\" salutation=\"T\" addressee=\"T\" /><ROW student_id=\"6\" salutation=\"F\" addressee=\"F\" /><ROW student_id=\"7\" salutation=\"F\" addressee=\"F\" /></ROOT>",
                summarys.GetGenerateXMLContent());

            // Row 9 matches no pupil in the list and leaves no trace in the output.
            summarys.UpdateSummarysWithGeneratedInformation(Tables.Make("person_id, new_salutation, new_addressee",
                Tables.Row(6, "Dear Ms Lee", "Ms K Lee"), Tables.Row(9, "Dear Sir", "Mr X")));
            // Only generated values are saved, so Bo gets his new pair. Ann and Dee, absent from
            // the result table, are written with empty strings, even though Ann had a salutation.
            Assert.Equal("<ROOT><ROW student_id=\"5\" salutation=\"\" addressee=\"\" /><ROW student_id=\"6\" salutation=\"Dear Ms Lee\" addressee=\"Ms K Lee\" /><ROW student_id=\"7\" salutation=\"\" addressee=\"\" /></ROOT>",
                summarys.GetSaveXMLContent());
        }
    }
}
