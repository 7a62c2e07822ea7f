/*
 * Wraps one DataRow as an ExtendedDataLookup entry by passing it to the base constructor.
 */
using System.Data;

namespace SYMETRO.Entities
{
	public class APPlacementAssociation : ExtendedDataLookup
	{
		public APPlacementAssociation(DataRow row) : base(row)
		{}
	}
}
