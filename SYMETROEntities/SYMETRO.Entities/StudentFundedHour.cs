/*
 * Models one pupil's early-years funded-hours row and a list of such rows, which are loaded from a
 * DataTable, validated, and serialised to XML for saving. StudentFundedHours.Populate builds one
 * StudentFundedHour per DataRow. Each row binds its columns, hooks the shared cross-field check
 * onto five attributes, and then clears its change flags so the loaded values count as unchanged.
 * On the list, Valid runs each pupil's own Valid and then a duplicate 30-hour-code check against
 * the other pupils, stopping at the first failure; Changed also posts the first error through
 * Cache.StatusMessage. GetSaveXML emits only changed pupils, and the order of values must match
 * GetSaveColumnNames.
 */
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using System;

using SYMETRO.CoreUI.Entities;
using EntityDataSetMapper;

namespace SYMETRO.Entities
{
    //<summary>
    //A model entity object for the StudentHoursMaintenance page.
    //</summary>

    public class StudentFundedHour : StudentSummary , IGetAttributes	
    {
        /// <summary>
        /// The base messages below are used as attribute failure descriptions and, prefixed with
        /// "Pupil " and the name, as ValidationError text; this range message is also reused for
        /// extended funded hours.
        /// </summary>
        public static readonly string MSG_ERROR_NOT_VALID_HOURSATSETTING = "The permitted values are between 0.0 and 99.99";
        public static readonly string MSG_ERROR_NOT_VALID_FUNDEDHOURS_WITH_HOURSATSETTING = "Funded Hours must be less than or equal to Hours at Setting";
        public static readonly string MSG_ERROR_VALID_MISSING_30_HOUR_CODE = "30 hour code missing or invalid";
        public static readonly string MSG_ERROR_VALID_30_HOUR_CODE_LENGTH = "30 hour code must be 11 digits";
        public static readonly string MSG_ERROR_VALID_DUPLICATE_30_HOUR_CODE = "30 hour code already in use";

        // Private fields
        private AttributesCollection m_Attributes;
        /// <summary>
        /// Per-pupil error list. Every failing branch of validateHours and
        /// ErrorMessageDuplicateThirtyHourCode clears it before adding, so those paths leave at
        /// most one message in it.
        /// </summary>
        private ValidationErrors m_Errors = new ValidationErrors();
        private DateAttribute m_DateOfBirth = new DateAttribute(InformationDomainEnum.NonConfigurableProtected);
        private StringAttribute m_ageasDate1 = new StringAttribute( InformationDomainEnum.NonConfigurableProtected);
        private StringAttribute m_ageasDate2 = new StringAttribute(InformationDomainEnum.NonConfigurableProtected);
        private StringAttribute m_ageasDate3 = new StringAttribute(InformationDomainEnum.NonConfigurableProtected);
        private DoubleAttribute m_FundedHours = new DoubleAttribute(InformationDomainEnum.NonConfigurableProtected);
        private DoubleAttribute m_HoursAtSetting = new DoubleAttribute(InformationDomainEnum.NonConfigurableProtected);
        private IntegerAttribute m_Age1 = new IntegerAttribute(0, 4, InformationDomainEnum.NonConfigurableProtected);
        private IntegerAttribute m_Age2 = new IntegerAttribute(0, 4, InformationDomainEnum.NonConfigurableProtected);
        private IntegerAttribute m_Age3 = new IntegerAttribute(0, 4, InformationDomainEnum.NonConfigurableProtected);
        private StringAttribute m_Name  = new StringAttribute(0,145, InformationDomainEnum.NonConfigurableProtected);
        private StringAttribute m_Incare = new StringAttribute(0,8, InformationDomainEnum.NonConfigurableProtected);
        private EntityAttribute m_Eypp = new EntityAttribute(InformationDomainEnum.NonConfigurableProtected, new AbstractCollectionReference(StudentCache.GetEYPPStatus));
        private IntegerAttribute m_RowId = new IntegerAttribute(InformationDomainEnum.NonConfigurableProtected);
        private StringAttribute m_ThirtyHourCode = new StringAttribute(0,11, InformationDomainEnum.NonConfigurableProtected);
        private DoubleAttribute m_ExtendedFundedHours = new DoubleAttribute(InformationDomainEnum.NonConfigurableProtected);
        private EntityAttribute m_DisabilityAccessFund = new EntityAttribute(InformationDomainEnum.NonConfigurableProtected, new AbstractCollectionReference(StudentCache.GetDAFIndicators));

