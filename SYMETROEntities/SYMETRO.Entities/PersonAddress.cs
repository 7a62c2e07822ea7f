/*
 * Represents a person's residence at an address, and a collection of such residences.
 * PersonAddress adds a residency record to the base address: a residence ID, start and end dates,
 * an address type and notes. It also holds the person the residency belongs to and the cohabitees
 * linked to it. It is built from a data row, works out its save state from which residency
 * attributes changed, and appends one row to a DatabaseXMLParameter when saving.
 * PersonAddressCollection loads addresses and cohabitees from two tables and sorts them by address
 * type code, then start date. It checks for date overlaps within each type and turns the set into
 * XML strings for residencies, addresses and cohabitees.
 */
using System;
using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Class to encapsulate a person address object
	/// </summary>
	public class PersonAddress :Address, IComparable, IPersonAddress
    {
        #region Constructors
        #region Simple Constructors
        /// <summary>
        /// Default constructor - creates a PersonAddress
        /// </summary>
        public PersonAddress()
            : this(InformationDomainEnum.AllResidents)
        {
        }
        #endregion Simple Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="informationDomin">The domain the information will have: "Resident" by default</param>
        public PersonAddress(InformationDomainEnum informationDomin)
            : base(informationDomin)
        {
            // The attribute fields stay null until CreateAttributes runs, so it must come before
            // every line below that touches them.
            CreateAttributes(informationDomin);

            // A new residency starts today by default; binding from a row in the row constructor
            // may replace this value.
            startDate.Value = DateTime.Today.Date;

            endDate.MinLength = 1;
            // Validators are hooked here so that every constructor path gets them, including the
            // row and copy constructors that chain to this one.
            startDate.ValidationDelegate += new Valid(startDateValidator);
            endDate.ValidationDelegate += new Valid(endDateValidator);
            addressType.ValidationDelegate += new Valid(addressTypeValidator);
            // Address type is mandatory; addressTypeValidator supplies the failure text when it is
            // missing.
            addressType.Required = true;
        }
        #endregion Constructors

        #region Attribute Declarations
        /// <summary>
        /// A value of zero or less means the residency has no stored record yet. State then reports
        /// New, and the save XML gives it the status "I".
        /// </summary>
        protected IntegerAttribute residenceID;
        protected DateTimeAttribute startDate;
        protected DateTimeAttribute endDate;
        protected EntityAttribute addressType;
        protected StringAttribute notes;

        /// <summary>
        /// Each attribute is created in the given information domain. Both dates are limited to the
        /// cache's database date range and notes to at most 50 characters.
        /// </summary>
        private void CreateAttributes(InformationDomainEnum informationDomain)
        {
            residenceID = new IntegerAttribute(informationDomain);
            startDate = new DateTimeAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomain);
            endDate = new DateTimeAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomain);
            addressType = new EntityAttribute(informationDomain);
            notes = new StringAttribute(0, 50, informationDomain);
        }

        #endregion

        /// <summary>
        /// Holds only the cohabitees linked to this address, filled by copyLinkedCohabitees from
        /// the wider set passed at load time.
        /// </summary>
        protected Cohabitees cohabitees = new Cohabitees();
        /// <summary>
        /// Read through the PersonType property, whose setter decides which address types are
        /// offered.
        /// </summary>
        private PersonType personType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="row">Datarow to setup address from</param>
        /// <param name="cohabitees">Cohabitees from which those linked to this address are copied</param>
        /// <param name="personType">Type of person the address belongs to</param>
        public PersonAddress(DataRow row, Cohabitees cohabitees, PersonType personType)
            : this(InformationDomainEnum.AllResidents, row, cohabitees, personType)
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="source">An Address object to copy</param>
        public PersonAddress(PersonAddress source) : this()
        {
            // Values are cloned attribute by attribute and the state is copied afterwards, so the
            // copy reports the same state as the source.
            this.Attributes.CloneValues(source.Attributes);
            this.State = source.State;
        }
 
		/// <summary>
		/// Resets change flags through the shared AbstractAttribute helper and also forces the
		/// address back to Unchanged, whereas ClearChangeFlag touches only the flags.
		/// </summary>
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
			this.State = AddressState.Unchanged;
		}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="informationDomin">The domain the information will have: "Resident" by default</param>
        /// <param name="row">Datarow to setup address from</param>
        /// <param name="cohabitees">Cohabitees from which those linked to this address are copied</param>
        /// <param name="personType">Type of person the address belongs to</param>
        public PersonAddress(InformationDomainEnum informationDomin, DataRow row, Cohabitees cohabitees, PersonType personType)
            : this(informationDomin)
        {
            // Base address fields are loaded first; the residency fields below are bound from the
            // same row.
            Load(row);
            this.PersonType = personType;
            // An address_type column holding "B" marks a bill payer address. It overrides the
            // person type passed in, which also swaps the list of valid address types; any other
            // value keeps the passed type.
            if (row.Table.Columns.Contains("address_type") && !row.IsNull("address_type"))
            {
                if (row["address_type"].ToString() == "B")
                {
                    this.PersonType = SYMETRO.Entities.PersonType.BillPayer;
                }
            }
            SqlBinding.BindAttribute(row, "residence_id", residenceID);
            SqlBinding.BindAttribute(row, "start_date", startDate);
            SqlBinding.BindAttribute(row, "end_date", endDate);
            SqlBinding.BindAttribute(row, "lookup_value_id", addressType);
            SqlBinding.BindAttribute(row, "notes", notes);
            // The owning person's summary is built from this same row, so the row has to carry the
            // person columns as well as the address ones.
            person = new PersonSummary(row);
            // Only cohabitees whose AddressId equals this address's ID as it stands after loading
            // are copied, so this step has to follow Load.
            copyLinkedCohabitees(cohabitees);

			// now all attributes have been set, clear change flags
			ClearChangeFlag();
        }

		/// <summary>
		/// Clear all the attribute change flags
		/// </summary>
		public override void ClearChangeFlag()
		{
			// The base clears its own address flags first; the five residency attributes, which
			// the base does not hold, are cleared here.
			base.ClearChangeFlag();

			this.startDate.ClearChangeFlag();
			this.endDate.ClearChangeFlag();
			this.residenceID.ClearChangeFlag();
			this.addressType.ClearChangeFlag();
			this.notes.ClearChangeFlag();
		}

		/// <summary>
		/// Value of all changed fields to be reverted back to default value and the change flags reset.
		/// </summary>
		public override void UndoChanges()
		{
			// Same split as ClearChangeFlag: the base reverts the base fields and this override
			// reverts the residency attributes.
			base.UndoChanges ();

			this.startDate.UndoChanges();
			this.endDate.UndoChanges();
			this.residenceID.UndoChanges();
			this.addressType.UndoChanges();
			this.notes.UndoChanges();
		}


        /// <summary>
        /// Makes a new address from any Address. Assign copies the shared fields, plus the
        /// residency fields when the source is a PersonAddress. A fresh ID from
        /// Address.GetNextAddressId and the New state make it save as a separate record. The
        /// residence ID is not copied, so it keeps the value of a newly created attribute.
        /// </summary>
        public static PersonAddress DuplicateAddress(Address source)
        {
            PersonAddress address = new PersonAddress();
            address.Assign(source);
            address.ID = Address.GetNextAddressId();
            address.State = AddressState.New;
            return address;
        }

        #region assign
        /// <summary>
        /// Copy the values from the source to the object on which the operation is called on
        /// </summary>
        /// <param name="address"></param>
        public override void Assign(Address address)
        {
            // For a plain Address only the base fields are copied; the residency fields keep their
            // current values.
            if (address is PersonAddress)
            {
                PersonAddress pAddress = (PersonAddress)address;

                startDate.Value = pAddress.startDate.Value;
                // For each attribute IsNull is set after Value, so the null flag ends up matching
                // the source.
                startDate.IsNull = pAddress.startDate.IsNull;
                endDate.Value = pAddress.endDate.Value;
                endDate.IsNull = pAddress.endDate.IsNull;

                addressType.Value = pAddress.addressType.Value;
                addressType.IsNull = pAddress.addressType.IsNull;
                // The valid values delegate is copied directly because personType is assigned to
                // the field below. That bypasses the PersonType setter, which would otherwise set
                // the delegate.
                addressType.ValidValuesDelegate = pAddress.addressType.ValidValuesDelegate;

                notes.Value = pAddress.notes.Value;
                notes.IsNull = pAddress.notes.IsNull;

                personType = pAddress.personType;
            }

            base.Assign(address);
        }
        #endregion

        #region Attribute Properties

        public IntegerAttribute ResidenceIDAttribute
        {
            get { return residenceID; }
        }

        public DateTimeAttribute StartDateAttribute
        {
            get { return startDate; }
        }

        public DateTimeAttribute EndDateAttribute
        {
            get { return endDate; }
        }

        public EntityAttribute AddressTypeAttribute
        {
            get { return addressType; }
        }

        public StringAttribute NotesAttribute
        {
            get { return notes; }
        }
        #endregion

        #region Properties

        public int ResidenceID
        {
            get { return residenceID.Value; }
            set { residenceID.Value = value; }
        }

        public DateTime StartDate
        {
            get { return startDate.Value; }
            set { startDate.Value = value; }
        }

        public DateTime EndDate
        {
            get { return endDate.Value; }
            set { endDate.Value = value; }
        }

        public AddressType AddressType
        {
            get { return addressType.Value as AddressType; }
            set { addressType.Value = value; }
        }

        public string Notes
        {
            get { return notes.Value; }
            set { notes.Value = value; }
        }

        public PersonType PersonType
        {
            get { return personType; }
            set
            {
                personType = value;

                // Each listed person type limits addressType to its own list from PersonCache; a
                // value not listed leaves the previous delegate in place.
                switch (PersonType)
                {
                    case PersonType.Agent:
                        addressType.ValidValuesDelegate = new AbstractCollectionReference(PersonCache.GetAddressTypesforAgent);
                        break;
                    case PersonType.Contact:
                        addressType.ValidValuesDelegate = new AbstractCollectionReference(PersonCache.GetAddressTypesforContact);
                        break;
                    case PersonType.Staff:
                        addressType.ValidValuesDelegate = new AbstractCollectionReference(PersonCache.GetAddressTypesforStaff);
                        break;
                    case PersonType.Student:
                        addressType.ValidValuesDelegate = new AbstractCollectionReference(PersonCache.GetAddressTypesforStudent);
                        break;
                    case PersonType.BillPayer:
                        addressType.ValidValuesDelegate = new AbstractCollectionReference(PersonCache.GetAddressTypesforBillPayer);
                        break;
                }
            }
        }

        protected PersonSummary person;

        public PersonSummary Person
        {
            get { return person; }
            set { person = value; }
        }

        public Cohabitees Cohabitees
        {
            get { return cohabitees; }
            set { cohabitees = value; }
        }

        /// <summary>
        /// Clears the current list, then adds a new Cohabitee assigned from each entry whose
        /// AddressId matches this address's ID. New objects are added rather than the source
        /// instances.
        /// </summary>
        private void copyLinkedCohabitees(Cohabitees cohabitees)
        {
            this.Cohabitees.Clear();
            foreach (Cohabitee cohabitee in cohabitees)
            {
                if (cohabitee.AddressId == this.ID)
                {
                    Cohabitee newCohabitee = new Cohabitee();
                    newCohabitee.Assign(cohabitee);
                    this.Cohabitees.Add(newCohabitee);
                }
            }
        }
        #endregion

        #region validation
        private bool startDateValidator()
        {
            // A blank start date fails only while the attribute is visible; a hidden start date is
            // not checked.
            if (StartDateAttribute.Visible && StartDateAttribute.IsNull)
            {
                StartDateAttribute.ValidationFailureDescription = "Start Date cannot be blank";
                return false;
            }
            return true;
        }
        private bool endDateValidator()
        {
            // An empty end date means open-ended and passes. Equal start and end dates also pass;
            // only a start after the end fails.
            if (EndDateAttribute.Visible && !EndDateAttribute.IsNull)
            {
                if (this.StartDate > this.EndDate)
                {
                    EndDateAttribute.ValidationFailureDescription = "End Date must be greater than the Start Date";
                    return false;
                }
            }
            return true;
        }

        private bool addressTypeValidator()
        {
            // The description is cleared first so that an earlier failure message does not linger
            // once a type is set.
            addressType.ValidationFailureDescription = "";
            if (AddressType == null)
            {
                addressType.ValidationFailureDescription = "Address type cannot be empty";
                return false;
            }
            return true;
        }
        #endregion

        #region Residency State
        /// <summary>
        /// Both bounds are inclusive and a null bound is open. With start 1 Mar and end 31 Mar, an
        /// effective date of 31 Mar is current and 1 Apr is not. The comparison uses the full
        /// DateTime, so a time part on either side counts.
        /// </summary>
        public bool IsCurrent(DateTime effectiveDate)
        {
            return (StartDateAttribute.IsNull || StartDate <= effectiveDate)   // correct component
                && (EndDateAttribute.IsNull || EndDate >= effectiveDate);        // correct component
        }

        public bool IsFuture(DateTime effectiveDate)
        {
            return !StartDateAttribute.IsNull && StartDate > effectiveDate;
        }

        /// <summary>
        /// Past needs an end date before the effective date, so an address with no end date is
        /// never past.
        /// </summary>
        public bool IsPast(DateTime effectiveDate)
        {
            return !EndDateAttribute.IsNull && EndDate < effectiveDate;
        }

        /// <summary>
        /// Current is checked first, then future; anything else is reported as past, so exactly one
        /// of the three states is returned.
        /// </summary>
        public ResidencyState GetResidencyState(DateTime effectiveDate)
        {
            if (IsCurrent(effectiveDate))
                return ResidencyState.Current;
            else if (IsFuture(effectiveDate))
                return ResidencyState.Future;
            else
                return ResidencyState.Past;
        }
        #endregion

        #region state

        /// <summary>
        /// The state of the component object
        /// </summary>
        public override AddressState State
        {
            get
            {
                AddressState state = base.State;

                // Only an Unchanged base state is refined; New, Updated or Deleted from the base
                // are returned as they are.
                if (state == AddressState.Unchanged)
                {

                    // A change to the start date, end date, address type or notes makes the
                    // address dirty even when its base fields are untouched. A residency without a
                    // stored ID then counts as New, and any other as Updated.
                    if (startDate.Changed() || endDate.Changed() || addressType.Changed() || notes.Changed())
                    {
                        if (ResidenceID <= 0)
                            state = AddressState.New;
                        else
                            state = AddressState.Updated;
                    }
                }
                return state;
            }
            set
            {
                base.State = value;
            }
        }
		#endregion

		#region Database Save

        public void BuildResidencySaveXML(DatabaseXMLParameter xmlParameter)
        {
            // A row is appended only when a residency value has changed, when a residence ID of
            // zero or less has changed, or when the address is deleted; otherwise nothing is
            // written for this address.
            if ((ResidenceIDAttribute.Changed() && this.ResidenceID <= 0)
                    || StartDateAttribute.Changed() || EndDateAttribute.Changed()
                    || AddressTypeAttribute.Changed() || NotesAttribute.Changed()
                    || this.State == AddressState.Deleted)
            {
                // Values follow the order of GetSaveXMLColumnNames: person, residence, address,
                // type, start date, end date, status and notes. The type is 0 when none is set,
                // and the start date is written as yyyy-MM-dd. The end date is yyyy-MM-dd HH:mm,
                // or empty when null. Status is "I" when the residence ID is zero or less,
                // otherwise the state text.
                xmlParameter.AppendData(
                        this.Person.ID
                        , this.ResidenceID
                        , this.ID
                        , this.AddressType == null ? 0 : this.AddressType.ID
                        , this.StartDate.ToString("yyyy-MM-dd")
                        , this.EndDateAttribute.IsNull ? "" : this.EndDate.ToString("yyyy-MM-dd HH:mm")
                        , this.ResidenceID <= 0 ? "I" : this.StateToString()
                        , this.Notes);
            }
        }

        /// <summary>
        /// Each cohabitee decides for itself what it appends to the shared parameter.
        /// </summary>
        public void BuildResidenceCohabiteesSaveXML(DatabaseXMLParameter xmlParameter)
        {
            foreach (Cohabitee cohabitee in Cohabitees)
            {
                cohabitee.BuildCohabiteeSaveXML(xmlParameter);
            }
        }

        /// <summary>
        /// Column names and order to use in the save through xml - tightly coupled with the BuildResidencySaveXML method above
        /// </summary>
        /// <returns></returns>
        public static string[] GetSaveXMLColumnNames()
        {
            // The order mirrors the AppendData arguments in BuildResidencySaveXML, so adding or
            // moving a field means changing both in step.
            return new string[] { 
                          "person_id"
                        , "residence_id"
                        , "address_id"
                        , "type"
                        , "start_date"
                        , "end_date"
                        , "status"
                        , "notes"
                    };
        }
		#endregion


        public override void SetReadOnly()
        {
            // Marks every attribute in the address's Attributes collection read-only.
            Attributes.SetAllReadOnly(true);
        }

        #region IComparable members
        /// <summary>
        /// Defines the order used by Sort: address type code compared case-insensitively, then
        /// start date ascending.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            PersonAddress thisAddress = this;     // just making code compatible with previous version
            PersonAddress thatAddress = obj as PersonAddress; // just making code compatible with previous version

            // An address without a type sorts after those with one; two without a type are equal.
            if (thisAddress.AddressType == null || thatAddress.AddressType == null)
                return (thisAddress.AddressType == null).CompareTo(thatAddress.AddressType == null);

            // Codes "home" and "HOME" compare equal and fall through to the start dates, so a 1
            // Jan start sorts before a 5 Feb start.
            int result = string.Compare(thisAddress.AddressType.Code, thatAddress.AddressType.Code, true);
            if (result != 0)
                return result;

            // address types are same so sort by startdate
            if (thisAddress.StartDate == thatAddress.StartDate)
                return 0;
            else if (thisAddress.StartDate < thatAddress.StartDate)
                return -1;
            else
                return 1;
        }

        #endregion IComparable members

    } //end of class PersonAddress

	/// <summary>
	/// A collection of PersonAddress objects
	/// </summary>
	public class PersonAddressCollection : System.Collections.CollectionBase, IAddressCollection, System.Collections.IEnumerable
	{
        #region Constructors
        /// <summary>
        /// The domain given to every address that Load builds.
        /// </summary>
        private InformationDomainEnum informationDomain;
        public PersonAddressCollection()
            : this(InformationDomainEnum.AllResidents)
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="informationDomain">The domain the information will have: "Resident" by default</param>
        public PersonAddressCollection(InformationDomainEnum informationDomain)
        {
            this.informationDomain = informationDomain;
        }
		#endregion

        #region Load Method
        /// <summary>
        /// The cohabitee table is turned into one shared collection first, and each address row
        /// then copies its own matching cohabitees from it. Existing items are discarded and the
        /// result is left sorted.
        /// </summary>
        public void Load(DataTable addressTable, DataTable cohabiteeTable, PersonType personType)
        {
            Cohabitees cohabitees = new Cohabitees();
            cohabitees.Populate(cohabiteeTable);
            this.Clear();
            foreach (DataRow row in addressTable.Rows)
            {
                Add(new PersonAddress(informationDomain, row, cohabitees, personType));
            }
            this.Sort();
        }
		#endregion

		#region methods
		public int Add(PersonAddress item)
		{
			return List.Add(item);
		}

		public void Insert(int index, PersonAddress item)
		{
			List.Insert(index, item);
		}

		public void Remove(PersonAddress item)
		{
			List.Remove(item);
		}

		public int IndexOf(PersonAddress item)
		{
			return List.IndexOf(item);
        }

        /// <summary>
        /// Linear search by address ID that returns -1 when nothing matches; GenerateUniqueID
        /// relies on that result.
        /// </summary>
        public int IndexOf(int addressID)
        {
            for (int index = 0; index < this.Count; index++)
            {
                if (addressID == this[index].ID)
                    return index;
            }
            return -1;
        }

		public bool Contains(PersonAddress item)
		{
			return List.Contains(item);
		}

		public void CopyTo(PersonAddress[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// A New address has never been stored, so it is simply dropped from the list. Any other
		/// address stays in the list and is handed to its own Delete.
		/// </summary>
		public void Delete(PersonAddress item)
		{
            if (AddressState.New == item.State)
                this.Remove(item);
            else
                item.Delete();
		}
		#endregion

		#region Properties
		public PersonAddress this[int index]
		{
			get	{	return (PersonAddress)List[index];	}
		}

        /// <summary>
        /// Reports Updated as soon as any address is not Unchanged, which includes New and Deleted
        /// addresses; an empty collection is Unchanged.
        /// </summary>
        public AddressState State
        {
            get
            {
                foreach (PersonAddress address in this)
                {
                    if (AddressState.Unchanged != address.State)
                        return AddressState.Updated;
                }
                return AddressState.Unchanged;
            }
        }
        #endregion

        public void Sort()
        {
            // InnerList.Sort uses PersonAddress's IComparable, so items end up grouped by address
            // type code and ordered by start date within each group.
            InnerList.Sort();
        }

        #region Database Save
        /// <summary>
        /// Gets the address collection to use in a store procedure call by converting it to an xml
        /// </summary>
        /// <returns></returns>
        public string GetResidencysSaveXML()
        {
            // Each residence appends a row only when it has something to save, so the XML may hold
            // fewer rows than the collection holds items.
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            foreach (PersonAddress residence in this)
            {
                residence.BuildResidencySaveXML(xmlParameter);
            }
            return xmlParameter.XMLContent(PersonAddress.GetSaveXMLColumnNames());
        }

        /// <summary>
        /// Gets the address collection to use in a store procedure call by converting it to an xml
        /// </summary>
        /// <returns></returns>
        public string GetResidencysAddressSaveXML()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            foreach (PersonAddress residence in this)
            {
                // Unlike the residency XML, what each address appends here is decided by the base
                // address's BuildAddressXML, with the base field names as columns.
                residence.BuildAddressXML(xmlParameter);
            }
            return xmlParameter.XMLContent(Address.GetFieldNames());
        }

        /// <summary>
        /// Save residence cohabitees' xml string to be used in the application layer
        /// </summary>
        /// <returns></returns>
        public string GetCohabiteesSaveXML()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            foreach (PersonAddress residence in this)
            {
                residence.BuildResidenceCohabiteesSaveXML(xmlParameter);
            }
            return xmlParameter.XMLContent(Cohabitee.GetSaveXMLColumnNames());
        }
        #endregion

        #region Additional collection methods
        /// <summary>
        /// Gets a new collection of the residences that are current at the effective date
        /// </summary>
        /// <param name="effectiveDate">Date to use </param>
        /// <returns></returns>
        public PersonAddressCollection GetCurrentAddresses(DateTime effectiveDate)
        {
            // The result holds the same address instances, not copies. It uses the default
            // information domain rather than this collection's.
            PersonAddressCollection currentResidences = new PersonAddressCollection();

            foreach (PersonAddress residence in this)
            {
                if (residence.IsCurrent(effectiveDate))
                    currentResidences.Add(residence);
            }
            return currentResidences;
        }

        /// <summary>
        /// Generates an ID that is unique within the Residency Collection from -1 to the minimum INT.
        /// </summary>
        /// <returns></returns>
        public int GenerateUniqueID()
        {
            // Counts down from -1 and returns the first ID that no address uses: with addresses -1
            // and -2 present it returns -3. Each try scans the whole list.
            for (int i = -1; i > Int32.MinValue; i--)
            {
                if (this.IndexOf(i) < 0)
                    return i;
            }

            throw new Exception("Unique Residency ID cannot be generated");
        }
        #endregion

        public ValidationErrors Validate()
        {
            ValidationErrors errors = new ValidationErrors();
            // validate the individual residencies
            foreach (PersonAddress residence in this)
            {
                // Only New or Updated residences are checked one by one. Any errors from them end
                // validation before the overlap checks run.
                if (residence.State != AddressState.Deleted && residence.State != AddressState.Unchanged)
                {
                    errors.Add(residence.Validate());
                }
            }
            if (errors.Count > 0)
                return errors;

            // validate the address types collection overlaps
            ArrayList validateTypeIds = new ArrayList();
            foreach (PersonAddress address in this)
            {
                if (address.State != AddressState.Deleted)
                {
                    // check the address type not null
                    if (!address.AddressTypeAttribute.IsNull && address.AddressType == null)
                    {
                        // An address type attribute that is set but holds no AddressType stops
                        // validation with this single error.
                        errors.Add(new ValidationError(string.Format("{0}: Address type cannot be empty", address.SingleLineAddress), "", null));
                        return errors;
                    }
                    // Distinct type IDs of non-deleted addresses are gathered so that each type's
                    // residencies can be checked for overlaps separately.
                    if (!address.AddressTypeAttribute.IsNull && validateTypeIds.IndexOf(address.AddressType.ID) < 0)
                    {
                        validateTypeIds.Add(address.AddressType.ID);
                    }
                }
            }

            for (int i = 0; i < validateTypeIds.Count; i++)
            {
                int typeId = (int)validateTypeIds[i];

                // get residencies by type
                PersonAddressCollection addresses = new PersonAddressCollection();
                // Unchanged residences are included, so a new residency is compared against stored
                // ones of the same type.
                foreach (PersonAddress address in this)
                {
                    if (address.State != AddressState.Deleted && !address.AddressTypeAttribute.IsNull && address.AddressType.ID == typeId)
                    {
                        addresses.Add(address);
                    }
                }
                // sort the residencies by start date
                addresses.Sort();
                // check there are no overlaps
                if (addresses.Count > 1)
                {
                    for (int j = 0; j < addresses.Count - 1; j++)
                    {
                        // After sorting, two neighbouring residencies overlap when the earlier has
                        // no end date or ends on or after the next one's start. An end of 31 Mar
                        // followed by a start of 31 Mar counts as an overlap. Every such pair adds
                        // its own error.
                        if (addresses[j].EndDateAttribute.IsNull || addresses[j].EndDate >= addresses[j + 1].StartDate)
                        {
                            ValidationError ex = new ValidationError(string.Format("Address {0} overlaps with {1}"
                            , addresses[j].SingleLineAddress
                            , addresses[j + 1].SingleLineAddress), "", null);
                            errors.Add(ex);
                        }
                    }
                }
            }
            return errors;
        }

        public void SetReadOnly()
        {
            // Each address's own SetReadOnly does the work for its attributes.
            foreach (PersonAddress residence in InnerList)
            {
                residence.SetReadOnly();
            }
        }

        #region IAddressCollection members
        /// <summary>
        /// The as cast turns an item that is not a PersonAddress into null before it reaches the
        /// typed method; the other interface members below cast the same way.
        /// </summary>
        int IAddressCollection.Add(IAddress item)
        {
            return this.Add(item as PersonAddress);
        }

        void IAddressCollection.Insert(int index, IAddress item)
        {
            this.Insert(index, item as PersonAddress);
        }

        int IAddressCollection.IndexOf(IAddress item)
        {
            return this.IndexOf(item as PersonAddress);
        }

        int IAddressCollection.IndexOf(int addressID)
        {
            return this.IndexOf(addressID);
        }

        bool IAddressCollection.Contains(IAddress item)
        {
            return this.Contains(item as PersonAddress);
        }

        void IAddressCollection.Delete(IAddress item)
        {
            this.Delete(item as PersonAddress);
        }

        void IAddressCollection.Clear()
        {
            this.Clear();
        }

        ValidationErrors IAddressCollection.Validate()
        {
            return this.Validate();
        }

        int IAddressCollection.Count
        {
            get
            {
                return this.Count;
            }
        }

        IAddress IAddressCollection.this[int index]
        {
            get
            {
                return this[index];
            }
        }

        #endregion IAddressCollection members

        /// <summary>
        /// Non-generic enumeration is routed to the enumerator that CollectionBase supplies.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    } //end of class PersonAddressCollection
}
