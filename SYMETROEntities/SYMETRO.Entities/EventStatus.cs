using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for EventStatus.
	/// </summary>
	
	public class EventStatus : ExtendedDataLookup
	{
		#region overloads
        /// <summary>
        /// All row binding is done by the ExtendedDataLookup base.
        /// </summary>
        public EventStatus(DataRow row) : base(row) {}
		#endregion overloads
	}
}
