using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using SYMETRO.CachedLookups;


namespace SYMETRO.Entities
{
	/// <summary>
	/// Entity Map class for the <c>PreviousAddress</c> entity.
	/// </summary>
	public class PreviousAddress : Address
	{
		/// <summary>
		/// The <c>personID</c> attribute. Implements the person_id column.
		/// </summary>
		private IntegerAttribute personID = new IntegerAttribute(InformationDomainEnum.View);
		/// <summary>
		/// The <c>residenceID</c> attribute. Implements the residence_id column.
		/// </summary>
		private IntegerAttribute residenceID = new IntegerAttribute(InformationDomainEnum.View);
		/// <summary>
		/// The <c>startDate</c> attribute. Implements the start_date column.
		/// </summary>
		private DateTimeAttribute startDate = new DateTimeAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.View);
		/// <summary>
		/// The <c>endDate</c> attribute. Implements the end_date column.
		/// </summary>
		private DateTimeAttribute endDate = new DateTimeAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.View);
		/// <summary>
		/// The <c>addressType</c> attribute. Implements the address_type column.
		/// </summary>
		private EntityAttribute addressType = new EntityAttribute(InformationDomainEnum.View, new AbstractCollectionReference(PersonCache.GetAddressTypes));

		/// <summary>
		/// Default constructor (uninitialised <c>PreviousAddress</c>).
		/// </summary>
		public PreviousAddress(): base()
		{
		}

		/// <summary>
		/// Constructor (initialised <c>PreviousAddress</c>).
		/// </summary>
		public PreviousAddress(DataRow dataRow, DataColumnCollection dataColumns): this()
		{
			// Populates from the row and then the columns; the attributes still have View as their
			// domain at this point.
			Populate(dataRow, dataColumns);
		}

		/// <summary>
		/// Constructor (initialised <c>PreviousAddress</c>).
		/// </summary>
        /// <param name="infoDomain">sets information domain of all attributes</param>
		public PreviousAddress(InformationDomainEnum infoDomain, DataRow dataRow, DataColumnCollection dataColumns): this(dataRow, dataColumns)
		{
            // The domain is set after populating; the chained constructor has already loaded and
            // cleared change flags.
            personID.InformationDomain = infoDomain;
            residenceID.InformationDomain = infoDomain;
            startDate.InformationDomain = infoDomain;
            endDate.InformationDomain = infoDomain;
            addressType.InformationDomain = infoDomain;
		}

		/// <summary>
		/// The <c>personID</c> attribute that exposes the internal attribute.
		/// </summary>
		public IntegerAttribute PersonIDAttribute
		{
			get { return personID; }
		}

		/// <summary>
		/// The <c>residenceID</c> attribute that exposes the internal attribute.
		/// </summary>
		public IntegerAttribute ResidenceIDAttribute
		{
			get { return residenceID; }
		}

		/// <summary>
		/// The <c>startDateAttribute</c> attribute that exposes the internal attribute.
		/// </summary>
		public DateTimeAttribute StartDateAttribute
		{
			get { return startDate; }
		}

		/// <summary>
		/// The <c>endDateAttribute</c> attribute that exposes the internal attribute.
		/// </summary>
		public DateTimeAttribute EndDateAttribute
		{
			get { return endDate; }
		}

		/// <summary>
		/// The <c>addressTypeAttribute</c> attribute that exposes the internal attribute.
		/// </summary>
		public EntityAttribute AddressTypeAttribute
		{
			get { return addressType; }
		}

		/// <summary>
		/// The <c>PersonID</c> property that exposes the internal attribute value.
		/// Indicates an individual.
		/// </summary>
		public int PersonID
		{
			get { return personID.Value; }
			set { personID.Value = value; }
		}

		/// <summary>
		/// The <c>ResidenceID</c> property that exposes the internal attribute value.
		/// Indicates an address.
		/// </summary>
		public int ResidenceID
		{
			get { return residenceID.Value; }
			set { residenceID.Value = value; }
		}

		/// <summary>
		/// The <c>StartDate</c> property that exposes the internal attribute value.
		/// Date from which the association between the individual and the address is valid.
		/// </summary>
		public DateTime StartDate
		{
			get { return startDate.Value; }
			set	{ startDate.Value = value; }
		}

		/// <summary>
		/// The <c>EndDate</c> property that exposes the internal attribute value.
		/// Date to which the association between the individual and the address is valid.
		/// </summary>
		public DateTime EndDate
		{
			get { return endDate.Value; }
			set { endDate.Value = value; }
		}

		/// <summary>
		/// The <c>AddressType</c> property that exposes the internal attribute value.
		/// The address' type (for example home).
		/// NOT NULL
		/// </summary>
		public AddressType AddressType
		{
			get { return addressType.Value as AddressType; }
			set { addressType.Value = value; }
		}

        public void Populate(DataRow dataRow, DataColumnCollection dataColumns)
        {
            // Loads the base address fields from the row first; the previous-address columns are
            // then bound by the given column objects.
            Load(dataRow);

            SqlBinding.BindAttribute(dataRow, dataColumns["person_id"], personID);
            SqlBinding.BindAttribute(dataRow, dataColumns["residence_id"], residenceID);
            SqlBinding.BindAttribute(dataRow, dataColumns["address_type_id"], addressType);
            SqlBinding.BindAttribute(dataRow, dataColumns["start_date"], startDate);
            SqlBinding.BindAttribute(dataRow, dataColumns["end_date"], endDate);

            // Clears change flags after both loads, so populated values are not reported as
            // changes.
            ClearChangeFlag();
        }

        public string GetFullAddress()
        {
            StringBuilder addressBuilder = new StringBuilder();

            // A part is skipped when null or empty, but a whitespace-only value still passes this
            // test and is appended after trimming.
            if (!ApartmentAttribute.IsNull && Apartment != "")
            {
                addressBuilder.Append(Apartment.Trim());
                addressBuilder.Append(", ");
            }
            // The house number is followed by a space, not a comma, so it reads "12 High Street"
            // when no house name exists.
            if (!HouseNumberAttribute.IsNull && HouseNumber != "")
            {
                addressBuilder.Append(HouseNumber.Trim());
                addressBuilder.Append(" ");
            }
            if (!HouseNameAttribute.IsNull && HouseName != "")
            {
                addressBuilder.Append(HouseName.Trim());
                addressBuilder.Append(", ");
            }
            if (!StreetAttribute.IsNull && Street != "")
            {
                addressBuilder.Append(Street.Trim());
                addressBuilder.Append(", ");
            }
            if (!TownAttribute.IsNull && Town != "")
            {
                addressBuilder.Append(Town.Trim());
                addressBuilder.Append(", ");
            }
            if (!DistrictAttribute.IsNull && District != "")
            {
                addressBuilder.Append(District.Trim());
                addressBuilder.Append(", ");
            }
            if (!CountyAttribute.IsNull && County != "")
            {
                addressBuilder.Append(County.Trim());
                addressBuilder.Append(", ");
            }
            if (!PostcodeAttribute.IsNull && Postcode != "")
            {
                addressBuilder.Append(Postcode.Trim());
                addressBuilder.Append(", ");
            }
            if (!CountryAttribute.IsNull && Country.Description != "")
            {
                addressBuilder.Append(Country.Description.Trim());
            }
            // Removes the separator left by the last included part when the country is missing.
            // Example: "12 High Street, Leeds, " becomes "12 High Street, Leeds".
            if(addressBuilder.ToString().EndsWith(", "))
            {
                addressBuilder.Remove(addressBuilder.Length-2, 2);
            }

            return addressBuilder.ToString();
        }
    }

	/// <summary>
	/// Summary description for PreviousAddress.
	/// </summary>
	public class PreviousAddresses : ListAttribute
	{
        public PreviousAddresses(InformationDomainEnum infoDomain): base(infoDomain)
        {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
        public PreviousAddresses(InformationDomainEnum infoDomain, DataTable data)
            : this(infoDomain)
        {
            Populate(data);
		}

        protected override System.Collections.IList createEmptyList()
		{
			return new System.Collections.ArrayList();
		}

		public void Populate(DataTable data)
		{
			// Rows are appended; unlike Siblings.Populate, existing items are not cleared first.
			foreach(DataRow dataRow in data.Rows)
			{
                // Each address receives this list's information domain, so every item matches the
                // domain of the collection.
                Add(new PreviousAddress(InformationDomain, dataRow, data.Columns));
			}
		}

        public void Add(PreviousAddress instance)
        {
            Value.Add(instance);
        }
    }
}
