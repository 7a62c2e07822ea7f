/*
 * Tests of the core pupil record collections: disabilities, employments, early-years patterns,
 * alternative-provision placements, enrolment changes, concessions, cultural group context and
 * small lookups. Most tests call Load first, and those that read StudentCache also call LoadCache.
 * A common pattern checks Valid or Changed, makes an edit, and then compares the save XML exactly,
 * so attribute names, order and date formats are all fixed by these assertions.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using SYMETRO.Entities.DinnerMoney;
using SYMETRO.Entities.GroupManagement;
using Xunit;
using static SYMETRO.Tests.Pupils.CoreData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The pupil's dated records, enrolment changes, concessions, group sets and small lookups.</summary>
    public class CoreRecordTests
    {
        [Fact]
        public void DisabilitiesAreSavedWhenMarked()
        {
            Load();
            LoadCache();
            StudentDisabilities disabilities = new StudentDisabilities(Pupil7, Tables.Make("record_id, start_date, end_date, disability_id, comment",
                Tables.Row(4, D(2020, 2, 3), D(2020, 6, 30), 14, "Glasses"), Tables.Row(5, D(2021, 1, 4), DBNull.Value, 14, "")), InformationDomainEnum.HealthCare);
            // 1 March 2020 falls within the first record, which runs from 3 February to 30 June
            // 2020.
            Assert.Equal("Glasses", disabilities.RecordOnDate(D(2020, 3, 1)).Comment);
            // Disability id 14 resolves through the StudentCache lookup seeded in LoadCache.
            Assert.Equal("Visual impairment", disabilities[0].StudentDisabilityType.Description);
            // With nothing changed, the parameter is an empty root.
            Assert.Equal("<ROOT />", disabilities.ToXmlParameter());
            disabilities[0].Status = StatusEnum.Deleted;
            Assert.True(disabilities.Changed());
            // Only the row marked Deleted is written. Its dates are written without a time, and
            // the status is written as its name.
            Assert.Equal("<ROOT><ROW RecordId=\"4\" PersonId=\"7\" StartDate=\"2020-02-03\" EndDate=\"2020-06-30\" DisabilityId=\"14\" Comment=\"Glasses\" Status=\"Deleted\" /></ROOT>",
                disabilities.ToXmlParameter());
        }

        [Fact]
        public void EmploymentsMayNotOverlap()
        {
            Load();
            StudentEmployments employments = new StudentEmployments(Tables.Make("stud_employment_id, p16_employment_type, start_date, end_date, hours",
                Tables.Row(1, 81, D(2020, 1, 6), D(2020, 3, 31), 30), Tables.Row(2, 82, D(2020, 2, 3), DBNull.Value, 10)));
            // Unedited loaded employments give null here, not an empty root.
            Assert.Null(employments.ToXmlParameter());
            StudentEmployment job = new StudentEmployment();
            // A new job takes the next temporary id, which the XML below shows as -1.
            job.IdAttribute.Value = employments.GetNextTempId();
            job.P16EmploymentTypeAttribute.Value = LookupCache.GetP16EmploymentTypes().ItemByID(81);
            job.StartDateAttribute.Value = D(2020, 3, 31);
            // A start of 31 March falls on the first job's end date, so the ranges overlap. A
            // start of 1 April does not.
            Assert.True(employments.Overlaps(job));
            job.StartDateAttribute.Value = D(2020, 4, 1);
            Assert.False(employments.Overlaps(job));
            job.EndDateAttribute.Value = D(2020, 3, 1);
            // An end date of 1 March before a start of 1 April fails with this message.
            Assert.False(job.Valid());
            Assert.Equal("The end date cannot be before the start date", job.ValidationFailureDescription);
            employments.Value.Add(job);
            // Added straight to Value, the invalid job is still written. The expected order is job
            // 2, job 1, then -1, and null values such as the second job's end date or the new
            // job's hours are left out.
            Assert.Equal("<ROOT><ROW stud_employment_id=\"2\" p16_employment_type=\"82\" start_date=\"2020-02-03\" hours=\"10\" />"
                + "<ROW stud_employment_id=\"1\" p16_employment_type=\"81\" start_date=\"2020-01-06\" end_date=\"2020-03-31\" hours=\"30\" />"
                + "<ROW stud_employment_id=\"-1\" p16_employment_type=\"81\" start_date=\"2020-04-01\" end_date=\"2020-03-01\" /></ROOT>", employments.ToXmlParameter());
        }

        [Fact]
        public void EarlyYearsPatternsMayNotOverlap()
        {
            Load();
            StudentEarlyYearsAttPatterns patterns = new StudentEarlyYearsAttPatterns(InformationDomainEnum.EarlyYearsAttendancePattern,
                Tables.Make("pattern_id, school_history_id, start_date, end_date", Tables.Row(1, 3, D(2020, 1, 6), DBNull.Value)));
            // The call is asserted to close the open pattern on 1 March, the day before the new
            // start of 2 March, and to report no overlap.
            Assert.False(patterns.IsOverlapDate(0, D(2020, 3, 2), DateTime.MinValue));
            Assert.Equal(D(2020, 3, 1), patterns.Cast<StudentEarlyYearsAttPattern>().First().EndDate);
            // 1 to 10 February falls inside the pattern, which now runs from 6 January to 1 March.
            Assert.True(patterns.IsOverlapDate(0, D(2020, 2, 1), D(2020, 2, 10)));
            Assert.True(patterns.IsOverlapLeavingDate(D(2020, 1, 6), D(2020, 8, 1), D(2020, 7, 20)));
            // The closed pattern is written with its new end date and status 2.
            Assert.Equal("<ROOT><ROW pattern_id=\"1\" school_history_id=\"3\" start_date=\"2020-01-06\" end_date=\"2020-03-01\" status=\"2\" /></ROOT>", patterns.GetSaveXMLContent());
        }

        [Fact]
        public void ProvisionPlacementsAreCopiedAndSaved()
        {
            Load();
            StudentAlternativeProvisionPlacements placements = new StudentAlternativeProvisionPlacements(InformationDomainEnum.Student,
                Tables.Make("alternativeprovisionplacement_id, person_id, start_date, ap_sessions, ap_urn, description", Tables.Row(1, Pupil7, D(2020, 1, 6), 4, "123456", "Farm")));
            StudentAlternativeProvisionPlacement copy = placements.Cast<StudentAlternativeProvisionPlacement>().First().DeepCopyApPlacement();
            copy.APSessions = 12;
            Assert.False(copy.Valid());
            // Twelve sessions lies outside the allowed range of 1 to 9.
            Assert.Equal("Session must be between 1-9.", copy.ValidationErrors.Item(0).Message);
            // The original still holds 4 sessions, so editing the deep copy does not reach it.
            Assert.Equal(4, placements.Cast<StudentAlternativeProvisionPlacement>().First().APSessions);
            copy.Status = StudentAlternativeProvisionPlacement.APPlacementEnum.Updated;
            placements.Remove(placements.Cast<StudentAlternativeProvisionPlacement>().First());
            placements.Add(copy);
            // After the original is swapped for the updated copy, the save XML writes the copy's
            // 12 sessions with status 2.
            Assert.Equal("<ROOT><ROW alternativeprovisionplacement_id=\"1\" start_date=\"2020-01-06\" description=\"Farm\" ap_sessions=\"12\" ap_urn =\"123456\" status=\"2\" /></ROOT>",
                placements.GetSaveXMLContent());
        }

        [Fact]
        public void EnrolmentChangeNeedsANoteAndAPastDate()
        {
            Load();
            StudentEnrolmentStatus change = new StudentEnrolmentStatus();
            change.Populate(Tables.Make("ID, Surname, Forename, EnrolStatus, DateOfChange, Notes", Tables.Row(Pupil7, "Lee", "Ann", Guest, D(2020, 5, 1), "Moved")).Rows[0]);
            // Guest's id resolves to the status whose code is "Guest".
            Assert.Equal("Guest", change.EnrolStatus.Code);
            Assert.False(change.Changed());
            Assert.True(change.Valid());
            change.NoteAttribute.IsNull = true;
            change.DateOfChange = DateTime.Today.AddDays(1);
            // A null note and a change date of tomorrow both fail validation.
            Assert.False(change.Valid());
            Assert.Equal("A note must be entered.", change.NoteAttribute.ValidationFailureDescription);
            // The date message keeps its "{0}" placeholder for the caller to fill in.
            Assert.StartsWith("{0} must be between", change.DateOfChangeAttribute.ValidationFailureDescription);
        }

        [Fact]
        public void ConcessionsAreLoadedForThePupil()
        {
            Load();
            // The three tables give the person summary with a default start date, the linked
            // concessions and the transport links.
            StudentConcession concession = new StudentConcession(Set(Tables.Make("person_id, surname, forename, default_start_date", Tables.Row(Pupil7, "Lee", "Ann", D(2020, 9, 1))),
                Tables.Make("fee_concession_link_id, person_id, start_date, comments", Tables.Row(3, Pupil7, D(2020, 9, 1), "Sibling")),
                Tables.Make("fees_transport_link_id, start_date, comments", Tables.Row(6, D(2020, 9, 1), "Bus"))));
            Assert.Equal("Lee", concession.PersonSummary.Surname);
            Assert.Equal(D(2020, 9, 1), concession.DefaultStartDate);
            Assert.Equal("Sibling", concession.LinkedConcessions[0].Comments);
            Assert.False(concession.Changed());
            concession.LinkedConcessions[0].Comments = "Staff";
            Assert.True(concession.Changed());
            // UndoChanges restores the comment as loaded.
            concession.UndoChanges();
            Assert.Equal("Sibling", concession.LinkedConcessions[0].Comments);
        }

        [Fact]
        public void CulturalGroupSetsCoverEveryType()
        {
            Load();
            DataTable years = Tables.Make("event_instance_id, event_id, event_type_id, description, event_start, event_end", Tables.Row(1, 1, 1, "2020/21", D(2020, 9, 1), D(2021, 8, 31)));
            // The context is built from eight positional tables: types, groups, empty set tables,
            // one relationship and the academic years.
            StudentCulturalContext context = new StudentCulturalContext(Set(new DataTable(),
                Tables.Make("base_group_type_id, code, description", Tables.Row(1, "Ethnic", "Ethnicity")),
                Tables.Make("base_group_id, code, description, base_group_type_id, active_state",
                    Tables.Row(WhiteBritish, "WBRI", "White British", 1, "A"), Tables.Row(403, "OLD", "Old code", 1, "I"), Tables.Row(404, "GONE", "Gone code", 1, "I")),
                Tables.Make("base_group_set_id, base_group_type_id, start_date, end_date"), Tables.Make("base_group_id, base_group_set_id"), new DataTable(),
                Tables.Make("parent_group_id, child_group_id, relation_type, start_date, end_date", Tables.Row(WhiteBritish, 403, "RY", DBNull.Value, DBNull.Value)), years));
            Assert.Single(context.GroupSetCollection);
            // No set rows are given, yet the single set is asserted to hold WhiteBritish first.
            Assert.Equal(WhiteBritish, ((GroupSet)context.GroupSetCollection[0]).GroupIDCollection[0].BaseGroupIdAttribute.Value);
            Assert.Equal("2020/21", context.AccademicYearCollection[0].Description);
            Assert.Single(context.BaseGroupRelationships);

            // Inactive groups the pupil never belonged to are dropped.
            context.RemoveUnusedInactives(new StudentCulturalDetails(Tables.Make("group_type_code, base_group_id, base_group_type_id, start_date, end_date",
                Tables.Row("Ethnic", 403, 1, D(2019, 9, 1), DBNull.Value))));
            // Group 403 is inactive but is kept because the pupil's membership names it. Group 404
            // has no membership and is removed.
            Assert.NotNull(context.BaseGroupsCollection.GroupById(403));
            Assert.Null(context.BaseGroupsCollection.GroupById(404));
        }

        [Fact]
        public void SmallLookupsAreReadFromTheirRows()
        {
            Load();
            LoadCache();
            StudentCensusTerms terms = new StudentCensusTerms(Tables.Make("id, code, description, academic_year, census_date, currentterm", Tables.Row(1, "SPR", "Spring", "20", D(2021, 1, 21), "Spring")));
            Assert.Equal(D(2021, 1, 21), terms[0].CensusDate);
            Assert.Equal("Foster care", StudentCache.GetSourceofLivingArrangements().ItemByCode("FOS").Description);
            // Living arrangement 4 resolves to the FOS lookup row seeded in LoadCache.
            InCareMembership inCare = new InCareMembership(Tables.Make("base_group_id, living_arrangement", Tables.Row(12, 4)).Rows[0], new BaseGroup());
            Assert.Equal("FOS", inCare.LivingArrangement.Code);

            StudentDoctor doctor = new StudentDoctor();
            doctor.Populate(Tables.Make("ID, Surname, Address", Tables.Row(60, "Hart", "1 High St")).Rows[0]);
            StudentDoctors doctors = new StudentDoctors();
            doctors.Add(doctor);
            // The doctors list holds one doctor, so removing index 3 leaves that doctor in place.
            doctors.Remove(3);
            Assert.Equal("1 High St", doctors.Item(0).Address);

            StudentAddresses addresses = new StudentAddresses(InformationDomainEnum.StudentAddressDomain, Tables.Make("residence_id, person_id, start_date, address_type, address_type_desc", Tables.Row(2, Pupil7, D(2019, 9, 1), "H", "Home")));
            Assert.True(addresses.Valid());
            Assert.Equal("H", addresses.Item(0).AddressType);
            addresses.Item(0).AddressType = "HOME";
            // The loaded type H passes validation, and changing it to HOME makes the address
            // invalid.
            Assert.False(addresses.Valid());
        }
    }
}
