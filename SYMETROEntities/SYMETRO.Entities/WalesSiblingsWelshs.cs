/*
 * Lookup collection that wraps each DataTable row in a WalesSiblingsWelsh entry and adds it.
 */
namespace SYMETRO.Entities
{
	public class WalesSiblingsWelshs : ExtendedDataLookups
	{
		public WalesSiblingsWelshs(System.Data.DataTable table)
		{
            foreach (System.Data.DataRow row in table.Rows)
            {
                Add(new WalesSiblingsWelsh(row));
            }
		}
	}
}