        /// <summary>
        /// These three indicators share one lookup source and are exposed below as
        /// YesNoStatusIndicator values.
        /// </summary>
        private EntityAttribute m_EconomicCriteria = new EntityAttribute(InformationDomainEnum.NonConfigurableProtected, new AbstractCollectionReference(StudentCache.GetBasisForFundingIndicators));
        private EntityAttribute m_HighlevelSENDisability = new EntityAttribute(InformationDomainEnum.NonConfigurableProtected, new AbstractCollectionReference(StudentCache.GetBasisForFundingIndicators));
        private EntityAttribute m_LookedAfterAdoptedFromCare = new EntityAttribute(InformationDomainEnum.NonConfigurableProtected, new AbstractCollectionReference(StudentCache.GetBasisForFundingIndicators));

        /// <summary>
        /// Sets descriptions and read-only or required flags through setDescription. This
        /// constructor binds no row data and registers no validation delegates.
        /// </summary>
        public StudentFundedHour()
        {
            m_Attributes = new AttributesCollection(this);
            

            // set the descriptions
            setDescription();
            
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the attribute collection and base
        /// descriptions exist before the row is bound.
        /// </summary>
        public StudentFundedHour(DataRow row):this()
        {
            
            Populate(row); // from StudentSummary


            // Each column name must match the query result. The age-as-date strings bound here are
            // read further down to build the Age column captions.
            SqlBinding.BindAttribute(row, "dob", m_DateOfBirth);            
            SqlBinding.BindAttribute(row, "funded_hours", m_FundedHours);
            SqlBinding.BindAttribute(row, "hours_at_setting", m_HoursAtSetting);
            SqlBinding.BindAttribute(row, "age1", m_Age1);
            SqlBinding.BindAttribute(row, "age2", m_Age2);
            SqlBinding.BindAttribute(row, "age3", m_Age3);
            SqlBinding.BindAttribute(row, "ageasdate1", m_ageasDate1);
            SqlBinding.BindAttribute(row, "ageasdate2", m_ageasDate2);
            SqlBinding.BindAttribute(row, "ageasdate3", m_ageasDate3);
            SqlBinding.BindAttribute(row, "InCare", m_Incare);
            SqlBinding.BindAttribute(row,"eyppeligibilitycode",m_Eypp);
            SqlBinding.BindAttribute(row,"Thirty_Hour_Code",m_ThirtyHourCode);
            SqlBinding.BindAttribute(row,"Extended_Funded_Hours",m_ExtendedFundedHours);
            SqlBinding.BindAttribute(row,"Disability_Access_Fund_Indicator",m_DisabilityAccessFund);
            SqlBinding.BindAttribute(row,"row_id",m_RowId);
            SqlBinding.BindAttribute(row,"Economic_Criteria",m_EconomicCriteria);
            SqlBinding.BindAttribute(row,"HighLevel_SEN_Disability",m_HighlevelSENDisability);
            SqlBinding.BindAttribute(row,"LookedAfter_Adopted_From_Care",m_LookedAfterAdoptedFromCare);            


            // lower limits
            m_FundedHours.MinValue = -1;
            // Lowering the attribute minimums to -1 lets the -1 marker through, which
            // validateHours also accepts as meaning "no value".
            m_HoursAtSetting.MinValue = -1;
            m_ExtendedFundedHours.MinValue = -1;

            // validation delegates
            // validate these hand in hand
            m_FundedHours.ValidationDelegate += new Valid(fundedHours_ValidationDelegate);
            // All five attributes share one delegate, because validity depends on several fields
            // together: funded hours against hours at setting, and extended hours against the
            // 30-hour code.
            m_HoursAtSetting.ValidationDelegate += new Valid(fundedHours_ValidationDelegate);
            m_ExtendedFundedHours.ValidationDelegate += new Valid(fundedHours_ValidationDelegate);
            m_DisabilityAccessFund.ValidationDelegate += new Valid(fundedHours_ValidationDelegate);
            m_ThirtyHourCode.ValidationDelegate += new Valid(fundedHours_ValidationDelegate);



            // Fills the stored name from the row's surname and forename. The "Pupil …:" prefixes
            // in the error messages are built from this attribute.
            m_Name.Value = surname.Value + ","+ forename.Value;

            // Runs a second time, after binding; the captions that follow override or add to what
            // setDescription sets.
            setDescription();

            RegGroupAttribute.Description = "Reg";
            // Must come after binding. For example, an ageasdate1 value of "31/08" gives the
            // caption "Age at \n31/08".
            Age1Attribute.Description = "Age at \n" + AgeasDate1Attribute.Value;
            Age2Attribute.Description = "Age at \n" + AgeasDate2Attribute.Value;
            Age3Attribute.Description = "Age at \n" + AgeasDate3Attribute.Value;
            HoursAtSettingAttribute.Description = "Hours at Setting";
            FundedHoursAttribute.Description = "Funded Hours";
            InCareAttribute.Description = "In Care";
            ThirtyHourCodeAttribute.Description = "30 Hour Code";
            ExtendedFundedHoursAttribute.Description = "Extended Funded Hours";
            DisabilityAccessFundAttribute.Description = "Disability Access Fund";

            EconomicCriteriaAttribute.Description = "Economic Criteria";
            HighlevelSENDisabilityAttribute.Description = "High level SEN or Disability";
            LookedAfterAdoptedFromCareAttribute.Description = "Looked After or Adopted From Care";

            //set error messages
            m_FundedHours.ValidationFailureDescription = MSG_ERROR_NOT_VALID_HOURSATSETTING;
            // These are initial descriptions only; validateHours and
            // ErrorMessageDuplicateThirtyHourCode overwrite them with pupil-specific text when a
            // check fails.
            m_HoursAtSetting.ValidationFailureDescription = MSG_ERROR_NOT_VALID_HOURSATSETTING;
            m_ExtendedFundedHours.ValidationFailureDescription = MSG_ERROR_VALID_MISSING_30_HOUR_CODE;
            m_ThirtyHourCode.ValidationFailureDescription = MSG_ERROR_VALID_30_HOUR_CODE_LENGTH;

            // Must stay last, so that binding and the caption setup are not reported as user edits
            // by Changed.
            ClearChangeFlags();
        }

        #region Attributes

        public DateAttribute DOBAttribute { get { return m_DateOfBirth; } }
        public StringAttribute AgeasDate1Attribute { get { return m_ageasDate1; } }
        public StringAttribute AgeasDate2Attribute { get { return m_ageasDate2; } }
        public StringAttribute AgeasDate3Attribute { get { return m_ageasDate3; } }
        public DoubleAttribute FundedHoursAttribute { get { return m_FundedHours; } }
        public DoubleAttribute HoursAtSettingAttribute { get { return m_HoursAtSetting; } }
        public IntegerAttribute Age1Attribute { get { return m_Age1; } }
        public IntegerAttribute Age2Attribute { get { return m_Age2; } }
        public IntegerAttribute Age3Attribute { get { return m_Age3; } }
        public StringAttribute NameAttribute { get { return m_Name; } }
        public IntegerAttribute RowIdAttribute { get { return m_RowId; } }
        public EntityAttribute EyppAttribute { get { return m_Eypp; } }
        public StringAttribute InCareAttribute { get { return m_Incare; } }
        public StringAttribute ThirtyHourCodeAttribute { get { return m_ThirtyHourCode; } }
        public DoubleAttribute ExtendedFundedHoursAttribute { get { return m_ExtendedFundedHours; } }
        public EntityAttribute DisabilityAccessFundAttribute { get { return m_DisabilityAccessFund; } }

        public EntityAttribute EconomicCriteriaAttribute { get { return m_EconomicCriteria; } }
        public EntityAttribute HighlevelSENDisabilityAttribute { get { return m_HighlevelSENDisability; } }
        public EntityAttribute LookedAfterAdoptedFromCareAttribute { get { return m_LookedAfterAdoptedFromCare; } }       

        #endregion Attributes

        #region Public Properties

        /// <summary>
        /// Only the date part is returned; any time of day in the bound value is dropped.
        /// </summary>
        public DateTime DOB { get { return m_DateOfBirth.Value.Date; } }
        public string AgeasDate1 { get { return m_ageasDate1.Value; } }
        public string AgeasDate2 { get { return m_ageasDate2.Value; } }
        public string AgeasDate3 { get { return m_ageasDate3.Value; } }
        /// <summary>
        /// Built from the Surname and Forename properties each time it is read, not from m_Name.
        /// </summary>
        public string Name { get { return Surname + "," + Forename; } }
        public string Age1 { get { return m_Age1.Value.ToString(); } }
        public string Age2 { get { return m_Age2.Value.ToString(); } }
        public string Age3 { get { return m_Age3.Value.ToString(); } }
        public double FundedHours { get { return m_FundedHours.Value; } set { m_FundedHours.Value = value; } }
        public double HoursAtSetting { get { return m_HoursAtSetting.Value; } set { m_HoursAtSetting.Value = value; } }
        public ValidationErrors Errors { get { return m_Errors; } }

        public int RowId{get{return m_RowId.Value;}}
        public string InCare{get{return m_Incare.Value;}}
        public StudentEyppStatus StudentEyppStatus{
                                                   get{return m_Eypp.Value as StudentEyppStatus;}
                                                   set{m_Eypp.Value=value;}
                                                }
        public string ThirtyHourCode{get{return m_ThirtyHourCode.Value;}
                                                     set{m_ThirtyHourCode.Value=value;}}
        public double ExtendedFundedHours{get{return m_ExtendedFundedHours.Value;}
                                                     set{m_ExtendedFundedHours.Value=value;}}
        public DisabilityAccessFundIndicator DisabilityAccessFund
        {
            get { return m_DisabilityAccessFund.Value as DisabilityAccessFundIndicator; }
            // The setters cast to IIDCodeDescriptionEntity to store the value. The getters use
            // "as", so they return null when the stored value is not of the expected type.
            set { m_DisabilityAccessFund.Value = (IIDCodeDescriptionEntity)value; }
        }
        public YesNoStatusIndicator EconomicCriteria
        {
            get { return m_EconomicCriteria.Value as YesNoStatusIndicator; }
            set { m_EconomicCriteria.Value = (IIDCodeDescriptionEntity)value; }
        }
        public YesNoStatusIndicator HighlevelSENDisability
        {
            get { return m_HighlevelSENDisability.Value as YesNoStatusIndicator; }
            set { m_HighlevelSENDisability.Value = (IIDCodeDescriptionEntity)value; }
        }
        public YesNoStatusIndicator LookedAfterAdoptedFromCare
        {
            get { return m_LookedAfterAdoptedFromCare.Value as YesNoStatusIndicator; }
            set { m_LookedAfterAdoptedFromCare.Value = (IIDCodeDescriptionEntity)value; }
        }
        #endregion Public Properties

        #region Action fnctions

        /// <summary>
        /// Besides the base entity, only the editable attributes listed here have their flags
        /// cleared.
        /// </summary>
        public override void ClearChangeFlags()
        {
            base.ClearChangeFlags();
            m_FundedHours.ClearChangeFlag();
            m_HoursAtSetting.ClearChangeFlag();
            m_ThirtyHourCode.ClearChangeFlag();
            m_ExtendedFundedHours.ClearChangeFlag();
            m_DisabilityAccessFund.ClearChangeFlag();
            m_EconomicCriteria.ClearChangeFlag();
            m_HighlevelSENDisability.ClearChangeFlag();
            m_LookedAfterAdoptedFromCare.ClearChangeFlag();

        }

        public override void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }
        #region Changed / Valid

