using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// AddressType class
    /// </summary>
    public class AddressType : AbstractDataLookup, IIDCodeDescriptionInactiveEntity, IIDCodeDescriptionEntity
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.AddressType"/> class.
		/// </summary>
		/// <param name="datarow">The datarow.</param>
        public AddressType(DataRow datarow)
        {
            // Binds the lookup_value_id column into the inherited id attribute, so the lookup's ID
            // comes from that column.
            SqlBinding.BindAttribute(datarow, "lookup_value_id", id);
            SqlBinding.BindAttribute(datarow, "code", code);
            SqlBinding.BindAttribute(datarow, "description", description);
            SqlBinding.BindAttribute(datarow, "active", active);
        }
    }
}
