namespace SYMETRO.Entities
{
    /// <summary>
    /// AddressValidatedCollection class.
    /// </summary>
	public class AddressValidatedCollection : AbstractCollection
	{
        /// <summary>
        /// A single shared instance, so GetValues always hands back the same three entries: F "No",
        /// S "Star" and T "Yes".
        /// </summary>
        private static AddressValidatedCollection values = new AddressValidatedCollection();
		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.AddressValidatedCollection"/> class.
		/// </summary>
		public AddressValidatedCollection()
		{
			((IIDCodeDescriptionEntityCollection)this).Add( new CodeDescriptionEntity( 0, "F", "No" ));
			((IIDCodeDescriptionEntityCollection)this).Add( new CodeDescriptionEntity( 1, "S", "Star" ));
			((IIDCodeDescriptionEntityCollection)this).Add( new CodeDescriptionEntity( 2, "T", "Yes" ));
		}

        /// <summary>
        /// Method used to return an AbstractCollection of AddressValidatedCollections.
        /// </summary>
        /// <returns>AbstractCollection.</returns>
        public static AbstractCollection GetValues()
        {
            // Callers share this one collection, so anything added to it is seen by every Address.
            return values;
        }
    }
}
