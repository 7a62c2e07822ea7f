/*
 * Shared fixtures for the core pupil tests. Load seeds the static configuration, school, domain,
 * lookup and group caches, and LoadCache fills StudentCache from positional tables. The remaining
 * helpers build result sets for pupil 7 in 7A, year group 7 and NC year 7, which a Student then
 * populates from. The constants tie the ids in these rows to the tests' assertions, so changing
 * one means changing every row that uses it.
 */
using System;
using System.Data;
using SYMETRO.Entities;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The pupil result sets and lookups the core pupil tests share, loaded as the start loads them.</summary>
    static class CoreData
    {
        public const int Pupil7 = 7;
        /// <summary>
        /// Ids of the reg, year, NC-year and cultural groups seeded in Load and used in pupil
        /// memberships. CoreCacheTests also uses 302 as a second NC year, at age 12.
        /// </summary>
        public const int RegGroup7A = 201, RegGroup7B = 202, YearGroup7 = 101, NCYear7 = 301, WhiteBritish = 401, Other = 402;
        /// <summary>
        /// Ids of the three enrolment-status rows in the first student lookup table. Basic uses
        /// OnRoll as pupil 7's status.
        /// </summary>
        public const int OnRoll = 1, Guest = 2, Future = 3;

        public static void Load()
        {
            SystemConfigurationCache.Populate(Tables.Make("locale_code, extended_region_code, edition_code, deemed_to_be_pru", Tables.Row("ENG", "ENG", "UKSEC", "F")));
            Cache.PopulateCurrentSchool(Tables.Make("school_id, school_name, lea_number", Tables.Row(1, "Hill School", "123")));
            Cache.PopulateSettings(Tables.Make("name, value"));
            Cache.PopulateProcesses(Tables.Make("process"));
            Cache.InformationDomains.Populate(Tables.Make("domain, view, update", Tables.Row(InformationDomainEnum.StudentMedicalDetails.ToString(), "T", "T")));
            DataTable roles = Tables.Make("lookup_value_id, code, description, active, role_bit", Tables.Row(91, "STUDENT", "Student", "T", 1), Tables.Row(92, "CONTACT", "Contact", "T", 2));
            // Person lookups are positional. The fourth table holds the M, F and U rows, and the
            // last holds the two roles with bits 1 and 2.
            LookupCache.PopulatePersonLookups(Set(Lookup("lookup_value_id"), Lookup("lookup_value_id"), Lookup("lookup_value_id"),
                Lookup("lookup_value_id", 71, "M", "Male", 72, "F", "Female", 73, "U", "Unknown"), Lookup("lookup_value_id", 82, "U", "Unknown"), roles));
            DataTable medicalEvents = Lookup("id", 61, "ASTH", "Asthma attack", 62, "FALL", "Fall");
            // Lookup builds only id, code and description, so the type column is added afterwards.
            // It points event 61 at 71 and event 62 at 72, which are the ILL and INJ ids in the
            // next table.
            medicalEvents.Columns.Add("medical_event_type_id", typeof(int));
            medicalEvents.Rows[0]["medical_event_type_id"] = 71;
            medicalEvents.Rows[1]["medical_event_type_id"] = 72;
            // Student lookups are positional too. The enrolment statuses come first, MUM and DAD
            // are used by relationship tests, and FT and PT (81, 82) are the employment types read
            // by CoreRecordTests.
            LookupCache.PopulateStudentLookups(Set(Lookup("id", OnRoll, "On Roll", "Current", Guest, "Guest", "Guest", Future, "Future", "Future"),
                Lookup("id"), Lookup("id"), Lookup("id"), Lookup("id"), Lookup("id", 11, "MUM", "Mother", 12, "DAD", "Father"), Lookup("id"),
                Lookup("id"), Lookup("id"), medicalEvents, Lookup("id", 71, "ILL", "Illness", 72, "INJ", "Injury"), Lookup("id"),
                Lookup("id", 81, "FT", "Full time", 82, "PT", "Part time"), Lookup("id"), Lookup("id"), Lookup("id")));
            DataSet groups = Set(Groups(), Groups(RegGroup7A, "7A", RegGroup7B, "7B"), Groups(YearGroup7, "Y7"), Groups(NCYear7, "7"));
            // Tables 4 to 19 are added, 16 in all. Only the one at index 7 holds rows,
            // WhiteBritish and Other, and the rest are empty.
            for (int i = 4; i < 20; i++)
                groups.Tables.Add(i == 7 ? Groups(WhiteBritish, "WBRI", Other, "OTH") : Groups());
            GroupCache.Populate(groups);
        }

        /// <summary>The pupils' cache: 59 tables, those the tests read filled.</summary>
        public static void LoadCache()
        {
            // Every slot starts as an empty table, so positions the tests don't fill are still
            // present.
            DataTable[] tables = new DataTable[59];
            for (int i = 0; i < tables.Length; i++)
                tables[i] = new DataTable();
            DataTable year = Tables.Make("event_instance_id, event_id, event_type_id, description, event_start, event_end",
                Tables.Row(1, 1, 1, "This year", DateTime.Today.AddMonths(-3), DateTime.Today.AddMonths(9)));
            tables[12] = Lookup("id", 6, "Y", "Agreed");
            tables[13] = year;
            // A clone has the same columns but no rows.
            tables[14] = year.Clone();
            // Day 1, month 9 sets 1 September as the date the NC-year age check is taken on.
            tables[26] = Tables.Make("nc_age_calculation_day, nc_age_calculation_month", Tables.Row(1, 9));
            // Ages 11 and 12 give StudentCache its MinAge and MaxAge, and the check matches each
            // age to its group.
            tables[27] = Tables.Make("age, base_group_id, code, description, active_state", Tables.Row(11, NCYear7, "7", "7", "A"), Tables.Row(12, 302, "8", "8", "A"));
            tables[31] = Tables.Make("base_group_id", Tables.Row(33));
            tables[34] = Lookup("id", 5, "AS", "Asylum seeker");
            tables[38] = Tables.Make("parental_addressee_format, contact_addressee_format", Tables.Row(true, false));
            tables[43] = Lookup("id", 14, "VIS", "Visual impairment");
            tables[45] = Lookup("lookup_value_id", 1, "W", "Wales", 2, "E", "England");
            tables[46] = Lookup("id", 4, "FOS", "Foster care");
            StudentCache.Populate(Set(tables));
        }

        /// <summary>A group result set from (id, code) pairs, the code standing for the description too.</summary>
        public static DataTable Groups(params object[] values)
        {
            // Make is given one row to build the columns from, and that row is then cleared. A
            // call with no values therefore returns the five columns and no rows.
            DataTable table = Tables.Make("base_group_id, code, description, active_state, base_group_type_id", Tables.Row(0, "", "", "A", 0));
            table.Rows.Clear();
            // Values come in id, code pairs, and an odd count reads past the end. Each row is
            // active with type 1.
            for (int i = 0; i < values.Length; i += 2)
                table.Rows.Add(values[i], values[i + 1], values[i + 1], "A", 1);
            return table;
        }

        /// <summary>A pupil's result set: 57 tables, the given ones at their positions, the others empty.</summary>
        public static DataTableCollection Pupil(params object[] positionsAndTables)
        {
            DataTable[] tables = new DataTable[57];
            // Each position must be below 57. A later pair for the same position replaces an
            // earlier one.
            for (int i = 0; i < positionsAndTables.Length; i += 2)
                tables[(int)positionsAndTables[i]] = (DataTable)positionsAndTables[i + 1];
            // Positions left unset become empty tables, so populating never meets a null table.
            return Set(Array.ConvertAll(tables, table => table ?? new DataTable())).Tables;
        }

        /// <summary>The basic row of pupil 7, admitted on the given date.</summary>
        public static DataTable Basic(DateTime admitted)
        {
            // The row carries pupil 7's basic details, including OnRoll as the enrolment status,
            // the date of birth 4 March 2012 and admission number 001234.
            return Tables.Make("ID, Surname, Forename, LegalSurname, Gender, DOB, DateOfAdmission, UPN, ULN, DFESEnrolmentStatus, AdmissionNumber, Salutation, Mail",
                Tables.Row(Pupil7, "Lee", "Ann", "Lee", "F", D(2012, 3, 4), admitted, "F000000000123", "", OnRoll, "001234", "Dear Mrs Lee", "T"));
        }

        /// <summary>Pupil 7 in 7A, year 7 and NC year 7 since admission, with the given extra tables.</summary>
        public static Student Loaded(params object[] positionsAndTables)
        {
            DateTime admitted = D(2019, 9, 1);
            DataTable groups = Tables.Make("group_type_code, base_group_id, base_group_type_id, start_date, end_date, code",
                Tables.Row("RegGrp", RegGroup7A, 1, admitted, DBNull.Value, "7A"), Tables.Row("YearGp", YearGroup7, 1, admitted, DBNull.Value, "Y7"),
                Tables.Row("NCYear", NCYear7, 1, admitted, DBNull.Value, "7"));
            object[] tables = new object[positionsAndTables.Length + 4];
            // The basic row goes to position 0 and the group memberships to position 19. The
            // caller's pairs follow, so a caller that names 0 or 19 replaces them.
            tables[0] = 0; tables[1] = Basic(admitted); tables[2] = 19; tables[3] = groups;
            positionsAndTables.CopyTo(tables, 4);
            Student pupil = new Student();
            pupil.Populate(Pupil(tables));
            return pupil;
        }

        /// <summary>A date-time attribute holding the date, or null.</summary>
        public static DateTimeAttribute At(DateTime? date)
        {
            DateTimeAttribute attribute = new DateTimeAttribute(InformationDomainEnum.Default);
            // With no date the attribute keeps its default, unset value.
            if (date.HasValue)
                attribute.Value = date.Value;
            return attribute;
        }
    }
}
