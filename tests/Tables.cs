using System.Data;

// The caches the entity tests fill are static and shared, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SYMETRO.Tests
{
    /// <summary>Builds result sets as the stored procedures return them.</summary>
    static class Tables
    {
        /// <summary>A table with the given columns (typed by the first value that is not DBNull) and rows.</summary>
        public static DataTable Make(string columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            string[] names = columns.Split(',');
            for (int i = 0; i < names.Length; i++)
            {
                System.Type type = typeof(object);
                foreach (object[] row in rows)
                {
                    if (row[i] != null && row[i] != System.DBNull.Value)
                    {
                        type = row[i].GetType();
                        break;
                    }
                }
                table.Columns.Add(names[i].Trim(), type);
            }
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        public static object[] Row(params object[] values)
        {
            return values;
        }

        /// <summary>A lookup result set from (id, code, description) triples, the id in the named column, all active.</summary>
        public static DataTable Lookup(string idColumn, params object[] values)
        {
            DataTable table = Make(idColumn + ", code, description, active", Row(0, "", "", "T"));
            table.Rows.Clear();
            for (int i = 0; i < values.Length; i += 3)
                table.Rows.Add(values[i], values[i + 1], values[i + 2], "T");
            return table;
        }

        public static DataSet Set(params DataTable[] tables)
        {
            DataSet data = new DataSet();
            foreach (DataTable table in tables)
                data.Tables.Add(table);
            return data;
        }

        public static System.DateTime D(int year, int month, int day)
        {
            return new System.DateTime(year, month, day);
        }
    }
}
