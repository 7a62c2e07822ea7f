/*
 * Tests e-mail and telephone collections loaded from in-memory tables: their rules across rows on
 * main, primary and fees flags, and their save XML. It also tests the Communication XML, which
 * joins phones and e-mails, and an organisation's ECommunication details with undo and copy. The
 * domain passed to Communication decides what it writes.
 */
using System.Data;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Persons.PersonData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Persons
{
    /// <summary>E-mail and telephone rules, the communication XML and an organisation's contact details.</summary>
    [Collection("Persons")]
    public class CommunicationTests
    {
        internal static DataTable EMails()
        {
            // Both rows are main, but at different locations; only the first is primary and used
            // for fees documents.
            return Tables.Make("email_id, person_id, location, main, primary, email_address, notes, use_for_fees_documents",
                Tables.Row(1, 5, 12, 1, 1, "ann@school.org", "", "T"),
                Tables.Row(2, 5, 11, 1, 2, "ann@home.net", "", "F"));
        }

        internal static DataTable Phones()
        {
            // Phones 1 and 2 share device 31 at different locations, and phone 3 is on device 32.
            return Tables.Make("telephone_id, person_id, device, location, number, main, primary, notes",
                Tables.Row(1, 5, 31, 21, "0113 1", 1, 1, ""),
                Tables.Row(2, 5, 31, 22, "0113 2", 2, 2, ""),
                Tables.Row(3, 5, 32, 21, "0777", 1, 2, ""));
        }

        [Fact]
        public void EMailRulesHoldAcrossAddresses()
        {
            Load();
            EMailCollection emails = new EMailCollection(Domain, EMails());
            Assert.Empty(emails.Validate());
            Assert.Same(emails.Item(0), emails.GetPrimaryEMail());

            EMail home = emails.Item(1);
            // Moving the second address to the Work location, making it primary and using it for
            // fees clashes with the first e-mail on all three rules, reported in this order.
            home.LocationAttribute.Value = PersonCache.EmailLocations.ItemByCode("W");
            home.SetPrimary();
            home.UseForFeesDocuments = true;
            ValidationErrors errors = emails.Validate();
            Assert.Equal(new[] { "A Work email is already set as main", "An email is already set as primary", "An email is already set as 'use for Fees Documents'" },
                new[] { errors.Item(0).Message, errors.Item(1).Message, errors.Item(2).Message });

            // An address without "@" fails Valid, which leaves its message in
            // Cache.LastStatusMessage.
            home.AddressAttribute.Value = "ann.home.net";
            Assert.False(emails.Valid());
            Assert.Equal("Invalid E-Mail address", Cache.LastStatusMessage);

            // Reloading replaces the edited rows, and with true the staff domain rule applies. It
            // rejects a gmail.com address but accepts the allowed domain in other case with a
            // trailing space. The save XML keeps the address as typed and holds only the changed
            // row.
            emails.Load(EMails(), Domain, true);
            emails.Item(0).AddressAttribute.Value = "ann@gmail.com";
            Assert.Equal("Main work email addresses for Staff members should be in the following domain(s): <school.org>", emails.Validate().Item(0).Message);
            emails.Item(0).AddressAttribute.Value = "ann@School.org ";
            Assert.Empty(emails.Validate());
            Assert.Equal("<ROOT><ROW email_id=\"1\" person_id=\"5\" location=\"12\" main=\"1\" primary=\"1\" email_address=\"ann@School.org \" notes=\"\" use_for_fees_documents=\"T\" status=\"U\" /></ROOT>",
                emails.GetEmailsSaveXML());
        }

        [Fact]
        public void TelephoneRulesHoldAcrossPhones()
        {
            Load();
            // Unlike the EMailCollection constructor, this one takes the table before the domain.
            TelephoneCollection phones = new TelephoneCollection(Phones(), Domain);
            Assert.True(phones.Valid());
            Assert.Equal("0113 1", phones.GetMainHome().Number);
            Assert.Same(phones.Item(0), phones.GetPrimaryPhone());

            // Phone 2 is made main and phone 3 primary without clearing the others. Valid fails
            // with the first message, and Validate lists both.
            phones.Item(1).SetMain();
            phones.Item(2).SetPrimary();
            Assert.False(phones.Valid());
            Assert.Equal("More than one daytime telephone defined", phones.ValidationFailureDescription);
            ValidationErrors errors = phones.Validate();
            Assert.Equal("More than one daytime telephone defined", errors.Item(0).Message);
            Assert.Equal("More than one primary telephone defined", errors.Item(1).Message);

            // The collection's setters clear the flag on the other phones: phone 1 loses main,
            // while phone 3, on another device, keeps it.
            phones.SetPrimaryPhone(phones.Item(2));
            phones.SetMainPhone(phones.Item(1));
            Assert.True(phones.Valid());
            Assert.Equal("F", phones.Item(0).Main.Code);
            Assert.Equal("T", phones.Item(2).Main.Code);
            // A deleted phone is written with only its ID and status D; the edited phones are
            // written in full with status U.
            phones.Delete(phones.Item(0));
            Assert.Equal("<ROOT><ROW telephone_id=\"1\" status=\"D\" /><ROW telephone_id=\"2\" person_id=\"5\" device=\"31\" location=\"22\" number=\"0113 2\" main=\"1\" primary=\"2\" notes=\"\" status=\"U\" /><ROW telephone_id=\"3\" person_id=\"5\" device=\"32\" location=\"21\" number=\"0777\" main=\"1\" primary=\"1\" notes=\"\" status=\"U\" /></ROOT>",
                phones.GetTelephonesSaveXML());
        }

        [Fact]
        public void CommunicationGivesPhonesThenEMails()
        {
            Load();
            DataTable phones = Phones();
            // Only the first phone and the first e-mail are kept. Lookup IDs come out as codes,
            // and unchanged rows get status N.
            phones.Rows.RemoveAt(2);
            phones.Rows.RemoveAt(1);
            DataTable emails = EMails();
            emails.Rows.RemoveAt(1);
            Communication communication = new Communication(Domain, emails, phones);

            Assert.False(communication.Changed());
            Assert.Equal("<Communication><phones><phone><person_id>5</person_id><telephone_id>1</telephone_id><device>T</device><location>H</location><number>0113 1</number><main>T</main><primary>T</primary><notes></notes><status>N</status></phone></phones>"
                + "<emails><email><person_id>5</person_id><email_id>1</email_id><location>W</location><main>T</main><primary>T</primary><email_address>ann@school.org</email_address><notes></notes><status>N</status><use_for_fees_documents>True</use_for_fees_documents></email></emails></Communication>",
                communication.ToXml());
            // Under the Welfare domain, the same rows give empty phone and e-mail elements.
            Assert.Equal("<Communication><phones><phone /></phones><emails><email /></emails></Communication>",
                new Communication(InformationDomainEnum.Welfare, emails, phones).ToXml());
        }

        [Fact]
        public void OrganisationContactDetailsCheckTheEMail()
        {
            ECommunication contact = new ECommunication(Tables.Make("telephone_number, fax_number, email_address, web_address",
                Tables.Row("0113 1", "0113 2", "office@unit.org", "unit.org")).Rows[0]);
            Assert.Empty(contact.Validate());

            // An address without "@" is rejected. UndoChanges restores the loaded address, and the
            // copy constructor carries the e-mail across.
            contact.EmailAddress = "office";
            Assert.True(contact.Changed());
            Assert.Equal("Invalid E-Mail address format", contact.Validate().Item(0).Message);
            contact.UndoChanges();
            Assert.False(contact.Changed());
            Assert.Equal("office@unit.org", new ECommunication(contact).EmailAddress);
        }
    }
}
