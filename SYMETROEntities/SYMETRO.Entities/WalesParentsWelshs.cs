/*
 * Lookup collection that wraps each DataTable row in a WalesParentsWelsh entry and adds it.
 */
namespace SYMETRO.Entities
{
	public class WalesParentsWelshs : ExtendedDataLookups
	{
		public WalesParentsWelshs(System.Data.DataTable table)
		{
            foreach (System.Data.DataRow row in table.Rows)
            {
                Add(new WalesParentsWelsh(row));
            }
		}
	}
}
