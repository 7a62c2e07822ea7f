/*
 * Traveller-type lookup entry whose values all come from the base row constructor.
 */
namespace SYMETRO.Entities
{
	public class TravellerType : ExtendedDataLookup
	{
        public TravellerType(System.Data.DataRow row)
            : base(row)
        {
        }
	}
}
