/*
 * Lookup collection built with one TravellerType entry for each DataTable row.
 */
namespace SYMETRO.Entities
{
	public class TravellerTypes : ExtendedDataLookups
	{
		public TravellerTypes(System.Data.DataTable table)
		{
			foreach(System.Data.DataRow row in table.Rows)
			{
				Add( new TravellerType(row) );
			}
		}
	}
}
