/*
 * Holds one student address as a set of typed attributes (residence and person IDs, address type
 * and description, start and end dates), plus an attached Address and an edit status. A new record
 * is built from a student ID. A stored record is built from a DataRow: SqlBinding fills each
 * attribute by column name, and the change flags are then cleared. Assign copies values from
 * another record, and Valid rebuilds ValidationErrors from the attribute checks.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
  // *****************************
  // SECTION: Student Addrress
  // *****************************

	[Serializable]
	public class StudentAddress : EntityAttribute
	{
    // ************ Protected Members **************
		protected IntegerAttribute residenceID = new IntegerAttribute(InformationDomainEnum.StudentDomain);
		protected IntegerAttribute personID = new IntegerAttribute(InformationDomainEnum.StudentDomain);
		protected StringAttribute addressType = new StringAttribute(0, 2, InformationDomainEnum.StudentDomain);
		protected DateTimeAttribute startDate = new DateTimeAttribute(DateTime.MinValue, DateTime.MaxValue, InformationDomainEnum.StudentDomain);
		protected DateTimeAttribute endDate = new DateTimeAttribute(DateTime.MinValue, DateTime.MaxValue, InformationDomainEnum.StudentDomain);
		protected StringAttribute addressTypeDesc = new StringAttribute(0, 32, InformationDomainEnum.StudentDomain);
    /// <summary>
    /// A plain field, not an attribute, and neither constructor sets it, so it holds the enum's
    /// default value until assigned.
    /// </summary>
    private StudentAddressStatus status;

    // ************ Public Members ***************
    // This is a shortcut (read-only) to the protected "residenceID" attribute
    public IntegerAttribute ResidenceIDAttribute {get {return residenceID;}}
    public IntegerAttribute PersonIDAttribute {get {return personID;}}
    public DateTimeAttribute StartDateAttribute {get {return startDate;}}
    public DateTimeAttribute EndDateAttribute {get {return endDate;}}
    public StringAttribute AddressTypeAttribute {get {return addressType;}}
    public StringAttribute AddressTypeDescAttribute {get {return addressTypeDesc;}}

    public StudentAddressStatus Status 	{	get {	return status;} set	{ status = value; }}
    // This is a shortcut (read-only) to the value of the protected "residenceID" attribute
		public int ResidenceID {get {return residenceID.Value;}}
		public int PersonID	{	get	{return personID.Value;}	set	{personID.Value = value;}	}
    public DateTime StartDate {get {return startDate.Value;} set {startDate.Value = value;}}
    public DateTime EndDate {get {return endDate.Value;} set {endDate.Value = value;}}
    public String AddressType {get {return addressType.Value;} set {addressType.Value = value;}}
    public String AddressTypeDesc	{get {return addressTypeDesc.Value;}set {addressTypeDesc.Value = value;}}
		public ValidationErrors ValidationErrors = new ValidationErrors();
		protected Address address;
		public Address Address 	{	get {	return address;}set	{ address = value; }}
		
		// ************ Constructors ***************

    public StudentAddress(int studentID):base(InformationDomainEnum.StudentAddressDomain)
    {
			// Both constructors create the collection first, because Assign and the Attributes
			// property read it without a null check.
			this.attributes = new AttributesCollection(this);
			this.address = new Address();
      // Only the person ID is filled; the dates, type and description keep their initial values
      // until they are set.
      this.PersonID = studentID;
    }

    public StudentAddress(DataRow thisRow):base(InformationDomainEnum.StudentAddressDomain)
    {
      this.attributes = new AttributesCollection(this);
      // Address type and its description are both bound from the row.
      SqlBinding.BindAttribute(thisRow, "residence_id", this.ResidenceIDAttribute);
      SqlBinding.BindAttribute(thisRow, "person_id", this.PersonIDAttribute);
      SqlBinding.BindAttribute(thisRow, "start_date", this.StartDateAttribute);
      SqlBinding.BindAttribute(thisRow, "end_date", this.EndDateAttribute);
      SqlBinding.BindAttribute(thisRow, "address_type", this.AddressTypeAttribute);
      SqlBinding.BindAttribute(thisRow, "address_type_desc", this.AddressTypeDescAttribute);
      // The Address is read from the same row, so the row must carry the address columns as well
      // as the ones bound above.
      this.address = new Address(thisRow);
			
      // Go through all PUBLIC fields in this class and set them to flags to indicate
      // no changes have been made.
      AbstractAttribute.ClearChangeFlags(this);
    }
    
    public virtual void Assign(StudentAddress copyThis)
    {
      this.Attributes.CloneValues(copyThis.Attributes);
      // Takes over copyThis's address as it stands instead of building a new Address.
      address = copyThis.address;
    }

		private AttributesCollection attributes;
		public AttributesCollection Attributes {get {return attributes;}}
    public override bool Valid()
    {
      // Clearing first keeps errors from an earlier call out of this result.
      this.ValidationErrors.Clear();
      return (AbstractAttribute.Valid(this, ValidationErrors));
    }
	}
}
