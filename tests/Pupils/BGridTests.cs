/*
 * Checks the census grids that set one value on many pupils at once, and the lookup lists they
 * draw on. Each test builds a grid from a table made by Tables.Make and changes it through assign,
 * clear or item setters. It then reads back emptiness, selection, validation errors or the save
 * XML. The tests that assign coded values call LoadStudentCache first, because those codes are
 * resolved through StudentCache; the time-in-unit test takes a plain number and does not. In the
 * class-type and provider tests the XML leaves out rows whose value did not change, so an
 * untouched grid gives an empty ROOT.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.BData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The census grids (class types, provider statuses, funded hours, time in unit) and the pupil lookup lists.</summary>
    public class BGridTests
    {
        [Fact]
        public void ClassTypesAreAssignedToTheWholeGridAndSaved()
        {
            LoadStudentCache();
            // Ann starts with class type 281 and Bo with null, so the grid has a gap, which is
            // what IsClassTypeEmpty reports.
            StudentPLASCClasses grid = new StudentPLASCClasses(Tables.Make("ID, Surname, Forename, dob, class_type_id",
                Tables.Row(5, "Moss", "Ann", D(2016, 5, 6), 281), Tables.Row(6, "Lee", "Bo", D(2016, 7, 8), DBNull.Value)));
            Assert.True(grid.IsClassTypeEmpty());
            Assert.Equal("<ROOT />", grid.ToXML());

            StudentPLASCClassType nursery = (StudentPLASCClassType)StudentCache.GetPLASCClassTypes().ItemByCode("N");
            grid.AssignClassType(nursery);
            Assert.False(grid.IsClassTypeEmpty());
            // Only Bo is written: the nursery code resolves to 281, the value Ann already had, so
            // her row is unchanged and omitted.
            Assert.Equal("<ROOT><ROW personId=\"6\" classTypeId=\"281\" /></ROOT>", grid.ToXML());
            grid.ClearClassType(nursery);
            Assert.False(grid.IsClassTypeSelected(nursery));
            // UndoChanges discards the clear, and the nursery type reads as selected again.
            grid.UndoChanges();
            Assert.True(grid.IsClassTypeSelected(nursery));
        }

        [Fact]
        public void ProviderStatusesAreAssignedAndSaved()
        {
            LoadStudentCache();
            StudentProviderStatuses grid = new StudentProviderStatuses(Tables.Make("ID, Surname, Forename, dob, enrol_status, provider_status_id",
                Tables.Row(5, "Moss", "Ann", "06/05/2010", "C", 282), Tables.Row(6, "Lee", "Bo", "08/07/2010", "M", DBNull.Value)));
            Assert.False(grid.Changed());
            StudentPLASCClassType reception = (StudentPLASCClassType)StudentCache.GetPRUProviderStatus().ItemByCode("R");
            // Before any assignment, reception already counts as selected, since Ann holds 282.
            // The grid also counts as empty because Bo has no status.
            Assert.True(grid.IsProviderStatusSelected(reception) && grid.IsProviderStatusEmpty());
            grid.AssignProviderStatus(reception);
            // Only Bo's row is written, and his enrol_status M is carried as changed_from_status
            // next to the new provider id.
            Assert.Equal("<ROOT><ROW person_id=\"6\" provider_id=\"282\" changed_from_status=\"M\" /></ROOT>", grid.GetSaveXML());
        }

        /// <summary>
        /// Builds the funded-hours source table; the rows below pass -1.0 where a pupil has no
        /// value.
        /// </summary>
        internal static DataTable FundedHours(params object[][] rows)
        {
            return Tables.Make("ID, Surname, Forename, dob, funded_hours, hours_at_setting, Thirty_Hour_Code, Extended_Funded_Hours", rows);
        }

        [Fact]
        public void FundedHoursAreCheckedAndSaved()
        {
            LoadStudentCache();
            StudentFundedHours grid = new StudentFundedHours(FundedHours(
                Tables.Row(5, "Moss", "Ann", D(2017, 5, 6), 15.0, 20.5, "", -1.0),
                Tables.Row(6, "Lee", "Bo", D(2017, 7, 8), -1.0, -1.0, "", -1.0)));
            Assert.False(grid.Changed());
            // Bo's -1 values and Ann's 15 funded hours of 20.5 at setting both pass.
            Assert.True(grid.Valid());

            StudentFundedHour bo = grid.Item(1);
            bo.HoursAtSetting = 30;
            bo.FundedHours = 31;
            // With 31 funded hours against 30 at setting, Bo breaks the rule that funded hours may
            // not exceed hours at setting.
            Assert.False(grid.Valid());
            Assert.Equal("Pupil Lee,Bo: Funded Hours must be less than or equal to Hours at Setting", grid.ValidationErrors.Item(0).Message);
            bo.FundedHours = 15;
            bo.ExtendedFundedHours = 15;
            // Once Bo has extended hours, his empty thirty-hour code is rejected.
            Assert.False(grid.Valid());
            Assert.Equal("Pupil Lee,Bo: 30 hour code missing or invalid", grid.ValidationErrors.Item(0).Message);
            bo.ThirtyHourCode = "1234567890";
            Assert.False(grid.Valid());
            // Ten digits fail; the code must be exactly eleven.
            Assert.Equal("Pupil Lee,Bo: 30 hour code must be 11 digits", grid.ValidationErrors.Item(0).Message);
            bo.ThirtyHourCode = "12345678901";
            grid.Item(0).ThirtyHourCode = "12345678901";
            grid.Item(0).ExtendedFundedHours = 5;
            Assert.False(grid.Valid());
            // Both pupils now have extended hours and the same code, and the duplicate is reported
            // against Ann, the first row.
            Assert.Equal("Pupil Moss,Ann: 30 hour code already in use", grid.ValidationErrors.Item(0).Message);
            grid.Item(0).ThirtyHourCode = "12345678902";
            Assert.True(grid.Valid());

            // The four indicator attributes are absent from the source table but are written as
            // -1; 15.0 and 20.5 are written as 15 and 20.5.
            Assert.Equal("<ROOT><ROW person_id=\"5\" funded_hours=\"15\" hours_at_setting=\"20.5\" thirty_hour_code=\"12345678902\" extended_funded_hours=\"5\" Disability_Access_Fund_Indicator=\"-1\" Economic_Criteria=\"-1\" HighLevel_SEN_Disability=\"-1\" LookedAfter_Adopted_From_Care=\"-1\" />"
                + "<ROW person_id=\"6\" funded_hours=\"15\" hours_at_setting=\"30\" thirty_hour_code=\"12345678901\" extended_funded_hours=\"15\" Disability_Access_Fund_Indicator=\"-1\" Economic_Criteria=\"-1\" HighLevel_SEN_Disability=\"-1\" LookedAfter_Adopted_From_Care=\"-1\" /></ROOT>",
                grid.GetSaveXML());
        }

        [Fact]
        public void TimeInUnitIsSetForTheGridAndSaved()
        {
            StudentTimeInUnits grid = new StudentTimeInUnits(Tables.Make("ID, Surname, Forename, dob, time_in_unit, row_id",
                Tables.Row(5, "Moss", "Ann", "06/05/2016", 10, 1), Tables.Row(6, "Lee", "Bo", "08/07/2016", 20, 2), Tables.Row(7, "Dee", "Cy", "09/09/2016", DBNull.Value, 3)));
            // Dee's null time is enough to make the grid count as empty.
            Assert.True(grid.IsUnitContactTimeEmpty());
            Assert.False(grid.Changed());

            grid.AssignUnitContactTime(25);
            Assert.False(grid.IsUnitContactTimeEmpty());
            Assert.True(grid.IsStudentTimeInUnitselected(grid.Item(1)));
            Assert.True(grid.Valid());
            // All three rows are written because each value moved to 25, Dee's from null.
            Assert.Equal("<ROOT><ROW person_id=\"5\" time_in_unit=\"25\" /><ROW person_id=\"6\" time_in_unit=\"25\" /><ROW person_id=\"7\" time_in_unit=\"25\" /></ROOT>", grid.GetSaveXML());
            grid.Item(2).TimeInUnit = 100;
            // 100 fails Valid where 25 passed, and the error uses the class's own message
            // constant.
            Assert.False(grid.Valid());
            Assert.Equal(StudentTimeInUnit.MSG_ERROR_NOT_VALID_TIMEINUNIT, grid.ValidationErrors.Item(0).Message);
        }

        [Fact]
        public void LookupListsAreFilledFromTheCache()
        {
            LoadStudentCache();
            Assert.Equal(352, StudentCache.GetTravellerTypes().ItemByCode("T").ID);
            Assert.Equal("School", StudentCache.GetTravellerDataSources().ItemByID(362).Description);
            // Yes comes before No, with codes 1 and 0.
            Assert.Equal(new[] { "1", "0" }, new YesNoStatusIndicators().Cast<YesNoStatusIndicator>().Select(i => i.Code));
            TimeValues times = new TimeValues();
            // TimeValues needs no cache: it builds 48 entries, found by text with Item(string) and
            // by number with Item(int).
            Assert.Equal(48, times.Count);
            Assert.Equal(20, times.Item("09:30").ID);
            Assert.Equal("23:30", times.Item(47).Description);
        }
    }
}
