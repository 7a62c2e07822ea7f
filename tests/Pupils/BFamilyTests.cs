/*
 * Tests a pupil's family details, contact relationships, nationalities with passports, and Tier 4
 * sponsorship, each built from tables in memory. Each entity is first checked as valid and
 * unchanged after loading. It is then edited, and its validation errors and save XML are compared
 * with the exact messages, rows and attributes expected. Relationships and Nationalities give the
 * shared column layouts. The relationship tests load the pupil lookups and give the contacts
 * domain view and update rights before they build anything.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using SYMETRO.Tests.Persons;
using Xunit;
using static SYMETRO.Tests.Pupils.BData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>A pupil's family details, contact relationships, nationalities and Tier 4 sponsorship.</summary>
    public class BFamilyTests
    {
        [Fact]
        public void FamilyDetailsFindTheHomeAddress()
        {
            // Person data is loaded before the pupil's addresses, which come from the address
            // tests' residence and cohabitee tables.
            PersonData.Load();
            Student student = new Student();
            student.StudAddresses = new PersonAddressCollection();
            student.StudAddresses.Load(AddressTests.Residences(), AddressTests.Cohabitees(), PersonType.Student);
            DataTable empty = new DataTable();
            // Only the first table has a row; the other two are empty tables with no columns.
            StudentFamilyDetails family = new StudentFamilyDetails(student, Set(Tables.Make("Salutation, Addressee, Mail",
                Tables.Row("Dear Mrs Moss", "Mrs A Moss", "T")), empty.Clone(), empty.Clone()).Tables);
            // The flags are cleared so that the later Changed checks see only the salutation edit.
            family.ClearChangeFlags();

            // The home address id and the mailing point come from the address and Mail data loaded
            // above.
            Assert.Equal(11, family.StudentHomeAddressId);
            Assert.True(family.MailingPoint);
            Assert.False(family.Changed());
            // A 201-character salutation marks the details changed and fails validation with one
            // error.
            family.Salutation = new string('x', 201);
            Assert.True(family.Changed());
            ValidationErrors errors = new ValidationErrors();
            Assert.False(family.Valid(errors));
            Assert.Single(errors);
        }

        internal static DataTable Relationships(params object[][] rows)
        {
            // Each row links one pupil to one contact person, with a relation type, a priority and
            // T/F flags for responsibility, correspondence, report and legal order.
            return Tables.Make("student_id, surname, forename, regGroup, year, gender, is_applicant, person_id, relation_type_id, relation_id, priority, parental_responsibility, correspondence, pupil_report, legal_order",
                rows);
        }

        [Fact]
        public void RelationshipsAreValidatedAndSaved()
        {
            LoadStudentLookups();
            Cache.InformationDomains.Populate(Tables.Make("domain, view, update", Tables.Row(InformationDomainEnum.StudentContacts.ToString(), "T", "T")));
            // Both rows link contact 30 to pupils 5 and 6 with relation type 51, which the lookups
            // load as MUM.
            StudentRelationships relationships = new StudentRelationships(Relationships(
                Tables.Row(5, "Moss", "Ann", "7A", "7", "F", "F", 30, 51, 300, 1, "T", "T", "T", "F"),
                Tables.Row(6, "Lee", "Bo", "7B", "7", "M", "F", 30, 51, 301, 2, "T", "T", "F", "F")));
            Assert.True(relationships.Valid());
            Assert.Equal(StudentRelationshipStatus.Unchanged, relationships.Status);
            // Nothing has changed since loading, so the save XML is an empty root.
            Assert.Equal("<ROOT />", relationships.GetSaveXMLContent());

            // Without a type argument the list holds StudentRelationshipExt items.
            StudentRelationshipExt lee = (StudentRelationshipExt)relationships.Value[1];
            lee.Priority = 3;
            lee.Status = StudentRelationshipStatus.Updated;
            // The new link is for contact 30 and pupil 7, with DAD (52) found by its code.
            StudentRelationshipExt added = new StudentRelationshipExt(30) { Student = new StudentSummary(Tables.Make("ID, Surname, Forename", Tables.Row(7, "Dee", "Cy")).Rows[0]) };
            added.Surname = "Dee";
            added.Forename = "Cy";
            added.Gender = "M";
            added.RelationType = (RelationType)LookupCache.GetRelationTypes().ItemByCode("DAD");
            added.Priority = 1;
            added.Status = StudentRelationshipStatus.New;
            relationships.Add(added);
            ((StudentRelationshipExt)relationships.Value[0]).Status = StudentRelationshipStatus.Deleted;

            // The deleted row leaves UndeletedCount at 2, and the list as a whole reports Updated.
            Assert.True(relationships.Valid());
            Assert.Equal(2, relationships.UndeletedCount);
            Assert.Equal(StudentRelationshipStatus.Updated, relationships.Status);
            // Rows are written according to their status. The deleted row (2) has only its ids and
            // the applicant flag, the updated row (0) has every field, and the new row (1) has no
            // RelationId.
            Assert.Equal("<ROOT><ROW RelationId=\"300\" StudentId=\"5\" ContactId=\"30\" IsApplicant=\"F\" Status=\"2\" />"
                + "<ROW RelationId=\"301\" StudentId=\"6\" ContactId=\"30\" Correspondence=\"T\" ParentalResponsibility=\"T\" RelationTypeId=\"51\" Priority=\"3\" PupilReport=\"F\" LegalOrder=\"F\" IsApplicant=\"F\" Status=\"0\" />"
                + "<ROW StudentId=\"7\" ContactId=\"30\" RelationTypeId=\"52\" Priority=\"1\" IsApplicant=\"F\" Status=\"1\" /></ROOT>",
                relationships.GetSaveXMLContent());
        }

        [Fact]
        public void BaseRelationshipsValidateAndSave()
        {
            LoadStudentLookups();
            Cache.InformationDomains.Populate(Tables.Make("domain, view, update", Tables.Row(InformationDomainEnum.StudentContacts.ToString(), "T", "T")));
            // With StudentRelationshipType.Base the items are StudentRelationship, and even one
            // marked Updated writes nothing to the save XML.
            StudentRelationships relationships = new StudentRelationships(Relationships(
                Tables.Row(5, "Moss", "Ann", "7A", "7", "F", "F", 30, 51, 300, 1, "T", "T", "T", "F")), StudentRelationshipType.Base);
            ((StudentRelationship)relationships.Value[0]).Status = StudentRelationshipStatus.Updated;

            Assert.True(relationships.Valid());
            Assert.Equal("<ROOT />", relationships.GetSaveXMLContent());
        }

        internal static DataTable Nationalities(params object[][] rows)
        {
            return Tables.Make("nationality_id, person_id, lookup_value_id, nation_code, nation_name, passport_number, issue_date, expiry_date", rows);
        }

        [Fact]
        public void NationalitiesNeedANationAndPassportDatesInOrder()
        {
            // One existing passport with its dates in order is valid and unchanged, and it saves
            // as an empty root.
            StudentNationalitys nationalities = new StudentNationalitys(InformationDomainEnum.CE, Nationalities(
                Tables.Row(1, 5, 2, "FRA", "France", "P123", D(2015, 1, 1), D(2025, 1, 1))));
            Assert.True(nationalities.Valid());
            Assert.False(nationalities.Changed());
            Assert.Equal("<ROOT />", nationalities.GetSaveXMLContent());

            // The new nationality has no nation and an expiry before its issue date, giving two
            // errors in that order.
            StudentNationality added = new StudentNationality(5) { Status = NationalityStatus.New, IssueDate = D(2020, 1, 1), ExpiryDate = D(2019, 1, 1) };
            // The id for an unsaved row comes from GenerateUniqueID, and it is -1 in the save XML
            // below.
            added.NationalityIDAttribute.Value = nationalities.GenerateUniqueID();
            nationalities.Add(added);
            Assert.False(nationalities.Valid());
            Assert.Equal(new[] { "Passport Expiry Date should be greater than the Issue date", "No nationality selected" },
                nationalities.ValidationErrors.Cast<ValidationError>().Select(e => e.Message));

            StudentNationality edit = new StudentNationality(5);
            edit.Assign(nationalities.Item(0));
            edit.PassportNumber = "P999";
            // UpdateStudentNationality copies the edit into the stored item, which keeps its
            // Existing status and saves with Status 0.
            nationalities.UpdateStudentNationality(nationalities.Item(0), edit);
            Assert.Equal(NationalityStatus.Existing, nationalities.Item(0).Status);
            // With -1 taken by the added row, the next id is -2.
            Assert.Equal(-2, nationalities.GenerateUniqueID());
            // The existing row is written with its new passport number. The new row is written
            // with nation 0 and no passport number.
            Assert.Equal("<ROOT><ROW ID=\"1\" Issuingnation=\"2\" Person=\"5\" Passportno=\"P999\" Issuedate=\"2015-01-01\" Expirydate=\"2025-01-01\" Status=\"0\" />"
                + "<ROW ID=\"-1\" Issuingnation=\"0\" Person=\"5\" Issuedate=\"2020-01-01\" Expirydate=\"2019-01-01\" Status=\"1\" /></ROOT>",
                nationalities.GetSaveXMLContent());
        }

        [Fact]
        public void Tier4SponsorshipIsValidatedAndSaved()
        {
            // The Tier 4 lookups come from one table, told apart by lookup_name.
            Tier4.PopulateLookups(Tables.Make("lookup_name, id, code, description, active",
                Tables.Row("VisaType", 61, "T4G", "Tier 4 General", true), Tables.Row("Region", 62, "LON", "London", true), Tables.Row("Category", 63, "ABS", "Absence", true)));
            // The three tables give the sponsorship, its CAS list and its reports.
            Tier4 tier4 = new Tier4(Set(
                Tables.Make("person_id, name, nationality, region_id, passport_seen, notes", Tables.Row(5, "Ann Moss", "French", 62, "T", "")),
                Tables.Make("cas_reference, cas_start_date, cas_end_date, visa_type_id", Tables.Row("E4G123", D(2020, 9, 1), D(2022, 7, 31), 61)),
                Tables.Make("report_date, category_id, notes", Tables.Row(D(2021, 1, 5), 63, "Absent"))));
            Assert.True(tier4.Valid());
            Assert.False(tier4.Changed());

            // A new blank CAS leaves the record valid until a value is set on it.
            Tier4Cas cas = tier4.AddNewCas();
            Assert.True(tier4.Valid());
            cas.CasReferenceAttribute.Value = "E4G124";
            // Once its reference is set, the CAS needs its other details, and the message carries
            // the Visa/CAS prefix.
            Assert.False(tier4.Valid());
            Assert.Equal("Invalid Visa/CAS Details:  is required", tier4.ValidationErrorMessage);
            // Removing the CAS restores validity. An end date before the start date then becomes
            // the next error.
            tier4.RemoveCas(cas);
            tier4.CasList[0].CasEndDateAttribute.Value = D(2020, 8, 1);
            Assert.False(tier4.Valid());
            Assert.Equal("Invalid Visa/CAS Details: The CAS End Date cannot be before the CAS Start Date", tier4.ValidationErrorMessage);

            tier4.CasList[0].CasEndDateAttribute.Value = D(2022, 7, 31);
            DatabaseXMLParameter xml = new DatabaseXMLParameter();
            // Each save is written into a fresh parameter, and XMLContent picks the columns named
            // by that class's GetSaveColumnNames.
            tier4.GenerateSaveXML(xml);
            Assert.Equal("<ROOT><ROW region_id=\"62\" passport_seen=\"T\" notes=\"\" /></ROOT>", xml.XMLContent(Tier4.GetSaveColumnNames()));
            xml = new DatabaseXMLParameter();
            tier4.GenerateSaveCasXML(xml);
            Assert.Equal("<ROOT><ROW cas_reference=\"E4G123\" cas_start_date=\"2020-09-01\" cas_end_date=\"2022-07-31\" visa_type_id=\"61\" /></ROOT>", xml.XMLContent(Tier4Cas.GetSaveColumnNames()));
            xml = new DatabaseXMLParameter();
            tier4.GenerateSaveReportXML(xml);
            Assert.Equal("<ROOT><ROW report_date=\"2021-01-05\" category_id=\"63\" notes=\"Absent\" /></ROOT>", xml.XMLContent(Tier4Report.GetSaveColumnNames()));
        }
    }
}
