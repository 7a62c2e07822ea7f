using System.Data;


namespace SYMETRO.Entities
{
	/// <summary>
	/// Represents a collection of <see cref="TravellerDataSource"/> 
	/// instances.
	/// </summary>
	public class TravellerDataSources
		: ExtendedDataLookups
	{
		#region Constructors...

		/// <summary>
		/// Creates a new <see cref="TravellerDataSources"/> instance.
		/// </summary>
		/// <param name="table">A <see cref="DataTable"/> containing
		/// the data.</param>
		public TravellerDataSources( DataTable table )
		{
			// Wraps each row as a TravellerDataSource in table order; an empty table gives an
			// empty collection.
			foreach ( DataRow row in table.Rows )
			{
				this.Add( new TravellerDataSource( row ) );
			}
		}
		#endregion
	}
}
