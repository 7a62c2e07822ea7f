/*
 * Tests the pupil lookup caches, the mappings between NC years and ages, the validation and
 * weekday pattern of early-years sessions, doctor links and browse filters. The caches are static,
 * so each test first loads every table it reads, using the shared helpers. Most lookups come from
 * Lookup with id, code and description values; some tests add extra columns before passing the
 * tables on. The Students helper takes numbers paired with the tables to load.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.AData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The pupil lookups, NC years, early-years sessions, doctors and browse filters.</summary>
    public class ALookupTests
    {
        [Fact]
        public void TheStudentCacheBuildsThePupilLookups()
        {
            // The Points column is added after the lookup is built. Only Bullying (row 1) gets 3,
            // which the cache then shows as PointsAttribute.
            DataTable negative = Lookup(5, "LATE", "Late", 6, "BUL", "Bullying");
            negative.Columns.Add("Points", typeof(int));
            negative.Rows[1]["Points"] = 3;
            DataTable disabilities = Lookup(1, "VIS", "Visual", 2, "HEAR", "Hearing", 3, "MOB", "Mobility");
            // Only VIS and HEAR get the SENSORY tag, so GetTaggedEntities returns those two in
            // order and leaves out Mobility.
            disabilities.Columns.Add("tag");
            disabilities.Rows[0]["tag"] = disabilities.Rows[1]["tag"] = "SENSORY";
            Students(1, negative, 43, disabilities, 52, Lookup(8, "DUAL", "Dual registered"));

            // The ids save XML has one ROW per behaviour type.
            Assert.Equal("<ROOT><ROW id=\"5\" /><ROW id=\"6\" /></ROOT>", StudentCache.NegBehaviourTypes.GetIDsSaveXMLContent());
            Assert.Equal(3, ((NegBehaviourType)StudentCache.NegBehaviourTypes.ItemByCode("BUL")).PointsAttribute.Value);
            Assert.Equal(new[] { "VIS", "HEAR" }, StudentCache.StudentDisaibilities.GetTaggedEntities("SENSORY").Select(t => t.Code));
            Assert.Equal("Dual registered", StudentCache.GetAPPlacementsAssociation().ItemByID(8).Description);
            // None of the tables built in this test hold the DAF indicator, the secondary
            // part/full-time entry or the concession status that are checked here.
            Assert.Equal("Yes", StudentCache.GetDAFIndicators().ItemByCode("1").Description);
            Assert.Equal("FT", PartFullTimeCollection.GetSecondary().Code);
            Assert.Equal("<Any>", new ConcessionActiveStatuss().ItemByID(1).Description);
        }

        [Fact]
        public void YearGroupsMapToNCYearsAndAges()
        {
            // Year groups 41 and 42 map to the NC years 31 and 32. The age day and month are 1 and
            // 9, and the ages are 11 and 12.
            Students(22, Tables.Make("parent_group_id, child_group_id", Tables.Row(31, 41), Tables.Row(32, 42)),
                26, Tables.Make("nc_age_calculation_day, nc_age_calculation_month", Tables.Row(1, 9)),
                27, Tables.Make("age, base_group_id, code, description, active_state", Tables.Row(11, 31, "7", "Year 7", "A"), Tables.Row(12, 32, "8", "Year 8", "A")));

            // A year group with no mapping gives NC year 0.
            Assert.Equal(new[] { 31, 0 }, new[] { StudentCache.GetNCYearMappings.GetNCYear(41), StudentCache.GetNCYearMappings.GetNCYear(99) });
            // Age lookups resolve either from the NC year or from the year group through the
            // mapping: 42 leads to 32 and so to age 12. An unknown group gives -1.
            Assert.Equal(new[] { 12, 12, -1 }, new[] { StudentCache.NCYearAgeMappings.GetAgeForNCYear(32),
                StudentCache.NCYearAgeMappings.GetAgeForYearGroup(42), StudentCache.NCYearAgeMappings.GetAgeForYearGroup(99) });
            // MinAge and MaxAge are the lowest and highest ages in the table.
            Assert.Equal(new[] { 11, 12 }, new[] { StudentCache.MinAge, StudentCache.MaxAge });
            // A start of day 1, month 9 comes back as day 31, month 8, one day back.
            Assert.Equal(new[] { 31, 8 }, new[] { StudentCache.NCYearStartDate.CalcDay, StudentCache.NCYearStartDate.CalcMonth });
        }

        /// <summary>Only a 1 March start steps back over 29 February (the step shows in leap years).</summary>
        [Fact]
        public void AMidMarchStartIsTakenOneDayBack()
        {
            // Day 15, month 3 gives day 14, month 3.
            NCYearStartDate start = new NCYearStartDate { Day = 15, Month = 3 };
            Assert.Equal(new[] { 14, 3 }, new[] { start.CalcDay, start.CalcMonth });
        }

        [Fact]
        public void EarlyYearsSessionsAreCheckedAndOfferedOnTheirDays()
        {
            // The provision type lookup is cached first, so type 1 on the provision resolves to
            // Morning.
            NurseryCareProvisionCache.Populate(Set(Lookup(1, "AM", "Morning")));
            EarlyYearsProvisions provisions = new EarlyYearsProvisions(InformationDomainEnum.NotDefined,
                Tables.Make("provision_id, description, provision_type_id, start_date, end_date, start_time, end_time",
                    Tables.Row(4, "Morning nursery", 1, D(2023, 9, 4), D(2024, 7, 19), new TimeSpan(9, 0, 0), new TimeSpan(11, 30, 0))));
            EarlyYearsProvision session = (EarlyYearsProvision)provisions.Item(0);

            // The hours and minutes are exposed as strings without padding, so 9:00 reads 9:0 and
            // 11:30 reads 11:30.
            Assert.Equal("4 Morning 9:0-11:30", session.Code + " " + session.ProvisionTypesAttribute.Value.Description + " "
                + session.StartTimeHour + ":" + session.StartTimeMinute + "-" + session.EndTimeHour + ":" + session.EndTimeMinute);
            Assert.True(session.Valid());
            // An end hour of 8 puts the end before the 9:00 start, and the time-order error comes
            // first.
            session.EndTimeHour = "8";
            Assert.False(session.Valid());
            Assert.Equal("Start Time cannot be greater than End Time.", session.ValidationErrors.Item(0).Message);
            // A non-numeric hour and an end date before the start date give two errors from one
            // Valid call.
            session.EndTimeHour = "x";
            session.EndDate = D(2023, 9, 1);
            Assert.False(session.Valid());
            string[] errors = session.ValidationErrors.Cast<ValidationError>().Select(e => e.Message).ToArray();
            Assert.Contains("End date must be after the start date.", errors);
            Assert.Contains("Enter time in correct format", errors);
            // Once the hour is valid again, UpdateStartAndEndTimeAttribute rebuilds EndTime from
            // the hour and the minutes kept: 12 and 30 give 12:30.
            session.EndTimeHour = "12";
            session.UpdateStartAndEndTimeAttribute();
            Assert.Equal(new TimeSpan(12, 30, 0), session.EndTime);

            // WeekPattern is set on the cache directly, and DoWPatternAvailable answers for each
            // day number passed to it.
            NurseryCareProvisionCache.WeekPattern.Value = "NSNNNNNNNNNNNS";
            Assert.Equal(new[] { false, true, false, true }, new[] { 0, 1, 2, 6 }.Select(NurseryCareProvisionCache.DoWPatternAvailable));
        }

        [Fact]
        public void DoctorsAreShownWithTheirSurgery()
        {
            // One row carries the surgery (agent), the doctor (person) and the address.
            DoctorSurgeryLinks doctors = new DoctorSurgeryLinks(Tables.Make("agent_id, agency_name, telephone, person_id, surname, forename, house_number, street_description, town",
                Tables.Row(9, "Park Surgery", "0113 1", 50, "Hale", "Ruth", "4", "Park Row", "Leeds")));
            DoctorSurgeryLink doctor = doctors[0];

            Assert.Equal("9 Park Surgery Hale Leeds", doctor.ID + " " + doctor.Description + " " + doctor.Doctor.Surname + " " + doctor.SurgeryAddress.Town);
            // SetReadOnly reaches down to the link's attributes, the telephone among them.
            doctor.SetReadOnly();
            Assert.True(doctor.TelephoneAttribute.ReadOnly);
        }

        [Fact]
        public void BrowseFiltersAndULNErrorsAreOffered()
        {
            // The invalid-ULN exception takes its message from this label text, so loading the
            // label turns the message into Bad ULN.
            Cache.PopulateUserInterfaceLabels(Tables.Make("label, text", Tables.Row("The number you have entered does not match the formula used for allocating Unique Learner Numbers", "Bad ULN")));
            BrowseFilters filters = new BrowseFilters();
            filters.Add(new BrowseFilter(StudentFilter.Current, "Current pupils", "symetro.browse_current", "C"));
            filters.Add(new BrowseFilter(StudentFilter.Any, "All pupils", "symetro.browse_all", "A"));
            // Removing index 5 from a two-item list does not throw. Removing 0 then leaves All
            // pupils alone.
            filters.Remove(5);
            filters.Remove(0);

            // The filter's string form is its description.
            Assert.Equal("All pupils symetro.browse_all", filters.Item(0) + " " + filters.Item(0).StoredProcedureName);
            Assert.Single(filters);
            Assert.Equal("Bad ULN", new DatabaseExceptionInvalidUniqueLearnerNumber(new string[0]).Message);
            // No label is loaded for the duplicate-ULN text, so that exception keeps its own
            // wording.
            Assert.StartsWith("The ULN you have entered", new DatabaseExceptionDuplicateUniqueLearnerNumber(new string[0]).Message);
        }
    }
}
