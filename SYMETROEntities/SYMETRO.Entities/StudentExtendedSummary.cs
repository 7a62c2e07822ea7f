/*
 * Extends a student summary with current and newly generated salutation and addressee values, and
 * keeps such summaries in a list without repeated entries. Summaries are bound from DataRow
 * columns. GetGenerateXMLContent reports for each student whether a current salutation and
 * addressee exist. UpdateSummarysWithGeneratedInformation then copies the new_ columns of matching
 * rows into the New* attributes, and GetSaveXMLContent writes those New* values. Both XML builders
 * use the same three column names from GetSaveXMLColumnNames, in the same order as their parameter
 * arrays.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	public class StudentExtendedSummary : StudentSummary, IIDEntity, IValidateable
	{
        /// <summary>
        /// Created by every constructor from this instance. Changed iterates it to detect edits.
        /// </summary>
        private AttributesCollection attributes;

        protected StringAttribute salutation  = new StringAttribute( 0, 200, InformationDomainEnum.EducationSchoolInformation );
        protected StringAttribute addressee   = new StringAttribute( 0, 200, InformationDomainEnum.EducationSchoolInformation );

		protected StringAttribute newSalutation  = new StringAttribute( 0, 200, InformationDomainEnum.EducationSchoolInformation );
		protected StringAttribute newAddressee   = new StringAttribute( 0, 200, InformationDomainEnum.EducationSchoolInformation );

        // attributes properties
        public StringAttribute SalutationAttribute
        {   get { return salutation; } }
        public StringAttribute AddresseeAttribute
        {   get { return addressee; } }

        public StringAttribute NewSalutationAttribute
		{   get { return newSalutation; } }
		public StringAttribute NewAddresseeAttribute
		{   get { return newAddressee; } }

		// attribute value properties
        public string Salutation
        {   
			get { return salutation.Value;  }
			set { salutation.Value = value; }
		}

        public string Addressee
        {   
			get { return addressee.Value;   }
			set { addressee.Value = value;  }
		}

		public string NewSalutation
		{   
			get { return newSalutation.Value;   }
			set { newSalutation.Value = value;  }
		}

		public string NewAddressee
		{   
			get { return newAddressee.Value; }
			set { newAddressee.Value = value;  }
		}

        public AttributesCollection Attributes
        {   get{ return attributes; }  }

		// validation
		public ValidationErrors ValidationErrors = new ValidationErrors();

		public StudentExtendedSummary()
		{  
			// A parameterless summary starts with person ID 0.
			personID.Value = 0;
			attributes = new AttributesCollection( this );
		}

		public StudentExtendedSummary( Student stud ) 
		{ 
			// Only the ID is copied from the student. All other fields keep their defaults.
			ID = stud.PersonID; 
            attributes = new AttributesCollection( this );
        }

		/// <summary>
		/// Copies identity and grouping fields only. The admission number and the four salutation
		/// and addressee values are not copied.
		/// </summary>
		public StudentExtendedSummary( StudentSummary stud ) 
		{
			ID = stud.ID; 
			Surname = stud.Surname; 
            Forename = stud.Forename;
            RegGroup = stud.RegGroup; 
            YearGroup = stud.YearGroup; 
            House = stud.House; 
            Gender = stud.Gender; 
            attributes = new AttributesCollection( this );
        }

		/// <summary>
		/// Full copy, including the admission number and both current and new names. AppendSummarys
		/// uses it.
		/// </summary>
		public StudentExtendedSummary( StudentExtendedSummary sum ) 
		{ 
			attributes = new AttributesCollection( this );

			ID = sum.ID; 
			Surname = sum.Surname; 
            Forename = sum.Forename;
            RegGroup = sum.RegGroup; 
            YearGroup = sum.YearGroup; 
            House = sum.House; 
            Gender = sum.Gender; 

            AdmissionNumber = sum.AdmissionNumber;

            Salutation = sum.Salutation;
            Addressee = sum.Addressee;

			NewSalutation = sum.NewSalutation;
			NewAddressee = sum.NewAddressee;
		}

		/// <summary>
		/// The parent_address column fills Addressee. The New* values are not bound here and are
		/// filled later by UpdatewithGeneratedInformation.
		/// </summary>
		public StudentExtendedSummary( DataRow datarow )
		{ 
			attributes = new AttributesCollection( this );

            SqlBinding.BindAttribute( datarow, "person_id", PersonIDAttribute );
            SqlBinding.BindAttribute( datarow, "Surname", SurnameAttribute );
            SqlBinding.BindAttribute( datarow, "Forename", ForenameAttribute );
            SqlBinding.BindAttribute( datarow, "MiddleName", MiddleNameAttribute );
            SqlBinding.BindAttribute( datarow, "current_reg", RegGroupAttribute );
            SqlBinding.BindAttribute( datarow, "current_Year", YearGroupAttribute );
            SqlBinding.BindAttribute( datarow, "House", HouseAttribute );
            SqlBinding.BindAttribute( datarow, "Gender", GenderAttribute );
            SqlBinding.BindAttribute( datarow, "Photo", PhotoAttribute );
            SqlBinding.BindAttribute( datarow, "Latest_Adno", admissionNumber );
            SqlBinding.BindAttribute( datarow, "LegalSurname", LegalSurnameAttribute );
            SqlBinding.BindAttribute( datarow, "ChosenForename", ChosenNameAttribute );

            SqlBinding.BindAttribute( datarow, "parent_address", AddresseeAttribute );
            SqlBinding.BindAttribute( datarow, "Salutation", SalutationAttribute );
		}

        /// <summary>
        /// Binds only the two generated columns and leaves all other attributes unchanged.
        /// </summary>
        public void UpdatewithGeneratedInformation( DataRow datarow )
        {
            SqlBinding.BindAttribute( datarow, "new_addressee", NewAddresseeAttribute );
            SqlBinding.BindAttribute( datarow, "new_salutation", NewSalutationAttribute );
        }

        public bool Changed()
		{
			bool changed = false;
            // The || short-circuit stops calling Changed once one attribute reports true.
            foreach( AbstractAttribute attr in attributes )
            {   changed = changed || attr.Changed(); }
			return changed;
		}

        public void GenerateSummaryXML( DatabaseXMLParameter xmlParameter )
        {
            object[] param = new object[3];

            param[0] = ID;
            // Flags are "T" only for a non-null, non-empty value. For example, Salutation "Dear
            // Sam" with an empty Addressee gives [ID, "T", "F"].
            if( SalutationAttribute.IsNull || SalutationAttribute.Value.Length == 0 ) param[1] = "F";
            else param[1] = "T";
            if( AddresseeAttribute.IsNull || AddresseeAttribute.Value.Length == 0 ) param[2] = "F";
            else param[2] = "T";

            xmlParameter.AppendData( param );
        }

        public void GenerateSummarySaveXML( DatabaseXMLParameter xmlParameter )
        {
            object[] param = new object[3];

            param[0] = ID;
            // A non-null attribute is placed as the attribute object itself, not its Value string.
            // A null one becomes "".
            param[1] = ( NewSalutationAttribute.IsNull ? ( object ) "" : NewSalutationAttribute );
            param[2] = ( NewAddresseeAttribute.IsNull ? ( object ) "" : NewAddresseeAttribute );

            xmlParameter.AppendData( param );
        }

        /// <summary>
        /// The order must match the parameter arrays built by GenerateSummaryXML and
        /// GenerateSummarySaveXML: ID, salutation, addressee.
        /// </summary>
        static public string[] GetSaveXMLColumnNames()
        {
            return new string[] {
                "student_id",
                "salutation",
                "addressee"
            };
        }
    }

	/// <summary>
	/// An ArrayList of StudentExtendedSummary with duplicate-skipping Add overloads.
	/// </summary>
	public class StudentExtendedSummarys : ArrayList
	{
		public ValidationErrors ValidationErrors = new ValidationErrors();

        public StudentExtendedSummarys()
        {   AbstractAttribute.ClearChangeFlags( this ); }
        
		public void Add( StudentExtendedSummary aStudent )
		{
			// Duplicates are detected through ArrayList.Contains, which uses the items' Equals.
			if( !Contains( aStudent ) )
				base.Add( aStudent );
		}

		public void Add( StudentSummary aStudent )
		{
			// The summary is wrapped in a new StudentExtendedSummary that copies its basic fields.
			if( !Contains( aStudent ) )
				base.Add( new StudentExtendedSummary( aStudent ) );
		}

        /// <summary>
        /// Matches on ID, with a cost of O(n*m). The inner loop also sees copies added earlier in
        /// the same call, so repeated IDs within summarys are added only once.
        /// </summary>
        public void AppendSummarys( StudentExtendedSummarys summarys )
        {
            bool exists;
            foreach( StudentExtendedSummary summary in summarys )
            {
                exists = false;
                foreach( StudentExtendedSummary existingSummary in this )
                {
                    int existingID = existingSummary.ID;
                    if( existingID.Equals( summary.ID ) )
                    {
                        exists = true;
                        break;
                    }
                }
                if( !exists )
                {
                    StudentExtendedSummary copySummary = new StudentExtendedSummary( summary );
                    // Change flags are cleared so merged copies do not count as edits. base.Add
                    // skips the Contains check that the Add overloads make.
                    copySummary.ClearChangeFlags();
                    base.Add( copySummary );
                }
                exists = false;
            }
        }

        public void UpdateSummarysWithGeneratedInformation( DataTable table )
        {
            foreach( DataRow row in table.Rows )
            {
                foreach( StudentExtendedSummary summary in this )
                {
                    // The unboxing cast throws InvalidCastException if person_id is DBNull or not
                    // an int. Rows with no matching summary are ignored, and only the first match
                    // is updated.
                    if( ( int ) row[ "person_id" ] == summary.PersonID )
                    {
                        summary.UpdatewithGeneratedInformation( row );
                        break;
                    }
                }
            }
        }

		public void Remove( StudentExtendedSummary item )
		{   base.Remove( item ); }

        /// <summary>
        /// Writes each summary's ID and New* values.
        /// </summary>
        public string GetSaveXMLContent()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            foreach( StudentExtendedSummary summary in this )
            {   summary.GenerateSummarySaveXML( xmlParameter ); }

            return xmlParameter.XMLContent( StudentExtendedSummary.GetSaveXMLColumnNames() );
        }

        /// <summary>
        /// Writes each summary's ID with "T"/"F" presence flags under the same column names used
        /// for saving.
        /// </summary>
        public string GetGenerateXMLContent()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            foreach( StudentExtendedSummary summary in this )
            {   summary.GenerateSummaryXML( xmlParameter ); }
            return xmlParameter.XMLContent( StudentExtendedSummary.GetSaveXMLColumnNames() );
        }
    }
}
