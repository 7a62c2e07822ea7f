/*
 * Lookup collection that wraps each DataTable row in a WalesWelshDataSource entry and adds it to
 * the collection.
 */
namespace SYMETRO.Entities
{
	public class WalesWelshDataSources : ExtendedDataLookups
	{
		public WalesWelshDataSources(System.Data.DataTable table)
		{
            foreach (System.Data.DataRow row in table.Rows)
            {
                Add(new WalesWelshDataSource(row));
            }
		}
	}
}
