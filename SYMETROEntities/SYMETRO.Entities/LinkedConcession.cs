using System;
using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Concession details for a student with respect to a school / transport.
    /// </summary>
    public class LinkedConcession : IIDEntity, IDocumentLinkedEntity 
    {
        /// <summary>
        /// Both error texts go through Cache.UserInterfaceLabel when raised, so these English
        /// strings act as lookup keys as well as default wording.
        /// </summary>
        private static string PERCENTAGE_ERR_MESSAGE = "For specifying value in percentage, it should not exceed 100";
        private static string START_DATE_ERR_MESSAGE = "Start date should be before end date";
        private static string END_DATE_ERR_MESSAGE = "End date should be later than start date";
        /// <summary>
        /// Documents created by this entity are linked to the person under this context name, not
        /// to the concession link itself.
        /// </summary>
        public static string DOCUMENT_CONTEXT_ENTITY = "PERSON";
        public static string DOCUMENT_ENTITY_TYPE = "CONCESSION";

        public EntityLoadLevelEnum LoadLevel;

        protected AttributesCollection attributes;
        protected Documents documents = new Documents();
        public ValidationErrors ValidationErrors = new ValidationErrors();

        //Data Members
        protected IntegerAttribute concessionLinkId = new IntegerAttribute(InformationDomainEnum.STU_ConcessionLink);
        /// <summary>
        /// PersonId ties each link to its student, and CreateNewDocument reads it to link new
        /// documents to that person.
        /// </summary>
        protected IntegerAttribute personId = new IntegerAttribute(InformationDomainEnum.STU_PersonID);
        protected EntityAttribute concession = new EntityAttribute(InformationDomainEnum.STU_ConcessionLink, new AbstractCollectionReference(StudentCache.GetConcessions));
        /// <summary>
        /// Read-only and never loaded from the row; updateFundValue derives it from the chosen
        /// Concession whenever the concession is validated or populated.
        /// </summary>
        protected StringAttribute fundValue = new StringAttribute(true, InformationDomainEnum.STU_ConcessionLink);
        protected DateAttribute startDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.STU_ConcessionLink);
        protected DateAttribute endDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.STU_ConcessionLink);
        protected StringAttribute comments = new StringAttribute(0, 200, InformationDomainEnum.STU_ConcessionLink);
        /// <summary>
        /// Without the percentage flag the value is an amount up to 1e15; with the flag,
        /// checkForPercentage adds a limit of 100.
        /// </summary>
        protected DoubleAttribute concessionValue = new DoubleAttribute(0, 1000000000000000, InformationDomainEnum.STU_ConcessionLink);
        protected BoolAttribute percentageFlag = new BoolAttribute(InformationDomainEnum.STU_ConcessionLink);

        protected EntityAttribute concessionStatus  = new EntityAttribute(InformationDomainEnum.STU_ConcessionLink,
                                                                        new AbstractCollectionReference(StudentCache.GetConcessionStatuss));

        /// <summary>
        /// Constructor.
        /// </summary>
        public LinkedConcession() 
        {
            initialiseAttributes();
            // Clearing flags last means the defaults set in initialiseAttributes do not count as
            // user changes, so a fresh object reports Changed() as false.
            ClearChangeFlags();
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="personId">Id of the person the concession is linked to.</param>
        public LinkedConcession(int personId) 
        {
            initialiseAttributes();
            // PersonId is set before ClearChangeFlags, so a link built for a person does not
            // report itself as changed by that assignment alone.
            this.PersonId = personId;
            ClearChangeFlags();
        }

        /// <summary>
        /// Constructor to set up object from a database row.
        /// </summary>
        /// <param name="row">Row from the database.</param>
        public LinkedConcession(DataRow row) 
        {
            initialiseAttributes();
            Populate(row);
            // Loaded values become the baseline for Changed() and UndoChanges(), so this call has
            // to follow Populate.
            ClearChangeFlags();
        }

        /// <summary>
        /// Used for cloning an object, this version of the constructor
        ///	should only be used by Assign(LinkedConcession).
        /// </summary>
        /// <param name="copyThis">Object to copy from.</param>
        public LinkedConcession(LinkedConcession copyThis)
        {
            initialiseAttributes();
            // Assign also copies the document list and LoadLevel; flags are cleared afterwards so
            // the clone starts unchanged.
            Assign(copyThis);
            ClearChangeFlags();
        }

        /// <summary>
        /// The Attribute that stores the concessionLinkId.
        /// </summary>
        public IntegerAttribute ConcessionLinkIdAttribute 
        {
            get { return concessionLinkId; }
        }

        /// <summary>
        /// The Attribute that stores the personId.
        /// </summary>
        public IntegerAttribute PersonIdAttribute 
        {
            get { return personId; }
        }

        /// <summary>
        /// The Attribute that stores the concession.
        /// </summary>
        public EntityAttribute ConcessionAttribute 
        {
            get { return concession; }
        }

        /// <summary>
        /// The Attribute that stores the fundValue.
        /// </summary>
        public StringAttribute FundValueAttribute 
        {
            get { return fundValue; }
        }

        /// <summary>
        /// The Attribute that stores the startDate.
        /// </summary>
        public DateAttribute StartDateAttribute 
        {
            get { return startDate; }
        }

        /// <summary>
        /// The Attribute that stores the endDate.
        /// </summary>
        public DateAttribute EndDateAttribute 
        {
            get { return endDate; }
        }

        /// <summary>
        /// The Attribute that stores the comments.
        /// </summary>
        public StringAttribute CommentsAttribute 
        {
            get { return comments; }
        }

        /// <summary>
        /// The Attribute that stores the concessionValue.
        /// </summary>
        public DoubleAttribute ConcessionValueAttribute 
        {
            get { return concessionValue; }
        }

        /// <summary>
        /// The Attribute that stores the percentageFlag.
        /// </summary>
        public BoolAttribute PercentageFlagAttribute 
        {
            get { return percentageFlag; }
        }

        /// <summary>
        /// The Attribute that stores the concessionStatus.
        /// </summary>
        public EntityAttribute ConcessionStatusAttribute 
        {
            get { return concessionStatus; }
        }

        /// <summary>
        /// Returns the list of Attributes which can be used to enumerate them.
        /// </summary>
        public AttributesCollection Attributes 
        {
            get { return attributes; }
        }

        /// <summary>
        /// Gets and sets the concessionLinkId.
        /// </summary>
        public int ConcessionLinkId 
        {
            get { return this.concessionLinkId.Value; }
            set { concessionLinkId.Value = value; }
        }

        /// <summary>
        /// Gets and sets the personId.
        /// </summary>
        public int PersonId 
        {
            get { return personId.Value; }
            set { personId.Value = value; }
        }

        /// <summary>
        /// Gets and sets the concession.
        /// </summary>
        public Concession Concession 
        {
            get { return this.concession.Value as Concession; }
            set { concession.Value = value; }
        }

        /// <summary>
        /// Gets the fundValue.
        /// </summary>
        public string FundValue 
        {
            get { return this.fundValue.Value; }
        }

        /// <summary>
        /// Gets and sets the startDate.
        /// </summary>
        public DateTime StartDate 
        {
            get { return this.startDate.Value; } 
            set { this.startDate.Value = value; }
        }

        /// <summary>
        /// Gets and sets the endDate.
        /// </summary>
        public DateTime EndDate 
        {
            get { return this.endDate.Value; } 
            set { this.endDate.Value = value; }
        }

        /// <summary>
        /// Gets and sets the comments.
        /// </summary>
        public string Comments 
        {
            get { return this.comments.Value; } 
            set { this.comments.Value = value; }
        }

        /// <summary>
        /// Gets and sets the concessionValue.
        /// </summary>
        public double ConcessionValue 
        {
            get { return this.concessionValue.Value; } 
            set { this.concessionValue.Value = value; }
        }

        /// <summary>
        /// Gets and sets the percentageFlag.
        /// </summary>
        public bool PercentageFlag 
        {
            get { return this.percentageFlag.Value; } 
            set { this.percentageFlag.Value = value; }
        }

        /// <summary>
        /// Gets and sets the concessionStatus.
        /// </summary>
        public ConcessionStatus ConcessionStatus 
        {
            get { return this.concessionStatus.Value as ConcessionStatus; }
            set { concessionStatus.Value = value; }
        }

        #region == Utility methods ==

        /// <summary>
        /// Sets required fields and attaches the cross-field checks; every constructor calls this
        /// before setting values.
        /// </summary>
        private void initialiseAttributes()
        {
            attributes = new AttributesCollection(this);

            concession.Required = true;
            startDate.Required = true;
            concessionValue.Required = true;
            // A new link defaults to an absolute amount rather than a percentage.
            percentageFlag.Value = false;
            fundValue.ReadOnly = true;

            // The concession validation hook never fails; it is used only to refresh the read-only
            // fund value when the concession is checked.
            concession.ValidationDelegate += new Valid(updateFundValue);
            // Start and end each run the same ordering check, so whichever field is validated gets
            // its own failure message.
            startDate.ValidationDelegate += new Valid(validateStartDate);
            endDate.ValidationDelegate += new Valid(validateEndDate);
        }

        private bool updateFundValue()
        {
            bool valid = true;

            // With no concession chosen, the fund value is blanked instead of keeping text from an
            // earlier concession.
            if (this.concession.IsNull)
            {
                this.fundValue.Value = "";
                return valid;
            }

            this.fundValue.Value = this.Concession.FundValueWithCurrency;
            
            return valid;
        }

        /// <summary>
        /// Runs from Valid() rather than as an attribute hook because it depends on two fields, the
        /// flag and the value.
        /// </summary>
        private bool checkForPercentage()
        {
            bool valid = true;

            if (this.concessionValue.IsNull) return valid;

            // The check is strict, so 100 itself passes. With the flag set, 100 is allowed and
            // 100.5 fails; without the flag, 250 is fine as an amount.
            if (this.PercentageFlag && this.ConcessionValue > 100)
            {
                valid = false;
                this.concessionValue.ValidationFailureDescription = Cache.UserInterfaceLabel(PERCENTAGE_ERR_MESSAGE);
                // Unlike the date checks, this failure is also added to the entity's own
                // ValidationErrors list, which Valid() clears at the start of each run.
                ValidationErrors.Add(new ValidationError(Cache.UserInterfaceLabel(PERCENTAGE_ERR_MESSAGE), "", null));
            }

            return valid;
        }

        private bool validateStartDate()
        {
            bool valid = true;

            // A missing start date passes here; the Required flag reports that case instead.
            if (this.startDate.IsNull) return valid;

            // Equal dates pass; only a start strictly after the end fails.
            if (!this.endDate.IsNull && (this.StartDate > this.EndDate))
            {
                this.startDate.ValidationFailureDescription = Cache.UserInterfaceLabel(START_DATE_ERR_MESSAGE);
                valid = false;
            }

            return valid;
        }

        private bool validateEndDate()
        {
            bool valid = true;

            // An open-ended concession with no end date always passes this check.
            if (this.endDate.IsNull) return valid;

            if (!this.startDate.IsNull && (this.StartDate > this.EndDate))
            {
                this.endDate.ValidationFailureDescription = Cache.UserInterfaceLabel(END_DATE_ERR_MESSAGE);
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Populates the object from a row in the database.
        /// </summary>
        /// <param name="row">A DataRow containing the data.</param>
        public void Populate(DataRow row) 
        {
            SqlBinding.BindAttribute(row,"fee_concession_link_id",this.concessionLinkId);
            SqlBinding.BindAttribute(row,"person_id",this.personId);
            SqlBinding.BindAttribute(row,"fee_concession_id",this.concession);
            SqlBinding.BindAttribute(row,"start_date",this.startDate);
            SqlBinding.BindAttribute(row,"end_date",this.endDate);
            SqlBinding.BindAttribute(row,"comments",this.comments);
            SqlBinding.BindAttribute(row,"value",this.concessionValue);
            SqlBinding.BindAttribute(row,"percentage_flag",this.percentageFlag);
            SqlBinding.BindAttribute(row,"fee_concession_status_id",this.concessionStatus);
            // The fund value is not stored in the row, so it is rebuilt from the bound concession.
            updateFundValue();
            // Basic means attributes only; documents are loaded later by PopulateDocuments, which
            // raises the level to Further.
            LoadLevel = EntityLoadLevelEnum.Basic;
        }

        /// <summary>
        /// Populate the document collection from a dataset.
        /// </summary>
        /// <param name="data">Dataset (first table only of which will be used).</param>
        public void PopulateDocuments(DataSet data)
        {
            // An empty DataSet leaves the documents untouched but still marks the entity as loaded
            // to Further.
            if (data.Tables.Count > 0)
                this.documents.Populate(data.Tables[0]);
            // This is set even when there are no tables, so callers will not try to load the
            // documents again.
            this.LoadLevel = EntityLoadLevelEnum.Further;
        }

        /// <summary>
        /// Checks if the object is valid.
        /// </summary>
        /// <returns>True if the object is valid, false otherwise.</returns>
        public bool Valid() 
        {
            bool valid = true;

            // The list is cleared first so errors from an earlier call do not build up.
            this.ValidationErrors.Clear();
            // The "&& valid" order always makes the call, so every check runs and records its
            // message even after an earlier failure.
            valid = AbstractAttribute.Valid(this, ValidationErrors) && valid;
            valid = checkForPercentage() && valid;
            foreach (Document document in documents)
                valid = document.Valid() && valid;

            return valid;
        }

        /// <summary>
        /// Checks if the object has changed.
        /// </summary>
        /// <returns>True if any attribute in the object has been changed, false otherwise.</returns>
        public bool Changed() 
        {
            bool changed = false;
            // Putting the call before "||" means every part is always evaluated.
            changed = AbstractAttribute.Changed(this) || changed;
            changed = documents.Changed() || changed;
            return changed;
        }

        /// <summary>
        /// Undoes the changes in the object.
        /// </summary>
        public void UndoChanges() 
        {
            // Documents are rolled back along with the attributes, so both return to the state at
            // the last ClearChangeFlags.
            AbstractAttribute.UndoChanges(this);
            this.documents.UndoChanges();
        }

        /// <summary>
        /// Clears all change flags in the object.
        /// </summary>
        public void ClearChangeFlags() 
        {
            AbstractAttribute.ClearChangeFlags(this);
            foreach (Document document in documents)
                document.ClearChangeFlags();
        }

        /// <summary>
        /// Copies the values from another object of type LinkedConcession to this one.
        /// </summary>
        /// <param name="copyThis">Object to copy from.</param>
        public void Assign(LinkedConcession copyThis)
        {
            // Only the document references are copied into this object's own list, so both objects
            // share the same Document instances.
            this.Attributes.CloneValues(copyThis.Attributes);
            documents.Clear();
            foreach (Document document in copyThis.Documents)
                documents.Add(document);
            LoadLevel = copyThis.LoadLevel;
        }
        #endregion

        #region == Other methods ==

        /// <summary>
        /// Provides the description for the ID Code Description Entity - To satisfy the interface requirement
        /// </summary>
        public string Description 
        {
            get 
            { 
                // Null when no concession is set, so callers must allow for a missing description.
                if (!this.concession .IsNull)
                {
                    return Concession.Description ;
                }
                
                return null; 
            }
        }

        /// <summary>
        /// Provides the ID for the ID Code Description Entity - To satisfy the interface requirement
        /// </summary>
        public int ID 
        {
            get { return ConcessionLinkId ; }
            set { ConcessionLinkId = value; }
        }

        /// <summary>
        /// Add concession data in an XML as per database schema.
        /// </summary>
        /// <param name="xmlParameter">database xml parameter to be saved</param>
        /// <param name="deleted">Whether the concession link is marked as deleted.</param>
        public void GenerateConcessionDataInXML(DatabaseXMLParameter xmlParameter, bool deleted)
        {
            // The 10 slots match the 10 names in GetConcessionColumnNamesForXML.
            object[] dataValues = new object[10];
            dataValues[0] = ConcessionLinkIdAttribute;
            dataValues[1] = PersonIdAttribute;
            dataValues[2] = ConcessionAttribute;
            dataValues[3] = StartDateAttribute;
            dataValues[4] = EndDateAttribute;
            dataValues[5] = CommentsAttribute;
            dataValues[6] = ConcessionValueAttribute;
            dataValues[7] = PercentageFlagAttribute;
            dataValues[8] = ConcessionStatusAttribute;
            // Deletion goes out as the text flag "T" or "F" in the last column, not as a separate
            // call.
            if (deleted)
            {
                dataValues[9] = "T";
            }
            else
            {
                dataValues[9] = "F";
            }
        
            // append literal values by passing attributes, values, session.
            xmlParameter.AppendData(dataValues);
        }

        /// <summary>
        /// Returns column names to generate xml.
        /// </summary>
        public static string[] GetConcessionColumnNamesForXML()
        {
            // The order must match dataValues in GenerateConcessionDataInXML one to one; changing
            // either alone puts values under the wrong columns.
            string[] columnNames = new string[] {
                                                    "feeConcessionLinkId",
                                                    "personId",
                                                    "feeConcessionId",
                                                    "startDate",
                                                    "endDate",
                                                    "comments",
                                                    "value",
                                                    "percentageFlag",
                                                    "feeConcessionStatusId",
                                                    "deleted"
                                                };   
            return columnNames;
        }

        /// <summary>
        /// Creates a new Document assigned to this LinkedConcession.
        /// </summary>
        public Document CreateNewDocument()
        {
            // Each new document is linked both to the owning person under DOCUMENT_CONTEXT_ENTITY
            // and to this concession link.
            return new Document(new DocumentLinkedEntitys(
                new DocumentLinkedEntity(this.PersonId, DOCUMENT_CONTEXT_ENTITY), this), 
                InformationDomainEnum.STU_ConcessionLink);
        }

        /// <summary>
        /// Returns the Documents collection.
        /// </summary>
        public Documents Documents 
        {
            get { return documents; }
        }

        /// <summary>
        /// The DocumentLinkedEntityType for concessions.
        /// </summary>
        public DocumentLinkedEntityType EntityType 
        {
            get { return DocManagementCache.DocumentLinkedEntityTypes.GetEntityType(DOCUMENT_ENTITY_TYPE); }
        }
        #endregion
    }
}
