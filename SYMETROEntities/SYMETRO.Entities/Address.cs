using System;
using System.Data;
using System.Text.RegularExpressions;

namespace SYMETRO.Entities
{
    /// <summary>
    /// This class represents an actual address to be held within the database.
    /// </summary>
    public class Address : IAddress
    {
		/// <summary>
		/// Gets a value indicating whether this instance is BFPO address.
		/// </summary>
		/// <value><c>true</c> if BFPO address; otherwise, <c>false</c>.</value>
		public bool IsBFPO { get { return isBFPO; } set { isBFPO = value; } }
		/// <summary>
		/// Set as a side effect of postcode validation, and it decides whether a country is
		/// required.
		/// </summary>
		private bool isBFPO = false;
		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.Address"/> class.
		/// </summary>
        public Address() : this(InformationDomainEnum.AddressInformationDomain)
        {
        }

        /// <summary>
        /// This is used to create an empty address object for comparison purposes.
        /// </summary>
        /// <remarks>This shouldn't normally be used elsewhere.</remarks>
        /// <param name="informationDomain">The information domain.</param>
        public Address(InformationDomainEnum informationDomain)
        {
            // The attributes must exist before the collection is built and before the validated
            // value is set below.
            CreateAttributes(informationDomain);
            CreateAttributeCollection();
            // Every new address starts as not validated ("F") until an address lookup marks it
            // otherwise.
            validated.Value = AddressValidatedCollection.GetValues().ItemByCode("F");
            state = AddressState.New;

            // New addresses get a temporary negative ID so they can be told apart before the
            // database assigns a real one.
            if (ID == 0)
                ID = GetNextAddressId();
            postcode.ValidationDelegate += new Valid(postcodeValidator);
            country.ValidationDelegate += new Valid(countryValidator);
        }

        /// <summary>
        /// All the attributes are created beforehand.
        /// </summary>
        /// <param name="informationDomain">The information domain.</param>
        private void CreateAttributes(InformationDomainEnum informationDomain)
        {
            // Each text line is capped at 40 characters, except administrative area at 100 and the
            // reference fields below.
            houseNumber = new StringAttribute(0, 40, informationDomain);
            houseName = new StringAttribute(0, 40, informationDomain);
            apartment = new StringAttribute(0, 40, informationDomain);
            street = new StringAttribute(0, 40, informationDomain);
            district = new StringAttribute(0, 40, informationDomain);
            town = new StringAttribute(0, 40, informationDomain);
            county = new StringAttribute(0, 40, informationDomain);
            administrativeArea = new StringAttribute(0, 100, informationDomain);
            country = new EntityAttribute(informationDomain, new AbstractCollectionReference(LookupCache.GetCountriesCollection));
            posttown = new StringAttribute(0, 40, informationDomain);
            // Eight characters is enough for the longest postcode with its space, for example
            // "SW1A 1AA".
            postcode = new StringAttribute(0, 8, informationDomain);
            validated = new EntityAttribute(informationDomain, new AbstractCollectionReference(AddressValidatedCollection.GetValues));
            uprn = new StringAttribute(0, 12, informationDomain);
            usrn = new StringAttribute(0, 8, informationDomain);
            easting = new StringAttribute(0, 10, informationDomain);
            northing = new StringAttribute(0, 10, informationDomain);
            osapr = new StringAttribute(0, 18, informationDomain);
        }

        /// <summary>
        /// Duplicate this Address.
        /// </summary>
        /// <returns>Clone Address.</returns>
        public Address CreateNewAddress()
        {
            // The copy constructor copies the source state and ID, so both are overwritten next.
            Address clone = new Address(this);
            // The clone gets a fresh negative ID so it is never saved over the source row.
            clone.id.Value = GetNextAddressId();
            // A copied address is treated as not validated, even when the source was.
            clone.validated.Value = AddressValidatedCollection.GetValues().ItemByCode("F");
            // The copy is a new address, inserted when saved; the source is left as it was.
            clone.ClearChangeFlag();
            clone.State = AddressState.New;
			return clone;
		}

