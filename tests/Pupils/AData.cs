using System;
using System.Data;
using SYMETRO.Entities;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The pupil lookups and caches the placement, exclusion, import and premium tests share.</summary>
    static class AData
    {
        public const int ExclusionReasons = 9, ExclusionTypes = 10, ExclusionSessions = 11, AcademicYears = 13, Terms = 14;

        /// <summary>A lookup result set (id, code, description, active) from (id, code, description) triples.</summary>
        public static DataTable Lookup(params object[] values)
        {
            return Tables.Lookup("id", values);
        }

        /// <summary>Fills the student cache from its 59 result sets: the given ones at their positions, the others empty.</summary>
        public static void Students(params object[] positionsAndTables)
        {
            DataTable[] tables = new DataTable[59];
            for (int i = 0; i < positionsAndTables.Length; i += 2)
                tables[(int)positionsAndTables[i]] = (DataTable)positionsAndTables[i + 1];
            tables[Terms] = tables[Terms] ?? Events();
            DataSet data = new DataSet();
            foreach (DataTable table in tables)
                data.Tables.Add(table ?? new DataTable());
            StudentCache.Populate(data);
        }

        /// <summary>Academic years 2022/23 and 2023/24, their terms, and the exclusion lookups.</summary>
        public static void Exclusions()
        {
            Cache.PopulateUserInterfaceLabels(Tables.Make("label, text"));
            SystemConfigurationCache.LocaleCode = string.Empty;
            Students(AcademicYears, Events(Tables.Row(1, "2022/2023", D(2022, 9, 1), D(2023, 8, 31)), Tables.Row(2, "2023/2024", D(2023, 9, 1), D(2024, 8, 31))),
                Terms, Events(Tables.Row(3, "Autumn 2023", D(2023, 9, 1), D(2023, 12, 20)), Tables.Row(4, "Spring 2024", D(2024, 1, 8), D(2024, 3, 28))),
                ExclusionTypes, Lookup(1, "PERM", "Permanent", 2, "FIXD", "Fixed", 3, "RFIX", "Reinstated fixed"),
                ExclusionReasons, Lookup(1, "PA", "Assault"),
                ExclusionSessions, Lookup(1, "AM", "Morning", 2, "PM", "Afternoon"),
                8, Lookup(1, "REIN", "Reinstated"));
        }

        /// <summary>Event instances (id, description, start, end) as the academic year and term result sets.</summary>
        public static DataTable Events(params object[][] rows)
        {
            return Tables.Make("event_instance_id, description, event_start, event_end", rows);
        }

        /// <summary>Registration groups 7B (11) and 7C (12), house Red (21).</summary>
        public static void Groups()
        {
            DataTable[] tables = new DataTable[20];
            tables[0] = Tables.Make("base_group_id, code, description, active_state", Tables.Row(21, "R", "Red", "A"));
            tables[1] = Tables.Make("base_group_id, code, description, active_state", Tables.Row(11, "7B", "7B", "A"), Tables.Row(12, "7C", "7C", "A"));
            DataSet data = new DataSet();
            foreach (DataTable table in tables)
                data.Tables.Add(table ?? new DataTable());
            GroupCache.Populate(data);
        }
    }
}
