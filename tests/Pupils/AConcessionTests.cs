/*
 * Tests fee concessions, the links that give pupil 7 a concession, and the pupil's fees transport
 * links. It covers loading from result sets, validation messages, undo, and the XML rows sent on
 * save, including deleted rows for removed links. The helpers build concession 3 (SIB, 250 GBP),
 * concession link 10 and transport link 20. Transports also loads the transport lookup that the
 * link's description comes from, so it must be called before the links are read.
 */
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.AData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>Fee concessions, the pupils' concession links and their fees transport links.</summary>
    public class AConcessionTests
    {
        static DataTable Concessions()
        {
            return Tables.Make("fee_concession_id, code, description, fund_value, currency, fee_concession_type_id, active",
                Tables.Row(3, "SIB", "Sibling", 250.0, "GBP", 1, "T"));
        }

        static DataTable Links()
        {
            return Tables.Make("fee_concession_link_id, person_id, fee_concession_id, start_date, end_date, comments, value, percentage_flag, fee_concession_status_id",
                Tables.Row(10, 7, 3, D(2023, 9, 1), D(2024, 7, 31), "", 50.0, "T", 1));
        }

        static DataTable Transports()
        {
            // Fills the sixteen student lookup result sets with empty tables, except position 13,
            // which holds transport 2 (BUS, School bus). That is the description the transport
            // link shows.
            LookupCache.PopulateStudentLookups(Set(Enumerable.Range(0, 16).Select(i => i == 13 ? Lookup(2, "BUS", "School bus") : new DataTable()).ToArray()));
            return Tables.Make("fees_transport_link_id, fees_transport_id, start_date, end_date, comments", Tables.Row(20, 2, D(2023, 9, 1), D(2024, 7, 31), "Route 5"));
        }

        [Fact]
        public void ConcessionsAreLoadedWithTheirDocumentsAndUndone()
        {
            // Position 23 of the student cache holds the concession types, so the concession's
            // type id 1 resolves to Bursary.
            Students(23, Lookup(1, "BUR", "Bursary"));
            Concession concession = new Concession(Set(Concessions(), Tables.Make("document_id, document_type_id", Tables.Row(40, 1))));

            // A fund value of 250.0 with currency GBP is shown as GBP 250, with no decimals.
            Assert.Equal("Bursary GBP 250", concession.ConcessionType.Description + " " + concession.FundValueWithCurrency);
            Assert.True(concession.Valid() && !concession.Changed());
            concession.Code = "";
            ((Document)concession.Documents[0]).Delete();
            Assert.False(concession.Valid());
            Assert.True(concession.Changed());
            // After UndoChanges, Changed reports false again even though a document was also
            // deleted.
            concession.UndoChanges();
            Assert.Equal("SIB", concession.Code);
            Assert.False(concession.Changed());
        }

        [Fact]
        public void ConcessionLinksAreCheckedAndSavedWithTheirRemovals()
        {
            // Position 25 holds the concessions, so link 10 finds concession 3 and shows its fund
            // value.
            Students(24, Lookup(1, "A", "Active"), 25, Concessions());
            LinkedConcessions links = new LinkedConcessions(Links());
            Assert.Equal("GBP 250", links[0].FundValue);
            Assert.True(links.Valid() && !links.Changed());

            LinkedConcession added = new LinkedConcession(7) { StartDate = D(2024, 1, 1), EndDate = D(2023, 12, 1), ConcessionValue = 120, PercentageFlag = true };
            added.Concession = links[0].Concession;
            Assert.False(added.Valid());
            // A start of 2024-01-01 after an end of 2023-12-01 gives one message for each date. A
            // value of 120 flagged as a percentage exceeds 100. The three messages come in this
            // order.
            Assert.Equal(new[] { "Start date should be before end date", "End date should be later than start date", "For specifying value in percentage, it should not exceed 100" },
                added.ValidationErrors.Cast<ValidationError>().Select(e => e.Message));
            // Clearing the end date and setting the value to exactly 100 makes the link valid, so
            // an open end and 100 itself are both allowed.
            added.EndDateAttribute.IsNull = true;
            added.ConcessionValue = 100;
            Assert.True(added.Valid());

            links.Add(added);
            links.Remove(links[0]);
            // A link created with new has a negative id until it is saved, and the save XML
            // carries that id as feeConcessionLinkId.
            Assert.True(added.ID < 0 && links.Changed());
            DatabaseXMLParameter xml = new DatabaseXMLParameter();
            links.GetSaveXMLContent(xml);
            // The added row comes first and leaves out its null end date, comments and status. The
            // removed row keeps every column and is flagged deleted=T.
            Assert.Equal("<ROOT><ROW feeConcessionLinkId=\"" + added.ID + "\" personId=\"7\" feeConcessionId=\"3\" startDate=\"2024-01-01\" value=\"100\" percentageFlag=\"T\" deleted=\"F\" />"
                + "<ROW feeConcessionLinkId=\"10\" personId=\"7\" feeConcessionId=\"3\" startDate=\"2023-09-01\" endDate=\"2024-07-31\" comments=\"\" value=\"50\" percentageFlag=\"T\" feeConcessionStatusId=\"1\" deleted=\"T\" /></ROOT>",
                xml.XMLContent(LinkedConcession.GetConcessionColumnNamesForXML()));

            links.UndoChanges();
            Assert.Equal(10, links[0].ID);
            Assert.True(links.Count == 1 && !links.Changed());
        }

        [Fact]
        public void FeesTransportLinksAreCheckedAndSaved()
        {
            LinkedFeesTransports links = new LinkedFeesTransports(Transports());
            Assert.Equal("School bus", links[0].Description);
            links[0].EndDate = D(2023, 8, 1);
            Assert.False(links.Valid());
            Assert.Equal("End date should be later than start date", links[0].ValidationErrors.Item(1).Message);
            links[0].EndDate = D(2024, 8, 1);
            Assert.True(links.Valid());

            DatabaseXMLParameter xml = new DatabaseXMLParameter();
            links.GetSaveXMLContent(xml);
            Assert.Equal("<ROOT><ROW feesTransportLinkId=\"20\" feesTransportId=\"2\" startDate=\"2023-09-01\" endDate=\"2024-08-01\" comments=\"Route 5\" deleted=\"F\" /></ROOT>",
                xml.XMLContent(LinkedFeesTransport.GetTransportColumnNamesForXML()));
        }

        [Fact]
        public void LinksRemovedBeforeAReloadAreForgottenAndMayBeRemovedAfterIt()
        {
            Students(25, Concessions());
            LinkedConcessions concessions = new LinkedConcessions(Links());
            LinkedFeesTransports transports = new LinkedFeesTransports(Transports());
            concessions.Remove(concessions[0]);
            transports.Remove(transports[0]);
            // Reloading drops the removals made before it, so they no longer count as changes or
            // give rows.
            concessions.Load(Links());
            transports.Load(Transports());
            Assert.False(concessions.Changed() || transports.Changed());

            concessions.Remove(concessions[0]);
            transports.Remove(transports[0]);
            DatabaseXMLParameter xml = new DatabaseXMLParameter();
            concessions.GetSaveXMLContent(xml);
            transports.GetSaveXMLContent(xml);
            // Each removal made after the reload gives one deleted row, two in all, written into
            // the same parameter.
            Assert.Equal(2, xml.Count);
            concessions.ClearChangeFlags();
            transports.ClearChangeFlags();
            Assert.False(concessions.Changed() || transports.Changed());
        }
    }
}
