/*
 * Each test pins one rule that the person jobs rest on. The rules cover a cohabitee's save
 * columns, clearing change flags in Communication, how ApplyById trims other records and which
 * records fall in a window, the order of untyped addresses, copying an address, main-phone
 * settings on validation, and deleted e-mails, siblings and cars being left out of checks. Data
 * comes from builders in RecordTests, PersonTests, AddressTests and CommunicationTests. Most tests
 * call PersonData.Load first so that lookup ids resolve.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Persons.PersonData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Persons
{
    /// <summary>The rules the person jobs rest on, each where a slip once gave a wrong result.</summary>
    [Collection("Persons")]
    public class RuleTests
    {
        [Fact]
        public void ACohabiteeNamesItsOwnSaveColumns()
        {
            Load();
            Cohabitees cohabitees = new Cohabitees();
            cohabitees.Populate(AddressTests.Cohabitees());
            cohabitees[0].EndDate = D(2017, 1, 1);

            // Setting EndDate marks the cohabitee U. end_date is written with a time ("2017-01-01
            // 00:00"), while start_date is written as a date only.
            Assert.Equal("<ROOT><ROW person_id=\"7\" residence_id=\"30\" address_id=\"11\" type=\"1\" start_date=\"2016-01-01\" end_date=\"2017-01-01 00:00\" aggregate_role=\"2\" update_applicant=\"F\" status=\"U\" /></ROOT>",
                cohabitees[0].getSaveXMLContent());
        }

        [Fact]
        public void ClearingCommunicationClearsEveryEMailAndPhone()
        {
            Load();
            Communication communication = new Communication(Domain, CommunicationTests.EMails(), CommunicationTests.Phones());
            // One e-mail and one phone are edited and a phone is added, so Changed is true.
            communication.Emails.Item(0).AddressAttribute.Value = "ann@school.org.uk";
            communication.Phones.Item(0).Number = "0113 9";
            communication.Phones.Add(new Telephone());
            Assert.True(communication.Changed());

            // ClearChangeFlags resets every entry. Even the added phone at index 3 reads
            // Unchanged, and the e-mail save XML is an empty ROOT with no rows.
            communication.ClearChangeFlags();
            Assert.False(communication.Changed());
            Assert.Equal(TelephoneState.Unchanged, communication.Phones.Item(3).State);
            Assert.Equal("<ROOT />", communication.Emails.GetEmailsSaveXML());
        }

        [Fact]
        public void MergingLeavesLaterRecordsAndKeepsOpenOnesInWindows()
        {
            PersonalDatedRecords records = RecordTests.Records();
            // A March 2020 record cuts record 1 (January to June) to end on 29 February, as 2020
            // is a leap year. Record 2, from July, does not overlap and keeps its start.
            records.ApplyById(RecordTests.Record(5, D(2020, 3, 1), D(2020, 3, 31)));

            Assert.Equal(D(2020, 7, 1), records[2].StartDate);
            Assert.Equal(D(2020, 2, 29), records[0].EndDate.Date);
            // Only the open-ended record 2 lies in the October to December window.
            Assert.Equal(new[] { 2 }, records.GetRecordsAt(D(2020, 10, 1), D(2020, 12, 31)).Cast<PersonalDatedRecord>().Select(r => r.ID));
        }

        [Fact]
        public void AddressesWithoutATypeSortAfterTheOthers()
        {
            Load();
            PersonAddress typed = new PersonAddress { AddressType = (AddressType)PersonCache.AddressTypes.ItemByCode("H") };
            IComparable untyped = new PersonAddress();

            // An address without a type compares after a typed one (1), a typed one before an
            // untyped one (-1), and an untyped one with itself gives 0.
            Assert.Equal(1, untyped.CompareTo(typed));
            Assert.Equal(-1, ((IComparable)typed).CompareTo(untyped));
            Assert.Equal(0, untyped.CompareTo(untyped));
        }

        [Fact]
        public void ANewAddressFromAnotherIsNewAndLeavesTheSource()
        {
            Load();
            AddressCollection addresses = new AddressCollection();
            addresses.Load(AddressTests.Residences());
            Address source = addresses[0];
            source.Street = "Low Road";

            // The copy takes the unsaved street, is New and has a negative id. The source keeps
            // its Updated state.
            Address copy = source.CreateNewAddress();
            Assert.Equal(AddressState.New, copy.State);
            Assert.Equal("Low Road", copy.Street);
            Assert.True(copy.ID < 0);
            Assert.Equal(AddressState.Updated, source.State);
        }

        [Fact]
        public void RepairingMainPhonesSkipsDeletedOnesAndFixesEveryPair()
        {
            Load();
            // Four mobile phones (device 32) of person 5. Phones 1 and 2 are at location 21 (Home)
            // and phones 3 and 4 at location 22 (Work). All have main 1, and primary is 1 for
            // phone 1 and 2 for the others.
            TelephoneCollection phones = new TelephoneCollection(Tables.Make("telephone_id, person_id, device, location, number, main, primary, notes",
                Tables.Row(1, 5, 32, 21, "0771", 1, 1, ""),
                Tables.Row(2, 5, 32, 21, "0772", 1, 2, ""),
                Tables.Row(3, 5, 32, 22, "0773", 1, 2, ""),
                Tables.Row(4, 5, 32, 22, "0774", 1, 2, "")), Domain);
            phones.Delete(phones.Item(3));

            // With phone 4 deleted, Validate reports nothing and leaves Main as F, F and T on
            // phones 1 to 3.
            Assert.Empty(phones.Validate());
            Assert.Equal("F F T", string.Join(" ", new[] { phones.Item(0).Main.Code, phones.Item(1).Main.Code, phones.Item(2).Main.Code }));
        }

        [Fact]
        public void DeletedEMailsAreNotValidated()
        {
            Load();
            EMailCollection emails = new EMailCollection(Domain, CommunicationTests.EMails());
            // An address without an @ sits on a deleted e-mail, so neither Validate nor Valid
            // reports it.
            emails.Item(1).AddressAttribute.Value = "ann.home.net";
            emails.Delete(emails.Item(1));

            Assert.Empty(emails.Validate());
            Assert.True(emails.Valid());
        }

        [Fact]
        public void ADeletedSiblingIsNoDuplicate()
        {
            Load();
            Siblings siblings = new Siblings(PersonTests.Siblings());
            siblings.Item(1).Status = SiblingStatus.Deleted;
            // The brother now points at the sister's person, but she is marked deleted, so no
            // duplicate is found.
            siblings.Item(0).SiblingPerson = siblings.Item(1).SiblingPerson;

            Assert.True(siblings.Valid());
        }

        [Fact]
        public void ADeletedEMailIsNoPrimary()
        {
            Load();
            EMailCollection emails = new EMailCollection(Domain, CommunicationTests.EMails());
            emails.Delete(emails.Item(0));

            // After the first e-mail (primary 1) is deleted, GetPrimaryEMail gives null rather
            // than the remaining e-mail.
            Assert.Null(emails.GetPrimaryEMail());
        }

        [Fact]
        public void MovingTheFeesFlagIsSaved()
        {
            Load();
            EMailCollection emails = new EMailCollection(Domain, CommunicationTests.EMails());
            // The fees flag moves from e-mail 1 to e-mail 2. Both rows are saved with status U,
            // one with F and one with T.
            emails.Item(0).UseForFeesDocuments = false;
            emails.Item(1).UseForFeesDocuments = true;

            Assert.Equal(EMailState.Updated, emails.Item(1).State);
            Assert.Equal("<ROOT><ROW email_id=\"1\" person_id=\"5\" location=\"12\" main=\"1\" primary=\"1\" email_address=\"ann@school.org\" notes=\"\" use_for_fees_documents=\"F\" status=\"U\" />"
                + "<ROW email_id=\"2\" person_id=\"5\" location=\"11\" main=\"1\" primary=\"2\" email_address=\"ann@home.net\" notes=\"\" use_for_fees_documents=\"T\" status=\"U\" /></ROOT>",
                emails.GetEmailsSaveXML());
        }

        [Fact]
        public void PronounGoesWithTheOtherPersonAttributes()
        {
            Load();
            Person person = new Person();
            PersonSummary summary = new PersonSummary();
            // After AssignByReference, the pronoun set on the person is seen through the summary.
            summary.AssignByReference(person);
            person.Pronoun = (Pronoun)LookupCache.Pronouns.ItemByCode("S");

            Assert.Equal("She/her", summary.Pronoun.Description);
            // The pronoun attribute is in the AllPeople domain.
            Assert.Equal(InformationDomainEnum.AllPeople, person.PronounAttribute.InformationDomain);
        }

        [Fact]
        public void ADeletedCarIsNotValidated()
        {
            CarCollection cars = new CarCollection(Domain);
            cars.Load(Tables.Make("vehicle_id, person_id, driver_id, model, colour, registration", Tables.Row(1, 5, 5, "Mini", "Red", "AB12 CDE")));
            Car car = (Car)cars.Value[0];
            car.RegistrationAttribute.Value = "";
            // A deleted car with an empty registration gives no validation errors.
            cars.Delete(car);

            Assert.Empty(cars.Validate());
        }

        [Fact]
        public void CopiedRecordsTakeTheirNewPersonAndEndsCoverTheirLastDay()
        {
            // Copying to person 9 keeps record ids 1 and 2 but writes PersonId 9 on each row.
            PersonalDatedRecords copy = new PersonalDatedRecords(9, RecordTests.Records());
            Assert.Equal("<ROOT><ROW RecordId=\"1\" PersonId=\"9\" StartDate=\"2020-01-01\" EndDate=\"2020-06-30\" /><ROW RecordId=\"2\" PersonId=\"9\" StartDate=\"2020-07-01\" /></ROOT>",
                copy.ToXmlParameter(false));

            // 3 pm on 30 June still falls in record 1, whose end date is 30 June, so the whole
            // last day is covered.
            Assert.Equal(1, copy.RecordOnDate(new DateTime(2020, 6, 30, 15, 0, 0)).ID);
        }
    }
}
