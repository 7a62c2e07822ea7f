/*
 * Holds one doctor's surgery record: an integer agent id, string attributes for surgery name,
 * telephone, fax, email and web address, a PersonSummary for the doctor and an Address for the
 * surgery. The DataRow constructor binds each attribute from a named column. It then builds the
 * doctor and the address from that same row. Both constructors create the attribute collection
 * from this instance, and SetReadOnly works through that collection. ID and Description are
 * aliases that read and write the agent id and the surgery name.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Student DoctorSurgeryLink entity.
	/// </summary>
	public class DoctorSurgeryLink : IIDEntity
	{
		#region Declarations

		/// <summary>
		/// Both constructors create a PersonSummary here, so it is non-null until the Doctor setter
		/// stores something else.
		/// </summary>
		protected PersonSummary doctor;

		protected Address surgeryAddress;

		/// <summary>
		/// Built from this instance in both constructors; SetReadOnly and the Attributes property
		/// both work through it.
		/// </summary>
		protected AttributesCollection attributes;

		/// <summary>
		/// Acts as the key: AgentId and ID both read and write this one attribute.
		/// </summary>
		protected IntegerAttribute agentId = new IntegerAttribute(InformationDomainEnum.NotDefined);

		/// <summary>
		/// Loaded from the agency_name column, not a surgery_name column, and also exposed as
		/// Description.
		/// </summary>
		protected StringAttribute surgeryName = new StringAttribute(true, InformationDomainEnum.NotDefined);

		protected StringAttribute telephone = new StringAttribute(true, InformationDomainEnum.NotDefined);

		protected StringAttribute fax = new StringAttribute(true, InformationDomainEnum.NotDefined);

		protected StringAttribute emailaddress = new StringAttribute(true, InformationDomainEnum.NotDefined);

		protected StringAttribute webaddress = new StringAttribute(true, InformationDomainEnum.NotDefined);
		#endregion

		#region Constructors

		public DoctorSurgeryLink()
		{
			attributes = new AttributesCollection(this);
			doctor = new PersonSummary();
			surgeryAddress = new Address();
		}

		#endregion

		#region Constructors.Data

		/// <summary>
		/// Create a new instance of a Doctor/medical agent.
		/// </summary>
		public DoctorSurgeryLink(DataRow row)
		{
			attributes = new AttributesCollection(this); 
			// be aware of peculiar column and attribute mapping - don't just use standard prefixes/attribute names
			SqlBinding.BindAttribute(row, "agent_id", agentId);
			SqlBinding.BindAttribute(row, "agency_name", surgeryName);
			SqlBinding.BindAttribute(row, "telephone", telephone);
			SqlBinding.BindAttribute(row, "fax", fax);
			SqlBinding.BindAttribute(row, "emailaddress", emailaddress);
			SqlBinding.BindAttribute(row, "webaddress", webaddress);
			// The doctor and address take their values from the same row as the agent columns
			// above, so one query result must supply all three.
			doctor = new PersonSummary(row);
			surgeryAddress = new Address(row);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Only the members of the attribute collection are locked; the Doctor and SurgeryAddress
		/// setters replace plain fields and are not affected by this loop.
		/// </summary>
		public void SetReadOnly() {
			foreach (AbstractAttribute aa in attributes) aa.ReadOnly = true;
		}
		#endregion
		
		#region Properties

		#region Attribute (Fields)

		#region Identity
		/// <summary>
		/// Key to table - all instances of this and derived classes relate to same table.
		/// </summary>
		public IntegerAttribute AgentIdAttribute { get { return agentId; } }
		public StringAttribute SurgeryNameAttribute { get { return surgeryName; } }
		public StringAttribute TelephoneAttribute { get { return telephone; } }
		public StringAttribute FaxAttribute { get { return fax; } }
		public StringAttribute EmailAddressAttribute { get { return emailaddress; } }
		public StringAttribute WebAddressAttribute { get { return webaddress; } }
		#endregion

		#endregion

		#region Attribute collection
		public AttributesCollection Attributes {get { return attributes; }}
		#endregion

		#region References
		public PersonSummary Doctor
		{
			get { return doctor; }
			set { doctor = value; }
		}
		#endregion

		#region Simple types
		/// <summary>
		/// Key to table - all instances of this and derived classes relate to same table.
		/// </summary>
		public int AgentId
		{
			get { return agentId.Value; }
			set { agentId.Value = value; }
		}

		public string SurgeryName
		{
			get { return surgeryName.Value; }
			set { surgeryName.Value = value; }
		}

		public string Telephone
		{
			get { return telephone.Value; }
			set { telephone.Value = value; }
		}

		public string Fax
		{
			get { return fax.Value; }
			set { fax.Value = value; }
		}

		public string EmailAddress
		{
			get { return emailaddress.Value; }
			set { emailaddress.Value = value; }
		}

		public string WebAddress
		{
			get { return webaddress.Value; }
			set { webaddress.Value = value; }
		}

		#endregion
		#region References.Complex
		public Address SurgeryAddress
		{
			get { return surgeryAddress; }
			set { surgeryAddress = value; }
		}
		#endregion		
		#region IIDCodeDescription
		/// <summary>
		/// Setting ID = 5 sets AgentId, and so agentId.Value, to 5; Description likewise passes
		/// straight through to SurgeryName.
		/// </summary>
		public int ID {get {return AgentId;} set{AgentId = value;}}
		public string Description {get {return SurgeryName;}set{SurgeryName = value;}}
		#endregion
		#endregion
	}
}
