/*
 * Lookup entry whose values are all read from a DataRow by the base constructor.
 */
namespace SYMETRO.Entities
{
	public class WalesParentsWelsh : ExtendedDataLookup
	{
		public WalesParentsWelsh(System.Data.DataRow row)
			: base( row )
		{}
	}
}
