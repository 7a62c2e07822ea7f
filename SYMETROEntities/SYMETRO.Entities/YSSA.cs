/*
 * Yssa lookup entry whose values are all read from a DataRow by the base constructor.
 */
namespace SYMETRO.Entities
{
	public class Yssa : ExtendedDataLookup
	{
		public Yssa(System.Data.DataRow row)
			: base( row )
		{}
	}
}
