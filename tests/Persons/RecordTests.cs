/*
 * Checks PersonalDatedRecords, a person's list of date ranges, for merging a range, lookup by
 * date, validation and XML output. It then reads a DataSummary from a DataSet of sections and one
 * PersonDeleteDomainPerson row, and checks the save XML of a PDOAudit collection and the fields of
 * a PDOCache. The record builders here are shared with RuleTests.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using SYMETRO.Entities.PersonDataOutput;
using Xunit;
using static SYMETRO.Tests.Persons.PersonData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Persons
{
    /// <summary>Dated records, the GDPR delete rows and the person-data-output audit.</summary>
    [Collection("Persons")]
    public class RecordTests
    {
        /// <summary>
        /// Record 2 (open-ended from 1 July 2020) is given before record 1 (1 January to 30 June
        /// 2020). After ApplyById the records read back in start-date order.
        /// </summary>
        internal static PersonalDatedRecords Records()
        {
            return new PersonalDatedRecords(5, Tables.Make("record_id, person_id, start_date, end_date",
                Tables.Row(2, 5, D(2020, 7, 1), DBNull.Value),
                Tables.Row(1, 5, D(2020, 1, 1), D(2020, 6, 30))));
        }

        /// <summary>
        /// A new record for personId with its start and end set through the attributes.
        /// </summary>
        internal static PersonalDatedRecord Record(int personId, DateTime start, DateTime end)
        {
            PersonalDatedRecord record = new PersonalDatedRecord(personId);
            record.StartDateAttribute.Value = start;
            record.EndDateAttribute.Value = end;
            return record;
        }

        [Fact]
        public void ApplyByIdMergesARecordAndTrimsTheOthers()
        {
            PersonalDatedRecords records = Records();
            Assert.False(records.Changed());
            PersonalDatedRecord summer = Record(5, D(2020, 5, 1), D(2020, 8, 31));

            // A record of another person (6) is refused, and ApplyById returns false.
            Assert.False(records.ApplyById(Record(6, D(2020, 5, 1), D(2020, 8, 31))));
            // Summer (1 May to 31 August) overlaps both records. Record 1 is cut to end on 30
            // April, the day before summer starts, and record 2 now starts on 1 September, the day
            // after it ends.
            Assert.True(records.ApplyById(summer));
            Assert.Equal(new[] { 1, summer.ID, 2 }, new[] { records[0].ID, records[1].ID, records[2].ID });
            Assert.Equal(D(2020, 4, 30), records[0].EndDate.Date);
            Assert.Equal(D(2020, 9, 1), records[2].StartDate);
            Assert.Same(summer, records.RecordOnDate(D(2020, 8, 1)));
            // Dates are written as yyyy-MM-dd, and the open end of record 2 gives no EndDate
            // attribute.
            Assert.Equal("<ROOT><ROW RecordId=\"1\" PersonId=\"5\" StartDate=\"2020-01-01\" EndDate=\"2020-04-30\" /><ROW RecordId=\"" + summer.ID + "\" PersonId=\"5\" StartDate=\"2020-05-01\" EndDate=\"2020-08-31\" /><ROW RecordId=\"2\" PersonId=\"5\" StartDate=\"2020-09-01\" /></ROOT>",
                records.ToXmlParameter(true));

            // Summer now starts on 30 September, after its 31 August end. Valid adds the error to
            // the collection passed in.
            summer.StartDateAttribute.Value = D(2020, 9, 30);
            ValidationErrors errors = new ValidationErrors();
            Assert.False(records.Valid(errors));
            Assert.Equal("End date is before start date", errors.Item(0).Message);
        }

        [Fact]
        public void DataSummaryReadsItsSections()
        {
            // Table 0 is the header (name, set count, can-delete flag, message). Table 1 has one
            // row per section, followed by one table of keys for each section in the same order.
            DataSet data = Set(
                Tables.Make("name, sets, can_delete, message", Tables.Row("Ann Moss", "2", "T", "May be deleted")),
                Tables.Make("entity, parent, key_field, parent_key, domain, permission, message",
                    Tables.Row("Addresses", "Person", "address_id", "person_id", "AllResidents", "1", ""),
                    Tables.Row("Phones", "Person", "telephone_id", "person_id", "StudentContacts", "", "None held")),
                Tables.Make("address_id", Tables.Row(10)),
                Tables.Make("telephone_id"));
            DataSummary summary = new DataSummary(0, data.Tables);

            Assert.Equal("Ann Moss", summary.Name);
            Assert.True(summary.CanDelete);
            // The sets value "2" is read as the number 2.
            Assert.Equal(2, summary.NumDataSets);
            DataSummarySection phones = summary.Sections.Cast<DataSummarySection>().Last();
            // An empty permission reads as 0.
            Assert.Equal(0, phones.ProcessPermission);
            Assert.Equal("None held", phones.Message);
            // Table 3, the keys of the second section, bears that section's entity name.
            Assert.Equal("Phones", data.Tables[3].TableName);
            // The summary is not empty while the address table has a row. Clearing that row makes
            // it empty because the phone table has none, so IsEmpty reads the tables each time it
            // is asked.
            Assert.False(summary.IsEmpty);
            data.Tables[2].Rows.Clear();
            Assert.True(summary.IsEmpty);

            // The person is not protected, never in care and never SEN, but oustanding_fees is
            // "T". That leaves them neither auto-selectable nor selected, and the fees read as
            // "Yes".
            PersonDeleteDomainPerson person = new PersonDeleteDomainPerson(Tables.Make("person_id, surname, protected, everInCare, everSEN, academicYearOfLeaving, name, age, oustanding_fees, ever_dinner_money",
                Tables.Row(5, "Moss", "F", "F", "F", "2019/2020", "Ann Moss", 17, "T", "F")).Rows[0]);
            Assert.False(person.AutoSelectable || person.Selected);
            Assert.Equal("Yes", person.OutstandingFees);
        }

        [Fact]
        public void PersonDataOutputAuditGivesItsSaveXml()
        {
            PDOAuditCollection audits = new PDOAuditCollection(Tables.Make("created_on, person_name, rolename, created_by, output_file, note",
                Tables.Row(new DateTime(2024, 3, 5, 14, 30, 0), "Ann Moss", "Student", "admin", "out.xml", DBNull.Value)));
            // The constructor takes the date, role, person name, creator, file and note, going by
            // the XML below.
            audits.Value.Add(new PDOAudit(new DateTime(2024, 3, 6), "Contact", "Tom Moss", "admin", "tom.xml", "asked"));

            // A DBNull note gives no note attribute. Dates are written as local ISO time without
            // an offset, and rolename comes last.
            Assert.Equal("<ROOT><ROW created_on=\"2024-03-05T14:30:00\" person_name=\"Ann Moss\" created_by=\"admin\" output_file=\"out.xml\" rolename=\"Student\" />"
                + "<ROW created_on=\"2024-03-06T00:00:00\" person_name=\"Tom Moss\" created_by=\"admin\" output_file=\"tom.xml\" note=\"asked\" rolename=\"Contact\" /></ROOT>",
                audits.BuildSaveXML());
            DataTable settings = Tables.Make("user_id, staffpermission, output_file_location", Tables.Row(3, "T", "c:\\out"));
            // The cache reads the row by column name, and "T" reads as true.
            PDOCache cache = new PDOCache(settings.Rows[0], settings.Columns);
            Assert.True(cache.StaffPermission && cache.UserID == 3 && cache.OutputFileLocation == "c:\\out");
        }
    }
}
