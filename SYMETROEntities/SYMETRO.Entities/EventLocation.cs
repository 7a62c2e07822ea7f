using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for EventLocation.
	/// </summary>
	
	public class EventLocation : ExtendedDataLookup
	{
		#region overloads
        /// <summary>
        /// All row binding is done by the ExtendedDataLookup base.
        /// </summary>
        public EventLocation(DataRow row) : base(row) {}
		#endregion overloads
	}
}
