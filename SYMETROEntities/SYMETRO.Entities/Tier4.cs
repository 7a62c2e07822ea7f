/*
 * Holds a person's Tier 4 details: basic attributes plus lists of CAS and report records, with
 * lookup choices shared through static collections. PopulateLookups fills those collections, and
 * the entity attributes of Tier4, Tier4Cas and Tier4Report read them through the static getters. A
 * Tier4 loads from a three-table DataSet and is edited through its attributes and the AddNew and
 * Remove calls. Valid checks it, and it is saved as three XML parameters whose column names come
 * from each class's GetSaveColumnNames. Changed combines its own attributes, a list-edit flag and
 * every child record.
 */
using System.Collections.Generic;
using System.Data;
using SYMETRO.Data;
using SYMETRO.Utilities;


namespace SYMETRO.Entities
{
    /// <summary>
	/// Entity: Tier4
	/// 
	/// Summary description for Tier4.
	/// </summary>
    public class Tier4
        : IValidateable
    {
        #region Static Lists

        /// <summary>
        /// Shared by every Tier4, Tier4Cas and Tier4Report. PopulateLookups only appends to these
        /// lists, so each call adds to what earlier calls loaded.
        /// </summary>
        public static AbstractCollection CategoryList = new AbstractCollection();
        public static AbstractCollection ReasonList = new AbstractCollection();
        public static AbstractCollection VisaTypeList = new AbstractCollection();
        public static AbstractCollection VisaStatusList = new AbstractCollection();
        public static AbstractCollection CourseTypeList = new AbstractCollection();
        public static AbstractCollection EvidenceList = new AbstractCollection();
        public static AbstractCollection RegionList = new AbstractCollection();

        #endregion

        #region Attributes

        public readonly IntegerAttribute IdAttribute = new IntegerAttribute( InformationDomainEnum.NotSet );
        public readonly StringAttribute NameAttribute = new StringAttribute( InformationDomainEnum.NotSet );
        public readonly StringAttribute NationalityAttribute = new StringAttribute( InformationDomainEnum.Personal );
        public readonly StringAttribute CountryOfBirthAttribute = new StringAttribute( InformationDomainEnum.Personal );
        public readonly StringAttribute PlaceOfBirthAttribute = new StringAttribute( InformationDomainEnum.Personal );
        /// <summary>
        /// The reference holds GetRegionList, which returns whatever RegionList holds when it is
        /// called.
        /// </summary>
        public readonly EntityAttribute RegionAttribute = new EntityAttribute( InformationDomainEnum.Personal, new AbstractCollectionReference( GetRegionList ) );
        public readonly BoolAttribute PassportSeenAttribute = new BoolAttribute( InformationDomainEnum.Personal );
        public readonly BoolAttribute PassportScannedAttribute = new BoolAttribute( InformationDomainEnum.Personal );
        public readonly StringAttribute NotesAttribute = new StringAttribute( 0, 500, InformationDomainEnum.Personal );
        /// <summary>
        /// Read from has_tier4 but not written back. The same holds for the id, name, nationality
        /// and country of birth, which are absent from the save columns.
        /// </summary>
        public readonly BoolAttribute HasTier4Attribute = new BoolAttribute( InformationDomainEnum.NotSet );

        #endregion

        #region Data

        public List<Tier4Cas> CasList { get; private set; }
        public List<Tier4Report> ReportList { get; private set; }
        /// <summary>
        /// Set when a CAS or report is added or removed, and reset by ClearChangeFlags. Changed
        /// uses it to report list edits even when an added record's attributes are untouched.
        /// </summary>
        private bool _listChanged;
        /// <summary>
        /// Filled by Valid with the first failure found, and empty after a successful check.
        /// </summary>
        public string ValidationErrorMessage { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Unlike the DataSet constructor, this one starts with one blank CAS record. Because that
        /// record is entirely null, Valid ignores it.
        /// </summary>
        public Tier4()
        {
            CasList = new List<Tier4Cas>();
            CasList.Add( new Tier4Cas() );
            ReportList = new List<Tier4Report>();
        }

        /// <summary>
        /// Read-only is set only after populate has bound the values, and flags are cleared last so
        /// the loaded data counts as unchanged. If the DataSet has an unexpected shape, both lists
        /// stay empty.
        /// </summary>
        public Tier4(DataSet dataSet)
        {
            CasList = new List<Tier4Cas>();
            ReportList = new List<Tier4Report>();
            // ATTRIBUTES

            populate( dataSet );

            //  SYSTEM DEFINED VALUES
            NameAttribute.ReadOnly = true;
            NationalityAttribute.ReadOnly = true;
            CountryOfBirthAttribute.ReadOnly = true;

            // MISC
            ClearChangeFlags();
        }

        #endregion

        #region Queries

        public bool AnyCasWithoutVisaType()
        {
            // True when at least one CAS has no visa type. An empty list gives false.
            return CasList.Exists( delegate( Tier4Cas cas ) { return cas.VisaTypeAttribute.IsNull; } );
        }

        public bool AnyReportWithoutDate()
        {
            // True when at least one report lacks a date. An empty list gives false.
            return ReportList.Exists( delegate( Tier4Report rpt ) { return rpt.ReportDateAttribute.IsNull; } );
        }

        #endregion

        #region Commands

        public static AbstractCollection GetCategoryList()
        {
            return CategoryList;
        }

        public static AbstractCollection GetReasonList()
        {
            return ReasonList;
        }

        public static AbstractCollection GetVisaTypeList()
        {
            return VisaTypeList;
        }

        public static AbstractCollection GetVisaStatusList()
        {
            return VisaStatusList;
        }

        public static AbstractCollection GetCourseTypeList()
        {
            return CourseTypeList;
        }

        public static AbstractCollection GetEvidenceList()
        {
            return EvidenceList;
        }

        public static AbstractCollection GetRegionList()
        {
            return RegionList;
        }

        public Tier4Cas AddNewCas()
        {
            // New records start blank and go to the end of the list. The flag set next marks the
            // Tier4 as changed.
            Tier4Cas newCas = new Tier4Cas();
            CasList.Add( newCas );
            _listChanged = true;
            return newCas;
        }

        public void RemoveCas( Tier4Cas cas )
        {
            // Removes by reference. The flag is set even when cas was not in the list.
            CasList.Remove( cas );
            _listChanged = true;
        }

        public Tier4Report AddNewReport()
        {
            Tier4Report newReport = new Tier4Report();
            ReportList.Add( newReport );
            _listChanged = true;
            return newReport;
        }

        public void RemoveReport( Tier4Report rpt )
        {
            ReportList.Remove( rpt );
            _listChanged = true;
        }

        private void populate( DataSet dataSet )
        {
            // Binds only when there are exactly three tables and the first has exactly one row;
            // otherwise nothing is loaded. Table 0 holds the basic details, table 1 the CAS rows
            // and table 2 the report rows.
            if ( dataSet.Tables.Count == 3 && dataSet.Tables[0].Rows.Count == 1 )
            {
                // tier4 attributes
                DataRow attributeRow = dataSet.Tables[0].Rows[0];

                SqlBinding.BindAttribute( attributeRow, "person_id", IdAttribute );
                SqlBinding.BindAttribute( attributeRow, "name", NameAttribute );
                SqlBinding.BindAttribute( attributeRow, "nationality", NationalityAttribute );
                SqlBinding.BindAttribute( attributeRow, "country_of_birth", CountryOfBirthAttribute );
                SqlBinding.BindAttribute( attributeRow, "place_of_birth", PlaceOfBirthAttribute );
                SqlBinding.BindAttribute( attributeRow, "region_id", RegionAttribute );
                SqlBinding.BindAttribute( attributeRow, "passport_seen", PassportSeenAttribute );
                SqlBinding.BindAttribute( attributeRow, "passport_scanned", PassportScannedAttribute );
                SqlBinding.BindAttribute( attributeRow, "notes", NotesAttribute );
                SqlBinding.BindAttribute( attributeRow, "has_tier4", HasTier4Attribute );

                // tier4 cas records
                foreach ( DataRow row in dataSet.Tables[1].Rows )
                {
                    // Each Tier4Cas marks its visa type required and attaches its date checks
                    // before binding its row.
                    CasList.Add( new Tier4Cas( row ) );
                }

                // tier4 report records
                foreach ( DataRow row in dataSet.Tables[2].Rows )
                {
                    ReportList.Add( new Tier4Report( row ) );
                }
            }
        }

        public void GenerateSaveXML( DatabaseXMLParameter xmlParam )
        {
            // Uses the full Valid, which includes the CAS and report records, so an invalid child
            // also keeps the basic details out of the XML.
            if ( Valid() )
            {
                // Five values in the order of GetSaveColumnNames, so the two lists must change
                // together.
                xmlParam.AppendData( RegionAttribute,
                    PlaceOfBirthAttribute,
                    PassportSeenAttribute,
                    PassportScannedAttribute,
                    NotesAttribute );
            }
        }

        public static string[] GetSaveColumnNames()
        {
            return new string[]
                {
                    "region_id",
                    "place_of_birth",
                    "passport_seen",
                    "passport_scanned",
                    "notes",
                };
        }

        public void GenerateSaveCasXML( DatabaseXMLParameter xmlParam )
        {
            // Each CAS runs its own check and appends a row only when valid, so failing records
            // are left out without any message here.
            CasList.ForEach( delegate( Tier4Cas cas ) { cas.GenerateSaveXML( xmlParam ); } );
        }

        public void GenerateSaveReportXML( DatabaseXMLParameter xmlParam )
        {
            // Same per-record rule for reports: only reports that pass their own Valid add a row.
            ReportList.ForEach( delegate( Tier4Report rpt ) { rpt.GenerateSaveXML( xmlParam ); } );
        }

        public static void PopulateLookups( DataTable table )
        {
            foreach ( DataRow row in table.Rows )
            {
                // Rows are routed by an exact, case-sensitive match on lookup_name. A name
                // matching none of the seven branches is skipped.
                string name = row["lookup_name"].ToString();
                LookupValue item = new LookupValue( row );

                if ( name == "Category" )
                    CategoryList.Add( item );
                else if ( name == "Reason" )
                    ReasonList.Add( item );
                else if ( name == "VisaType" )
                    VisaTypeList.Add( item );
                else if ( name == "VisaStatus" )
                    VisaStatusList.Add( item );
                else if ( name == "Course" )
                    CourseTypeList.Add( item );
                else if ( name == "Evidence" )
                    EvidenceList.Add( item );
                else if ( name == "Region" )
                    RegionList.Add( item );
            }
        }

        public void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags( this );
            // Resets the list-edit flag along with this object's attribute flags, then clears each
            // child's flags so no earlier edit is still reported.
            _listChanged = false;
            CasList.ForEach( delegate( Tier4Cas cas ) { cas.ClearChangeFlags(); } );
            ReportList.ForEach( delegate( Tier4Report rpt ) { rpt.ClearChangeFlags(); } );
        }

        public bool Valid()
        {
            bool valid = true;
            ValidationErrorMessage = string.Empty;
            // The child messages are static and shared by every CAS or report, so they are reset
            // here before any child is checked.
            Tier4Cas.ValidationErrorMessage = string.Empty;
            Tier4Report.ValidationErrorMessage = string.Empty;

            // Stops at the first invalid attribute. Its failure description is formatted with the
            // attribute's Description filling the first placeholder.
            foreach ( AbstractAttribute attribute in new AttributesCollection( this ) )
            {
                if ( !attribute.Valid() )
                {
                    valid = false;
                    ValidationErrorMessage = "Invalid Basic Details: " + string.Format( attribute.ValidationFailureDescription, attribute.Description );
                    break;
                }
            }

            if ( valid )
            {
                // A child that fails but is entirely empty is ignored. The search stops at the
                // first failing non-empty child, whose Valid ran last, so the static message
                // copied next is its own. Reports are checked only when every CAS passes, so one
                // problem at most is reported.
                if ( CasList.Exists( delegate( Tier4Cas cas ) { return ( !cas.Valid() && !cas.AllNull() ); } ) )
                {
                    valid = false;
                    ValidationErrorMessage = Tier4Cas.ValidationErrorMessage;
                }
                else if ( ReportList.Exists( delegate( Tier4Report rpt ) { return ( !rpt.Valid() && !rpt.AllNull() ); } ) )
                {
                    valid = false;
                    ValidationErrorMessage = Tier4Report.ValidationErrorMessage;
                }
            }

            return valid;
        }

        public bool Changed()
        {
            // Short-circuit order: list edits, own attributes, then each CAS, then each report.
            // The first true result ends the check.
            if ( _listChanged || AbstractAttribute.Changed( this )
                || CasList.Exists( delegate( Tier4Cas cas ) { return cas.Changed(); } )
                || ReportList.Exists( delegate( Tier4Report rpt ) { return rpt.Changed(); } ) )
                return true;

            return false;
        }

        #endregion
    }
}
