/*
 * Builds an ExtendedDataLookups collection holding one APPlacementSetting per table row, in row
 * order.
 */
using System.Data;

namespace SYMETRO.Entities
{
	public class APPlacementSettings : ExtendedDataLookups
	{
		public APPlacementSettings(DataTable table)
		{
			foreach(DataRow row in table.Rows)
			{
				this.Add(new APPlacementSetting(row));
			}
		}
	}
}
