/*
 * Lookup collection that wraps each DataTable row in a WalesTaughtWelsh entry and adds it.
 */
namespace SYMETRO.Entities
{
	public class WalesTaughtWelshs : ExtendedDataLookups
	{
		public WalesTaughtWelshs(System.Data.DataTable table)
		{
            foreach (System.Data.DataRow row in table.Rows)
            {
                Add(new WalesTaughtWelsh(row));
            }
		}
	}
}