        /// <summary>
        /// Runs the cross-field check first, so failure descriptions and m_Errors reflect the
        /// current values before changes are detected.
        /// </summary>
        public override bool Changed()
        {
            fundedHours_ValidationDelegate();
            
            return AbstractAttribute.Changed(this);
        }

        public override bool Valid()
        {
        
            // Clearing first means only errors from this call remain. The delegate may add one
            // message, then AbstractAttribute.Valid receives the same collection.
            m_Errors.Clear();
            fundedHours_ValidationDelegate();

            return AbstractAttribute.Valid(this, m_Errors);
        }
		
		/// <summary>
		/// Checks funded hours, then hours at setting, then extended hours, stopping at the first
		/// failure. Each validateHours call also repeats the cross-field checks, so they can run up
		/// to three times. Returns false on the first failure.
		/// </summary>
		public bool fundedHours_ValidationDelegate()
		{
			bool ok = true;

			ok = validateHours(m_FundedHours);

			// Don't allow 30 hour code validation, if fundedHours is not valid
			if(ok)
			{
				// The "ok &&" is redundant inside the if, but it keeps the chain short-circuiting
				// in the same order.
				ok = ok && validateHours(m_HoursAtSetting);

				if(ok)
				{
					ok = ok && validateHours(m_ExtendedFundedHours);
				}
			}


			return ok;
		}