        /// <summary>
        /// Statically duplicate an address.
        /// </summary>
        /// <param name="source">Original Address.</param>
        /// <returns>Copy Address.</returns>
        public static Address DuplicateAddress(Address source)
        {
            // Uses the default address information domain.
            return DuplicateAddress(InformationDomainEnum.AddressInformationDomain, source );
        }

        /// <summary>
        /// Statically duplicate an address.
        /// </summary>
        /// <param name="informationDomain">The information domain.</param>
        /// <param name="source">Original Address.</param>
        /// <returns>Copy Address.</returns>
        public static Address DuplicateAddress(InformationDomainEnum informationDomain, Address source)
        {
            // The ID and state are set after Assign, because Assign copies both from the source.
            Address a = new Address(informationDomain);
            a.Assign(source);
            a.ID = GetNextAddressId();
            a.State = AddressState.New;
			return a;
        }

        /// <summary>
        /// Throws InvalidCastException if source is not an Address.
        /// </summary>
        IAddress IAddress.DuplicateAddress(IAddress source)
        {
            return DuplicateAddress((Address)source);
        }

        /// <summary>
        /// Statically created the next address id.
        /// </summary>
        /// <returns>nextId.</returns>
        public static int GetNextAddressId()
        {
            // The counter is shared across all addresses and counts down: -1, -2, -3 and so on. It
            // is not synchronised between threads.
            return --nextId;
        }

