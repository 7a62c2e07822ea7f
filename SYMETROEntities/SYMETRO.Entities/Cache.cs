using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// What the program holds for the session: the database's date limits, the user interface's labels,
	/// the current user and school, and the lookups the start loads.
	/// </summary>
	public static partial class Cache
	{
		/// <summary>The earliest date the database holds (SQL Server datetime).</summary>
		public static readonly DateTime DBMinDate = new DateTime(1753, 1, 1);

		/// <summary>The latest date the database holds.</summary>
		public static readonly DateTime DBMaxDate = new DateTime(9999, 12, 31);
	}
}