		/// <summary>
		/// Checks one hours value for range and precision, then runs the shared cross-field rules
		/// whatever value was passed. Returns false and leaves one replacement error in m_Errors on
		/// the first rule that fails.
		/// </summary>
		private bool validateHours(DoubleAttribute hours)
		{
			bool valid = true;
			
			// Accepted values are 0 to 99.99 inclusive, or exactly -1. For example, 100 and -0.5
			// fail, while -1 and 37.5 pass.
			if(hours.Value >= 0 && hours.Value <= 99.99 )
			{
				// At most two decimals: 7.25 and 12.75 pass, 1.125 and 12.755 fail.
				if(Math.Round(hours.Value, 2) != hours.Value)
					valid = false;
			}
			else  if (hours.Value!= -1)
				valid = false;
			
			// Only one branch of this chain runs, in this order: range or precision, then funded
			// versus setting, then code length, then missing or non-digit code. The first failing
			// rule wins.
			if(!valid)
			{
				// clear the errors collection and add the real error message not including student name
				this.m_Errors.Clear();
                m_FundedHours.ValidationFailureDescription = MSG_ERROR_NOT_VALID_HOURSATSETTING;
                m_ExtendedFundedHours.ValidationFailureDescription = MSG_ERROR_NOT_VALID_HOURSATSETTING;
				m_Errors.Add(new ValidationError(MSG_ERROR_NOT_VALID_HOURSATSETTING, string.Empty, this));
			}
            else if( this.FundedHours > this.HoursAtSetting)
            {
                // clear the errors collection and add the real error message
                this.m_Errors.Clear();
                // Compares the raw values, so -1 also takes part. Funded 15 with setting 10 fails
                // here, and so does funded 10 with setting -1, because 10 > -1.
                m_FundedHours.ValidationFailureDescription = "Pupil " + this.m_Name?.ToString() + ": " + MSG_ERROR_NOT_VALID_FUNDEDHOURS_WITH_HOURSATSETTING;
                m_HoursAtSetting.ValidationFailureDescription = "Pupil " + this.m_Name?.ToString() + ": " + MSG_ERROR_NOT_VALID_FUNDEDHOURS_WITH_HOURSATSETTING;

                string str_messageForFundedHour = "Pupil " + this.m_Name?.ToString() + ": " + MSG_ERROR_NOT_VALID_FUNDEDHOURS_WITH_HOURSATSETTING;
                m_Errors.Add(new ValidationError(str_messageForFundedHour, string.Empty, this));

                valid = false;
            }
            else if (this.ThirtyHourCode != null && this.ThirtyHourCode != string.Empty && this.ThirtyHourCode.Length < 11)
            {
                // clear the errors collection and add the real error message
                this.m_Errors.Clear();
                // A non-empty code shorter than 11 characters fails here. For example, "12345"
                // fails, while an empty or null code skips this rule.
                m_ThirtyHourCode.ValidationFailureDescription = "Pupil " + this.m_Name?.ToString() + ": " + MSG_ERROR_VALID_30_HOUR_CODE_LENGTH;

                string str_messageFor30HourCD = "Pupil " + this.m_Name?.ToString() + ": " + MSG_ERROR_VALID_30_HOUR_CODE_LENGTH;
                m_Errors.Add(new ValidationError(str_messageFor30HourCD, string.Empty, this));

                valid = false;
            }
            else if ((this.ExtendedFundedHours != -1 && this.ThirtyHourCode == string.Empty) ||
                (this.ThirtyHourCode != null && this.ThirtyHourCode != string.Empty && !Regex.IsMatch(this.ThirtyHourCode, "^[0-9]+$")))
            {
                // clear the errors collection and add the real error message
                this.m_Errors.Clear();
                // Fails when extended hours are set (not -1) and the code is exactly an empty
                // string, or when a non-empty code has any non-digit character, such as
                // "1234567890A". A null code with extended hours set does not reach this branch.
                m_ExtendedFundedHours.ValidationFailureDescription = "Pupil " + this.m_Name?.ToString() + ": " + MSG_ERROR_VALID_MISSING_30_HOUR_CODE;
                m_Errors.Add(new ValidationError("Pupil " + this.m_Name?.ToString() + ": " + MSG_ERROR_VALID_MISSING_30_HOUR_CODE, string.Empty, this));

                valid = false;
            }

			// True only if the value was in range and every cross-field rule passed.
			return valid;
		}


