#region Using directives


#endregion

namespace SYMETRO.Entities
{
	/// <summary>
	/// EMailMainCollection
	/// </summary>
	public class EMailMainCollection: AbstractCollection
	{
		/// <summary>
		/// One shared instance is created once per type load. All e-mail main values point at these
		/// same two entries.
		/// </summary>
		private static EMailMainCollection values = new EMailMainCollection();

		/// <summary>
		/// Initializes a new instance of the <see cref="EMailMainCollection"/> class. 
		/// Collection of email main values
		/// </summary>
		private EMailMainCollection()
		{
			base.Add( new CodeDescriptionEntity(1, "T", "Yes"));
			base.Add( new CodeDescriptionEntity(2, "F", "No"));
		}

		/// <summary>
		/// Gets the values.
		/// </summary>
		/// <returns></returns>
		public static AbstractCollection GetValues()
		{
			return values;
		}

		/// <summary>
		/// Gets the main.
		/// </summary>
		/// <returns></returns>
		internal static IIDCodeDescriptionEntity GetMain()
		{
			// GetMain and GetSecondary depend on the insertion order: index 0 is "T"/Yes and index
			// 1 is "F"/No.
			return values.ItemByIndex(0);
		}

		/// <summary>
		/// Gets the secondary.
		/// </summary>
		/// <returns></returns>
		internal static IIDCodeDescriptionEntity GetSecondary()
		{
			return values.ItemByIndex(1);
		}
	}
}
