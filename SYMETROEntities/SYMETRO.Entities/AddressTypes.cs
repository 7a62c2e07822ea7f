using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// AddressType class
    /// </summary>
    public class AddressTypes : AbstractCollection
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.AddressTypes"/> class.
		/// </summary>
        public AddressTypes()
            : base()
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.AddressTypes"/> class.
		/// </summary>
		/// <param name="rows">Database rows.</param>
        public AddressTypes(DataRowCollection rows)
        {
            // Each row becomes one AddressType, added in the order the rows arrive; an empty row
            // collection leaves this empty.
            foreach (DataRow row in rows)
                Add(new AddressType(row));
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.AddressTypes"/> class.
		/// </summary>
		/// <param name="table">Database table.</param>
        public AddressTypes(DataTable table)
        {
            foreach (DataRow row in table.Rows)
                Add(new AddressType(row));
        }

		/// <summary>
		/// Adds the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		new public void Add(AddressType item)
		{
			// Goes through the IIDCodeDescriptionEntity overload so that address types are stored
			// the same way as every other code lookup.
			Add(item as IIDCodeDescriptionEntity);
		}

    }
}
