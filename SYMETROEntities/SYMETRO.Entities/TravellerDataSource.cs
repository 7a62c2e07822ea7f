using System.Data;
using SYMETRO;


namespace SYMETRO.Entities
{
	/// <summary>
	/// Adds no members; it only gives the base lookup row its own type.
	/// </summary>
	public class TravellerDataSource
		: ExtendedDataLookup
	{
		#region Constructors...

		/// <summary>
		/// Creates a new <see cref="TravellerDataSource"/> instance.
		/// </summary>
		/// <param name="row">A <see cref="DataRow"/> 
		/// containing the data.</param>
		public TravellerDataSource( DataRow row )
			: base( row )
		{
		}

		#endregion
	}
}
