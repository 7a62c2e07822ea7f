/*
 * Tests homework hand-in links and the review of a contact's salutation, using tables built in
 * memory. HandIns gives one homework (id 30) with two pupils: Ann has handed in, and every hand-in
 * field for Bo is null. The first test edits, removes and adds links. It then checks change
 * tracking, validation, the save XML, and that UndoChanges brings back the loaded state. The last
 * test checks the flags and XML that a contact gives after generated salutation text is applied,
 * and change tracking on the addressee format flags.
 */
using System;
using System.Data;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.AData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>Homework hand-ins and the contacts' salutation review.</summary>
    public class AHomeworkTests
    {
        static DataTable HandIns()
        {
            // Pupil 8's hand-in fields are DBNull, so his saved row below has no result attribute
            // and his hand-in date is null again after undo.
            return Tables.Make("homework_id, HandedInDate, comments, result, ID, Surname, Forename",
                Tables.Row(30, D(2024, 1, 10), "On time", "B", 7, "Ash", "Ann"),
                Tables.Row(30, DBNull.Value, DBNull.Value, DBNull.Value, 8, "Birch", "Bo"));
        }

        [Fact]
        public void HandInsAreSavedAndUndone()
        {
            HomeworkStudentLinks links = new HomeworkStudentLinks(InformationDomainEnum.Curriculum, HandIns());
            HomeworkStudentLink bo = links.GetStudentById(8);
            bo.HandedInDateAttribute.Value = D(2024, 1, 12);
            bo.CommentAttribute.Value = "Late";
            // Setting the date and comment through their attributes is enough for the collection
            // to report a change.
            Assert.True(links.Changed());
            // Each link gives one ROW with the homework id and student id. Dates are written as
            // yyyy-MM-dd HH:mm:ss. The null extended due date is written as an empty attribute,
            // and Bo's null result leaves out the result attribute.
            Assert.Equal("<ROOT><ROW id=\"30\" student_id=\"7\" handed_in_date=\"2024-01-10 00:00:00\" comments=\"On time\" extended_due_date=\"\" result=\"B\" />"
                + "<ROW id=\"30\" student_id=\"8\" handed_in_date=\"2024-01-12 00:00:00\" comments=\"Late\" extended_due_date=\"\" /></ROOT>",
                links.GetSaveHomeworkStudentXMLContent());

            // Tomorrow's date is used so that the date is in the future on whatever day the test
            // runs.
            bo.HandedInDateAttribute.Value = DateTime.Today.AddDays(1);
            Assert.False(bo.Valid());
            links.Remove(links.GetStudentById(7));
            // The new link is marked New so that the undo has an added pupil to throw away.
            links.Add(new HomeworkStudentLink(new StudentSummary(Tables.Make("ID, Surname", Tables.Row(9, "Cole")).Rows[0])) { Status = HomeworkStudentLinkEnum.New });
            // Undo must drop pupil 9, bring back the removed pupil 7 and reset Bo's edits, leaving
            // nothing changed.
            links.UndoChanges();
            Assert.Null(links.GetStudentById(9));
            Assert.Equal("Ash", links.GetStudentById(7).Surname);
            Assert.True(bo.HandedInDateAttribute.IsNull && !links.Changed());

            // In the second round a new link is added then removed, and an existing link is
            // removed then added again. After undo, exactly the two loaded links must remain.
            HomeworkStudentLink cole = new HomeworkStudentLink(new StudentSummary(Tables.Make("ID, Surname", Tables.Row(9, "Cole")).Rows[0])) { Status = HomeworkStudentLinkEnum.New };
            links.Add(cole);
            links.Remove(cole);
            links.Remove(bo);
            links.Add(bo);
            links.UndoChanges();
            Assert.Null(links.GetStudentById(9));
            Assert.Equal(2, links.Value.Count);
        }

        [Fact]
        public void ALoadedHomeworkIsUnchangedOnceItsFlagsAreCleared()
        {
            // The homework header table and the hand-ins are passed together as one data set.
            StudentHomework homework = new StudentHomework(InformationDomainEnum.Curriculum,
                Set(Tables.Make("homework_id, title, due_date", Tables.Row(30, "Essay", D(2024, 1, 12))), HandIns()));
            // Changed is checked only after the flags are cleared, so the result does not depend
            // on whether loading itself sets them.
            homework.ClearChangeFlags();
            Assert.False(homework.Changed());
        }

        [Fact]
        public void ContactsSalutationsAreReviewedAndSaved()
        {
            ContactExtendedSummary contact = new ContactExtendedSummary(Tables.Make("person_id, Surname, Forename, Salutation, Addressee",
                Tables.Row(60, "Ash", "Rob", "Dear Mr Ash", "")).Rows[0]);
            // The generated salutation and addressee arrive as new_salutation and new_addressee in
            // a row of their own.
            contact.UpdatewithGeneratedInformation(Tables.Make("new_salutation, new_addressee", Tables.Row("Dear Rob", "Mr R Ash")).Rows[0]);
            DatabaseXMLParameter summary = new DatabaseXMLParameter(), save = new DatabaseXMLParameter();
            contact.GenerateSummaryXML(summary);
            contact.GenerateSummarySaveXML(save);

            // The summary marks salutation T and addressee F for contact 60.
            Assert.Equal("<ROOT><ROW id=\"60\" salutation=\"T\" addressee=\"F\" /></ROOT>", summary.XMLContent("id", "salutation", "addressee"));
            // The save XML carries both generated values under contact_id.
            Assert.Equal("<ROOT><ROW contact_id=\"60\" salutation=\"Dear Rob\" addressee=\"Mr R Ash\" /></ROOT>", save.XMLContent(ContactExtendedSummary.GetSaveXMLColumnNames()));
            // The loaded salutation is still there as OldSalutation after the update.
            Assert.Equal("Dear Mr Ash", contact.OldSalutation);

            AddresseeDefaultFormat format = new AddresseeDefaultFormat();
            // The format is loaded with parental T and contact F. After the flags are cleared,
            // setting the contact flag must mark the format changed and leave the parental flag
            // true.
            format.doPopulate(Tables.Make("parental_addressee_format_type, contact_addressee_format_type", Tables.Row("T", "F")).Rows[0]);
            format.ClearChangeFlags();
            format.ContactAddresseeformat = true;
            Assert.True(format.ParentalAddresseeformat && format.Changed());
        }
    }
}
