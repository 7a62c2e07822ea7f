/*
 * Fills the shared caches through CoreData.Load and LoadCache, then checks that StudentCache
 * returns the seeded lookups and settings. It also tests the age text, the whole-year age and the
 * check of an NC year against age.
 */
using System;
using System.Data;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.CoreData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The pupils' cache: its lookups and the age and year rules built on them.</summary>
    public class CoreCacheTests
    {
        [Fact]
        public void CacheGivesLookupsAndAges()
        {
            Load();
            LoadCache();

            Assert.True(StudentCache.Initialised);
            Assert.Equal("This year", StudentCache.CurrentAcademicYear.Description);
            Assert.Equal(33, StudentCache.FreeSchoolMilkBaseGroupID);
            Assert.Equal(AddresseeFormatEnum.IncludeSecondParentsInitial, StudentCache.ParentalAddresseeFormat);
            Assert.Equal("Asylum seeker", StudentCache.GetAsylumStatuss().ItemByCode("AS").Description);
            Assert.Equal("England", StudentCache.GetDefaultCountry().Description);
            // The two NC-year rows seeded in LoadCache carry ages 11 and 12, and these bound
            // MinAge and MaxAge.
            Assert.Equal(new[] { 11, 12 }, new[] { StudentCache.MinAge, StudentCache.MaxAge });

            // From 20 June 2015 to 10 March 2020 is 4 years and 8 months, with the remaining 19
            // days dropped. Equal dates give an empty string.
            Assert.Equal("4 years, 8 months", StudentCache.GetAgeAsOnDate(D(2015, 6, 20), D(2020, 3, 10)));
            Assert.Equal("1 year, 1 month", StudentCache.GetAgeAsOnDate(D(2019, 2, 10), D(2020, 3, 10)));
            Assert.Equal("", StudentCache.GetAgeAsOnDate(D(2020, 3, 10), D(2020, 3, 10)));
            Assert.Equal(4, StudentCache.GetAgeInYearsAsOn(D(2015, 6, 20), D(2020, 3, 10)));

            // The age is taken on the 1 September before admission.
            Assert.True(StudentCache.ValidNCYearAsOnAge(NCYear7, D(2024, 3, 5), D(2012, 3, 4)));
            // Born 4 March 2012 and admitted 5 March 2024, the pupil is 11 on 1 September 2023.
            // That age matches group 301 at age 11 but not 302 at age 12, while a 2030 admission
            // gives 17 and matches neither.
            Assert.False(StudentCache.ValidNCYearAsOnAge(302, D(2024, 3, 5), D(2012, 3, 4)));
            Assert.False(StudentCache.ValidNCYearAsOnAge(NCYear7, D(2030, 3, 5), D(2012, 3, 4)));
        }
    }
}
