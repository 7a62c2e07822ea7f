/*
 * Loads one rule, changes a field, then checks what Valid or the save XML reports after each step.
 */
using SYMETRO.Entities;
using Xunit;

namespace SYMETRO.Tests.AddressTidy
{
    /// <summary>The rules the tidy setup rests on: the code and description limits, and undo.</summary>
    public class TidyRuleTests
    {
        static TidyAddressRules LoadRules()
        {
            return new TidyAddressRules(Tables.Make("add_tidy_rule_id, code, description, active, applied, report",
                Tables.Row(1, "PC", "Upper-case post codes", "T", 12, "F")).Rows);
        }

        [Fact]
        public void CodeAndDescriptionMustKeepTheirLengths()
        {
            TidyAddressRules rules = LoadRules();
            rules[0].Description = "";
            Assert.False(rules.Valid());
            // 300 characters passes and 301 fails, so an empty description and anything over 300
            // are both rejected.
            rules[0].Description = new string('x', 300);
            Assert.True(rules.Valid());
            rules[0].Description = new string('x', 301);
            Assert.False(rules.Valid());

            // The PC rule with a two-letter code was valid, but this rule with a three-letter code
            // is not; this table also lacks the active, applied and report columns.
            rules = new TidyAddressRules(Tables.Make("add_tidy_rule_id, code, description", Tables.Row(3, "ABC", "Too long a code")).Rows);
            Assert.False(rules.Valid());
        }

        [Fact]
        public void UndoRestoresTheLoadedValuesAndDropsTheRuleFromTheSave()
        {
            TidyAddressRules rules = LoadRules();
            rules[0].Active = false;
            rules[0].Description = "Post codes";
            rules[0].Status = TidyAddressRule.TidyAddressRuleStatus.Deleted;
            // Deleted is saved as status 2 with the edited active flag F; the description edit
            // does not appear in the save row.
            Assert.Equal("<ROOT><ROW add_tidy_rule_id=\"1\" active=\"F\" report=\"F\" status=\"2\" /></ROOT>", rules.GetAddressTidySetupSaveXMLContent());

            // UndoChanges puts back the loaded values and status, so nothing is left to save.
            rules.UndoChanges();
            Assert.True(rules[0].Active);
            Assert.Equal("Upper-case post codes", rules[0].Description);
            Assert.False(rules.Changed());
            Assert.Equal("<ROOT />", rules.GetAddressTidySetupSaveXMLContent());
        }
    }
}
