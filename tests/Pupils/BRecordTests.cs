/*
 * Exercises collections of a pupil's dated or per-pupil records. The common path is to load the
 * cache or lookups so codes resolve to ids, build the collection from a table, and confirm it
 * reports no change. The test then edits, validates or undoes, and compares the save XML string.
 * Some unsaved records get negative or generated ids, and some collections order their items by
 * date rather than by when they were added. Global state such as SystemConfigurationCache,
 * Cache.InformationDomains and Cache.CurrentUser is set inside the tests that depend on it.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using StatusEnum = SYMETRO.Entities.DinnerMoney.StatusEnum;
using Xunit;
using static SYMETRO.Tests.Pupils.BData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>A pupil's dated records: traveller status, young carer, medical conditions, exclusions, homework, additional information, newcomer periods and photos.</summary>
    public class BRecordTests
    {
        internal static TravellerDetails Travellers()
        {
            // Pupil 5 has a closed traveller period in the first half of 2019 and an open one from
            // 2020, leaving July to December 2019 uncovered.
            return new TravellerDetails(5, Tables.Make("record_id, person_id, start_date, end_date, traveller_type_id, traveller_datasource_id",
                Tables.Row(1, 5, D(2019, 1, 1), D(2019, 6, 30), "G", "P"),
                Tables.Row(2, 5, D(2020, 1, 1), DBNull.Value, "T", "S")));
        }

        [Fact]
        public void TravellerRecordsAreMergedAndSaved()
        {
            LoadStudentCache();
            TravellerDetails details = Travellers();
            // 1 March 2019 falls inside record 1, while 1 August 2019 lies in the gap, so no
            // record is found.
            Assert.Equal(1, details.RecordOnDate(D(2019, 3, 1)).ID);
            Assert.Null(details.RecordOnDate(D(2019, 8, 1)));
            Assert.False(details.Changed());

            TravellerDetail next = (TravellerDetail)details.GetNewDetail(false);
            // The new detail covers 1 July to 31 December 2019, with the same type and source as
            // record 1.
            next.StartDateAttribute.Value = D(2019, 7, 1);
            next.EndDateAttribute.Value = D(2019, 12, 31);
            next.TravellerTypeAttribute.Value = details[0].TravellerType;
            next.DatasourceAttribute.Value = details[0].Datasource;
            // Record 1 ends the day before the new detail starts, so ApplyById merges them. Record
            // 1 leaves the list and the new detail takes its start, giving 2019-01-01 to
            // 2019-12-31.
            Assert.True(details.ApplyById(next));
            Assert.Equal(new[] { next.ID, 2 }, details.Cast<TravellerDetail>().Select(d => d.ID));
            Assert.Equal(D(2019, 1, 1), next.StartDate);

            // With true, only the merged row is written, carrying the cached ids for codes G and
            // P.
            Assert.Equal("<ROOT><ROW RecordId=\"" + next.ID + "\" PersonId=\"5\" StartDate=\"2019-01-01\" EndDate=\"2019-12-31\" TravellerTypeId=\"351\" DatasourceId=\"361\" /></ROOT>",
                details.ToXmlParameter(true));
        }

        [Fact]
        public void YoungCarerRecordsAreSavedWithTheirTypeInEnglandOnly()
        {
            LoadStudentCache();
            // With the England locale, the young carer type id is part of the save XML.
            SystemConfigurationCache.Populate(Tables.Make("locale_code, extended_region_code, edition_code, deemed_to_be_pru", Tables.Row("ENG", "ENG", "UKSEC", "F")));
            StudentYoungCarers carers = new StudentYoungCarers(5, Tables.Make("record_id, person_id, start_date, end_date, young_carer_type_id, comment",
                Tables.Row(1, 5, D(2020, 1, 1), DBNull.Value, 581, "Cares for mother")), InformationDomainEnum.YoungCarer);
            // An unchanged collection gives an empty ROOT.
            Assert.Equal("<ROOT />", carers.ToXmlParameter());

            StudentYoungCarer carer = (StudentYoungCarer)carers[0];
            carer.EndDateAttribute.Value = D(2020, 12, 31);
            // The XML writes whatever Status holds, so here the existing record reads New and the
            // added one reads Added.
            carer.Status = StatusEnum.New;
            StudentYoungCarer added = new StudentYoungCarer(5, InformationDomainEnum.YoungCarer) { Status = StatusEnum.Added };
            carers.Add(added);
            Assert.True(carers.Changed());
            // The added record starts today by default and has no type, end date or comment, so
            // those attributes are missing.
            Assert.Equal("<ROOT><ROW RecordId=\"1\" PersonId=\"5\" StartDate=\"2020-01-01\" EndDate=\"2020-12-31\" YoungCarerId=\"581\" Comment=\"Cares for mother\" Status=\"New\" />"
                + "<ROW RecordId=\"" + added.ID + "\" PersonId=\"5\" StartDate=\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\" Status=\"Added\" /></ROOT>", carers.ToXmlParameter());

            // Switching the cached locale to Wales drops YoungCarerId from the same collection's
            // XML straight away.
            SystemConfigurationCache.Populate(Tables.Make("locale_code, extended_region_code, edition_code, deemed_to_be_pru", Tables.Row("WALES", "WALES", "UKSEC", "F")));
            Assert.DoesNotContain("YoungCarerId", carers.ToXmlParameter());
            // UndoChanges removes the added record and restores the existing record's null end
            // date.
            carers.UndoChanges();
            Assert.Single(carers);
            Assert.False(carers.Changed());
            Assert.Null(carer.EndDateAttribute.ObjectValue);
        }

        [Fact]
        public void MedicalConditionsAreListedOnceAndSaved()
        {
            LoadStudentLookups();
            // The medical profile domain is given view and update flags before the collection is
            // built.
            Cache.InformationDomains.Populate(Tables.Make("domain, view, update", Tables.Row(InformationDomainEnum.StudentRegistrationMedicalProfile.ToString(), "T", "T")));
            StudentMedicalConditions conditions = new StudentMedicalConditions(Tables.Make("per_medical_condition_id, person_id, MedicalCondition_Id, information_received_on, on_SEN_register",
                Tables.Row(1, 5, "Asthma", D(2019, 1, 1), "F")));
            StudentMedicalCondition added = new StudentMedicalCondition { PersonId = 5, Status = MedicalConditionStatus.New, InformationReceivedOn = D(2019, 1, 1) };
            // Taking the existing record's condition makes the list hold a duplicate.
            added.ConditionDescription = conditions.Item(0).ConditionDescription;
            conditions.Add(added);
            // After Add, the unsaved record's id is negative.
            Assert.True(added.PerMedicalConditionId < 0);
            Assert.False(conditions.Valid());
            Assert.Equal("Same Medical Condition is found more than once", conditions.ValidationErrors.Item(0).Message);

            // With a different condition the list is valid again.
            added.ConditionDescription = (MedicalCondition)LookupCache.GetMedicalConditions().ItemByCode("DIAB");
            Assert.True(conditions.Valid());
            // Only the new record is written, with the DIAB id and Status 1.
            Assert.Equal("<ROOT><ROW per_medical_condition_id=\"" + added.PerMedicalConditionId + "\" person_id=\"5\" medical_condition_id=\"82\" information_received_on=\"2019-01-01\" Status=\"1\" /></ROOT>",
                conditions.GetSaveXMLContent());
        }

        /// <summary>
        /// Builds an exclusion for pupil 5 with fixed type, reason and sessions. Id 0 leaves
        /// ExclusionId unset, so the collection gives it a negative id on Add.
        /// </summary>
        internal static StudentExclusion Exclusion(int id, DateTime start, DateTime end)
        {
            StudentExclusion exclusion = new StudentExclusion { PersonID = 5, StartDate = start, EndDate = end };
            exclusion.ExclusionType = (ExclusionType)StudentCache.ExclusionTypes.ItemByCode("F");
            exclusion.ExclusionReason = (ExclusionReason)StudentCache.ExclusionReasons.ItemByCode("PA");
            exclusion.ExclusionSession = (ExclusionSession)StudentCache.ExclusionSessions.ItemByCode("AM");
            exclusion.ExclusionEndTimeSession = (ExclusionSession)StudentCache.ExclusionSessions.ItemByCode("PM");
            exclusion.ExclusionLength = 2;
            if (id != 0)
                exclusion.ExclusionId = id;
            return exclusion;
        }

        [Fact]
        public void ExclusionsAreSortedCheckedForOverlapsAndSaved()
        {
            LoadStudentCache();
            StudentExclusions exclusions = new StudentExclusions();
            exclusions.Add(Exclusion(1, D(2019, 11, 4), D(2019, 11, 5)));
            exclusions.Add(Exclusion(2, D(2020, 1, 6), D(2020, 1, 7)));
            exclusions.ClearChangeFlag();
            // The exclusions were added oldest first but are listed newest first.
            Assert.Equal(new[] { 2, 1 }, exclusions.Cast<StudentExclusion>().Select(e => e.ExclusionId));
            Assert.Empty(exclusions.Validate());

            StudentExclusion added = Exclusion(0, D(2020, 1, 7), D(2020, 1, 8));
            // Add returns the new index: starting 7 January 2020, the new exclusion becomes entry
            // 0.
            Assert.Equal(0, exclusions.Add(added));
            Assert.True(added.ExclusionId < 0);
            // It shares 7 January with exclusion 2, now at index 1, and that overlap is reported.
            Assert.Equal("Exclusion \"" + added + "\" overlaps with \"" + exclusions[1] + "\"", exclusions.Validate().Item(0).Message);

            exclusions.Remove(added);
            // With the added one gone, index 1 holds exclusion 1, and that is what gets removed.
            exclusions.Remove(exclusions[1]);
            Assert.True(exclusions.Changed());
            DatabaseXMLParameter xml = new DatabaseXMLParameter();
            exclusions.GetSaveXMLContent(true, xml);
            // The save XML begins with exclusion 1 and marks it deleted.
            Assert.StartsWith("<ROOT><ROW exclusionId=\"1\" personId=\"5\"", xml.XMLContent(StudentExclusion.GetExclusionXMLColumnsNames()));
            Assert.Contains("deleted=\"T\"", xml.XMLContent(StudentExclusion.GetExclusionXMLColumnsNames()));
            exclusions.UndoChanges();
            // UndoChanges brings both records back; the ids are sorted so the check does not
            // depend on their order after undo.
            Assert.Equal(new[] { 1, 2 }, exclusions.Cast<StudentExclusion>().Select(e => e.ExclusionId).OrderBy(i => i));
            Assert.False(exclusions.Changed());
        }

        [Fact]
        public void HomeworkIsCheckedUndoneAndSaved()
        {
            // This id becomes created_by in the homework XML.
            Cache.CurrentUser.PersonID = 900;
            DataTable rows = Tables.Make("homework_id, title, desc, start_date, due_date, base_group_id, group_description, subject_code_id, group_id, event_instance_id, description",
                Tables.Row(40, "Fractions", "Page 12", D(2020, 1, 6), D(2020, 1, 13), 81, "7A", 3, 7, 500, "Maths"),
                Tables.Row(41, "Decimals", "Page 14", D(2020, 1, 13), D(2020, 1, 20), 0, "", 3, 7, 0, ""));
            // rows is copied because it is used again below for the linked list; the second table
            // supplies comments by homework id.
            StudentHomework homework = new StudentHomework(InformationDomainEnum.Default, Set(rows.Copy(), Tables.Make("homework_id, comments", Tables.Row(40, "Done"))));
            homework.ClearChangeFlags();
            // Joins the group description and the lesson description.
            Assert.Equal("7A - Maths", homework.GetLessonInformation());
            Assert.True(homework.Valid());

            homework.DueDate = D(2020, 1, 1);
            // A title of only spaces counts as missing.
            homework.Title = " ";
            Assert.True(homework.Changed());
            Assert.False(homework.Valid());
            // The title error comes before the date error.
            Assert.Equal(new[] { "Title is required.", "Due date must be on or after the start date." }, homework.ValidationErrors.Cast<ValidationError>().Select(e => e.Message));
            homework.UndoChanges();
            Assert.False(homework.Changed());
            // After undo the original values are written, with dates in full date-time form and
            // unset link fields as 0 or empty.
            Assert.Equal("<ROOT><ROW id=\"40\" title=\"Fractions\" description=\"Page 12\" start_date=\"2020-01-06T00:00:00\" due_date=\"2020-01-13T00:00:00\" subject_code_id=\"3\" created_by=\"900\" event_instance_id=\"500\" base_group_id=\"81\" original_homewrok_id=\"0\" group_id=\"7\" aspect_id=\"0\" aspect_friendly_name=\"\" show_late=\"F\" /></ROOT>",
                homework.GetSaveHomeworkXMLContent());

            StudentHomeworks linked = new StudentHomeworks(InformationDomainEnum.Default, rows);
            Assert.Equal("Decimals", linked.GetHomeworkById(41).Title);
            // Each homework in the list is written as a link from homework 40, including 40
            // itself.
            Assert.Equal("<ROOT><ROW id=\"40\" group_id=\"7\" link_homework_id=\"40\" /><ROW id=\"40\" group_id=\"7\" link_homework_id=\"41\" /></ROOT>", linked.GetSaveLinkedHomeworkXMLContent(40));
            linked.Remove(linked.GetHomeworkById(40));
            Assert.True(linked.Changed());
            // UndoChanges restores the removed homework, so both are counted again.
            linked.UndoChanges();
            Assert.Equal(2, linked.Value.Count);
        }

        [Fact]
        public void AdditionalInformationRecordsAreSavedWhole()
        {
            LoadStudentCache();
            StudentServiceChildernConcerns concerns = new StudentServiceChildernConcerns(InformationDomainEnum.domainSE0015, Tables.Make("record_id, person_id, assessment_date, moving_school_concern_id, notes, imported",
                Tables.Row(1, 5, D(2020, 2, 1), 561, "Posting", "F"), Tables.Row(2, 5, D(2021, 2, 1), 562, "", "F")));
            // Unchanged, this collection returns null, not the empty ROOT of the young carer list.
            Assert.Null(concerns.ToXmlParameter());
            StudentServiceChildernConcern added = new StudentServiceChildernConcern(5);
            // A new record without an assessment date is invalid.
            Assert.False(added.Valid());
            added.AssessmentDateAttribute.Value = D(2022, 2, 1);
            concerns.Add(added);
            // Once anything is added, every record is written. The new one has no record_id and
            // only the fields it holds.
            Assert.Equal("<ROOT><ROW record_id=\"1\" person_id=\"5\" assessment_date=\"2020-02-01\" moving_school_concern_id=\"561\" notes=\"Posting\" imported=\"F\" />"
                + "<ROW record_id=\"2\" person_id=\"5\" assessment_date=\"2021-02-01\" moving_school_concern_id=\"562\" notes=\"\" imported=\"F\" />"
                + "<ROW person_id=\"5\" assessment_date=\"2022-02-01\" /></ROOT>", concerns.ToXmlParameter());

            StudentLearnerSupports supports = new StudentLearnerSupports(InformationDomainEnum.Student, Tables.Make("record_id, person_id, learner_support_code_id, award_date, notes, academic_year",
                Tables.Row(3, 5, 441, D(2020, 9, 1), "Bursary", "2020/21")));
            Assert.Null(supports.ToXmlParameter());
            // The clone has the record's values but no record_id, as the second row below shows.
            StudentLearnerSupport copy = supports.Value.Cast<StudentLearnerSupport>().Single().Clone();
            Assert.True(copy.Valid());
            supports.Add(copy);
            Assert.Equal("<ROOT><ROW record_id=\"3\" person_id=\"5\" learner_support_code_id=\"441\" award_date=\"2020-09-01\" notes=\"Bursary\" academic_year=\"2020/21\" />"
                + "<ROW person_id=\"5\" learner_support_code_id=\"441\" award_date=\"2020-09-01\" notes=\"Bursary\" academic_year=\"2020/21\" /></ROOT>", supports.ToXmlParameter());
        }

        [Fact]
        public void NewcomerPeriodsAndTeachingArrangementsAreListedNewestFirst()
        {
            StudentNewcomers newcomers = new StudentNewcomers(Tables.Make("newcomer_start_date, newcomer_end_date",
                Tables.Row(D(2019, 9, 1), D(2019, 12, 31)), Tables.Row(D(2020, 9, 1), DBNull.Value)));
            // sort orders by start date, newest first.
            newcomers.sort();
            Assert.Equal(D(2020, 9, 1), newcomers.Item(0).NewcomerStartDate);
            Assert.False(newcomers.Changed());
            // Add appends to the end without sorting again.
            newcomers.Add(new StudentNewcomer { EntityStatus = StudentNewcomer.EnumNewcomerStatus.New, NewcomerStartDate = D(2021, 1, 4) });
            Assert.True(newcomers.Changed());
            // Every row is written in list order, and a null end date is left out.
            Assert.Equal("<ROOT><ROW newcomer_start_date=\"2020-09-01\" /><ROW newcomer_start_date=\"2019-09-01\" newcomer_end_date=\"2019-12-31\" /><ROW newcomer_start_date=\"2021-01-04\" /></ROOT>",
                newcomers.GetStudentNewcomerXML());

            StudentExceptionalTeachingArrangements arrangements = new StudentExceptionalTeachingArrangements(Tables.Make("stud_eta_id, start_date, end_date, description",
                Tables.Row(1, D(2019, 9, 1), D(2019, 12, 31), "Hospital"), Tables.Row(2, D(2020, 9, 1), DBNull.Value, "Home tuition")));
            Assert.False(arrangements.Changed());
            arrangements.Item(0).Description = "Hospital school";
            Assert.True(arrangements.Changed());
            // The edited row has status 0 and the untouched one -1, and the null end date is left
            // out.
            Assert.Equal("<ROOT><ROW stud_eta_id=\"1\" start_date=\"2019-09-01\" end_date=\"2019-12-31\" description=\"Hospital school\" status=\"0\" />"
                + "<ROW stud_eta_id=\"2\" start_date=\"2020-09-01\" description=\"Home tuition\" status=\"-1\" /></ROOT>", arrangements.GetStudentExceptionalTeachingArrangementXML());
        }

        [Fact]
        public void PhotosAreNamedByPreferredNames()
        {
            StudentPhotos photos = new StudentPhotos();
            // Ann has a surname but an empty chosen forename; Bo has an empty surname but a chosen
            // forename.
            photos.Populate(Tables.Make("surname, chosen_forename, legal_surname, forename, gender", Tables.Row("Moss", "", "Moss-Lee", "Annabel", DBNull.Value),
                Tables.Row("", "Bo", "Lee", "Robert", DBNull.Value)));
            StudentSummary summary = new StudentSummary(Tables.Make("ID, Surname, Forename, ChosenForename", Tables.Row(7, "Dee", "Cyril", "Cy")).Rows[0]);
            // The array may mix photos and summaries, and each becomes a StudentPhoto.
            StudentPhotos copies = new StudentPhotos(new object[] { photos[0], photos[1], summary });

            // Surname wins over legal surname, and chosen forename over forename, unless the
            // preferred value is empty. That gives Moss, Annabel; Lee, Bo; and Dee, Cy.
            Assert.Equal(new[] { "Moss, Annabel", "Lee, Bo", "Dee, Cy" }, copies.Cast<StudentPhoto>().Select(p => p.StudentDisplayName));
            Assert.Equal("Annabel Moss", copies[0].StudentDisplayNameForenameFirst);
            // Any other item type, here a string, throws ArgumentException.
            Assert.Throws<ArgumentException>(() => new StudentPhotos(new object[] { "Moss" }));
        }
    }
}
