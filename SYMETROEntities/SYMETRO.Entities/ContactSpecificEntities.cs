/*
 * Defines entity, lookup and collection types that are built from DataRows by binding named
 * columns into typed attributes through SqlBinding. ContactExtendedSummary holds a contact's
 * existing and generated salutation and addressee, and writes one XML row per contact for a
 * summary or a save. EnrolmentStatusLogEntries holds EnrolmentStatusLogEntry items and passes
 * change checks, undo, flag clearing and validation down to each entry. Its save XML includes only
 * entries that report a change. The remaining types are lookups, either read from a table or, for
 * two of them, filled with fixed in-memory rows.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
    public class ContactExtendedSummary : ContactSummary, IIDEntity, IValidateable
    {
        public ContactExtendedSummary()
        {
            // Sets the person ID attribute to zero before the attribute collection is created; no
            // other field is set here.
            this.personID.Value = 0;
            // Every constructor builds this collection with the instance as its owner, because
            // Changed and Attributes read it without a null check.
            this.attributes = new AttributesCollection(this);
        }

        public ContactExtendedSummary(Contact cont)
        {
            // Only the ID is taken from the Contact; names, salutation and addressee stay at their
            // defaults.
            this.ID = cont.PersonID; 
            this.attributes = new AttributesCollection(this);
        }    
 
        public ContactExtendedSummary(ContactSummary cont)
        {
            this.ID = cont.ID;
            this.Surname = cont.Surname;
            this.Forename = cont.Forename;
            this.attributes = new AttributesCollection(this);

            // Assume that the salutation and addressee have been passed correctly and do not need to be loaded again
        }

        /// <summary>
        /// Copies the ID, names, gender and both old and new salutation and addressee, but not
        /// AssociatedStudents or the title.
        /// </summary>
        public ContactExtendedSummary(ContactExtendedSummary cont)
        {
            attributes = new AttributesCollection(this);

            this.ID = cont.ID;
            this.Surname = cont.Surname;
            this.Forename = cont.Forename;
            this.Gender = cont.Gender;
            this.OldSalutation = cont.OldSalutation;
            this.OldAddressee = cont.OldAddressee;
            this.NewSalutation = cont.NewSalutation;
            this.NewAddressee = cont.NewAddressee;
        }      
        
        public ContactExtendedSummary(DataRow datarow)
        {
            attributes = new AttributesCollection(this);
            // Fills the existing values only; the generated new_salutation and new_addressee
            // columns are bound later by UpdatewithGeneratedInformation.
            this.SqlBinding.BindAttribute(datarow, "person_id",    PersonIDAttribute);
            this.SqlBinding.BindAttribute(datarow, "Surname",      SurnameAttribute);
            this.SqlBinding.BindAttribute(datarow, "Forename",     ForenameAttribute);
            this.SqlBinding.BindAttribute(datarow, "title_id",     TitleAttribute);
            this.SqlBinding.BindAttribute(datarow, "AssociatedStudents", AssociatedStudentsAttribute);
            this.SqlBinding.BindAttribute(datarow, "Salutation",   SalutationAttribute);
            this.SqlBinding.BindAttribute(datarow, "Addressee",    AddresseeAttribute);
        }

        public void UpdatewithGeneratedInformation(DataRow datarow)
        {
            // Binds only the generated values into the New attributes and leaves the values bound
            // by the DataRow constructor untouched, so one instance can hold both old and new
            // versions.
            this.SqlBinding.BindAttribute(datarow, "new_addressee",   NewAddresseeAttribute);
            this.SqlBinding.BindAttribute(datarow, "new_salutation",   NewSalutationAttribute);
        }

        // Attributes are not cumulative so must check them all!!
        public bool Changed()
        {
            // The result is true when any attribute in the collection reports a change; an empty
            // collection gives false.
            bool ret = false;
            foreach (AbstractAttribute attribute in this.attributes)
            {
                ret = ret || attribute.Changed();
            }
            return ret;
        }

        /// <summary>
        /// Builds a three-value row: the ID, then "T" or "F" for whether the existing salutation
        /// has text, then the same for the addressee. For example, salutation "Dear Sam" and a null
        /// addressee give [ID, "T", "F"].
        /// </summary>
        public void GenerateSummaryXML(DatabaseXMLParameter xmlParameter)
        {
            object[] rowdata = new object[3];
            rowdata[0] = ID;

            // A null value and an empty string both count as missing and give "F".
            if (SalutationAttribute.IsNull ||
                SalutationAttribute.Value.Length == 0)
            {
                rowdata[1] = "F";
            }
            else
            {
                rowdata[1] = "T";
            }

            if (AddresseeAttribute.IsNull ||
                AddresseeAttribute.Value.Length == 0)
            {
                rowdata[2] = "F";
            }
            else
            {
                rowdata[2] = "T";
            }

            xmlParameter.AppendData(rowdata);
        }

        /// <summary>
        /// Builds the save row in the same order as GetSaveXMLColumnNames. A null new value becomes
        /// an empty string; otherwise the attribute object itself, not its Value string, is put in
        /// the row.
        /// </summary>
        public void GenerateSummarySaveXML(DatabaseXMLParameter xmlParameter)
        {
            object[] rowdata = new object[3];

            rowdata[0] = ID;
            if (NewSalutationAttribute.IsNull)
            {
                rowdata[1] = "";
            }
            else
            {
                rowdata[1] = NewSalutationAttribute;
            }
            if (NewAddresseeAttribute.IsNull)
            {
                rowdata[2] = "";
            }
            else
            {
                rowdata[2] = NewAddresseeAttribute;
            }

            xmlParameter.AppendData(rowdata);
        }

        /// <summary>
        /// Position 0 pairs with the ID, 1 with the new salutation and 2 with the new addressee in
        /// the rows from GenerateSummarySaveXML, so both must change together.
        /// </summary>
        public static string[] GetSaveXMLColumnNames()
        {
            string[] result = { "contact_id",
                                "salutation", "addressee"};
            return result;
        }

        public ValidationErrors ValidationErrors = new ValidationErrors();

        //--------------
        //Extra Attributes
        //--------------
        
        protected StringAttribute    salutation =
            new StringAttribute(0, 200, InformationDomainEnum.ContactUnderReview);
        /// <summary>
        /// Together with salutation, this holds the existing value bound from the row; each is
        /// limited to 0 to 200 characters.
        /// </summary>
        protected StringAttribute addressee =
            new StringAttribute(0, 200, InformationDomainEnum.ContactUnderReview);

        /// <summary>
        /// These generated values are the ones GenerateSummarySaveXML writes; they share the 0 to
        /// 200 character limit.
        /// </summary>
        protected StringAttribute newSalutation =
            new StringAttribute(0, 200, InformationDomainEnum.ContactUnderReview);
        protected StringAttribute newAddressee =
            new StringAttribute(0, 200, InformationDomainEnum.ContactUnderReview);

        public StringAttribute SalutationAttribute
        {
            get { return this.salutation; }
        }

        public StringAttribute AddresseeAttribute
        {
            get { return this.addressee; }
        }

        public StringAttribute NewSalutationAttribute
        {
            get { return this.newSalutation; }
        }

        public StringAttribute NewAddresseeAttribute
        {
            get { return this.newAddressee; }
        }


        // Associated students
        protected StringAttribute    associatedStudents =
            new StringAttribute(0, 60, InformationDomainEnum.ContactUnderReview);

        /// <summary>
        /// Bound from the AssociatedStudents column and limited to 0 to 60 characters.
        /// </summary>
        public StringAttribute AssociatedStudentsAttribute
        {
            get { return this.associatedStudents; }
        }

        /// <summary>
        /// Reads and writes the same attribute that SalutationAttribute exposes, so a change made
        /// through either one is seen by the other.
        /// </summary>
        public string OldSalutation
        {
            get { return this.salutation.Value; }
            set { this.salutation.Value = value;    }
        }

        public string OldAddressee
        {
            get { return this.addressee.Value; }
            set { this.addressee.Value = value; }
        }

        public string NewSalutation
        {
            get { return this.newSalutation.Value; }
            set { this.newSalutation.Value = value; }
        }

        public string AssociatedStudents
        {
            get { return this.associatedStudents.Value; }
            set { this.associatedStudents.Value = value; }
        }

        /// <summary>
        /// Wraps newAddressee, the value written in the save XML.
        /// </summary>
        public string NewAddressee
        {
            get { return this.newAddressee.Value; }
            set { this.newAddressee.Value = value; }
        }

        private AttributesCollection attributes;

        public AttributesCollection Attributes
        {
            get { return attributes; }
        }

    }

    //--------------------
    public class DisabilityAccessFundIndicators : ExtendedDataLookups
    {
        /// <summary>
        /// Builds a one-off table with the column layout that the DataRow-based ExtendedDataLookup
        /// constructor reads, so fixed Yes and No entries can be made without a database.
        /// </summary>
        public DisabilityAccessFundIndicators()
        {
            DataTable table = new DataTable();
            table.Columns.Add("id", typeof(int));
            table.Columns.Add("code", typeof(string));
            table.Columns.Add("description", typeof(string));
            table.Columns.Add("active", typeof(bool));
            table.Columns.Add("external_code", typeof(string));
            table.Columns.Add("display_order", typeof(int));
            table.Columns.Add("category_code", typeof(string));
            table.Columns.Add("category_description", typeof(string));
            table.Columns.Add("category_active", typeof(bool));
            table.Columns.Add("system", typeof(bool));

            // Code "1" is Yes and code "0" is No. Both rows are active, not system, and have empty
            // external and category codes; display orders are 1 and 2.
            table.Rows.Add(1, "1", "Yes", true, "", 1, "", "", true, false);
            table.Rows.Add(2, "0", "No", true, "", 2, "", "", true, false);

            // Adding in row order puts Yes first and No second in the list.
            Add(new DisabilityAccessFundIndicator(table.Rows[0]));
            Add(new DisabilityAccessFundIndicator(table.Rows[1]));
        }
    }

    //--------------------

    /// <summary>
    /// Summary of the Disability Access Fund Indicator
    /// </summary>
    public class DisabilityAccessFundIndicator : ExtendedDataLookup
    {
        #region public functions 

        public DisabilityAccessFundIndicator(DataRow row) : base(row)
        {

        }

        #endregion
    }

    //--------------------
    //
    public class EnglishProficiency : ExtendedDataLookup
    {
        public EnglishProficiency(DataRow row)
            : base(row)
        {
        }

        public override string ToString()
        {
            // Joins code and description, so code "A" with description "New" displays as "A -
            // New".
            return Code + " - " + Description;
        }
    }

    public class EnglishProficiencies : ExtendedDataLookups
    {
        public EnglishProficiencies(DataTable table)
        {

            // Adds one entry per row, in table order.
            foreach (DataRow row in table.Rows)
            {
                Add(new EnglishProficiency(row));
            }
        }
    }

    /// <summary>
    /// A list attribute of status history entries. Change, undo, flag clearing and validity run on
    /// both the list and each entry it holds.
    /// </summary>
    public class EnrolmentStatusLogEntries : ListAttribute
    {
        public EnrolmentStatusLogEntries(DataTable dataTable)
            : base(InformationDomainEnum.None)
        {
            // Loads every row and then clears the change flags.
            populate(dataTable);
        }

        private void populate(DataTable dataTable)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                Add(new EnrolmentStatusLogEntry(row));
            }
            // Resets flags on the list and each entry once all rows are added, so later Changed
            // calls start from the loaded state.
            ClearChangeFlags();
        }

        public void Add(EnrolmentStatusLogEntry entry)
        {
           Value.Add(entry);
        }

        public EnrolmentStatusLogEntry Item(int itemIndex)
        {
            // The as cast gives null for an element that is not an EnrolmentStatusLogEntry; an
            // index out of range throws from the underlying list.
            return Value[itemIndex] as EnrolmentStatusLogEntry;
        }

        public void SetReadOnly(Boolean state)
        {
            foreach (EnrolmentStatusLogEntry entry in Value)
            {
                // An entry without an ID stays read-only even when state is false; for example
                // state false with a null ID still locks the date and notes. The other attributes
                // stay read-only as set in initialiseAttributes.
                entry.DateOfChangeAttribute.ReadOnly = state || entry.IdAttribute.IsNull;
                entry.NotesAttribute.ReadOnly = state || entry.IdAttribute.IsNull;
            }
        }

        public bool Changed()
        {
            bool result = false;
            foreach (EnrolmentStatusLogEntry entry in Value )
            {
                // The result is true when any entry or the list attribute itself reports a change.
                result = result || entry.Changed();                
            }
            result = result || AbstractAttribute.Changed(this);
            return result;
        }

        public void UndoChanges()
        {
            // The list-level undo runs first, so the loop undoes entries in the list as it stands
            // after that undo.
            AbstractAttribute.UndoChanges(this);
            foreach (EnrolmentStatusLogEntry entry in Value)
            {
                entry.UndoChanges();
            }

        }

        public void ClearChangeFlags()
        {
            ClearChangeFlag();
            foreach (EnrolmentStatusLogEntry entry in Value)
            {
                entry.ClearChangeFlags();
            }
        }

        public override bool Valid()
        {
            // The result is true only when the base check and every entry pass. Because of the
            // short-circuit, entries after the first invalid one are not checked, so their date
            // limits are not refreshed.
            bool valid = base.Valid();

            foreach (EnrolmentStatusLogEntry entry in Value)
            {
                valid = valid && entry.Valid();
            }
            return valid;
        }

        /// <summary>
        /// Supplies the ArrayList that backs Value, which Add and Item use.
        /// </summary>
        protected override IList createEmptyList()
        {
            return new ArrayList();
        }

        public string GetSaveXML()
        {
            DatabaseXMLParameter xmlParam = new DatabaseXMLParameter();

            foreach (EnrolmentStatusLogEntry entry in Value)
            {
                // Entries with no change add no row; if none changed, the XML is built with column
                // names but no data rows.
                if (entry.Changed())
                {
                    entry.GenerateSaveXML(xmlParam);
                }
            }

            return xmlParam.XMLContent(EnrolmentStatusLogEntry.GetSaveColumnNames());
        }
    }

    //--------------------
    public class EnrolmentStatusLogEntry : IValidateable, EntityDataSetMapper.IGetAttributes
    {
        /// <summary>
        /// The ID is not in Attributes(), so it is left out of the attribute set that the other
        /// methods pass to AbstractAttribute. SetReadOnly uses it to tell saved entries apart.
        /// </summary>
        public readonly IntegerAttribute IdAttribute = new IntegerAttribute(InformationDomainEnum.None);
        public readonly StringAttribute ChangedFromAttribute = new StringAttribute(InformationDomainEnum.StudentUnderReview);
        public readonly StringAttribute ChangedToAttribute = new StringAttribute(InformationDomainEnum.StudentUnderReview);
        /// <summary>
        /// The latest date allowed is today, renewed by each Valid().
        /// </summary>
        public readonly DateAttribute DateOfChangeAttribute = new DateAttribute(Cache.DBMinDate, System.DateTime.Today, InformationDomainEnum.StudentUnderReview);
        /// <summary>
        /// Notes are limited to 0 to 1000 characters and are made required in initialiseAttributes.
        /// </summary>
        public readonly StringAttribute NotesAttribute = new StringAttribute(0, 1000, InformationDomainEnum.StudentUnderReview);
        public readonly StringAttribute ModifiedByAttribute = new StringAttribute(0, 200, InformationDomainEnum.StudentUnderReview);
        /// <summary>
        /// The latest time allowed is the end of today, renewed by each Valid().
        /// </summary>
        public readonly DateTimeAttribute ModifiedOnAttribute = new DateTimeAttribute(Cache.DBMinDate, System.DateTime.Today, InformationDomainEnum.StudentUnderReview);

        public EnrolmentStatusLogEntry(DataRow row)
        {
            // Binds the columns before initialiseAttributes sets descriptions and flags.
            populate(row);
        }

        private void populate(DataRow row)
        {
            SqlBinding.BindAttribute(row, "enrolment_status_history_id", IdAttribute);
            SqlBinding.BindAttribute(row, "changed_from_status", ChangedFromAttribute);
            SqlBinding.BindAttribute(row, "changed_to_status", ChangedToAttribute);
            SqlBinding.BindAttribute(row, "student_date_of_change", DateOfChangeAttribute);
            SqlBinding.BindAttribute(row, "notes", NotesAttribute);
            SqlBinding.BindAttribute(row, "modified_by", ModifiedByAttribute);
            SqlBinding.BindAttribute(row, "date_recorded", ModifiedOnAttribute);

            initialiseAttributes();
        }

        private void initialiseAttributes()
        {
            ChangedFromAttribute.Description = "Changed From";
            ChangedToAttribute.Description = "Changed To";
            DateOfChangeAttribute.Description = "Student Date of Change";
            NotesAttribute.Description = "Notes";
            ModifiedByAttribute.Description = "Status Modified By";
            ModifiedOnAttribute.Description = "Status Modified On";

            // The status from and to values and the modified-by and modified-on values are fixed
            // read-only here. Only the date of change and the notes can be edited, and both must
            // be filled in.
            ChangedFromAttribute.ReadOnly = true;
            ChangedToAttribute.ReadOnly = true;
            DateOfChangeAttribute.Required = true;
            NotesAttribute.Required = true;
            ModifiedByAttribute.ReadOnly = true;
            ModifiedOnAttribute.ReadOnly = true;
        }

        public AbstractAttribute[] Attributes()
        {
            // Returns six attributes in display order; IdAttribute is left out.
            return new AbstractAttribute[]{ChangedFromAttribute, ChangedToAttribute, DateOfChangeAttribute, NotesAttribute, ModifiedByAttribute, ModifiedOnAttribute};
        }

        public bool Valid()
        {
            // Today gives a limit of midnight at the start of today, which still admits any date
            // up to today for a date-only value.
            DateOfChangeAttribute.MaxValue = System.DateTime.Today;
            // Adding one day and taking away one tick gives the last tick of today, so a time
            // recorded at any moment today still passes.
            ModifiedOnAttribute.MaxValue = System.DateTime.Today.AddDays(1).AddTicks(-1);
            return AbstractAttribute.Valid(this);
        }

        public bool Changed()
        {
            return AbstractAttribute.Changed(this);
        }

        public void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
        }

        public void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }

        public void GenerateSaveXML(DatabaseXMLParameter xmlParam)
        {
            // The row order of ID, date of change and notes matches GetSaveColumnNames; only these
            // editable fields and the key are saved.
            var recordData = new object[] {
                this.IdAttribute, 
                this.DateOfChangeAttribute, 
                this.NotesAttribute 
                };

            xmlParam.AppendData(recordData);
        }

        public static string[] GetSaveColumnNames()
        {
            string[] result = { "enrolment_status_history_id",
                                "student_date_of_change",
                                "notes"};
            return result;
        }
    }

    //--------------------  
    // Class for final review results
    public class ExclusionFinalReviewResult : AbstractDataLookup
    {
        public ValidationErrors ValidationErrors = new ValidationErrors();

        public ExclusionFinalReviewResult(DataRow row)
        {
            // Passes the row's own table columns, so the row must belong to a table with id, code,
            // description and active columns.
            Populate(row, row.Table.Columns);
        }

        public void Populate(DataRow dataRow, DataColumnCollection dataColumns)
        {
            // Columns are looked up by name in the collection and then bound by column object.
            SqlBinding.BindAttribute(dataRow, dataColumns["id"], IDAttribute);
            SqlBinding.BindAttribute(dataRow, dataColumns["code"], CodeAttribute);
            SqlBinding.BindAttribute(dataRow, dataColumns["description"], DescriptionAttribute);
            SqlBinding.BindAttribute(dataRow, dataColumns["active"], ActiveAttribute);
        }

        public bool Valid()
        {
            // Clears errors from any earlier run before each check, so the count reflects only
            // this run.
            ValidationErrors.Clear();
            AbstractAttribute.Valid(this, ValidationErrors);
            // The result is valid only when this run found no errors.
            return ValidationErrors.Count == 0;
        }
    }


    public class ExclusionFinalReviewResults : AbstractCollection
    {
        public ExclusionFinalReviewResults() : base()
        {
        }

        public ExclusionFinalReviewResults(System.Data.DataTable table)
            : base()
        {
            foreach (DataRow row in table.Rows)
            {
                // One result per row, in table order.
                Add(new ExclusionFinalReviewResult(row));
            }
        }

        public void Add(ExclusionFinalReviewResult exclusionFinalReviewResult)
        {
            base.Add(exclusionFinalReviewResult);
        }

        public void Remove(ExclusionFinalReviewResult exclusionFinalReviewResult)
        {
            base.Remove(exclusionFinalReviewResult);
        }

        // Populate a new entry
        public void Populate(DataRow dataRow, DataColumnCollection dataColumns)
        {
            // dataColumns is not used; the new result reads its columns from the row's own table.
            Add(new ExclusionFinalReviewResult(dataRow));
        }

        public bool Valid()
        {
            // Validates the collection through the shared AbstractAttribute helper.
            return AbstractAttribute.Valid(this);
        }
    }


    /// <summary>
    /// Maps to 'part_full_time'
    /// </summary>
    public class PartFullTimeCollection : AbstractCollection
    {
        /// <summary>
        /// The constructor is private, so the static values field is the only instance; Part Time
        /// sits at index 0 and Full Time at index 1.
        /// </summary>
        private PartFullTimeCollection()
        {
            Add(new CodeDescriptionEntity(1, "PT", "Part Time"));
            Add(new CodeDescriptionEntity(2, "FT", "Full Time"));
        }

        /// <summary>
        /// Created once during static initialisation of the type and shared by all callers.
        /// </summary>
        private static PartFullTimeCollection values = new PartFullTimeCollection();

        public static AbstractCollection GetValues()
        {
            return values;
        }

        public static IIDCodeDescriptionEntity GetMain()
        {
            // Index 0 is Part Time, with ID 1 and code "PT".
            return values.ItemByIndex(0); 
        }

        public static IIDCodeDescriptionEntity GetSecondary()
        {
            // Index 1 is Full Time, with ID 2 and code "FT".
            return values.ItemByIndex(1); 
        }
    }
    
    /// <summary>
    /// Class that holds the import telephone details
    /// </summary>
    [DataDictionary("")]
    public class PupilDataImportTelephones : ListAttribute<PupilDataImportTelephone>
    {
        public PupilDataImportTelephones()
            : base(InformationDomainEnum.None)
        {
        }

        public PupilDataImportTelephones(DataRowCollection rows, DataColumnCollection columns)
            : base(InformationDomainEnum.None)
        {
            // Adds one telephone per row, each built with the same column collection.
            Populate(rows, columns);            
        }

        // Populate a new entry
        public void Populate(DataRow dataRow, DataColumnCollection columns)
        {
            // Adds a single telephone built from one row.
            AddItem(new PupilDataImportTelephone(dataRow, columns));
        }

        // Populate a new collection
        public void Populate(DataRowCollection dataRows, DataColumnCollection columns)
        {
            foreach (DataRow row in dataRows)
            {
                // Rows are added in their collection order.
                AddItem(new PupilDataImportTelephone(row, columns));
            }
        }

        public void AddItem(PupilDataImportTelephone instance)
        {
            // Adds straight to the underlying List.
            List.Add(instance);
        }

        public string GetImportXMLContent()
        {
            return "true";
        }
    }

    public class ReasonForEnrolments: AbstractCollection
    {
        public ReasonForEnrolments() : base() { }
        public ReasonForEnrolments(System.Data.DataTable table) : base()
        {
            foreach (DataRow row in table.Rows)
            {
                // Adds one ReasonForEnrolment per row, in table order.
                Add(new ReasonForEnrolment(row));
            }
        }
    }
    
    public class ReasonForEnrolment : ExtendedDataLookup
    {
        // Constructor
        public ReasonForEnrolment(DataRow row)
            : base(row)
        {

        }
    }

    //--------------------

    public class ServiceChildernConcernCodes : ExtendedDataLookups
    {
        public ServiceChildernConcernCodes(DataTable table)
        {

            foreach (DataRow row in table.Rows)
            {
                // Adds one code per row, in table order.
                Add(new ServiceChildernConcernCode(row));
            }
        }
    }

    //--------------------

    /// <summary>
    /// Summary of the Service Children Concern Code
    /// </summary>
    public class ServiceChildernConcernCode : ExtendedDataLookup
    {
        #region public functions 

        public ServiceChildernConcernCode(DataRow row)
            : base(row)
        {

        }

        #endregion
    }

    //--------------------

    /// <summary>
    /// Summary of a disability entry.
    /// </summary>
    public class StudentDisabilityDeni : DataLookup
    {
        #region public functions

        public StudentDisabilityDeni(DataRow thisRow)
            : base(thisRow)
        {
        }

        #endregion
    }

    /// <summary>
    /// Summary collection of the disabilities.
    /// </summary>
    public class StudentDisabilitiesDeni : AbstractCollection
    {
        #region public functions 

        /// <summary>
        /// Base constructor.
        /// </summary>
        public StudentDisabilitiesDeni()
            : base()
        {
        }

        /// <summary>
        /// Populate data from this table..
        /// </summary>
        /// <param name="table"></param>
        public StudentDisabilitiesDeni(DataTable table)
        {
            // Create the new items.
            foreach (DataRow row in table.Rows)
            {
                // Adds one entry per row, in table order, through the typed Add.
                this.Add(new StudentDisabilityDeni(row));
            }
        }

        /// <summary>
        /// Add a new item.
        /// </summary>
        /// <param name="item"></param>
        public void Add(StudentDisabilityDeni item)
        {
            base.Add(item);
        }

        /// <summary>
        /// Return an item, indexed by code.
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public StudentDisabilityDeni Item(string code)
        {
            // The direct cast throws InvalidCastException if the matching item is of another type;
            // a null from ItemByCode passes through as null.
            return (StudentDisabilityDeni)this.ItemByCode(code);
        }

        #endregion
    }
}
