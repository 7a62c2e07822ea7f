using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Address Summary class
	/// </summary>
	public class AddressSummary : Person
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.AddressSummary"/> class.
		/// </summary>
		public AddressSummary() : base() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.AddressSummary"/> class.
		/// </summary>
		/// <param name="row">The database row.</param>
		public AddressSummary( DataRow row ) : this()
		{
			// Runs after the base constructor, so the Person fields are already set up before the
			// row is read.
			Load( row );
		}

		/// <summary>
		/// Gets the AddressAttribute.
		/// </summary>
		/// <value>The AddressAttribute.</value>
		public StringAttribute AddressAttribute
		{
			get{ return address; }
		}
		/// <summary>
		/// The summary address is capped at 40 characters, the same as a single Address line.
		/// </summary>
		private StringAttribute address = new StringAttribute(0, 40, default( InformationDomainEnum ));

		/// <summary>
		/// Gets or sets the Address.
		/// </summary>
		/// <value>The Address.</value>
		public string Address
		{
			get{ return address.Value; }
			set{ address.Value = value; }
		}

		/// <summary>
		/// Loads the specified row.
		/// </summary>
		/// <param name="row">The database row.</param>
		public virtual void Load( DataRow row )
		{
			// The Person columns are populated first; the Main_address column is bound after them.
			doPopulate(row);
			SqlBinding.BindAttribute( row, "Main_address", address );
		}
	}

	/// <summary>
	/// AddressSummaries class.
	/// </summary>
	public class AddressSummarys : System.Collections.ArrayList
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.AddressSummarys"/> class.
		/// </summary>
		public AddressSummarys() : base()
		{
		}

		/// <summary>
		/// Add the specified item.
		/// </summary>
		/// <param name="a">AddressSummary.</param>
        new public int Add(AddressSummary a)
        {
            // Accepts only AddressSummary items through this overload, but base ArrayList members
            // can still add other types.
            return base.Add(a);
        }
	
    }
}
