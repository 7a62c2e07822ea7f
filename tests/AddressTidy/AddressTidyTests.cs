/*
 * Each test builds rows in memory with Tables.Make, wraps them in an address-tidy entity and
 * checks it: the rule list for change tracking, validation and its save XML, and the tidy result
 * lists for what their GenerateXml writes. The Xml helper runs GenerateXml into a string and
 * parses it back, so every assertion reads element names and attributes from a parsed document.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using SYMETRO.Entities;
using Xunit;

namespace SYMETRO.Tests.AddressTidy
{
    /// <summary>The address-tidy setup (rules loaded, edited, validated, saved) and the tidy result lists written as XML.</summary>
    public class AddressTidyTests
    {
        /// <summary>
        /// Two rules with opposite flags: rule 1 is active with 12 applied and no report, and rule
        /// 2 is inactive with report on, so editing only rule 2 shows which rules reach the save
        /// XML.
        /// </summary>
        static TidyAddressRules LoadRules()
        {
            return new TidyAddressRules(Tables.Make("add_tidy_rule_id, code, description, active, applied, report",
                Tables.Row(1, "PC", "Upper-case post codes", "T", 12, "F"),
                Tables.Row(2, "ST", "Expand street abbreviations", "F", 0, "T")).Rows);
        }

        /// <summary>
        /// The using block closes the writer, which flushes it, before the text is read. LoadXml
        /// then needs exactly one root element, so each GenerateXml passed in must write a single
        /// top-level element.
        /// </summary>
        static XmlElement Xml(Action<XmlTextWriter> generate)
        {
            StringWriter text = new StringWriter();
            using (XmlTextWriter writer = new XmlTextWriter(text))
                generate(writer);
            XmlDocument document = new XmlDocument();
            document.LoadXml(text.ToString());
            return document.DocumentElement;
        }

        /// <summary>
        /// Apartment is DBNull while District is an empty string, so the tests can tell a null
        /// column apart from an empty one in the written XML.
        /// </summary>
        static DataTable Addresses()
        {
            return Tables.Make("Address_Type, Apartment, House_Name, House_Number, Street_Description, District, Town, County, PostCode, Country, residents",
                Tables.Row("Home", DBNull.Value, "Rose Cottage", "4", "Mill Lane", "", "Ely", "Cambs", "CB7 4AA", "England", "A Smith; B Smith"));
        }

        [Fact]
        public void RulesAreLoadedEditedValidatedAndOnlyTheChangedOnesSavedWithANumericStatus()
        {
            TidyAddressRules rules = LoadRules();
            Assert.False(rules.Changed());
            Assert.True(rules.Valid());
            Assert.Equal("<ROOT />", rules.GetAddressTidySetupSaveXMLContent());

            // Index 1 is rule 2. Marking it Updated is what puts it in the save, and rule 1,
            // untouched, stays out.
            rules[1].Active = true;
            rules[1].Report = false;
            rules[1].Status = TidyAddressRule.TidyAddressRuleStatus.Updated;
            Assert.True(rules.Changed());
            Assert.True(rules.Valid());
            // The save row carries only the id, the two flags as T or F, and the status as a
            // number: Updated gives 0 here, and Deleted gives 2 in TidyRuleTests.
            Assert.Equal("<ROOT><ROW add_tidy_rule_id=\"2\" active=\"T\" report=\"F\" status=\"0\" /></ROOT>", rules.GetAddressTidySetupSaveXMLContent());

            XmlElement xml = Xml(rules.GenerateXml);
            Assert.Equal("TidyAddressRules", xml.Name);
            Assert.Equal(2, xml.ChildNodes.Count);
            XmlElement rule = (XmlElement)xml.ChildNodes[0];
            // Rule 1 is unchanged, so its element shows the loaded values: applied 12 as text, and
            // the row id in IDAttribute.
            Assert.Equal(new[] { "TidyAddressRule", "PC", "Upper-case post codes", "T", "12", "F", "1" },
                new[] { rule.Name, rule.GetAttribute("CodeAttribute"), rule.GetAttribute("DescriptionAttribute"), rule.GetAttribute("ActiveAttribute"),
                    rule.GetAttribute("AppliedAttribute"), rule.GetAttribute("ReportAttribute"), rule.GetAttribute("IDAttribute") });
            // Attributes() is expected in the order code, description, report, active, applied,
            // id, which is not the column order of the loaded rows.
            Assert.Equal(new AbstractAttribute[] { rules[0].CodeAttribute, rules[0].DescriptionAttribute, rules[0].ReportAttribute, rules[0].ActiveAttribute, rules[0].AppliedAttribute, rules[0].IDAttribute },
                rules[0].Attributes());
        }

        [Fact]
        public void TidiedAddressesAreWrittenWithEveryColumn()
        {
            // Each row becomes one TidyAddress element with each column as an attribute named
            // after the column plus Attribute; the residents column comes out as
            // ResidentsAttribute, with a capital R.
            XmlElement xml = Xml(new TidyAddresses(Addresses().Rows).GenerateXml);
            XmlElement address = (XmlElement)xml.FirstChild;

            Assert.Equal("TidyAddresses", xml.Name);
            Assert.Equal("TidyAddress", address.Name);
            Assert.Equal(new[] { "Home", "Rose Cottage", "4", "Mill Lane", "", "Ely", "Cambs", "CB7 4AA", "England", "A Smith; B Smith" },
                new[] { address.GetAttribute("Address_TypeAttribute"), address.GetAttribute("House_NameAttribute"), address.GetAttribute("House_NumberAttribute"),
                    address.GetAttribute("Street_DescriptionAttribute"), address.GetAttribute("DistrictAttribute"), address.GetAttribute("TownAttribute"),
                    address.GetAttribute("CountyAttribute"), address.GetAttribute("PostCodeAttribute"), address.GetAttribute("CountryAttribute"), address.GetAttribute("ResidentsAttribute") });
            // Apartment was DBNull, so no attribute is written for it.
            Assert.False(address.HasAttribute("ApartmentAttribute"));
        }

        [Fact]
        public void MergeCandidatesAreWrittenLikeTidiedAddresses()
        {
            MergeAddresses merges = new MergeAddresses(Addresses().Rows);
            XmlElement address = (XmlElement)Xml(merges.GenerateXml).FirstChild;

            Assert.Equal("Mill Lane", merges[0].Street_Description);
            Assert.Equal("MergeAddress", address.Name);
            Assert.Equal("CB7 4AA", address.GetAttribute("PostCodeAttribute"));
            // Eleven columns give ten attributes: the DBNull Apartment is dropped, while the empty
            // District is still written.
            Assert.Equal(10, address.Attributes.Count);
        }

        [Fact]
        public void DetailReportLinesAreWrittenInRowOrder()
        {
            TidyAddressesInDetails details = new TidyAddressesInDetails(Tables.Make("detail_row", Tables.Row("Rule PC: 3 changed"), Tables.Row("Rule ST: 1 changed")).Rows);
            XmlElement xml = Xml(details.GenerateXml);

            Assert.Equal("TidyAddressesInDetails", xml.Name);
            // Index 1 is the second row, so the item and the second XML child both show that row
            // order is kept.
            Assert.Equal("Rule ST: 1 changed", details[1].ReportLine);
            Assert.Equal("Rule ST: 1 changed", ((XmlElement)xml.ChildNodes[1]).GetAttribute("ReportLineAttribute"));
        }

        [Fact]
        public void UnmatchableAddressesAreWrittenWithTheirResidents()
        {
            UnmatchableAddresses unmatched = new UnmatchableAddresses(Tables.Make("unmatchedAddress, residents", Tables.Row("1 Nowhere St", "C Jones")).Rows);
            XmlElement address = (XmlElement)Xml(unmatched.GenerateXml).FirstChild;

            Assert.Equal("UnmatchableAddress", address.Name);
            // The lower-case unmatchedAddress column is written as UnmatchedAddressAttribute.
            Assert.Equal("1 Nowhere St", address.GetAttribute("UnmatchedAddressAttribute"));
            Assert.Equal("C Jones", address.GetAttribute("ResidentsAttribute"));
        }
    }
}
