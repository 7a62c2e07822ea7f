/*
 * Holds one Tier 4 report entry: a required date, three lookups drawn from Tier4's static lists,
 * and notes. It binds from a row by column name and validates its attributes one by one. It
 * appends a save row only when valid, in the order of GetSaveColumnNames. As with Tier4Cas,
 * failure text goes into a static message shared by all instances.
 */
using System.Data;
using SYMETRO;
using SYMETRO.Data;
using SYMETRO.Utilities;

namespace SYMETRO.Entities
{
    /// <summary>
	/// Entity: Tier4Report
	/// 
	/// Summary description for Tier4Report.
	/// </summary>
    public class Tier4Report
        : IValidateable
    {
        #region Attributes

        public readonly DateAttribute ReportDateAttribute = new DateAttribute( Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Personal );
        public readonly EntityAttribute CategoryAttribute = new EntityAttribute( InformationDomainEnum.Personal, new AbstractCollectionReference( Tier4.GetCategoryList ) );
        public readonly EntityAttribute ReasonAttribute = new EntityAttribute( InformationDomainEnum.Personal, new AbstractCollectionReference( Tier4.GetReasonList ) );
        public readonly EntityAttribute EvidenceAttribute = new EntityAttribute( InformationDomainEnum.Personal, new AbstractCollectionReference( Tier4.GetEvidenceList ) );
        public readonly StringAttribute NotesAttribute = new StringAttribute( 0, 500, InformationDomainEnum.Personal );

        #endregion

        #region Members

        public static string ValidationErrorMessage { get; set; }

        #endregion

        #region Constructors

        public Tier4Report()
        {
            // The date is the only required field. Tier4.AnyReportWithoutDate looks for reports
            // that lack it.
            ReportDateAttribute.Required = true;
        }

        public Tier4Report( DataRow dataRow )
            : this()
        {
            populate( dataRow );
        }

        #endregion

        #region Queries

        public bool AllNull()
        {
            // Lists all five attributes by name, so a new attribute must also be added here to be
            // counted.
            return ( ReportDateAttribute.IsNull
                && CategoryAttribute.IsNull
                && ReasonAttribute.IsNull
                && EvidenceAttribute.IsNull
                && NotesAttribute.IsNull );
        }

        #endregion

        #region Commands

        private void populate( DataRow dataRow )
        {
            SqlBinding.BindAttribute( dataRow, "report_date", ReportDateAttribute );
            SqlBinding.BindAttribute( dataRow, "category_id", CategoryAttribute );
            SqlBinding.BindAttribute( dataRow, "reason_id", ReasonAttribute );
            SqlBinding.BindAttribute( dataRow, "evidence_id", EvidenceAttribute );
            SqlBinding.BindAttribute( dataRow, "notes", NotesAttribute );
        }

        public void GenerateSaveXML( DatabaseXMLParameter xmlParam )
        {
            // An invalid report contributes no row to the save XML.
            if ( Valid() )
            {
                // Order matches GetSaveColumnNames position for position.
                xmlParam.AppendData( ReportDateAttribute,
                    CategoryAttribute,
                    ReasonAttribute,
                    EvidenceAttribute,
                    NotesAttribute );
            }
        }

        public static string[] GetSaveColumnNames()
        {
            return new string[]
                {
                    "report_date",
                    "category_id",
                    "reason_id",
                    "evidence_id",
                    "notes"
                };
        }

        public void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags( this );
        }

        public bool Valid()
        {
            // Returns at the first invalid attribute. On success the shared static message is left
            // as it was.
            foreach ( AbstractAttribute attribute in new AttributesCollection( this ) )
            {
                if ( !attribute.Valid() )
                {
                    ValidationErrorMessage = "Invalid Report Details: " + string.Format( attribute.ValidationFailureDescription, attribute.Description );
                    return false;
                }
            }

            return true;
        }

        public bool Changed()
        {
            return AbstractAttribute.Changed( this );
        }

        #endregion

    }
}
