/*
 * Yes/no lookup entry whose values are all read from a DataRow by the base constructor.
 */
namespace SYMETRO.Entities
{
	public class YesNoStatusIndicator : ExtendedDataLookup
    {
        public YesNoStatusIndicator(System.Data.DataRow row)
            : base(row)
        {
        }
	}
}
