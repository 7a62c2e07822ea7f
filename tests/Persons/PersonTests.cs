/*
 * Checks the person entities against the lookups that PersonData.Load puts in the caches. It
 * covers a Person's name formats and age, the duplicate and self checks and save XML of Siblings,
 * the fields of a FamilyLink, and the change states, validation and XML of a CarCollection. Each
 * entity is built from a DataTable made with Tables.Make, whose first argument lists the column
 * names for the rows that follow. The xUnit Collection "Persons" keeps these tests from running in
 * parallel with the others in that collection, which fill the same static caches.
 */
using System;
using System.Data;
using System.Xml;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Persons.PersonData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Persons
{
    /// <summary>Names and age of a person, siblings, family links and cars.</summary>
    [Collection("Persons")]
    public class PersonTests
    {
        /// <summary>
        /// Two siblings of person 5. Person 8 is type 41 (Brother) with title 62 (Mr), and person 9
        /// is type 42 (Sister) with a blank chosen forename and no title. RuleTests reuses this
        /// table.
        /// </summary>
        internal static DataTable Siblings()
        {
            return Tables.Make("sibling_id, sibling_type_id, person_id_1, person_id, surname, forename, chosen_forename, title_id, gender",
                Tables.Row(1, 41, 5, 8, "Moss", "Thomas", "Tom", 62, "M"),
                Tables.Row(2, 42, 5, 9, "Moss", "Jane", "", DBNull.Value, "F"));
        }

        [Fact]
        public void PersonGivesNamesAndAge()
        {
            Load();
            // Born 14 years ago less 3 months, so the age read back is 13 years, 9 months.
            DateTime birth = DateTime.Today.AddYears(-14).AddMonths(3);
            // TitleID 61 is Mrs, BloodGroup 52 is O and Role 5 is bits 1 and 4. PronounID 99 is
            // not one of the loaded pronoun ids 81 and 82, and the asserted pronoun is "Unknown".
            Person person = new Person(Tables.Make("ID, Surname, Forename, MiddleName, ChosenName, LegalSurname, Gender, PronounID, TitleID, Role, DOB, BloodGroup",
                Tables.Row(5, "Lee", "Ann", "Jo", "Annie", "Moss", "F", 99, 61, 5, birth, 52)).Rows[0]);

            // The legal name takes LegalSurname with Forename and MiddleName. The chosen forms
            // take ChosenName and Surname, and the abbreviated form uses the initials of Forename
            // and MiddleName.
            Assert.Equal("Mrs Ann Jo Moss", person.LegalFullName);
            Assert.Equal("Mrs Annie Lee", person.ChosenFullName);
            Assert.Equal("Lee, Mrs Annie", person.ChosenListName);
            Assert.Equal("Mrs A. J. Lee", person.ChosenAbbreviatedName);
            Assert.Equal("Student, Applicant", person.RoleText);
            Assert.Equal("Female", person.Gender.Description);
            Assert.Equal("Unknown", person.Pronoun.Description);
            Assert.Equal("O", person.BloodGroup.Code);
            Assert.Equal("13 years, 9 months", person.Age);
            Assert.False(person.Changed());

            // Blanking the surname makes the person invalid. UndoChanges brings back the loaded
            // values, so Valid passes again.
            person.Surname = "";
            Assert.False(person.Valid());
            person.UndoChanges();
            Assert.True(person.Valid());
            // A PersonSummary with no role bits gives "<None>" as its role text.
            Assert.Equal("<None>", new PersonSummary().RoleText);
        }

        [Fact]
        public void SiblingsAreCheckedAndSaved()
        {
            Load();
            Siblings siblings = new Siblings(Siblings());
            Assert.True(siblings.Valid());
            // Title 62 puts "Mr" before Forename Thomas; the chosen forename Tom is not used here.
            Assert.Equal("Mr Thomas Moss", siblings.Item(0).SiblingNameAttribute.Value);

            // A new sibling of person 5 with the same person and type as the first loaded row, so
            // the list now holds that sibling twice.
            Sibling again = new Sibling(5) { SiblingPerson = siblings.Item(0).SiblingPerson, SiblingType = siblings.Item(0).SiblingType, Status = SiblingStatus.New };
            siblings.Add(again);
            Assert.False(siblings.Valid());
            Assert.Equal("Same sibling  is found more than once", siblings.ValidationErrors.Item(0).Message);

            // Pointing the sibling at person 5, the owner of the list, gives another error.
            again.SiblingPerson = new PersonSummary(Tables.Make("person_id, surname", Tables.Row(5, "Moss")).Rows[0]);
            Assert.False(siblings.Valid());
            Assert.Equal("Invalid sibling", siblings.ValidationErrors.Item(0).Message);
            siblings.Remove(again);
            // A sibling copied from a bare new sibling has no person and fails validation.
            Assert.False(new Sibling(new Sibling(5)).Valid());

            // In the copied list, the sister is changed to person 10 before her siblings are
            // copied to person 6.
            Siblings copied = new Siblings(Siblings());
            copied.Item(1).SiblingPerson = new PersonSummary(Tables.Make("person_id, surname", Tables.Row(10, "Moss")).Rows[0]);
            siblings.CopySiblings(copied, 6);
            siblings.Item(1).Status = SiblingStatus.Deleted;
            // Only two rows come out. One is the loaded sister (id 2, Status 2) after being marked
            // deleted. The other is a new row with id 0 and Status 1 that links person 6 to person
            // 10. The unchanged brother and his copy give no row.
            Assert.Equal("<ROOT><ROW SiblingId=\"2\" Person1Id=\"5\" Person2Id=\"9\" SiblingTypeId=\"42\" Status=\"2\" /><ROW SiblingId=\"0\" Person1Id=\"6\" Person2Id=\"10\" SiblingTypeId=\"42\" Status=\"1\" /></ROOT>",
                siblings.GetSaveXMLContent());
        }

        [Fact]
        public void FamilyLinksShowTheRelatives()
        {
            Load();
            // Gender holds lookup id 71 (Male), while Reg is plain text.
            FamilyLinks links = new FamilyLinks(Tables.Make("PersonId, Surname, Forename, Reg, Year, Gender, DOB, Status",
                Tables.Row(8, "Moss", "Tom", "7B", "Year 7", 71, D(2012, 3, 4), "Current")));
            FamilyLink link = links.Item(0);

            Assert.Equal("Male", link.SiblingGender.Description);
            Assert.Equal("Moss", link.SiblingSurnameAttribute.Value);
            Assert.Equal("7B", link.SiblingReg);
            // Family link attributes carry the AtrMainPersonFamilyLink domain, not the domain of
            // the person shown.
            Assert.Equal(InformationDomainEnum.AtrMainPersonFamilyLink, link.SiblingGenderAttribute.InformationDomain);
        }

        [Fact]
        public void CarsAreValidatedAndGivenAsXml()
        {
            CarCollection cars = new CarCollection(Domain);
            cars.Load(Tables.Make("vehicle_id, person_id, driver_id, model, colour, registration",
                Tables.Row(1, 5, 5, "Mini", "Red", "AB12 CDE"),
                Tables.Row(2, 5, DBNull.Value, "Van", "White", "XY99 ZZZ")));
            Assert.Equal(CarState.Unchanged, cars.State);
            // A DBNull driver_id is read as 0.
            Assert.Equal(0, ((Car)cars.Value[1]).DriverID);

            ((Car)cars.Value[0]).RegistrationAttribute.Value = "";
            cars.Delete(((Car)cars.Value[1]));
            Car added = new Car();
            added.IDAttribute.Value = cars.GenerateUniqueID();
            added.RegistrationAttribute.Value = "NEW 1";
            cars.Add(added);

            Assert.Equal("registration is required", cars.Validate().Item(0).Message);
            XmlElement xml = cars.ToXml(new XmlDocument());
            Assert.Equal("U D I", string.Join(" ", new[] { xml.ChildNodes[0]["status"].InnerText, xml.ChildNodes[1]["status"].InnerText, xml.ChildNodes[2]["status"].InnerText }));
            Assert.Equal("-1", xml.ChildNodes[2]["vehicle_id"].InnerText);
        }
    }
}
