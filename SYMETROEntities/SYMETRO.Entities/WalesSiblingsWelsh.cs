/*
 * Lookup entry whose values are all read from a DataRow by the base constructor.
 */
namespace SYMETRO.Entities
{
	public class WalesSiblingsWelsh : ExtendedDataLookup
	{
		public WalesSiblingsWelsh(System.Data.DataRow row)
			: base( row )
		{}
	}
}
