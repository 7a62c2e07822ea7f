/*
 * Tests RecurrenceInfo's daily, weekly and monthly rules, which step from one occurrence to the
 * next, check dates, validate and describe themselves. It also tests SchoolDays, which reads a
 * WeekPattern's strings day by day and writes them back.
 */
using System;
using System.Globalization;
using System.Threading;
using SYMETRO.Entities;
using Xunit;

namespace SYMETRO.Tests.Calendar
{
    public class RecurrenceTests
    {
        [Fact]
        public void DailyWeeklyAndMonthlyRulesStepAndDescribeThemselves()
        {
            // The culture is fixed to en-GB so that day names and short dates in the descriptions
            // are predictable. It is restored in finally so that later code on this thread keeps
            // its own culture.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                RecurrenceInfo daily = new RecurrenceInfo();
                daily.Pattern = RecurrencePattern.Daily;
                daily.DailyRecurrenceInfo.EveryDay = 3;
                // Every 3 days from 1 September gives 4 September.
                Assert.Equal(new DateTime(2021, 9, 4), daily.GetNextEventDate(new DateTime(2021, 9, 1)));
                Assert.StartsWith("Occurs every 3 days", daily.ToString());

                RecurrenceInfo weekly = new RecurrenceInfo();
                weekly.Pattern = RecurrencePattern.Weekly;
                weekly.WeeklyRecurrenceInfo.EveryWeek = 2;
                weekly.WeeklyRecurrenceInfo.DaysOfOccurence.Add(DayOfWeek.Monday);
                weekly.WeeklyRecurrenceInfo.DaysOfOccurence.Add(DayOfWeek.Thursday);
                // 30 August 2021 is a Monday, so the next occurrence is Thursday 2 September in
                // the same week. After that, the week of 6 September is skipped and Monday 13
                // September follows.
                Assert.Equal(new DateTime(2021, 9, 2), weekly.GetNextEventDate(new DateTime(2021, 8, 30)));
                Assert.Equal(new DateTime(2021, 9, 13), weekly.GetNextEventDate(new DateTime(2021, 9, 2)));
                // 1 September 2021 is a Wednesday, which is not in the day list.
                Assert.False(weekly.IsValidDate(new DateTime(2021, 9, 1)));
                Assert.StartsWith("Occurs every 2 weeks on Monday, Thursday", weekly.ToString());
                weekly.WeeklyRecurrenceInfo.DaysOfOccurence.Add(DayOfWeek.Tuesday);
                // With Tuesday added, Tuesday 31 August is now the first date after Monday 30
                // August.
                Assert.Equal(new DateTime(2021, 8, 31), weekly.GetNextEventDate(new DateTime(2021, 8, 30)));

                RecurrenceInfo monthly = new RecurrenceInfo();
                monthly.Pattern = RecurrencePattern.Monthly;
                monthly.MonthlyRecurrenceInfo.EveryMonth = 1;
                monthly.MonthlyRecurrenceInfo.DayOfWeekToOccur = DayOfWeek.Friday;
                monthly.MonthlyRecurrenceInfo.DayOfWeekRecurrence = DayOfWeekRecurrence.Last;
                // The last Friday of September 2021 is the 24th; one month on, the last Friday of
                // October is the 29th.
                Assert.Equal(new DateTime(2021, 10, 29), monthly.GetNextEventDate(new DateTime(2021, 9, 24)));
                Assert.Equal(new DateTime(2021, 9, 24), monthly.GetFirstEventDate(new DateTime(2021, 9, 10)));
                Assert.Equal(0, monthly.Validate().Count);

                monthly.StartDate = new DateTime(2021, 9, 1);
                monthly.EndDate = new DateTime(2022, 7, 20);
                monthly.StartTime = new TimeSpan(9, 0, 0);
                monthly.EndTime = new TimeSpan(10, 0, 0);
                // With dates and times set, the description gains them. The times go through a
                // DateTime on 1 January of year 1 so that they use the culture's short time
                // format.
                Assert.Equal("Occurs every last Friday every month effective " + monthly.StartDate.ToShortDateString() + " until "
                    + monthly.EndDate.ToShortDateString() + " from " + new DateTime(1, 1, 1, 9, 0, 0).ToShortTimeString() + " to "
                    + new DateTime(1, 1, 1, 10, 0, 0).ToShortTimeString() + ".", monthly.ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AMonthlyRuleOnADayOfEveryOtherMonth()
        {
            RecurrenceInfo rule = new RecurrenceInfo();
            rule.Pattern = RecurrencePattern.Monthly;
            rule.MonthlyRecurrenceInfo.EveryMonth = 2;
            rule.MonthlyRecurrenceInfo.DayToOccur = 15;
            rule.StartDate = new DateTime(2021, 9, 1);
            rule.OccurrencesCount = 4;

            // Only day 15 matches, and the next occurrence is two months later.
            Assert.True(rule.IsValidDate(new DateTime(2021, 9, 15)));
            Assert.False(rule.IsValidDate(new DateTime(2021, 9, 16)));
            Assert.Equal(new DateTime(2021, 11, 15), rule.GetNextEventDate(new DateTime(2021, 9, 15)));
            // No times were set: they are left out of the description.
            Assert.Equal("Occurs on day 15 every 2 months effective " + rule.StartDate.ToShortDateString() + " for 4 times", rule.ToString());

            // Each of the two values draws its own validation error.
            rule.MonthlyRecurrenceInfo.EveryMonth = 13;
            rule.MonthlyRecurrenceInfo.DayToOccur = 32;
            Assert.Equal(2, rule.Validate().Count);
        }

        [Fact]
        public void ASchoolWeekIsLoadedAndSaved()
        {
            WeekPattern pattern = new WeekPattern();
            // StartDOW 2 gives Monday as the first day. Each pattern character is one day from
            // Sunday to Saturday, so Friday is the sixth: "P" there makes it Partial, and the two
            // halves of the register pattern give "I" for its morning and "N" for its afternoon.
            pattern.StartDOW = 2;
            pattern.TTWeekPattern = "NFFFFPN";
            pattern.RegWeekPattern = "NSSSSIN" + "NSSSSNN";
            pattern.SiteWeekPattern = "COOOOPC";

            SchoolDays week = new SchoolDays(pattern);
            Assert.Equal(DayOfWeek.Monday, week.FirstDay);
            Assert.Equal(SchoolState.Partial, week[DayOfWeek.Friday].SchoolState);
            Assert.Equal(AttendanceSession.Internal, week[DayOfWeek.Friday].AMSession);
            Assert.Equal(AttendanceSession.None, week[DayOfWeek.Friday].PMSession);

            // Only Saturday, the last character, changes: the site pattern's trailing "C" is saved
            // as "O", and the other strings round-trip unchanged.
            week[DayOfWeek.Saturday].SchoolState = SchoolState.Open;
            WeekPattern saved = new WeekPattern();
            week.SaveTo(saved);
            Assert.Equal(2, saved.StartDOW);
            Assert.Equal("NFFFFPN", saved.TTWeekPattern);
            Assert.Equal("NSSSSINNSSSSNN", saved.RegWeekPattern);
            Assert.Equal("COOOOPO", saved.SiteWeekPattern);
        }
    }
}
