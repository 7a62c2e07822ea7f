/*
 * Lookup collection that wraps each DataTable row in a WalesHomeWelsh entry and adds it.
 */
namespace SYMETRO.Entities
{
	public class WalesHomeWelshs : ExtendedDataLookups
	{
		public WalesHomeWelshs(System.Data.DataTable table)
		{
            foreach (System.Data.DataRow row in table.Rows)
            {
                Add(new WalesHomeWelsh(row));
            }
		}
	}
}
