using System;
using System.Data;
using SYMETRO.Entities;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The result sets and lookups the tests of the pupil records (registration, history, leavers ...) share.</summary>
    static class BData
    {

        /// <summary>A lookup table (id, code, description, active) from (id, code, description) triples.</summary>
        public static DataTable Lookup(params object[] values)
        {
            return Tables.Lookup("id", values);
        }

        /// <summary>The group cache with year groups 7 and 8 (ids 71, 72) and registration groups 7A and 7B (ids 81, 82).</summary>
        public static void LoadGroups()
        {
            DataTable[] tables = new DataTable[20];
            for (int i = 0; i < tables.Length; i++)
                tables[i] = Groups();
            tables[1] = Groups(81, "7A", 82, "7B");
            tables[2] = Groups(71, "7", 72, "8");
            GroupCache.Populate(Set(tables));
        }

        static DataTable Groups(params object[] idsAndCodes)
        {
            DataTable table = Tables.Make("base_group_id, code, description, active_state, base_group_type_id", Tables.Row(0, "", "", "A", 0));
            table.Rows.Clear();
            for (int i = 0; i < idsAndCodes.Length; i += 2)
                table.Rows.Add(idsAndCodes[i], idsAndCodes[i + 1], "Group " + idsAndCodes[i + 1], "A", 1);
            return table;
        }

        /// <summary>
        /// The pupil cache: exclusion reasons (PA), types (F) and sessions (AM, PM), the academic year and
        /// term 2019/20, PLASC class types and PRU provider statuses (N, R), traveller types (G, T) and
        /// sources (P, S), learner support codes (L1), service children concerns (Y, N), young carer
        /// identifiers (SCH); the other lists empty.
        /// </summary>
        public static void LoadStudentCache()
        {
            DataTable[] tables = new DataTable[59];
            for (int i = 0; i < tables.Length; i++)
                tables[i] = Lookup();
            tables[9] = Lookup(91, "PA", "Physical assault");
            tables[10] = Lookup(101, "F", "Fixed term");
            tables[11] = Lookup(111, "AM", "Morning", 112, "PM", "Afternoon");
            tables[13] = Tables.Make("event_instance_id, event_start, event_end", Tables.Row(1, D(2019, 9, 1), D(2020, 8, 31)));
            tables[14] = tables[13].Copy();
            tables[28] = Lookup(281, "N", "Nursery", 282, "R", "Reception");
            tables[35] = Lookup(351, "G", "Gypsy", 352, "T", "Showman");
            tables[36] = Lookup(361, "P", "Parent", 362, "S", "School");
            tables[42] = tables[28].Copy();
            tables[44] = Lookup(441, "L1", "Learner support");
            tables[56] = Lookup(561, "Y", "Yes", 562, "N", "No");
            tables[58] = Lookup(581, "SCH", "School");
            StudentCache.Populate(Set(tables));
        }

        /// <summary>
        /// The pupil lookups: enrolment statuses (C on roll, M main, S subsidiary, G guest), leaving
        /// reasons, destinations (TT: to another school of ours), withdrawal reasons, relation types,
        /// medical conditions.
        /// </summary>
        public static void LoadStudentLookups()
        {
            DataTable[] tables = new DataTable[16];
            for (int i = 0; i < tables.Length; i++)
                tables[i] = Lookup();
            tables[0] = Lookup(1, "C", "On roll", 2, "M", "Main", 3, "S", "Subsidiary", 4, "G", "Guest");
            tables[1] = Lookup(11, "MOV", "Moved away", 12, "END", "End of school");
            tables[2] = Lookup(21, "TT", "Another school here", 22, "FE", "College");
            tables[4] = Lookup(41, "W1", "Withdrawn");
            tables[5] = Lookup(51, "MUM", "Mother", 52, "DAD", "Father");
            tables[8] = Lookup(81, "ASTH", "Asthma", 82, "DIAB", "Diabetes");
            LookupCache.PopulateStudentLookups(Set(tables));
        }
    }
}