		int IAddress.GetNextAddressId()
		{
			return GetNextAddressId();
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="SYMETRO.Entities.Address"/> class using a DataRow.
        /// </summary>
        /// <param name="row">Row that contains Address data.</param>
        public Address(DataRow row)
            : this(InformationDomainEnum.AddressInformationDomain, row)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SYMETRO.Entities.Address"/> class using a DataRow and an information domain.
        /// </summary>
		/// <param name="informationDomain">Information domain.</param>
       /// <param name="row">Row that contains Address data.</param>
        public Address(InformationDomainEnum informationDomain, DataRow row) : this( informationDomain )
        {
            // Load clears the change flags, so an address read from a row reports Unchanged.
            Load(row);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SYMETRO.Entities.Address"/> class using the information domain and an address.
        /// </summary>
        /// <param name="address">Source address.</param>
        public Address(Address address) : this(InformationDomainEnum.AddressInformationDomain, address)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SYMETRO.Entities.Address"/> class using the information domain and an existing Address.
        /// </summary>
        /// <param name="informationDomain">The information domain.</param>
        /// <param name="address">Source address.</param>
        public Address(InformationDomainEnum informationDomain, Address address) : this(informationDomain)
        {
            // The state comes from the source address, so the copy keeps it rather than staying
            // New.
            Assign(address);
        }

        /// <summary>
        /// Assigns the values from an existing Address into its self
        /// </summary>
        /// <param name="address">The address.</param>
        public virtual void Assign(Address address)
        {
            // The copy includes ID and validated, because every attribute is cloned.
            Attributes.CloneValues(address.Attributes, true);
            state = address.state;
        }

        void IAddress.Assign(IAddress source)
        {
            this.Assign((Address)source);
        }

        /// <summary>
        /// Populates the Address attributes with its values from a database row.
        /// </summary>
        /// <param name="row"></param>
        public virtual void Load(DataRow row)
        {
            // The validated column falls back to a sentinel entity with code "X" when it cannot be
            // bound.
            SqlBinding.BindAttribute(row, "address_id", id);
            SqlBinding.BindAttribute(row, "house_number", houseNumber);
            SqlBinding.BindAttribute(row, "house_name", houseName);
            SqlBinding.BindAttribute(row, "apartment", apartment);
            SqlBinding.BindAttribute(row, "street_description", street);
            SqlBinding.BindAttribute(row, "district", district);
            SqlBinding.BindAttribute(row, "town", town);
            SqlBinding.BindAttribute(row, "county", county);
            SqlBinding.BindAttribute(row, "administrative_area", administrativeArea);
            SqlBinding.BindAttribute(row, "postcode", postcode);
            SqlBinding.BindAttribute(row, "country_id", country);
            SqlBinding.BindAttribute(row, "posttown", posttown);
            SqlBinding.BindAttribute(row, "validated", validated, new CodeDescriptionEntity(-1, "X", "XXXXX"));
            SqlBinding.BindAttribute(row, "uprn", uprn);
            SqlBinding.BindAttribute(row, "usrn", usrn);
            SqlBinding.BindAttribute(row, "easting", easting);
            SqlBinding.BindAttribute(row, "northing", northing);
            SqlBinding.BindAttribute(row, "osapr", osapr);

            // The change flags are cleared before the state is set, so the values just loaded do
            // not count as edits.
            ClearChangeFlag();
            state = AddressState.Unchanged;
        }

        /// <summary>
        /// Gets the IDAttribute.
        /// </summary>
        /// <value>The IDAttribute.</value>
        public IntegerAttribute IDAttribute
        {
            get { return id; }
        }

        /// <summary>
        /// Gets the HouseNumberAttribute.
        /// </summary>
        /// <value>The HouseNumberAttribute.</value>
        public StringAttribute HouseNumberAttribute
        {
            get { return houseNumber; }
        }

        /// <summary>
        /// Gets the HouseNameAttribute.
        /// </summary>
        /// <value>The HouseNameAttribute.</value>
        public StringAttribute HouseNameAttribute
        {
            get { return houseName; }
        }

        /// <summary>
        /// Gets the ApartmentAttribute.
        /// </summary>
        /// <value>The ApartmentAttribute.</value>
        public StringAttribute ApartmentAttribute
        {
            get { return apartment; }
        }

        /// <summary>
        /// Gets the StreetAttribute.
        /// </summary>
        /// <value>The StreetAttribute.</value>
        public StringAttribute StreetAttribute
        {
            get { return street; }
        }
        /// <summary>
        /// Gets the DistrictAttribute.
        /// </summary>
        /// <value>The DistrictAttribute.</value>
        public StringAttribute DistrictAttribute
        {
            get { return district; }
        }

        /// <summary>
        /// Gets the TownAttribute.
        /// </summary>
        /// <value>The TownAttribute.</value>
        public StringAttribute TownAttribute
        {
            get { return town; }
        }

        /// <summary>
        /// Gets the CountyAttribute.
        /// </summary>
        /// <value>The CountyAttribute.</value>
        public StringAttribute CountyAttribute
        {
            get { return county; }
        }

        /// <summary>
        /// Gets the AdministrativeAreaAttribute.
        /// </summary>
        /// <value>The AdministrativeAreaAttribute.</value>
        public StringAttribute AdministrativeAreaAttribute
        {
            get { return administrativeArea; }
        }

        /// <summary>
        /// Gets the CountryAttribute.
        /// </summary>
        /// <value>The CountryAttribute.</value>
        public EntityAttribute CountryAttribute
        {
            get { return country; }
        }

        /// <summary>
        /// Gets the PostTownAttribute.
        /// </summary>
        /// <value>The PostTownAttribute.</value>
        public StringAttribute PostTownAttribute
        {
            get { return posttown; }
        }

        /// <summary>
        /// Gets the PostcodeAttribute.
        /// </summary>
        /// <value>The PostcodeAttribute.</value>
        public StringAttribute PostcodeAttribute
        {
            get { return postcode; }
        }

        /// <summary>
        /// Gets the ValidatedAttribute.
        /// </summary>
        /// <value>The ValidatedAttribute.</value>
        public EntityAttribute ValidatedAttribute
        {
            get { return validated; }
        }

        /// <summary>
        /// Gets the UPRNAttribute.
        /// </summary>
        /// <value>The UPRNAttribute.</value>
        public StringAttribute UPRNAttribute
        {
            get { return uprn; }
        }

        /// <summary>
        /// Gets the USRNAttribute.
        /// </summary>
        /// <value>The USRNAttribute.</value>
        public StringAttribute USRNAttribute
        {
            get { return usrn; }
        }

        /// <summary>
        /// Gets the EastingAttribute.
        /// </summary>
        /// <value>The EastingAttribute.</value>
        public StringAttribute EastingAttribute
        {
            get { return easting; }
        }

        /// <summary>
        /// Gets the NorthingAttribute.
        /// </summary>
        /// <value>The NorthingAttribute.</value>
        public StringAttribute NorthingAttribute
        {
            get { return northing; }
        }

        /// <summary>
        /// Gets the OSAPRAttribute.
        /// </summary>
        /// <value>The OSAPRAttribute.</value>
        public StringAttribute OSAPRAttribute
        {
            get { return osapr; }
        }

		#region Attribute Accessors

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int ID
        {
            get { return id.Value; }
            set { id.Value = value; }
        }

        /// <summary>
        /// Gets or sets the HouseNumber.
        /// </summary>
        /// <value>The HouseNumber.</value>
		public string HouseNumber
		{
			get { return houseNumber.Value; }
			set { houseNumber.Value = value; }
		}
        
        /// <summary>
        /// Gets or sets the HouseName.
        /// </summary>
        /// <value>The HouseName.</value>
		public string HouseName
		{
			get { return houseName.Value; }
			set { houseName.Value = value; }
		}
        
        /// <summary>
        /// Gets or sets the Apartment name information.
        /// </summary>
        /// <value>The Apartment.</value>
		public string Apartment
		{
			get { return apartment.Value; }
			set { apartment.Value = value; }
		}
        
        /// <summary>
        /// Gets or sets Street  information.
        /// </summary>
        /// <value>The Street.</value>
		public string Street
		{
			get { return street.Value; }
			set { street.Value = value; }
		}
        
        /// <summary>
        /// Gets or sets the District.
        /// </summary>
        /// <value>The District.</value>
		public string District
		{
			get { return district.Value; }
			set { district.Value = value; }
		}
        
        /// <summary>
        /// Gets or sets the Town.
        /// </summary>
        /// <value>The Town.</value>
		public string Town
		{
			get { return town.Value; }
			set { town.Value = value; }
		}
        
        /// <summary>
        /// Gets or sets the County.
        /// </summary>
        /// <value>The County.</value>
		public string County
		{
			get { return county.Value; }
			set { county.Value = value; }
		}
        
        /// <summary>
        /// Gets or sets the AdministrativeArea.
        /// </summary>
        /// <value>The AdministrativeArea.</value>
		public string AdministrativeArea
		{
			get { return administrativeArea.Value; }
			set { administrativeArea.Value = value; }
		}
        
        /// <summary>
        /// Gets or sets the Postcode.
        /// </summary>
        /// <value>The Postcode.</value>
		public string Postcode
		{
			get { return postcode.Value; }
			set { postcode.Value = value; }
		}

        /// <summary>
        /// Gets the Country.
        /// </summary>
        /// <value>The Country.</value>
		public Country Country
		{
			get { return country.Value as Country; }
			set { country.Value = value; }
		}

        /// <summary>
        /// Gets or sets the PostTown.
        /// </summary>
        /// <value>The PostTown.</value>
		public string PostTown
		{
			get { return posttown.Value; }
			set { posttown.Value = value; }
		}

        /// <summary>
        /// Gets the AddressValidated used for getting an option used to indicate the type of address was validated before inserting the address.
        /// <see cref="AddressValidatedCollection"/>
        /// </summary>
        /// <value>The AddressValidated.</value>
        public CodeDescriptionEntity Validated
        {
            get { return validated.Value as CodeDescriptionEntity; }
        }
        
        /// <summary>
        /// Gets or sets the UPRN.
        /// </summary>
        /// <value>The UPRN.</value>
        public string UPRN
        {
            get { return uprn.Value; }
            set { uprn.Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the USRN.
        /// </summary>
        /// <value>The USRN.</value>
        public string USRN
        {
            get { return usrn.Value; }
            set { usrn.Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the Easting.
        /// </summary>
        /// <value>The Easting.</value>
        public string Easting
        {
            get { return easting.Value; }
            set { easting.Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the Northing.
        /// </summary>
        /// <value>The Northing.</value>
        public string Northing
        {
            get { return northing.Value; }
            set { northing.Value = value; }
        }

        /// <summary>
        /// Gets or sets the OSAPR.
        /// </summary>
        /// <value>The OSAPR.</value>
        public string OSAPR
        {
            get { return osapr.Value; }
            set { osapr.Value = value; }
        }
        
        /// <summary>
        /// Gets the Multi-line postal address.
        /// </summary>
        /// <value>The Multi-line postal address.</value>
        public string[] MultiLineAddress
        {
            get
            {
                // Count starts at -1 so the first pre-increment writes slot 0.
                int count = -1;
                // There are ten slots; at most ten lines can be written (all nine fields plus the
                // blank line before UPRN), so the array cannot overflow. Unused slots stay null.
                string[] address = new string[10];
                if ("" != Apartment) address[++count] = Apartment;
                if ("" != HouseName) address[++count] = HouseName;
                // House number and street share one line, for example "12 High Street"; if there
                // is no number, the street stands alone.
                if ("" != HouseNumber || "" != Street)
                {
                    count++;
                    if ("" != HouseNumber) address[count] = string.Format("{0} {1}", HouseNumber, Street);
                    else address[count] = Street;
                }
                if ("" != District) address[++count] = District;
                if ("" != Town) address[++count] = Town;
                if ("" != County) address[++count] = County;
                if ("" != Postcode) address[++count] = Postcode;
                // Null checks are used here; the string fields are compared against "" only, so a
                // null field still makes a line.
                if (null != Country) address[++count] = Country.Description;
                if ("" != UPRN)
                {
                    // A blank line separates the UPRN from the postal lines.
                    address[++count] = string.Empty;
                    address[++count] = "UPRN: " + UPRN;
                }
                return address;
            }
        }

        /// <summary>
        /// Gets the single line, comma-seperated postal address.
        /// </summary>
        /// <value>The single line, comma-seperated postall address.</value>
        public string SingleLineAddress
        {
            get
            {
                string[] address = MultiLineAddress;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Null, empty and whitespace-only lines are skipped, so the blank UPRN separator
                // is dropped here.
                for (int i = 0; i < address.Length; i++)
                    if (null != address[i] && "" != address[i].Trim() ) sb.AppendFormat("{0}, ", address[i].Trim());
                string s = sb.ToString();
                // Removes the trailing separator; "12 High St, Leeds, " becomes "12 High St,
                // Leeds".
                if (s.EndsWith(", ")) s = s.Substring(0, s.Length - 2);
                return s;
            }
        }
        #endregion

        /// <summary>
        /// Gets the attributes collection.
        /// </summary>
        /// <value>The attributes collection.</value>
        public AttributesCollection Attributes
        {
            get { return attributes; }
        }

        /// <summary>
        /// Makes a note about their attributes.
        /// </summary>
        protected void CreateAttributeCollection()
        {
            attributes = new AttributesCollection(this);
        }

        /// <summary>
        /// Gets or sets the state of the address.
        /// </summary>
        /// <value>The state of the address.</value>
        /// <remarks>State helps a person know if the address been changed or not</remarks>
        public virtual AddressState State
        {
            get { return getState(); }
            set
            {
                // A New address stays New when marked Updated, so it is still inserted rather than
                // updated on save.
                if (AddressState.Updated == value && AddressState.New == State)
                    return;
                state = value;
            }
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <returns></returns>
        private AddressState getState()
        {
            // Only Unchanged is refined; any explicit state such as New or Deleted wins over the
            // attribute flags.
            if (AddressState.Unchanged != state)
                return state;

            foreach (AbstractAttribute attribute in Attributes)
                if (attribute.Changed())
                    return AddressState.Updated;

            return state;
        }

        /// <summary>
        /// Gets or sets the address state.
        /// </summary>
        /// <value>The address state.</value>
        public AddressState AddressState
        {
            set { State = value; }
            get { return State; }
        }

		/// <summary>
		/// Gets or sets the tag.
		/// </summary>
		/// <value>The tag.</value>
		public object Tag
		{
			set { tag = value; }
			get { return tag; }
		}
		
        /// <summary>
        /// Gets or sets the flag to indicate whether address was verified by an Address-Lookup service.
        /// </summary>
		/// <value><c>true</c> if the address was verified; otherwise, <c>false</c>.</value>
        public bool AddressWasVerified
        {
			// The comparison ignores case; only code "T" counts as verified. Star ("S") does not.
			get{ return 0 == string.Compare( "T", Validated.Code, true ); }
        }

        /// <summary>
        /// Method used to validate a postcode.
        /// </summary>
        /// <returns>Boolean.</returns>
        private bool postcodeValidator()
        {
            // Check for null or empty string before checking for a valid postcode
            if ( postcode.IsNull || Postcode == "" )
                return true;

		    bool valid = true;
			string postc = Postcode;
            // Validation also normalises the postcode and updates isBFPO, which the country rule
            // below relies on.
            if ( ! ValidatePostcode(ref postc, Country, ref isBFPO))
            {
			    PostcodeAttribute.ValidationFailureDescription = "{0} - Invalid postcode value";
				valid = false;
			}
			else
			{
				// The value is written back only when normalisation changed it, so an unchanged
				// postcode does not set the change flag.
				if( postc != PostcodeAttribute.Value)
					PostcodeAttribute.Value = postc;
				valid = true;
			}
			country.Required = !isBFPO;
            return valid;
        }

		/// <summary>
		/// Method used to check whether a postcode is valid.
		/// </summary>
		/// <param name="postcode">The postcode (passed by reference).</param>
		/// <param name="country">The country.</param>
        /// <returns><c>true</c> if the postcode is valid; otherwise, <c>false</c>.</returns>
		public static bool ValidatePostcode( ref string postcode, Country country )
		{
			bool isBFPO = false;
			return ValidatePostcode( ref postcode, country, ref isBFPO );
		}

		/// <summary>
		/// Method used to check whether a postcode is valid.
		/// </summary>
		/// <param name="postcode">The postcode (passed by reference).</param>
		/// <param name="country">The country.</param>
		/// <param name="isBFPO">If set to <c>true</c> the isBFPO parameter will indicate if the postcode was valid and the postcode is returned in the normalized form.</param>
        /// <returns><c>true</c> if the postcode is valid; otherwise, <c>false</c>.</returns>
		public static bool ValidatePostcode( ref string postcode, Country country, ref bool isBFPO )
		{
			// BFPO is checked before the country, so it is accepted whatever country is set.
			isBFPO = validBFPO( postcode );

			string pstcode;
			// Postcodes are only checked for BFPO or GBR; any other country, or no country, passes
			// unchanged.
			if( isBFPO || ( null != country && 0 == string.Compare( "GBR", country.Code, true )))
			{
				pstcode = postcode.Trim().ToUpper();
			// Collapses runs of spaces, so "ab1   2cd" becomes "AB1 2CD".
			while (pstcode.IndexOf("  ") >= 0)
				pstcode = pstcode.Replace("  ", " ");
			}
			else
				return true;

			if( isBFPO )
			{
				postcode = pstcode;
				return true;
			}

			// Five characters is the shortest UK form, for example "A12CD" before the space is
			// added.
			if( 5 > pstcode.Length )
				return false;

			// If there is no space, one is inserted before the last three characters: "SW1A1AA"
			// becomes "SW1A 1AA".
			if (0 > pstcode.IndexOf(" "))
			    pstcode = pstcode.Insert(pstcode.Length - 3, " ");
			// A letter O at the start of the inward part is treated as zero, since that position
			// must be a digit.
			pstcode = pstcode.Replace(" O", " 0");

			// The six outward forms are A9, AA9, A9A, A99, AA9A and AA99, each followed by a
			// space, a digit and two letters.
			string[] patterns = { "^[a-z]\\d \\d[a-z]{2}$",
								"^[a-z]{2}\\d \\d[a-z]{2}$",
								"^[a-z]\\d[a-z] \\d[a-z]{2}$",
								"^[a-z]\\d{2} \\d[a-z]{2}$",
								"^[a-z]{2}\\d[a-z] \\d[a-z]{2}$",
								"^[a-z]{2}\\d{2} \\d[a-z]{2}$" };

			System.Text.StringBuilder pattern = new System.Text.StringBuilder();
			for (int i = 0; i < patterns.Length; i++)
				pattern.Append((0 == i ? "" : "|") + patterns[i]);

			// The normalised text is returned even when the match then fails.
			postcode = pstcode;
			return Regex.IsMatch(pstcode, pattern.ToString(), RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Method used to check whether a postcode is valid.
		/// </summary>
		/// <param name="postcode">The postcode.</param>
		/// <returns><c>true</c> if the postcode is a valid BFPO otherwise, <c>false</c>.</returns>
		private static bool validBFPO(string postcode)
		{
			// Accepts "BFPO" followed by one or more spaces and a number from 1 to 999 with no
			// leading zero. Throws if postcode is null.
			return Regex.IsMatch( postcode, "^BFPO +[1-9]\\d{0,2}$", RegexOptions.IgnoreCase );
		}

        /// <summary>
        /// Method used to validate a country.
        /// </summary>
        /// <returns>Boolean.</returns>
        private bool countryValidator()
        {
            // Initialise his attribute
            country.ValidationFailureDescription = "";

			// A missing country is only an error when the postcode is not BFPO.
			if (null == Country && !validBFPO(Postcode))
				{
				country.ValidationFailureDescription = "Country must be specified";
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns><see cref="ValidationErrors"/>collection of errors.</returns>
        public virtual ValidationErrors Validate()
        {
            ValidationErrors errors = new ValidationErrors();

            foreach( AbstractAttribute attribute in Attributes )
            {
                if( ! attribute.Valid() )
                {
                    // The failure description is a format string; {0} takes the attribute's name.
                    errors.Add(new ValidationError(string.Format(attribute.ValidationFailureDescription, Attributes.GetName(attribute))));
                }
            }
            return errors;
        }

        /// <summary>
        /// Clears the change flag.
        /// </summary>
        public virtual void ClearChangeFlag()
        {
            foreach( AbstractAttribute attribute in Attributes )
                attribute.ClearChangeFlag();
        }

		/// <summary>
		/// Method used to notify of changes made to an Address
		/// </summary>
		/// <returns>Bool set to true if Updated</returns>
		public bool Changed()
		{
			return AddressState.Unchanged != State;
		}

		/// <summary>
		/// Undo any changes made to the Address
		/// </summary>
        public virtual void UndoChanges()
        {
            foreach (AbstractAttribute attribute in Attributes)
                attribute.UndoChanges();
        }

		/// <summary>
		/// Validates the properties of an Address.
		/// </summary>
		/// <returns><c>true</c> if the object is valid; otherwise, <c>false</c>.</returns>
        public bool Valid()
        {
            ValidationErrors errors = Validate();
            return 0 == errors.Count;
        }

        /// <summary>
        /// String representation of State.
        /// </summary>
        /// <returns>String indicating State value.</returns>
        /// <remarks>This method allow the State value to be represented in an XML file.</remarks>
        protected string StateToString()
        {
            switch (State)
                    {
				case AddressState.Deleted: return "D";
				case AddressState.New: return "I";
				case AddressState.Updated: return "U";
                    }
            return "";
        }

        /// <summary>
        /// Delete this Address.
        /// </summary>
        public void Delete()
        {
            state = AddressState.Deleted;
        }

        /// <summary>
        /// Appends the values of this Address to the save parameter, unless it is unchanged.
        /// </summary>
        /// <param name="xmlParameter">The save parameter.</param>
        public void BuildAddressXML(DatabaseXMLParameter xmlParameter)
        {
            // Unchanged addresses add no row, so saving sends only inserts, updates and deletes.
            if (AddressState.Unchanged == getState()) return;

            // The order of these values must match GetFieldNames one for one.
            object[] values = {
							ID,
                            HouseName,
                            HouseNumber,
                            Apartment,
                            Street,
                            District,
                            Town,
                            County,
                            AdministrativeArea,
                            null != Country ? (object)Country.ID : null,
                            Postcode,
                            Validated.Code,
                            StateToString(),
                            posttown,
							validated.Value.Code == "T" ? uprn : null,
							validated.Value.Code == "T" ? usrn : null,
							validated.Value.Code == "T" ? easting : null,
							validated.Value.Code == "T" ? northing : null,
							validated.Value.Code == "T" ? osapr : null
							};

            xmlParameter.AppendData(values);
        }

		/// <summary>
		/// Gets the field names.
		/// </summary>
		/// <returns>Field Names.</returns>
        public static string[] GetFieldNames()
		{
            // The order and count must match the values built in BuildAddressXML.
            string[] names = { "AddressId", "HouseName", "HouseNumber", "Apartment", "Street", "District", "Town", "County", "AdministrativeArea", "Country_id", "Postcode", "Validated", "status", "PostTown",
								"UPRN", "USRN", "Easting", "Northing", "OSAPR" };
			return names;
		}

        /// <summary>
        /// Gets the XML content used to save this Address.
        /// </summary>
        /// <returns>The XML content.</returns>
        public string GetSaveXMLContent()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            this.BuildAddressXML(xmlParameter);
			return xmlParameter.XMLContent(GetFieldNames());
        }

		/// <summary>
		/// Sets the attributes in this collection to read only.
		/// </summary>
		public virtual void SetReadOnly()
		{
            Attributes.SetAllReadOnly( true );
		}

        /// <summary>
        /// The ID is created here, unlike the other attributes, because the constructor reads it
        /// straight after CreateAttributes.
        /// </summary>
        private IntegerAttribute id = new IntegerAttribute( default( InformationDomainEnum ));
        private StringAttribute houseNumber;
        private StringAttribute houseName;
        private StringAttribute apartment;
        private StringAttribute street;
        private StringAttribute district;
        private StringAttribute town;
        private StringAttribute county;
        private StringAttribute administrativeArea;
        private EntityAttribute country;
        private StringAttribute posttown;
        private StringAttribute postcode;
        private EntityAttribute validated;
        private StringAttribute uprn;
        private StringAttribute usrn;
        private StringAttribute easting;
        private StringAttribute northing;
        private StringAttribute osapr;
        /// <summary>
        /// Starts at 0, so the first generated ID is -1.
        /// </summary>
        private static int nextId;
        private AttributesCollection attributes;
        private AddressState state;
        private object tag;
	}

	/// <summary>
	/// Address cache class
	/// </summary>
	public class AddressCache
	{
	}
}
