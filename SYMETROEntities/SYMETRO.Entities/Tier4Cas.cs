/*
 * Holds one CAS and visa record of a Tier4: twenty-one attributes bound from a database row by
 * column name and written back in the order of GetSaveColumnNames. The constructor makes the visa
 * type required and attaches two cross-field date checks. Valid runs these checks with each
 * attribute's own rules and stops at the first failure. Failure text goes into a static message
 * shared by all instances, which Tier4.Valid copies right after the failing check. Lookup
 * attributes draw their choices from Tier4's static lists.
 */
using System.Data;
using SYMETRO;
using SYMETRO.Data;
using SYMETRO.Utilities;

namespace SYMETRO.Entities
{
    /// <summary>
	/// Entity: Tier4Cas
	/// 
	/// Summary description for Tier4Cas.
	/// </summary>
    public class Tier4Cas
        : IValidateable
    {
        #region Attributes

        public readonly StringAttribute CasReferenceAttribute = new StringAttribute( 0, 14, InformationDomainEnum.Personal );
        /// <summary>
        /// Every date attribute here uses the same range, the cache's database minimum and maximum
        /// dates.
        /// </summary>
        public readonly DateAttribute CasAssignmentDateAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly DateAttribute CasStartDateAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly DateAttribute CasEndDateAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly DateAttribute CasLatestStartDateAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly StringAttribute SponsorAttribute = new StringAttribute( 0, 100, InformationDomainEnum.Personal );
        public readonly DateAttribute ParentalLetterAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly DateAttribute StsvLetterAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        /// <summary>
        /// These three lookup references call Tier4's static getters, so they see whatever
        /// Tier4.PopulateLookups has loaded at that time.
        /// </summary>
        public readonly EntityAttribute VisaStatusAttribute = new EntityAttribute( InformationDomainEnum.Personal, new AbstractCollectionReference( Tier4.GetVisaStatusList ) );
        public readonly EntityAttribute CourseTypeAttribute = new EntityAttribute( InformationDomainEnum.Personal, new AbstractCollectionReference( Tier4.GetCourseTypeList ) );
        public readonly EntityAttribute VisaTypeAttribute = new EntityAttribute( InformationDomainEnum.Personal, new AbstractCollectionReference( Tier4.GetVisaTypeList ) );
        public readonly StringAttribute VisaNumberAttribute = new StringAttribute( 0, 50, InformationDomainEnum.Personal );
        public readonly DateAttribute VisaIssueDateAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly DateAttribute VisaExpiryDateAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly DateAttribute VignetteStartDateAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly BoolAttribute VisaSeenAttribute = new BoolAttribute( InformationDomainEnum.Personal );
        public readonly BoolAttribute PoliceRegistrationRequiredAttribute = new BoolAttribute( InformationDomainEnum.Personal );
        public readonly DateAttribute PoliceRegistrationDateAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly DateAttribute EntryDateAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly StringAttribute EntryLocationAttribute = new StringAttribute( 0, 100, InformationDomainEnum.Personal );
        public readonly StringAttribute NotesAttribute = new StringAttribute( 0, 500, InformationDomainEnum.Personal );

        #endregion

        #region Members

        /// <summary>
        /// Static, so every Tier4Cas writes the same message and it reflects only the latest failed
        /// Valid across all instances. Valid never clears it; Tier4.Valid resets it before
        /// checking.
        /// </summary>
        public static string ValidationErrorMessage { get; set; }

        #endregion

        #region Constructors

        public Tier4Cas()
        {
            // The two delegates are attached to the end-date and expiry-date attributes, adding
            // checks that compare each date with its partner.
            VisaTypeAttribute.Required = true;
            CasEndDateAttribute.ValidationDelegate = validateCasEndDate;
            VisaExpiryDateAttribute.ValidationDelegate = validateVisaExpiryDate;
        }

        /// <summary>
        /// Chains to the default constructor so the required flag and delegates are in place before
        /// the row's values are bound.
        /// </summary>
        public Tier4Cas( DataRow dataRow )
            : this()
        {
            populate( dataRow );
        }

        #endregion

        #region Queries

        public bool AllNull()
        {
            // True only when every attribute is null. A record holding just a note returns false.
            foreach ( AbstractAttribute attr in new AttributesCollection( this ) )
            {
                if ( !attr.IsNull )
                    return false;
            }

            return true;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Binds by column name, so the order here may differ from the save order, and it does.
        /// </summary>
        private void populate( DataRow dataRow )
        {
            SqlBinding.BindAttribute( dataRow, "cas_assignment_date", CasAssignmentDateAttribute );
            SqlBinding.BindAttribute( dataRow, "cas_reference", CasReferenceAttribute );
            SqlBinding.BindAttribute( dataRow, "cas_start_date", CasStartDateAttribute );
            SqlBinding.BindAttribute( dataRow, "cas_end_date", CasEndDateAttribute );
            SqlBinding.BindAttribute( dataRow, "cas_latest_start_date", CasLatestStartDateAttribute );
            SqlBinding.BindAttribute( dataRow, "sponsor", SponsorAttribute );
            SqlBinding.BindAttribute( dataRow, "parental_letter", ParentalLetterAttribute );
            SqlBinding.BindAttribute( dataRow, "stsv_letter", StsvLetterAttribute );
            SqlBinding.BindAttribute( dataRow, "course_id", CourseTypeAttribute );
            SqlBinding.BindAttribute( dataRow, "visa_type_id", VisaTypeAttribute );
            SqlBinding.BindAttribute( dataRow, "visa_status_id", VisaStatusAttribute );
            SqlBinding.BindAttribute( dataRow, "visa_number", VisaNumberAttribute );
            SqlBinding.BindAttribute( dataRow, "visa_issue_date", VisaIssueDateAttribute );
            SqlBinding.BindAttribute( dataRow, "visa_expiry_date", VisaExpiryDateAttribute );
            SqlBinding.BindAttribute( dataRow, "vignette_start_date", VignetteStartDateAttribute );
            SqlBinding.BindAttribute( dataRow, "visa_seen", VisaSeenAttribute );
            SqlBinding.BindAttribute( dataRow, "police_registration_required", PoliceRegistrationRequiredAttribute );
            SqlBinding.BindAttribute( dataRow, "police_registration_date", PoliceRegistrationDateAttribute );
            SqlBinding.BindAttribute( dataRow, "entry_date", EntryDateAttribute );
            SqlBinding.BindAttribute( dataRow, "entry_location", EntryLocationAttribute );
            SqlBinding.BindAttribute( dataRow, "notes", NotesAttribute );
        }

        private bool validateCasEndDate()
        {
            // Passes when either date is empty. Only an end date strictly before the start fails,
            // so equal dates pass.
            if ( !CasStartDateAttribute.IsNull && !CasEndDateAttribute.IsNull )
            {
                if ( CasEndDateAttribute.Value < CasStartDateAttribute.Value )
                {
                    // The text is stored on the end-date attribute, where Valid picks it up for
                    // its message.
                    CasEndDateAttribute.ValidationFailureDescription = "The CAS End Date cannot be before the CAS Start Date";
                    return false;
                }
            }
            return true;
        }

        private bool validateVisaExpiryDate()
        {
            // Same rule for the visa: an expiry one day before issue fails, a same-day expiry
            // passes, and an empty date skips the check.
            if ( !VisaIssueDateAttribute.IsNull && !VisaExpiryDateAttribute.IsNull )
            {
                if ( VisaExpiryDateAttribute.Value < VisaIssueDateAttribute.Value )
                {
                    VisaExpiryDateAttribute.ValidationFailureDescription = "The Visa Expiry Date cannot be before the Visa Issue Date";
                    return false;
                }
            }
            return true;
        }

        public void GenerateSaveXML( DatabaseXMLParameter xmlParam )
        {
            // An invalid record appends nothing, so it drops out of the CAS save rows without
            // notice.
            if ( Valid() )
            {
                // Values follow GetSaveColumnNames position for position, so a new attribute has
                // to be added in both places.
                xmlParam.AppendData( CasReferenceAttribute,
                    CasAssignmentDateAttribute,
                    CasStartDateAttribute,
                    CasEndDateAttribute,
                    CasLatestStartDateAttribute,
                    SponsorAttribute,
                    ParentalLetterAttribute,
                    StsvLetterAttribute,
                    VisaStatusAttribute,
                    CourseTypeAttribute,
                    VisaTypeAttribute,
                    VisaNumberAttribute,
                    VisaIssueDateAttribute,
                    VisaExpiryDateAttribute,
                    VignetteStartDateAttribute,
                    VisaSeenAttribute,
                    PoliceRegistrationRequiredAttribute,
                    PoliceRegistrationDateAttribute,
                    EntryDateAttribute,
                    EntryLocationAttribute,
                    NotesAttribute );
            }
        }

        public static string[] GetSaveColumnNames()
        {
            return new string[]
                {
                    "cas_reference",
                    "cas_assignment_date",
                    "cas_start_date",
                    "cas_end_date",
                    "cas_latest_start_date",
                    "sponsor",
                    "parental_letter",
                    "stsv_letter",
                    "visa_status_id",
                    "course_id",
                    "visa_type_id",
                    "visa_number",
                    "visa_issue_date",
                    "visa_expiry_date",
                    "vignette_start_date",
                    "visa_seen",
                    "police_registration_required",
                    "police_registration_date",
                    "entry_date",
                    "entry_location",
                    "notes",
                };
        }

        public void ClearChangeFlags()
        {
            // Clears flags on this record's attributes only. The owning Tier4 tracks list edits
            // separately.
            AbstractAttribute.ClearChangeFlags( this );
        }

        public bool Valid()
        {
            // Walks the attributes that AttributesCollection finds on this object and returns at
            // the first failure. On success the static message keeps whatever an earlier call
            // left.
            foreach ( AbstractAttribute attribute in new AttributesCollection( this ) )
            {
                if ( !attribute.Valid() )
                {
                    ValidationErrorMessage = "Invalid Visa/CAS Details: " + string.Format( attribute.ValidationFailureDescription, attribute.Description );
                    return false;
                }
            }

            return true;
        }

        public bool Changed()
        {
            // Only attribute changes count here; the record has no lists of its own.
            return AbstractAttribute.Changed( this );
        }

        #endregion

    }
}
