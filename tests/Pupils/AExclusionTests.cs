/*
 * Tests a pupil's exclusions against the academic years, terms and exclusion lookups that
 * Exclusions loads into the student cache. It covers validation messages, placing an exclusion in
 * its year and term, overlap, the save XML and reinstatement. Fixed builds a valid fixed-term
 * exclusion of 1.5 days for person 7, from the morning session to the afternoon session, and
 * Errors returns the messages of Validate in their order.
 */
using System;
using System.Linq;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.AData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>A pupil's exclusions, checked against the academic years and terms, and their save XML.</summary>
    public class AExclusionTests
    {
        static StudentExclusion Fixed(DateTime start, DateTime end)
        {
            StudentExclusion exclusion = new StudentExclusion { PersonID = 7, StartDate = start, EndDate = end, ExclusionLength = 1.5 };
            exclusion.ExclusionType = (ExclusionType)StudentCache.ExclusionTypes.ItemByCode("FIXD");
            exclusion.ExclusionReason = (ExclusionReason)StudentCache.ExclusionReasons.ItemByID(1);
            exclusion.ExclusionSession = (ExclusionSession)StudentCache.ExclusionSessions.ItemByCode("AM");
            exclusion.ExclusionEndTimeSession = (ExclusionSession)StudentCache.ExclusionSessions.ItemByCode("PM");
            return exclusion;
        }

        static string[] Errors(StudentExclusion exclusion)
        {
            return exclusion.Validate().Cast<ValidationError>().Select(e => e.Message).ToArray();
        }

        [Fact]
        public void ExclusionsAreValidatedPlacedInTheirTermAndSaved()
        {
            Exclusions();
            StudentExclusion exclusion = Fixed(D(2023, 10, 2), D(2023, 10, 3));
            Assert.Empty(Errors(exclusion));
            // The start date 2023-10-02 lies in academic year 2023/2024 (2023-09-01 to 2024-08-31)
            // and in Autumn 2023 (2023-09-01 to 2023-12-20).
            exclusion.CalculateAcademicYearAndTerm();
            Assert.Equal("2023/2024 Autumn 2023", exclusion.AcademicYear + " " + exclusion.Term);
            // Two exclusions that share the day 2023-10-03 overlap. Ones on consecutive days,
            // ending on the 3rd and starting on the 4th, do not.
            Assert.True(exclusion.Overlaps(Fixed(D(2023, 10, 3), D(2023, 10, 4))));
            Assert.False(exclusion.Overlaps(Fixed(D(2023, 10, 4), D(2023, 10, 5))));

            DatabaseXMLParameter xml = new DatabaseXMLParameter();
            exclusion.GenerateExclusionXML(xml, false);
            // The ids come from the lookups: FIXD is type 2, the reason is 1, AM is session 1 and
            // PM is session 2. Unset flags are written as F or 0.
            Assert.Equal("<ROOT><ROW personId=\"7\" exclusionType=\"2\" exclusionReason=\"1\" startDate=\"2023-10-02\" endDate=\"2023-10-03\" exclusionSession=\"1\""
                + " exclusionLength=\"1.5\" exclusionAppeal=\"F\" deleted=\"F\" parental_representation=\"0\" parttime_exclusion=\"0\" exclusionEndTimeSession=\"2\" exclusionSenExpert=\"0\" /></ROOT>",
                xml.XMLContent(StudentExclusion.GetExclusionXMLColumnsNames()));

            exclusion.StartDate = D(2021, 10, 2);
            exclusion.EndDate = D(2021, 10, 1);
            // The year 2021 lies before the first loaded academic year, which starts 2022-09-01,
            // and the end date precedes the start. The year message comes first.
            Assert.Equal(new[] { "Exclusion must belong to an academic year", "Exclusion End Date should be after or equal Start Date" }, Errors(exclusion));

            exclusion = Fixed(D(2023, 10, 2), D(2023, 10, 20));
            exclusion.ParttimeExclusion = true;
            exclusion.ExclusionLength = 1.25;
            // With no locale code, a part-time length must be a multiple of half a day, so 1.25
            // fails. Under WALES quarter days are allowed, so 1.25 passes and 1.3 fails.
            Assert.Equal(new[] { "Exclusion length should be mutiple of 0.5 days" }, Errors(exclusion));
            SystemConfigurationCache.LocaleCode = "WALES";
            try
            {
                Assert.Empty(Errors(exclusion));
                exclusion.ExclusionLength = 1.3;
                Assert.Equal(new[] { "Exclusion length should be mutiple of 0.25 days" }, Errors(exclusion));
            }
            finally
            {
                // The locale is held in a shared static cache, so it is reset even if an assertion
                // fails, which keeps other tests on the default rule.
                SystemConfigurationCache.LocaleCode = string.Empty;
            }

            exclusion.ExclusionType = (ExclusionType)StudentCache.ExclusionTypes.ItemByCode("RFIX");
            exclusion.CommitteeResult = (ExclusionAppealResult)StudentCache.ExclusionAppealResults.ItemByCode("REIN");
            exclusion.ReinstatementDate = D(2023, 10, 10);
            // With a reinstatement result, the end date becomes the day before the reinstatement
            // date: 2023-10-10 gives 2023-10-09.
            exclusion.ApplyReinstatementDate();
            Assert.Equal(D(2023, 10, 9), exclusion.EndDate);
        }

        [Fact]
        public void TermsRunUpToTheNextTermWithinTheirAcademicYear()
        {
            Exclusions();
            ExclusionEvents terms = StudentCache.TermsInclusive;
            // In TermsInclusive, Autumn 2023 runs to 23:59 on the day before Spring 2024 starts
            // (2024-01-08). Spring, the last term in its year, runs to the year's end of
            // 2024-08-31. Terms keeps Autumn's own end of 2023-12-20.
            Assert.Equal(new[] { D(2024, 1, 7).AddHours(23).AddMinutes(59), D(2024, 8, 31) }, new[] { terms[0].EndDate, terms[1].EndDate });
            Assert.Equal(D(2023, 12, 20), StudentCache.Terms[0].EndDate);
            // The dates 2024-05-01 to 2024-05-02 fall after Spring's own end of 2024-03-28, so
            // only the inclusive list finds a term for them.
            Assert.Same(terms[1], terms.GetEventOnDate(D(2024, 5, 1), D(2024, 5, 2)));
            Assert.Null(StudentCache.Terms.GetEventOnDate(D(2024, 5, 1), D(2024, 5, 2)));
            // IndexOf takes an event id: term 4 sits at index 1.
            Assert.Equal(1, terms.IndexOf(4));
        }

        [Fact]
        public void AnUnknownExclusionTypeIsReportedAsMissing()
        {
            Exclusions();
            StudentExclusion exclusion = new StudentExclusion(Tables.Make("exclusion_id, person_id, exclusion_type_id, exclusion_reason_id, start_date, end_date",
                Tables.Row(5, 7, 99, 1, D(2023, 10, 2), D(2023, 10, 3))).Rows[0]);
            // Type id 99 has no lookup entry, so the type stays null and validation reports it as
            // required.
            Assert.Null(exclusion.ExclusionType);
            Assert.Contains("Exclusion Type is required", Errors(exclusion));

            // A stored exclusion with no appeal result keeps it unset (the unknown-value entity is for ids the lookup lacks).
            exclusion = new StudentExclusion(Tables.Make("exclusion_id, person_id, exclusion_type_id, exclusion_reason_id, appeal_result_id, start_date, end_date",
                Tables.Row(5, 7, 2, 1, DBNull.Value, D(2023, 10, 2), D(2023, 10, 3))).Rows[0]);
            Assert.True(exclusion.ExclusionAppealResultAttribute.IsNull);
            Assert.DoesNotContain("Appeal has not been received", Errors(exclusion));
        }
    }
}
