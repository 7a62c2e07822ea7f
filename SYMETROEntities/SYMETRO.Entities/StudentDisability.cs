using System;
using System.Data;

using SYMETRO.Entities;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Class for StudentDisability
    /// Note that changes to this class require a change to the IFML file
    /// </summary>
    public class StudentDisability : PersonalDatedRecord
    {
        #region Attributes
        /// <summary>
        /// Comment attribute
        /// </summary>
        public StringAttribute CommentAttribute
        {
            get { return m_CommentAttribute; }
        }
        /// <summary>
        /// The comment holds from 0 to 1024 characters.
        /// </summary>
        readonly StringAttribute m_CommentAttribute = new StringAttribute(0, 1024, InformationDomainEnum.Unassigned);
        /// <summary>
        /// Disability type attribute
        /// </summary>
        public EntityAttribute StudentDisabilityTypeAttribute
        {
            get { return m_StudentDisabilityTypeAttribute; }
        }
        /// <summary>
        /// The disability type is resolved against the list supplied by
        /// StudentCache.GetStudentDisabilities.
        /// </summary>
        readonly EntityAttribute m_StudentDisabilityTypeAttribute = new EntityAttribute(InformationDomainEnum.Unassigned, new AbstractCollectionReference(StudentCache.GetStudentDisabilities));
        /// <summary>
        /// Comment
        /// </summary>
        public string Comment
        {
            get { return m_CommentAttribute.Value; }
        }
        /// <summary>
        /// Disability type
        /// </summary>
        public LookUpType StudentDisabilityType
        {
            get 
            { 
                // Null when the type is unset or is not a LookUpType.
                return m_StudentDisabilityTypeAttribute.Value as LookUpType;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="personIdentifier"></param>
        public StudentDisability(int personIdentifier) : base(personIdentifier)
        {
            setAttributeProperty(InformationDomainEnum.Unassigned);
            // New records start today. The row constructors call this constructor, and Populate
            // then overwrites this value from the row.
            StartDateAttribute.Value = System.DateTime.Today;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="personIdentifier"></param>
        /// <param name="domain"></param>
        public StudentDisability(int personIdentifier, InformationDomainEnum domain) : base(personIdentifier)
        {
            setAttributeProperty(domain);
            StartDateAttribute.Value = System.DateTime.Today;
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="personIdentifier"></param>
        /// <param name="row"></param>
        public StudentDisability(int personIdentifier, DataRow row)
            : this(personIdentifier, row, InformationDomainEnum.Unassigned)
        {
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="personIdentifier"></param>
        /// <param name="row"></param>
        /// <param name="domain" type="InformationDomain">InformationDomain of the new object</param>
        public StudentDisability(int personIdentifier, DataRow row, InformationDomainEnum domain)
            : this(personIdentifier)
        {
            // This runs again after this(personIdentifier) has set Unassigned, so the given domain
            // is what every attribute ends up with.
            setAttributeProperty(domain);
            // Populate clears the change flags last, so a record loaded from a row starts
            // unchanged.
            Populate(row);
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="personIdentifier"></param>
        /// <param name="valueToClone"></param>
        public StudentDisability(int personIdentifier, StudentDisability valueToClone)
            : base(personIdentifier, valueToClone)
        {
            setAttributeProperty(InformationDomainEnum.Unassigned);
            // ApplyChanges copies the attribute values and the status from the source record, and
            // the domain too when this record's domain is still unassigned.
            ApplyChanges(valueToClone);
            // This repeats the status copy already made in ApplyChanges.
            Status = valueToClone.Status;
        }
        #endregion

        #region Initialisation

        InformationDomainEnum m_InformationDomain = InformationDomainEnum.Unassigned;

        private void setAttributeProperty(InformationDomainEnum domain)
        {
            // The domain is set on every attribute, including the start and end dates from the
            // base class.
            assignInformationDomain(domain);
            // The disability type is required, and it is read from the row by its key value.
            m_StudentDisabilityTypeAttribute.Required = true;
            m_StudentDisabilityTypeAttribute.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.dataKey;
            m_StudentDisabilityTypeAttribute.Description = "Disability";
            StartDateAttribute.Description = "Start date";
            EndDateAttribute.Description = "End date";
        }

        /// <summary>
        /// InformationDomain associated with object in order to gain access to empty code on LookUp lists
        /// when InformationDomain is future
        /// </summary>
        public InformationDomainEnum InformationDomain
        {
            get { return m_InformationDomain; }
            set
            {
                m_InformationDomain = value;
                assignInformationDomain(m_InformationDomain);
            }
        }

        private void assignInformationDomain(InformationDomainEnum domain)
        {
            // Every attribute gets the new domain. The stored domain is only filled in if it is
            // still Unassigned.
            foreach (AbstractAttribute attribute in attributes)
            {
                attribute.InformationDomain = domain;
            }
            // When called from the InformationDomain setter the field is already set, so this test
            // has no effect there.
            if (m_InformationDomain == InformationDomainEnum.Unassigned)
            {
                m_InformationDomain = domain;
            }
        }

        /// <summary>
        /// Populate
        /// </summary>
        /// <param name="row"></param>
        public override void Populate(DataRow row)
        {
            base.Populate(row);
            SqlBinding.BindAttribute(row, "comment", m_CommentAttribute);
            SqlBinding.BindAttribute(row, "disability_id", m_StudentDisabilityTypeAttribute);

            // Values bound from the row must not count as user edits, so the change flags are
            // cleared after binding.
            ClearChangeFlags();
        }

        #endregion

        #region Processing

        /// <summary>
        /// Return the names of the fields in the same sequence that FieldValues uses
        /// </summary>
        /// <returns></returns>
        public static string[] GetFieldNames()
        {
            // The order here must match FieldValues exactly, because the XML pairs each name with
            // the value at the same position.
            return new string[]
            {
                "RecordId",
                "PersonId",
                "StartDate",
                "EndDate",
                "DisabilityId",
                "Comment",
                "Status"
            };
        }

        /// <summary>
        /// Return the values in the same sequence that GetFieldNames uses
        /// </summary>
        /// <returns></returns>
        public override object[] FieldValues()
        {
            // This throws if no disability type is set, because Value.ID is read without a null
            // check.
            return new object[]
            {
                ID,
                PersonId,
                StartDateAttribute,
                EndDateAttribute,
                m_StudentDisabilityTypeAttribute.Value.ID,
                m_CommentAttribute,
                Status.ToString()
            };
        }

        // Status

        /// <summary>
        /// StudentDisabilityStatus 
        /// </summary>
        public SYMETRO.Entities.DinnerMoney.StatusEnum Status = SYMETRO.Entities.DinnerMoney.StatusEnum.Unchanged;

        #endregion

        #region Clone and clear

        /// <summary>
        /// Sets all StudentDisabilityattributes to the values in the StudentDisability passed
        /// </summary>
        /// <param name="record"></param>
        public void ApplyChanges(StudentDisability record)
        {
            // The status is copied along with the values, so the target takes on the source's
            // workflow state.
            Attributes.CloneValues(record.Attributes);
            Status = record.Status;
            // A domain that is already set is kept. Only an Unassigned domain takes the source's
            // domain.
            if (this.InformationDomain == InformationDomainEnum.Unassigned)
            {
                this.InformationDomain = record.InformationDomain;
            }
        }

        /// <summary>
        /// Indicates if any values have changed
        /// </summary>
        /// <returns>true if one or more values have changed</returns>
        public override bool Changed()
        {
            bool changed = false;
            // Every attribute is visited, but attribute.Changed() is not called again once one
            // attribute has reported a change, because of the short-circuit.
            foreach (AbstractAttribute attribute in attributes)
            {
                changed = changed || attribute.Changed();
            }
            return changed;
        }

        /// <summary>
        /// Clears the change flags for all attributes
        ///</summary>
        public override void ClearChangeFlags()
        {
            foreach (AbstractAttribute attribute in attributes)
            {
                attribute.ClearChangeFlag();
            }
        }
        #endregion

    }
}
