using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Encapsulates an Occupation that could be looked up from the database
    /// </summary>
    public class Occupation: AbstractDataLookup
	{
        /// <summary>
        /// Lookup type key this class answers to; keep it equal to the code the lookup rows are
        /// stored under.
        /// </summary>
        public static string LookupTypeCode = "OCCUPATION";

        /// <summary>
        /// Construct an Occupation object from the passed in data row
        /// </summary>
        /// <param name="row">Row to base the occupation on</param>
        public Occupation(DataRow row)
        {
            // Binds each column into the attribute objects the base lookup class owns. The column
            // names must match the lookup query's result set.
            SqlBinding.BindAttribute(row, "lookup_value_id", id);
            SqlBinding.BindAttribute(row, "code", code);
            SqlBinding.BindAttribute(row, "description", description);
            SqlBinding.BindAttribute(row, "active", active);
        }

    } //end of class Occupation

    /// <summary>
    /// A generic collection of Occupation objects
    /// </summary>
    public class Occupations : AbstractCollection
    {
        /// <summary>
        /// Constructs an Occupation collection from the passed in data row collection
        /// </summary>
        /// <param name="table">DataTable object that provids the data</param>
        public Occupations(DataTable table)
        {
            // One Occupation per row, in table order. An empty table gives an empty collection.
            foreach (DataRow row in table.Rows)
            {
                base.Add(new Occupation(row));
            }
        }
    } //end of class Occupations
}