        /// <summary>
        /// Called by the list's uniqueness check. It replaces this pupil's errors with one
        /// duplicate-code message and, as in the missing-code case, puts the description on the
        /// extended funded hours attribute.
        /// </summary>
        public void ErrorMessageDuplicateThirtyHourCode()
        {
            // clear the errors collection and add the real error message
            this.m_Errors.Clear();
            m_ExtendedFundedHours.ValidationFailureDescription = "Pupil " + this.m_Name?.ToString() + ": " + MSG_ERROR_VALID_DUPLICATE_30_HOUR_CODE;

            string str_messageForDuplicate30HourCD = "Pupil " + this.m_Name?.ToString() + ": " + MSG_ERROR_VALID_DUPLICATE_30_HOUR_CODE;
            m_Errors.Add(new ValidationError(str_messageForDuplicate30HourCD, string.Empty, this));

        }
        #endregion Changed / Valid

        /// <summary>
        /// Generates the Save XML for this element.  That is generates the XML content for those fields that will be
        /// updated in a given SQL action.  
        /// </summary>
        /// <param name="xmlParam"></param>
        public void GenerateSaveXML(DatabaseXMLParameter xmlParam)
        {
            if (!m_FundedHours.IsNull) // No point in saving if null because the return is ignored if no details are sent, 
            {                          // however if the field is changed back to nulls, there will be no error and no row returned...   

                // There are ten values here, in the same order as the ten names in
                // GetSaveColumnNames: ID maps to person_id, and so on. An indicator that is null
                // is sent as "-1" rather than as its code.
                xmlParam.AppendData(ID, m_FundedHours, m_HoursAtSetting, m_Eypp,m_ThirtyHourCode,m_ExtendedFundedHours
                    , (DisabilityAccessFund == null) ? (object)"-1" : (object)DisabilityAccessFund.Code
                    , (EconomicCriteria == null) ? (object)"-1" : (object)EconomicCriteria.Code
                    , (HighlevelSENDisability == null) ? (object)"-1" : (object)HighlevelSENDisability.Code
                    , (LookedAfterAdoptedFromCare == null) ? (object)"-1" : (object)LookedAfterAdoptedFromCare.Code
                    );
                    
            }
        }

