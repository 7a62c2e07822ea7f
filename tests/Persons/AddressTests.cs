/*
 * Tests person addresses built from in-memory tables. PersonAddressCollection joins residences to
 * cohabitees by address ID, checks for overlaps and required types, and writes residence and
 * cohabitee save XML. Address and AddressCollection normalise and check postcodes, and the address
 * types offered for each person type are checked as well. Each test calls Load before building
 * addresses.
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
    /// <summary>Residences with their cohabitees, plain and previous addresses, and the address types per person type.</summary>
    [Collection("Persons")]
    public class AddressTests
    {
        /// <summary>
        /// Address 11 is current from 2016 with no end date, and address 10 ran from 2010 to the
        /// end of 2015. The rows are in reverse ID order.
        /// </summary>
        internal static DataTable Residences()
        {
            return Tables.Make("address_id, house_number, street_description, town, postcode, country_id, validated, residence_id, start_date, end_date, lookup_value_id, notes, person_id, surname, aggregate_role",
                Tables.Row(11, "2", "Low Rd", "York", "YO1 1AA", 1, "F", 21, D(2016, 1, 1), DBNull.Value, 1, "", 5, "Moss", 1),
                Tables.Row(10, "1", "High St", "Leeds", "LS1 1AA", 1, "T", 20, D(2010, 1, 1), D(2015, 12, 31), 1, "", 5, "Moss", 1));
        }

        /// <summary>
        /// Person 7 lives at address 11, the current one.
        /// </summary>
        internal static DataTable Cohabitees()
        {
            return Tables.Make("person_id, surname, forename, aggregate_role, resider, residence_id, address_id, residence_type_id, start_date, end_date, relationship",
                Tables.Row(7, "Moss", "Tom", 2, 7, 30, 11, 1, D(2016, 1, 1), DBNull.Value, "Father"));
        }

        [Fact]
        public void ResidencesAreLoadedValidatedAndSaved()
        {
            Load();
            PersonAddressCollection residences = new PersonAddressCollection();
            residences.Load(Residences(), Cohabitees(), PersonType.Student);

            // The residences come out in ID order, 10 then 11, even though the rows are reversed.
            Assert.Equal(new[] { 10, 11 }, residences.Cast<PersonAddress>().Select(a => a.ID));
            Assert.Equal(AddressState.Unchanged, residences.State);
            Assert.Empty(residences.Validate());
            // Cohabitees are joined by address ID, so person 7 sits on address 11 at index 1, and
            // address 10 has none.
            Assert.Equal("Tom", residences[1].Cohabitees[0].Forename);
            Assert.Empty(residences[0].Cohabitees);
            // Address 10 ended in 2015, so in 2020 it is past and address 11 is the only current
            // address.
            Assert.Equal(ResidencyState.Past, residences[0].GetResidencyState(D(2020, 1, 1)));
            Assert.Same(residences[1], residences.GetCurrentAddresses(D(2020, 1, 1))[0]);

            // Ending address 10 on 30 June 2016 overlaps address 11, which started on 1 January
            // 2016. Moving the end to 30 June 2015 clears the overlap.
            residences[0].EndDate = D(2016, 6, 30);
            Assert.Equal("Address 1 High St, Leeds, LS1 1AA, United Kingdom overlaps with 2 Low Rd, York, YO1 1AA, United Kingdom",
                residences.Validate().Item(0).Message);
            residences[0].EndDate = D(2015, 6, 30);

            // A new address without an address type fails validation until type T is set.
            PersonAddress added = new PersonAddress { PersonType = PersonType.Student, Person = residences[0].Person, Street = "Term Rd", Country = (Country)LookupCache.GetCountriesCollection().ItemByCode("GBR") };
            residences.Add(added);
            Assert.Equal("addressType is required", residences.Validate().Item(0).Message);
            added.AddressType = (AddressType)PersonCache.AddressTypes.ItemByCode("T");
            Assert.Empty(residences.Validate());

            // Address 10 is written with status U and its new end date, and the added address with
            // residence_id 0 and type 4, the ID of type T. The cohabitee XML holds only person 7's
            // row with the new end date.
            residences[1].Cohabitees[0].EndDate = D(2017, 1, 1);
            string saved = residences.GetResidencysSaveXML();
            Assert.StartsWith("<ROOT><ROW person_id=\"5\" residence_id=\"20\" address_id=\"10\" type=\"1\" start_date=\"2010-01-01\" end_date=\"2015-06-30 00:00\" status=\"U\" notes=\"\" /><ROW person_id=\"5\" residence_id=\"0\" address_id=\"" + added.ID + "\" type=\"4\"", saved);
            Assert.Contains("status=\"I\"", saved);
            Assert.Equal("<ROOT><ROW person_id=\"7\" residence_id=\"30\" address_id=\"11\" type=\"1\" start_date=\"2016-01-01\" end_date=\"2017-01-01 00:00\" aggregate_role=\"2\" update_applicant=\"F\" status=\"U\" /></ROOT>",
                residences.GetCohabiteesSaveXML());
        }

        [Fact]
        public void PostcodesAreNormalisedAndChecked()
        {
            Load();
            Country gbr = (Country)LookupCache.GetCountriesCollection().ItemByCode("GBR");
            // The padded lower-case postcode is trimmed, upper-cased and split into its two parts.
            string postcode = " sw1a1aa ";
            Assert.True(Address.ValidatePostcode(ref postcode, gbr));
            Assert.Equal("SW1A 1AA", postcode);
            bool isBFPO = false;
            // With no country, a BFPO number is accepted, flagged through isBFPO, and has its
            // double space collapsed.
            postcode = "bfpo  12";
            Assert.True(Address.ValidatePostcode(ref postcode, null, ref isBFPO) && isBFPO);
            Assert.Equal("BFPO 12", postcode);
            postcode = "ABC 123";
            Assert.False(Address.ValidatePostcode(ref postcode, gbr));
            // A French postcode passes with country FRA, so the check that rejects "ABC 123" for
            // GBR is not applied to it.
            postcode = "75001";
            Assert.True(Address.ValidatePostcode(ref postcode, (Country)LookupCache.GetCountriesCollection().ItemByCode("FRA")));

            AddressCollection addresses = new AddressCollection();
            addresses.Load(Residences());
            // AddressCollection keeps the row order, so index 0 is address 11. Validate rewrites
            // the valid postcode in place and reports the bad one.
            addresses[0].Postcode = "yo11aa";
            addresses[1].Postcode = "XX";
            Assert.Equal("postcode - Invalid postcode value", addresses.Validate().Item(0).Message);
            Assert.Equal("YO1 1AA", addresses[0].Postcode);
            Assert.StartsWith("<ROOT><ROW AddressId=\"11\" HouseName=\"\" HouseNumber=\"2\" Apartment=\"\" Street=\"Low Rd\" District=\"\" Town=\"York\" County=\"\" AdministrativeArea=\"\" Country_id=\"1\" Postcode=\"YO1 1AA\" Validated=\"F\" status=\"U\" />",
                addresses.GetSaveXMLContent());

            AddressCollection found = new AddressCollection();
            found.Load(Residences());
            // found[0] shares UPRN 100 with addresses[0]. Of the two found addresses only one is
            // added, which takes the count from 2 to 3.
            found[0].UPRN = addresses[0].UPRN = "100";
            addresses.AddUnique(found);
            Assert.Equal(3, addresses.Count);
        }

        [Fact]
        public void PreviousAddressesGiveTheirFullAddress()
        {
            Load();
            DataTable table = Tables.Make("address_id, apartment, house_number, street_description, town, postcode, country_id, person_id, residence_id, address_type_id, start_date, end_date",
                Tables.Row(12, "Flat 2", "12", "High Street", "Leeds", "LS1 1AA", 1, 5, 22, 2, D(2001, 1, 1), D(2005, 1, 1)));
            // The row's address_type_id 2 resolves to the Work type, and a freshly loaded address
            // is unchanged.
            PreviousAddress address = (PreviousAddress)new PreviousAddresses(Domain, table).Item(0);

            Assert.Equal("Flat 2, 12 High Street, Leeds, LS1 1AA, United Kingdom", address.GetFullAddress());
            Assert.Equal("Work", address.AddressType.Description);
            Assert.Equal(AddressState.Unchanged, address.State);
        }

        [Fact]
        public void EachPersonTypeOffersItsAddressTypes()
        {
            Load();
            PersonAddress address = new PersonAddress();
            // The lambda sets PersonType before it reads ValidValues, because the offered types
            // depend on it.
            Func<PersonType, string> codes = type =>
            {
                address.PersonType = type;
                return string.Join(" ", address.AddressTypeAttribute.ValidValues.Cast<IIDCodeDescriptionEntity>().Select(t => t.Code));
            };

            Assert.Equal("H O T SH", codes(PersonType.Student));
            Assert.Equal("W", codes(PersonType.Agent));
            Assert.Equal("H W", codes(PersonType.Contact));
            Assert.Equal("H W O T SH B", codes(PersonType.Staff));
            Assert.Equal("H W B", codes(PersonType.BillPayer));

            DataTable rows = Residences();
            rows.Columns.Add("address_type");
            // An address_type of B in the row makes the address a BillPayer's, whatever person
            // type is passed in.
            rows.Rows[0]["address_type"] = "B";
            Assert.Equal(PersonType.BillPayer, new PersonAddress(rows.Rows[0], new Cohabitees(), PersonType.Student).PersonType);
        }
    }
}
