/*
 * Holds one dated young-carer record for a person: a carer type chosen from a lookup and a
 * comment, on top of the dates that come from the base record. Populate binds a database row to
 * the attributes and then clears change flags. FieldValues produces one save row in the column
 * order of GetFieldNames, and it sends the carer type ID only when CheckEnglandRegion holds. The
 * information domain reaches every attribute through assignInformationDomain, whether it comes
 * from the constructor, the property setter or ApplyChanges. Status is set by callers and is
 * copied when cloning.
 */
using System;
using System.Data;
using System.ComponentModel;
using SYMETRO.Data;
using SYMETRO.Entities.DinnerMoney;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Class Name: StudentYoungCarer
    /// Description: Represents the records of a StudentYoungCarer in SYMETRO.
    /// </summary>
    public class StudentYoungCarer : PersonalDatedRecord
    {
        #region Attributes

        /// <summary>
        /// Edit state used for saving. The collection sends only records whose Status is not
        /// NotSet, and it resets Status on undo. Status is not an attribute, so Changed and
        /// ClearChangeFlags here ignore it.
        /// </summary>
        public StatusEnum Status = StatusEnum.NotSet;
        /// <summary>
        /// Starts as NotSet; the constructor applies whichever domain it is given to the
        /// attributes and to this field.
        /// </summary>
        private InformationDomainEnum m_InformationDomain = InformationDomainEnum.NotSet;
        private readonly StringAttribute m_CommentAttribute = new StringAttribute(0, 1024, InformationDomainEnum.NotSet);
        public StringAttribute CommentAttribute { get { return m_CommentAttribute; } }

        /// <summary>
        /// The reference holds a StudentCache method rather than a list, so the allowed carer types
        /// are fetched through that method when the attribute needs them.
        /// </summary>
        private readonly EntityAttribute m_StudentYoungCarerTypeAttribute = new EntityAttribute(InformationDomainEnum.NotSet, new AbstractCollectionReference(StudentCache.GetStudentYoungCarerIdentifiers));
        public EntityAttribute StudentYoungCarerTypeAttribute
        {
            get { return m_StudentYoungCarerTypeAttribute; }
        }

        public string Comment
        {
            get { return m_CommentAttribute.Value; }
        }

        public LookUpType StudentYoungCarerType
        {
            // Null when no type is set or when the stored value is not a LookUpType.
            get { return m_StudentYoungCarerTypeAttribute.Value as LookUpType; }
        }

        public InformationDomainEnum InformationDomain
        {
            get { return m_InformationDomain; }
            // The field is stored before assignInformationDomain runs, so every attribute gets the
            // new domain even when one was already set.
            set
            {
                m_InformationDomain = value;
                assignInformationDomain(m_InformationDomain);
            }
        }

        #endregion

        #region Constructors

        public StudentYoungCarer(int personIdentifier, InformationDomainEnum domain)
            : base(personIdentifier)
        {
            // The domain is applied before the start date is written, so the default date goes
            // into an attribute that already carries the domain.
            setAttributeProperty(domain);
            // set the default start date to today.
            StartDateAttribute.Value = DateTime.Today;
        }

        /// <summary>
        /// Rows read from the database always get the YoungCarer domain. Populate then binds the
        /// row and clears flags, so a freshly loaded record reports no changes.
        /// </summary>
        public StudentYoungCarer(int personIdentifier, DataRow row)
            : this(personIdentifier, InformationDomainEnum.YoungCarer)
        {
            Populate(row);
        }

        /// <summary>
        /// This constructor does not call setAttributeProperty, so the domain is still NotSet when
        /// ApplyChanges runs, and it is taken from valueToClone.
        /// </summary>
        public StudentYoungCarer(int personIdentifier, StudentYoungCarer valueToClone)
            : base(personIdentifier, valueToClone)
        {
            ApplyChanges(valueToClone);
            Status = valueToClone.Status;
        }

        #endregion

        #region Commands

        private void setAttributeProperty(InformationDomainEnum domain)
        {
            assignInformationDomain(domain);

            // set the required state
            m_StudentYoungCarerTypeAttribute.Required = false;
            m_StudentYoungCarerTypeAttribute.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.efjEntityTempLink;

            // set attribute properties
            m_StudentYoungCarerTypeAttribute.Description = @"'Identified as Young Carer by'";
            StartDateAttribute.Description = "Start date";
            EndDateAttribute.Description = "End date";
        }

        private void assignInformationDomain(InformationDomainEnum domain)
        {
            foreach (AbstractAttribute attribute in attributes)
            {
                attribute.InformationDomain = domain;
            }

            // The field is filled only while it is NotSet, so the constructor's domain is recorded
            // once. Later direct calls change the attributes but not this stored value.
            if (m_InformationDomain == InformationDomainEnum.NotSet)
            {
                m_InformationDomain = domain;
            }
        }

        public override void Populate(DataRow row)
        {
            // The base class binds its columns first. Clearing flags last keeps the values just
            // read from counting as edits.
            base.Populate(row);
            SqlBinding.BindAttribute(row, "young_carer_type_id", m_StudentYoungCarerTypeAttribute);
            SqlBinding.BindAttribute(row, "comment", m_CommentAttribute);

            ClearChangeFlags();
        }

        /// <summary>
        /// Column names for ToXmlParameter. They must match the array from FieldValues position for
        /// position.
        /// </summary>
        public static string[] GetFieldNames()
        {
            return new string[] { "RecordId",
                                  "PersonId",
                                  "StartDate",
                                  "EndDate",
                                  "YoungCarerId",
                                  "Comment",
                                  "Status" };
        }

        public override object[] FieldValues()
        {
            object valueToSend = null;
            // Outside the configuration accepted by CheckEnglandRegion, the type column goes out
            // as null even when a type is chosen.
            if (CheckEnglandRegion())
            {
                valueToSend = m_StudentYoungCarerTypeAttribute != null && m_StudentYoungCarerTypeAttribute.Value != null ? m_StudentYoungCarerTypeAttribute.Value.ID : (object)null;
            }
            else
            {
                valueToSend = null;
            }
            
            // Seven entries in GetFieldNames order. The dates and the comment are passed as
            // attribute objects, and Status is passed as its enum name.
            return new object[] { ID,
                                  PersonId,
                                  StartDateAttribute,
                                  EndDateAttribute,
                                  valueToSend,
                                  m_CommentAttribute,
                                  Status.ToString() };
        }

        private bool CheckEnglandRegion()
        {
            // Every condition must hold. The locale and extended region codes must equal ENG
            // ignoring case. The edition code must exactly match one of the three listed, with
            // case, so a lower-case code gives false. The school's LEA number must be neither 703
            // nor 707, and the school must not be independent.
            return SystemConfigurationCache.LocaleCode.ToUpper() == "ENG" &&
                SystemConfigurationCache.ExtendedRegionCode.ToUpper() == "ENG" &&
                Array.IndexOf(new[] { "UKPRIM", "UKSEC", "UKSPEC" }, SystemConfigurationCache.EditionCode) >= 0 &&
                Cache.CurrentSchool.LEANumber != "703" &&
                Cache.CurrentSchool.LEANumber != "707" &&
                !SystemConfigurationCache.IsIndependentSchool;
        }

        public void ApplyChanges(StudentYoungCarer record)
        {
            // Copies all attribute values and Status from record. The domain is copied only when
            // this record has none, and it goes through the setter so the attributes receive it
            // too.
            Attributes.CloneValues(record.Attributes);
            Status = record.Status;

            if (InformationDomain == InformationDomainEnum.NotSet)
            {
                // Just in case someone missed setting the domain.
                InformationDomain = record.InformationDomain;
            }
        }

        public override bool Changed()
        {
            bool changed = false;

            foreach (AbstractAttribute attribute in attributes)
            {
                // Short-circuit OR: once one attribute reports a change, the remaining Changed
                // calls are skipped.
                changed = changed || attribute.Changed();
            }

            // return values.
            return changed;
        }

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