        /// <summary>
        /// Get names of all fields required to Save XML for StudentHoursMaintenance
        /// </summary>
        /// <returns></returns>
        public static string[] GetSaveColumnNames()
        {
            // These names label the values from GenerateSaveXML by position, so adding a column
            // means changing both lists in the same place.
            return new string[] { "person_id", "funded_hours", "hours_at_setting", "eyppeligibilitycode", "thirty_hour_code", "extended_funded_hours", "Disability_Access_Fund_Indicator"
                                , "Economic_Criteria", "HighLevel_SEN_Disability", "LookedAfter_Adopted_From_Care"
            };
        }

        public void GenerateStudentXML(DatabaseXMLParameter xmlParam)
        {
            // Six values matched by position to the column list in GetStudentXML. The disability
            // access fund is passed as its attribute, not as a code.
            xmlParam.AppendData(ID, m_FundedHours, m_HoursAtSetting,m_ThirtyHourCode,m_ExtendedFundedHours,DisabilityAccessFundAttribute);
        }

        #region Private Methods

        /// <summary>
        /// Shared by both constructors. Only the hours, the 30-hour code, the extended hours and
        /// the funding indicators stay editable.
        /// </summary>
        private void setDescription()
        {
            // set the descripitons
            NameAttribute.Description = "Name";
            DOBAttribute.Description = "Date of Birth";
            AdmissionNumberAttribute.Description = "AdNo.";
            YearGroupAttribute.Description = "YTI";
            RowIdAttribute.Description = "RowId";
            InCareAttribute.Description = "In Care";
            EyppAttribute.Description = "Basis for EYPP Eligibility";

            NameAttribute.ReadOnly = true;
            DOBAttribute.ReadOnly = true;
            AdmissionNumberAttribute.ReadOnly = true;
            YearGroupAttribute.ReadOnly = true;
            RegGroupAttribute.ReadOnly = true;
            Age1Attribute.ReadOnly = true;
            Age2Attribute.ReadOnly = true;
            Age3Attribute.ReadOnly = true;
            FundedHoursAttribute.ReadOnly = false;
            HoursAtSettingAttribute.ReadOnly = false;
            InCareAttribute.ReadOnly = true;
            ThirtyHourCodeAttribute.ReadOnly = false;
            ExtendedFundedHoursAttribute.ReadOnly = false;
            DisabilityAccessFundAttribute.ReadOnly = false;
            EconomicCriteriaAttribute.ReadOnly = false;
            HighlevelSENDisabilityAttribute.ReadOnly = false;
            LookedAfterAdoptedFromCareAttribute.ReadOnly = false;

            // Only funded hours and hours at setting are marked required; the other editable
            // fields may stay empty.
            FundedHoursAttribute.Required = true;
            HoursAtSettingAttribute.Required = true;
        }
        public AbstractAttribute[] Attributes()
        {        
            // This is the attribute set this entity exposes through IGetAttributes. It includes
            // the inherited summary attributes as well as this class's own.
            return new AbstractAttribute[] {  NameAttribute, DOBAttribute,AdmissionNumberAttribute, 
													YearGroupAttribute, RegGroupAttribute, Age1Attribute, 
                                                    Age2Attribute, Age3Attribute, InCareAttribute, HoursAtSettingAttribute, 
                                                    FundedHoursAttribute,EyppAttribute, DisabilityAccessFundAttribute
                                                    ,ThirtyHourCodeAttribute,ExtendedFundedHoursAttribute,RowIdAttribute,EconomicCriteriaAttribute
                                                    ,HighlevelSENDisabilityAttribute,LookedAfterAdoptedFromCareAttribute};
        }

