/*
 * Keeps two stored yes/no settings, one for parental and one for contact addressee format, each in
 * a BoolAttribute that tracks null state and changes. doPopulate reads both from a DataRow, Assign
 * copies them from another instance, and Changed and ClearChangeFlags report and reset edits. The
 * obsolete Addresseeformat members read and write the same parental attribute as the Parental
 * members, so a value set through either is seen by both.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
	public class AddresseeDefaultFormat
	{
		private BoolAttribute parentaladdresseeformat = new BoolAttribute(InformationDomainEnum.StoredPeopleAttribute);
		private BoolAttribute contactaddresseeformat = new BoolAttribute(InformationDomainEnum.StoredPeopleAttribute);
		
		public AddresseeDefaultFormat()
		{ }

		[Obsolete("Use the ParentalAddresseeformat attribute instead of this.")]
	    public BoolAttribute AddresseeformatAttribute
	    {
			get
			{
				return this.parentaladdresseeformat;
			}
		}

		public BoolAttribute ParentalAddresseeformatAttribute
		{
			get
			{
				return this.parentaladdresseeformat;
			}
		}
		
		public BoolAttribute ContactAddresseeformatAttribute
		{
			get
			{
				return this.contactaddresseeformat;
			}
		}

		[Obsolete("Use the ParentalAddresseeformat property instead of this.")]
		public bool Addresseeformat
		{
			get
			{
				return this.parentaladdresseeformat.Value;
			}
			set
			{
				this.parentaladdresseeformat.Value = value;
			}
		}

		public bool ParentalAddresseeformat
		{
			get
			{
				return this.parentaladdresseeformat.Value;
			}
			set
			{
				this.parentaladdresseeformat.Value = value;
			}
		}
		
		public bool ContactAddresseeformat
		{
			get
			{
				return this.contactaddresseeformat.Value;
			}
			set
			{
				this.contactaddresseeformat.Value = value;
			}
		}

		public void doPopulate(System.Data.DataRow row)
		{
			SqlBinding.BindAttribute(row, "parental_addressee_format_type", this.parentaladdresseeformat);
			SqlBinding.BindAttribute(row, "contact_addressee_format_type", this.contactaddresseeformat);
		}
		
		public void Assign(AddresseeDefaultFormat format)
		{
			// IsNull is set after Value so the final null state matches the source whatever
			// setting Value does to it.
			this.parentaladdresseeformat.Value = format.parentaladdresseeformat.Value;
			this.parentaladdresseeformat.IsNull = format.parentaladdresseeformat.IsNull;
			this.contactaddresseeformat.Value = format.contactaddresseeformat.Value;
			this.contactaddresseeformat.IsNull = format.contactaddresseeformat.IsNull;
		}

		public bool Changed()
		{
			// The two per-attribute checks run only if the object-level AbstractAttribute check
			// finds no change, because || stops at the first true.
			return AbstractAttribute.Changed(this) || this.parentaladdresseeformat.Changed() || this.contactaddresseeformat.Changed();
		}

		public void ClearChangeFlags()
		{
			this.parentaladdresseeformat.ClearChangeFlag();
			this.contactaddresseeformat.ClearChangeFlag();
		}
	}
}
