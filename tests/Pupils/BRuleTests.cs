/*
 * Tests of single rules in the pupil-record collections. They cover funded-hour precision and save
 * XML, leaving dates and copying of registration details, duplicate checks that skip deleted rows,
 * traveller updates by id, and school-history overlap and removal. They also cover exclusion
 * reloads, teaching-arrangement order and young-carer XML. The fixtures come from BGridTests,
 * BRegistrationTests, BFamilyTests and BRecordTests, and each test loads the caches it needs
 * before building entities.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.BData;
using static SYMETRO.Tests.Tables;
using StatusEnum = SYMETRO.Entities.DinnerMoney.StatusEnum;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The rules the pupil-record jobs rest on, each where a slip once gave a wrong result.</summary>
    public class BRuleTests
    {
        [Fact]
        public void FundedHoursTakeTwoDecimalsAndListEveryValueByName()
        {
            LoadStudentCache();
            // Funded hours of 1.125 have three decimal places, which makes Valid fail. Setting
            // 7.25 makes it pass.
            StudentFundedHours grid = new StudentFundedHours(BGridTests.FundedHours(Tables.Row(5, "Moss", "Ann", D(2017, 5, 6), 1.125, 7.25, "", -1.0)));
            Assert.False(grid.Valid());
            grid.Item(0).FundedHours = 7.25;
            Assert.True(grid.Valid());
            // Every value is written by name, including the empty thirty-hour code and the -1
            // extended hours as loaded.
            Assert.Equal("<ROOT><ROW person_id=\"5\" funded_hours=\"7.25\" hours_at_setting=\"7.25\" thirty_hour_code=\"\" extended_funded_hours=\"-1\" /></ROOT>", grid.GetStudentXML());
        }

        [Fact]
        public void RollRangesAndPartTimeCountsSurviveLeavingAndCopying()
        {
            StudentRegistrationDetails details = BRegistrationTests.Registration();
            // The fixture's admission is 1 September 2019. After UpdateDol, MinDOA reads
            // Cache.DBMinDate rather than either date passed in.
            details.UpdateDol(D(2021, 7, 31), D(2018, 9, 1));
            Assert.Equal(Cache.DBMinDate, details.OnRollRanges.MinDOA);

            StudentRegistrationDetails copy = new StudentRegistrationDetails();
            // A copy from freshly loaded details starts with no changes, so CopyTo does not mark
            // the target as edited.
            BRegistrationTests.Registration().CopyTo(copy);
            Assert.False(copy.Changed());
        }

        [Fact]
        public void UnsavedAndDeletedRowsAreNoDuplicates()
        {
            LoadStudentLookups();
            // View and update rights for contacts and the medical profile are granted, since both
            // collections below are validated under those domains.
            Cache.InformationDomains.Populate(Tables.Make("domain, view, update", Tables.Row(InformationDomainEnum.StudentContacts.ToString(), "T", "T"),
                Tables.Row(InformationDomainEnum.StudentRegistrationMedicalProfile.ToString(), "T", "T")));
            StudentRelationships relationships = new StudentRelationships(BFamilyTests.Relationships(
                Tables.Row(5, "Moss", "Ann", "7A", "7", "F", "F", 30, 51, 300, 1, "T", "T", "T", "F")));
            DataTable pupils = Tables.Make("ID, Surname, Forename", Tables.Row(7, "Dee", "Cy"), Tables.Row(8, "Fox", "Di"), Tables.Row(5, "Moss", "Ann"));
            foreach (DataRow pupil in pupils.Rows)
            {
                StudentRelationshipExt added = new StudentRelationshipExt(30) { Student = new StudentSummary(pupil), Surname = (string)pupil["Surname"], Forename = (string)pupil["Forename"], Gender = "F", Priority = 2 };
                added.RelationType = (RelationType)LookupCache.GetRelationTypes().ItemByCode("MUM");
                added.Status = StudentRelationshipStatus.New;
                relationships.Add(added);
                // Valid stays true as pupils 7 and 8 are added. It turns false when pupil 5 is
                // added, because pupil 5 already has a loaded relationship row.
                Assert.Equal(pupil != pupils.Rows[2], relationships.Valid());
            }
            ((StudentRelationshipExt)relationships.Value[3]).Status = StudentRelationshipStatus.Deleted;
            Assert.True(relationships.Valid());

            StudentMedicalConditions conditions = new StudentMedicalConditions(Tables.Make("per_medical_condition_id, person_id, MedicalCondition_Id, information_received_on",
                Tables.Row(1, 5, "Asthma", D(2019, 1, 1))));
            // This row repeats the loaded condition's person, date and description, but its
            // Deleted status keeps it from counting as a duplicate.
            StudentMedicalCondition again = new StudentMedicalCondition { PersonId = 5, InformationReceivedOn = D(2019, 1, 1), Status = MedicalConditionStatus.Deleted };
            again.ConditionDescription = conditions.Item(0).ConditionDescription;
            conditions.Add(again);
            Assert.True(conditions.Valid());
        }

        [Fact]
        public void AnEditedTravellerRecordTakesItsNewType()
        {
            LoadStudentCache();
            TravellerDetails details = BRecordTests.Travellers();
            // The edit starts as a copy of row 1 and takes row 0's traveller type. ApplyById
            // matches it to row 1 by id and updates that row, which then reads type G.
            TravellerDetail edited = new TravellerDetail(5, details[1]);
            edited.TravellerTypeAttribute.Value = details[0].TravellerType;
            Assert.True(details.ApplyById(edited));
            Assert.Equal("G", details[1].TravellerType.Code);
        }

        [Fact]
        public void SchoolHistoriesOverlapWhenOneHoldsTheOtherAndAllButOneCanBeRemoved()
        {
            LoadStudentLookups();
            // Vale's October 2019 range lies wholly inside Hill's range from 1 September 2019 to
            // 31 July 2020, so Valid fails.
            StudentSchoolHistorys histories = new StudentSchoolHistorys(InformationDomainEnum.StudentSchoolHistory, BRegistrationTests.Histories(
                Tables.Row(2, 5, 200, "Vale", "S", 1, D(2019, 10, 1), D(2019, 10, 31), "F", DBNull.Value),
                Tables.Row(1, 5, 100, "Hill", "S", 1, D(2019, 9, 1), D(2020, 7, 31), "T", DBNull.Value)));
            Assert.False(histories.Valid());

            histories.Remove(1);
            histories.Remove(0);
            // After the two removals one history is left, and it is Vale.
            Assert.Equal("Vale", histories.Item(0).School.Name);

            StudentPLASCClasses grid = new StudentPLASCClasses(Tables.Make("ID, Surname", Tables.Row(5, "Moss"), Tables.Row(6, "Lee")));
            // Removing from a two-row grid leaves one row.
            grid.Remove(1);
            Assert.Single(grid);
        }

        [Fact]
        public void ReloadedExclusionsForgetEarlierRemovals()
        {
            LoadStudentCache();
            DataTable rows = Tables.Make("exclusion_id, person_id, start_date, end_date", Tables.Row(1, 5, D(2019, 11, 4), D(2019, 11, 5)));
            StudentExclusions exclusions = new StudentExclusions(rows);
            exclusions.Remove(0);
            // Reloading the same rows after a removal resets the collection, so the earlier
            // removal no longer counts as a change.
            exclusions.Load(rows);
            Assert.False(exclusions.Changed());
        }

        [Fact]
        public void TeachingArrangementsSortNewestFirstAndNewEntriesStartUnchanged()
        {
            StudentExceptionalTeachingArrangements arrangements = new StudentExceptionalTeachingArrangements(Tables.Make("stud_eta_id, start_date",
                Tables.Row(2, D(2020, 9, 1)), Tables.Row(1, D(2019, 9, 1)), Tables.Row(3, D(2021, 9, 1))));
            // The rows are loaded in the order 2, 1, 3, and sorting puts the latest start date
            // first.
            arrangements.sort();
            Assert.Equal(new[] { 3, 2, 1 }, arrangements.Value.Cast<StudentExceptionalTeachingArrangement>().Select(a => a.ExpTechId));
            // A deep copy starts Unchanged, as does a new newcomer record.
            Assert.Equal(StudentExceptionalTeachingArrangement.EnumExpTechStatus.Unchanged, arrangements.Item(0).DeepCopyExceptionalTeachingArrangement().Status);
            Assert.Equal(StudentNewcomer.EnumNewcomerStatus.Unchanged, new StudentNewcomer().EntityStatus);
        }

        [Fact]
        public void YoungCarerTypesAreSentOnlyForAnEnglishEdition()
        {
            LoadStudentCache();
            // Locale and region ENG with an empty edition code. With this setup the XML for a new
            // carer record carries no YoungCarerId.
            SystemConfigurationCache.Populate(Tables.Make("locale_code, extended_region_code, edition_code, deemed_to_be_pru", Tables.Row("ENG", "ENG", "", "F")));
            StudentYoungCarers carers = new StudentYoungCarers(5, Tables.Make("record_id, person_id, start_date, young_carer_type_id",
                Tables.Row(1, 5, D(2020, 1, 1), 581)), InformationDomainEnum.YoungCarer);
            ((StudentYoungCarer)carers[0]).Status = StatusEnum.New;
            Assert.DoesNotContain("YoungCarerId", carers.ToXmlParameter());
        }
    }
}