        #endregion Private Methods
    }

    #endregion Action funcions

    /// <summary>
    /// A collection of StudentFundedHour entities.
    /// </summary>
    public class StudentFundedHours : ListAttribute 
    {
        private static string m_CensusTerm = String.Empty;
        private static string m_CensusYear = String.Empty;

        /// <summary>
        /// Nothing in this class assigns this field, so it keeps the double default of 0;
        /// ClearFundedHours therefore resets values to 0.
        /// </summary>
        private double DEFAULTFUNDEDHOURS;

        /// <summary>
        /// Filled by Valid with each checked pupil's errors. Changed reads the first entry for the
        /// status bar.
        /// </summary>
        public ValidationErrors ValidationErrors = new ValidationErrors();

        #region Constructors


        public StudentFundedHours():base(InformationDomainEnum.NonConfigurableProtected)
        {

        }
        public StudentFundedHours(DataTable dataTable):base(InformationDomainEnum.NonConfigurableProtected)
        {
            Populate(dataTable);
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Adds one entity per row in table order, then clears flags on the list and on every
        /// pupil, so a fresh load reports no changes.
        /// </summary>
        public void Populate(DataTable dataTable)
        {
            foreach (DataRow row in dataTable.Rows)
                Add(new StudentFundedHour(row));

            ClearChangeFlags();
        }

        public void Add(StudentFundedHour student)
        {
            Value.Add(student);
        }
        public void Add(StudentSummary student)
        {
            // The copy goes through the parameterless constructor only, so it has none of the
            // row-bound hours, -1 limits or validation delegates that the DataRow constructor sets
            // up.
            StudentFundedHour newStudent = new StudentFundedHour();
            newStudent.Assign(student);
            Value.Add(newStudent);
        }
        public void Insert(int index, StudentFundedHour stud)
        {
            Value.Insert(index, stud);
        }
        public void Remove(int index)
        {
            // An index outside 0..Count-1 is ignored rather than throwing.
            if (index >= 0 && index < Value.Count)
                Value.RemoveAt(index);
        }
        public void Remove(StudentFundedHour stud)
        {
            Value.Remove(stud);
        }


        public StudentFundedHour Item(int itemIndex)
        {
            // An index out of range throws from the underlying list. An element that is not a
            // StudentFundedHour comes back as null.
            return Value[itemIndex] as StudentFundedHour;
        }


        public void ClearFundedHours()
        {            
            foreach (StudentFundedHour student in Value)
            {
                // Only non-null values that differ from the default are assigned. Null hours stay
                // null, and values already equal to the default are not touched.
                if (!student.FundedHoursAttribute.IsNull && student.FundedHoursAttribute.Value != DEFAULTFUNDEDHOURS)
                {
                    student.FundedHours = DEFAULTFUNDEDHOURS;
                }
                if (!student.HoursAtSettingAttribute.IsNull && student.HoursAtSettingAttribute.Value != DEFAULTFUNDEDHOURS)
                {
                    student.HoursAtSetting = DEFAULTFUNDEDHOURS;
                }
                if (!student.ExtendedFundedHoursAttribute.IsNull && student.ExtendedFundedHoursAttribute.Value != DEFAULTFUNDEDHOURS)
                {
                    student.ExtendedFundedHours = DEFAULTFUNDEDHOURS;
                }
            }
        }
        #endregion Public Methods

        #region Action Methods

        /// <summary>
        /// Collection or any fundedHours changed
        /// </summary>
        /// <returns></returns>
        public bool Changed()
        {
            bool changed=false;

            foreach (StudentFundedHour student in Value)
            {
                // Short-circuits: once one pupil reports a change, the later pupils' Changed, and
                // so their validation delegate, is not called.
                changed = changed ||student.Changed();
            }

            changed = changed || AbstractAttribute.Changed(this);

            // Validation runs on every call, whether or not anything changed. The status bar is
            // reset to an empty informational message before the first error is shown as critical.
            if (!this.Valid())
            {
                Cache.StatusMessage("", UserMessageEvents.UserMessageEventEnum.Information);
                if (ValidationErrors.Count > 0)
                {
                    Cache.StatusMessage(ValidationErrors.Item(0).Message, UserMessageEvents.UserMessageEventEnum.Critical);
                }
            }
            else
            {
                Cache.StatusMessage("", UserMessageEvents.UserMessageEventEnum.Information);
            }

            // The change result is returned even when validation failed.
            return changed;
        }

        /// <summary>
        /// Undo changes for thecollection
        /// </summary>
        public void UndoChanges()
        {
            // Undoes list-level changes such as added or removed rows first, then each pupil in
            // the current list undoes its own edits.
            UndoChanges(this);
            
            foreach (StudentFundedHour student in Value)
            {
                student.UndoChanges();
            }
        }

        public void ClearChangeFlags()
        {
            // Clears the list's own flag, then each pupil's, so neither level reports a change
            // afterwards.
            base.ClearChangeFlag();
            
            foreach (StudentFundedHour student in Value)
            {
                student.ClearChangeFlags();
            }
        }

        public override bool Valid()
        {
            bool valid = true;

            // Cleared so that only errors from this run remain.
            ValidationErrors.Clear();



            // If the list-level check fails, the loop still adds the first pupil's existing Errors
            // without revalidating that pupil, then breaks.
            valid = valid && base.Valid();

            // Per pupil: its own Valid runs first and the uniqueness check only after it passes.
            // Once any check fails, the loop stops at that pupil.
            foreach (StudentFundedHour student in Value)
            {
                // Additional check for unique thirty hour code
                valid = valid && student.Valid() && CheckUniqueThirtyHourCode(student);


                // Runs even for a failing pupil, so the duplicate-code message or the range
                // message reaches the list's errors before the break.
                ValidationErrors.Add(student.Errors);

                if (!valid)
                    break;
            }


            return valid;
        }


        /// <summary>
        /// Compares the given pupil's code with every other pupil, matched by PersonID, and skips
        /// an empty code. For example, two pupils both holding "12345678901" fail on whichever is
        /// checked first in list order.
        /// </summary>
        private bool CheckUniqueThirtyHourCode(StudentFundedHour fundedHour)
        {
            foreach (StudentFundedHour student in Value)
            {
                // Check for other students using above 30 hour code
                if (fundedHour.ThirtyHourCode != string.Empty && student.PersonID != fundedHour.PersonID && student.ThirtyHourCode == fundedHour.ThirtyHourCode)
                {
                    // Error found
                    fundedHour.ErrorMessageDuplicateThirtyHourCode();
                    return false;
                }
            }


            return true;
        }


        #endregion Action Methods

        #region Abstract Method

        /// <summary>
        /// Supplies the ArrayList that backs Value for the add, insert and remove methods above.
        /// </summary>
        protected override IList createEmptyList()
        {
            return new ArrayList();
        }

        #endregion Abstract Method

        #region Properties

        public static string CensusTerm  { get{return m_CensusTerm;} } 
        public static string CensusYear{ get{return m_CensusYear;} }
        public string GetSaveXML()
        {
            DatabaseXMLParameter sqlPara = new DatabaseXMLParameter();
        
            foreach (StudentFundedHour student in Value)
            {
                // Calling Changed here also runs the validation delegate. Unchanged pupils, and
                // pupils whose funded hours are null, add nothing to the XML.
                if (student.Changed())
                {
                    student.GenerateSaveXML(sqlPara);
                }
            }
            return sqlPara.XMLContent(StudentFundedHour.GetSaveColumnNames());
        }
        public string  GetStudentXML()
        {
            DatabaseXMLParameter sqlPara = new DatabaseXMLParameter();

            foreach (StudentFundedHour student in Value)
            {               
                    student.GenerateStudentXML(sqlPara);
            }
            // These six names label the values from GenerateStudentXML by position. Every pupil is
            // included, changed or not.
            return sqlPara.XMLContent(new string[]{"person_id", "funded_hours", "hours_at_setting", "thirty_hour_code", "extended_funded_hours", "Disability_Access_Fund_Indicator"});
        }


        #endregion Properties
    }

}
