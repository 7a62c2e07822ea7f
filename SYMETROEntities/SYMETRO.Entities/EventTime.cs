using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for EventTime.
	/// </summary>
	
	public class EventTime : ExtendedDataLookup
	{
		#region overloads
        /// <summary>
        /// All row binding is done by the ExtendedDataLookup base.
        /// </summary>
        public EventTime(DataRow row) : base(row) {}
		#endregion overloads
	}
}
