namespace SYMETRO.Entities { 
	using System;
	using System.Data;
	using System.Windows.Forms;
	using System.Text;

	public class StudentExclusion : IDocumentLinkedEntity, IComparable
	{
    /// <summary>
    /// Gets the minimum start date.
    /// </summary>
    /// <value>The minimum start date.</value>
    public DateTime MinStartDate
    {
      get
      {
        DateTime result = Cache.DBMaxDate;

        foreach (ExclusionEvent academicYear in StudentCache.AcademicYears)
          if (academicYear.StartDate < result)
            result = academicYear.StartDate;

        return ExclusionId > 0 && originalStartDate < result ? Cache.DBMinDate : result;
      }
    }

    /// <summary>
    /// Gets the maximum end date.
    /// </summary>
    /// <value>The maximum end date.</value>
    public DateTime MaxEndDate
    {
      get
      {
        DateTime result = Cache.DBMinDate;

        foreach (ExclusionEvent academicYear in StudentCache.AcademicYears)
          if (academicYear.EndDate > result)
            result = academicYear.EndDate;

        return result;
      }
    }

		#region Constants

		public static string EXCLUSION_PERMANENT						= "PERM";
		public static string EXCLUSION_FIXED								= "FIXD,SUSP";
		public static string EXCLUSION_LUNCH								= "LNCH";
    public static string EXCLUSION_REINSTATED_PERM      = "RPER";
    public static string EXCLUSION_REINSTATED_FIXED     = "RFIX";
		public static string APPEAL_REINSTATED_OLD					= "S";
		public static string APPEAL_REINSTATED_NEW					= "REIN";
    public static string APPEAL_REINSTATED_NEW_MOD      = "R";
		public const int	 MAX_EXCLUSION_LEN							= 45;

		#endregion

    #region Lazy load fields

    private DateTime originalStartDate = Cache.DBMaxDate;
    private DateTime originalEndDate = Cache.DBMinDate;
    private int originalTypeID;

    #endregion

		#region Public Properties

    protected Documents documents = new Documents();
    public EntityLoadLevelEnum LoadLevel;

    #region Business properties

    private StudentExclusionStatus status;

    private DateTime doa = Cache.DBMinDate;
    private DateTime dol = Cache.DBMaxDate;

    public DateTime DOA
    {
      get
      {
        if (ExclusionId > 0 && originalStartDate < doa)
          return Cache.DBMinDate;

        return doa;
      }
      set
      {
        doa = value;
      }
    }
    public DateTime DOL
    {
      get
      {
        return dol;
      }
      set
      {
        dol = value;
      }
    }
    public bool IsPermanent
    {
      get
      {
        if (ExclusionType == null)
          return false;

        return EXCLUSION_PERMANENT.Contains(ExclusionType.Code);
      }
    }
    public bool IsFixed
    {
      get
      {
        if (ExclusionType == null)
          return false;

        return EXCLUSION_FIXED.Contains(ExclusionType.Code);
      }
    }
    public bool IsLunchTime
    {
      get
      {
        if (ExclusionType == null)
          return false;

        return string.Compare(EXCLUSION_LUNCH, ExclusionType.Code, true) == 0;
      }
    }

    public bool IsReinstatedPermanent
    {
      get
      {
        return ExclusionType == null ? false : string.Compare(EXCLUSION_REINSTATED_PERM, ExclusionType.Code, true) == 0;
      }
    }

    public bool IsReinstatedFixed
    {
      get
      {
        return ExclusionType == null ? false : string.Compare(EXCLUSION_REINSTATED_FIXED, ExclusionType.Code, true) == 0;
      }
    }

    public bool IsCommitteeReinstated
    {
      get
      {
        return (CommitteeResult == null)
          ? false
          : (string.Compare(APPEAL_REINSTATED_NEW_MOD, CommitteeResult.Code, true) == 0 ||
              string.Compare(APPEAL_REINSTATED_NEW, CommitteeResult.Code, true) == 0 ||
              string.Compare(APPEAL_REINSTATED_OLD, CommitteeResult.Code, true) == 0);
      }
    }

    public bool IsAppealReinstated
    {
      get
      {
        return (ExclusionAppealResult == null)
          ? false
          : (string.Compare(APPEAL_REINSTATED_NEW_MOD, ExclusionAppealResult.Code, true) == 0 ||
              string.Compare(APPEAL_REINSTATED_NEW, ExclusionAppealResult.Code, true) == 0 ||
              string.Compare(APPEAL_REINSTATED_OLD, ExclusionAppealResult.Code, true) == 0);
      }
    }

    public bool ReadOnly
    {
      get
      {
        return false;
      }
    }
    public StudentExclusionStatus Status
    {
      get
      {
        return status;
      }
      set
      {
        status = value;
      }
    }

    private AttributesCollection attributes;
    private bool isRegionEngland = false;

  	#endregion

		#region Attributes

		protected IntegerAttribute exclusionID = new IntegerAttribute(SystemInformation.Exclusions);
		protected IntegerAttribute personID = new IntegerAttribute(SystemInformation.Exclusions);
		protected EntityAttribute exclusionType = new EntityAttribute(SystemInformation.Exclusions, 
			new AbstractCollectionReference(StudentCache.GetExclusionTypes), true); 
		protected EntityAttribute exclusionReason = new EntityAttribute(SystemInformation.Exclusions, 
			new AbstractCollectionReference(StudentCache.GetExclusionReasons), true);

    protected EntityAttribute exclusionReason2 = new EntityAttribute(SystemInformation.Exclusions,
      new AbstractCollectionReference(StudentCache.GetExclusionReasons), false);

    protected EntityAttribute exclusionReason3 = new EntityAttribute(SystemInformation.Exclusions,
      new AbstractCollectionReference(StudentCache.GetExclusionReasons), false);
		
		protected DateAttribute startDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, SystemInformation.Exclusions);
		protected DateAttribute endDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, SystemInformation.Exclusions);
		protected EntityAttribute exclusionSession = new EntityAttribute(SystemInformation.Exclusions, 
			new AbstractCollectionReference(StudentCache.GetExclusionSessions)); 	
		protected EntityAttribute exclusionEndTimeSession = new EntityAttribute(SystemInformation.Exclusions, 
			new AbstractCollectionReference(StudentCache.GetExclusionSessions));	
		protected DoubleAttribute exclusionLength = new DoubleAttribute(0, MAX_EXCLUSION_LEN, 2, 
			SystemInformation.Exclusions);
		protected DoubleAttribute exclusionLengthSession = new DoubleAttribute(SystemInformation.Exclusions);
		protected BoolAttribute exclusionAppeal = new BoolAttribute(SystemInformation.Exclusions);		
		protected BoolAttribute exclusionSenExpert = new BoolAttribute(SystemInformation.Exclusions);
		protected DateAttribute exclusionAppealDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, 
			SystemInformation.Exclusions);

		protected EntityAttribute exclusionAppealResult = new EntityAttribute(SystemInformation.Exclusions, 
			new AbstractCollectionReference(StudentCache.GetExclusionAppealResults)); 

		protected DateAttribute exclusionFinalReviewDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, 
      SystemInformation.Exclusions);

    protected EntityAttribute exclusionFinalReviewResult = new EntityAttribute(SystemInformation.Exclusions,
      new AbstractCollectionReference(StudentCache.GetExclusionFinalReviewResults));

		protected DateAttribute exclusionAppealResultDate = new DateAttribute(SystemInformation.Exclusions);		
		protected DateAttribute appealReinstatementDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, SystemInformation.Exclusions);		
		protected StringAttribute exclusionComments = new StringAttribute(0, 500, SystemInformation.Exclusions);		
		protected StringAttribute agencyInvolved = new StringAttribute(0, 100, SystemInformation.Exclusions);		
		protected StringAttribute academicYear = new StringAttribute(true, InformationDomainEnum.NotSet);
		protected StringAttribute term = new StringAttribute(true, InformationDomainEnum.NotSet);
		protected DateAttribute committeeDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, 
			SystemInformation.Exclusions);

		protected EntityAttribute committeeResult = new EntityAttribute(SystemInformation.Exclusions, 
			new AbstractCollectionReference(StudentCache.GetExclusionAppealResults)); 

    protected BoolAttribute parentsRepresentation = new BoolAttribute(SystemInformation.Exclusions);

		protected DateAttribute reinstatementDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, 
			SystemInformation.Exclusions);

		protected BoolAttribute parttimeExclusion = new BoolAttribute(SystemInformation.Exclusions);
		protected DoubleAttribute exclusionDaysInCurrentYear = new DoubleAttribute(InformationDomainEnum.NotSet);

		public AttributesCollection Attributes	{get {return attributes;}}
		public IntegerAttribute ExclusionIDAttribute	{get {return exclusionID;}}
		public IntegerAttribute PersonIDAttribute{get {return personID;}}
		public EntityAttribute ExclusionTypeAttribute{get {return exclusionType;}}
    public EntityAttribute ExclusionReasonAttribute { get { return exclusionReason; } }
    public EntityAttribute ExclusionReason2Attribute { get { return exclusionReason2; } }
    public EntityAttribute ExclusionReason3Attribute { get { return exclusionReason3; } }
		public DateAttribute StartDateAttribute{get {return startDate;}}
		public DateAttribute EndDateAttribute{get {return endDate;}}
		public EntityAttribute ExclusionSessionAttribute{get {return exclusionSession;}}
		public EntityAttribute ExclusionEndTimeSessionAttribute{get {return exclusionEndTimeSession;}}
		public DoubleAttribute ExclusionLengthAttribute{get {return exclusionLength;}}
		public DoubleAttribute ExclusionLengthSession{get {return exclusionLengthSession;}}
		public BoolAttribute ExclusionAppealAttribute{get {return exclusionAppeal;}}
		public BoolAttribute ExclusionSenExpertAttribute{get {return exclusionSenExpert;}}
		public DateAttribute ExclusionAppealDateAttribute{get {return exclusionAppealDate;}}
		public EntityAttribute ExclusionAppealResultAttribute{get {return exclusionAppealResult;}}
    public DateAttribute ExclusionFinalReviewDateAttribute { get { return exclusionFinalReviewDate; } }
    public EntityAttribute ExclusionFinalReviewResultAttribute { get { return exclusionFinalReviewResult; } }
    public DateAttribute AppealReinstatementDateAttribute { get { return appealReinstatementDate; } }
    public DateAttribute ExclusionAppealResultDateAttribute { get { return exclusionAppealResultDate; } }

		public StringAttribute ExclusionCommentsAttribute{get {return exclusionComments;}}
		public StringAttribute AgencyInvolvedAttribute{get {return agencyInvolved;}}
		public StringAttribute AcademicYearAttribute{get {return academicYear;}}
		public StringAttribute TermAttribute{get {return term;}}
    public DateAttribute CommitteeDateAttribute { get { return committeeDate; } }
		public EntityAttribute CommitteeResultAttribute{get {return committeeResult;}}
    public BoolAttribute ParentsRepresentationAttribute { get { return parentsRepresentation; } }
    public BoolAttribute ParttimeExclusionAttribute { get { return parttimeExclusion; } }
    public DateAttribute ReinstatementDateAttribute { get { return reinstatementDate; } }
   

    public int ExclusionId
		{
			get 
			{
				return exclusionID.Value;
			}
			set 
			{
				exclusionID.Value = value;
			}
		}

		public int PersonID
		{
			get 
			{
				return personID.Value;
			}
			set 
			{
				personID.Value = value;
			}
		}

		public ExclusionType ExclusionType
		{
			get 
			{
				return exclusionType.Value as ExclusionType;
			}
			set 
			{
				exclusionType.Value = value;
			}
		}

		public ExclusionReason ExclusionReason
		{
			get 
			{
				return exclusionReason.Value as ExclusionReason;
			}
			set 
			{
				exclusionReason.Value = value;
			}
		}

    public ExclusionReason ExclusionReason2
    {
      get
      {
        return exclusionReason2.Value as ExclusionReason;
      }
      set
      {
        exclusionReason2.Value = value;
      }
    }

    public ExclusionReason ExclusionReason3
    {
      get
      {
        return exclusionReason3.Value as ExclusionReason;
      }
      set
      {
        exclusionReason3.Value = value;
      }
    }

		public DateTime StartDate
		{
			get 
			{
				return startDate.Value;
			}
			set 
			{
				startDate.Value = value;
			}
		}

		public DateTime EndDate
		{
			get 
			{
				return endDate.Value;
			}
			set 
			{
				endDate.Value = value;
			}
		}

		public ExclusionSession ExclusionSession
		{
			get 
			{
				return exclusionSession.Value as ExclusionSession;
			}
			set 
			{
				exclusionSession.Value = value;
			}
		}

		public ExclusionSession ExclusionEndTimeSession
		{
			get 
			{
				return exclusionEndTimeSession.Value as ExclusionSession;
			}
			set 
			{
				exclusionEndTimeSession.Value = value;
			}
		}

		public double ExclusionLength
		{
			get 
			{
				return exclusionLength.Value;
			}
			set 
			{
				exclusionLength.Value = value;
			}
		}

		public bool ExclusionAppeal
		{
			get 
			{
				return exclusionAppeal.Value;
			}
			set 
			{
				exclusionAppeal.Value = value;
			}
		}

		public bool ExclusionSenExpert
		{
			get 
			{
				return exclusionSenExpert.Value;
			}
			set 
			{
				exclusionSenExpert.Value = value;
			}
		}

		public DateTime ExclusionAppealDate
		{
			get 
			{
				return exclusionAppealDate.Value;
			}
			set 
			{
				exclusionAppealDate.Value = value;
			}
		}

		public ExclusionAppealResult ExclusionAppealResult
		{
			get 
			{
				return exclusionAppealResult.Value as ExclusionAppealResult;
			}
			set 
			{
				exclusionAppealResult.Value = value;
			}
		}

    public DateTime ExclusionFinalReviewDate
    {
      get
      {
        return exclusionFinalReviewDate.Value;
      }
      set
      {
        exclusionFinalReviewDate.Value = value;
      }
    }

    public ExclusionFinalReviewResult ExclusionFinalReviewResult
    {
      get
      {
        return exclusionFinalReviewResult.Value as ExclusionFinalReviewResult;
      }
      set
      {
        exclusionFinalReviewResult.Value = value;
      }
    }

		public DateTime ExclusionAppealResultDate
		{
			get 
			{
				return exclusionAppealResultDate.Value;
			}
			set 
			{
				exclusionAppealResultDate.Value = value;
			}
		}

    public DateTime AppealReinstatementDate
    {
      get
      {
        return appealReinstatementDate.Value;
      }
      set
      {
        appealReinstatementDate.Value = value;
      }
    }

		public string ExclusionComments
		{
			get 
			{
				return exclusionComments.Value;
			}
			set 
			{
				exclusionComments.Value = value;
			}
		}

		public string AgencyInvolved
		{
			get 
			{
				return agencyInvolved.Value;
			}
			set 
			{
				agencyInvolved.Value = value;
			}
		}

		public string AcademicYear
		{
			get 
			{
				return academicYear.Value;
			}
			set 
			{
				academicYear.Value = value;
			}
		}

		public string Term
		{
			get 
			{
				return term.Value;
			}
			set 
			{
				term.Value = value;
			}
		}

    public DateTime CommitteeDate
    {
      get
      {
        return committeeDate.Value;
      }
      set
      {
        committeeDate.Value = value;
      }
    }

    public ExclusionAppealResult CommitteeResult
    {
      get
      {
        return committeeResult.Value as ExclusionAppealResult;
      }
      set
      {
        committeeResult.Value = value;
      }
    }

    public bool ParentsRepresentation
    {
      get
      {
        return parentsRepresentation.Value;
      }
      set
      {
        parentsRepresentation.Value = value;
      }
    }

    public bool ParttimeExclusion
    {
      get
      {
        return parttimeExclusion.Value;
      }
      set
      {
        parttimeExclusion.Value = value;
      }
    }

    public DateTime ReinstatementDate
    {
      get
      {
        return reinstatementDate.Value;
      }
      set
      {
        reinstatementDate.Value = value;
      }
    }

    public double ExclusionDaysInCurrentYear
    {
      get
      {
        return exclusionDaysInCurrentYear.Value;
      }
      set
      {
        exclusionDaysInCurrentYear.Value = value;
      }
    }
		#endregion

		#endregion

		#region Constructors, Assign

		public StudentExclusion()
		{
			setMandatoryAttributes(true);
			attributes = new AttributesCollection(this);
      if (SystemConfigurationCache.LocaleCode == "WALES")
	  	  ExclusionLengthAttribute.DecimalPlaces = 2;
      ClearChangeFlag();
      if (SystemConfigurationCache.LocaleCode.ToUpper() == "ENG" && SystemConfigurationCache.ExtendedRegionCode.ToUpper() == "ENG" &&
          "UKPRIM,UKSEC,UKSPEC,INDPRIM,INDSEC,INDSPEC".Contains(SystemConfigurationCache.EditionCode) && Cache.CurrentSchool.LEANumber != "703")
        isRegionEngland = true;
		}


		public StudentExclusion(DataRow row): this()
		{ 
			SqlBinding.BindAttribute(row,"exclusion_id", exclusionID);
			SqlBinding.BindAttribute(row,"person_id", personID);
			SqlBinding.BindAttribute(row,"exclusion_type_id", exclusionType, new CodeDescriptionEntity(-1, "***", "**********"));
			SqlBinding.BindAttribute(row,"exclusion_reason_id", exclusionReason, new CodeDescriptionEntity(-1, "***", "**********"));
			SqlBinding.BindAttribute(row,"start_date", startDate);
			SqlBinding.BindAttribute(row,"end_date", endDate);
			SqlBinding.BindAttribute(row,"exclusion_session_id", exclusionSession, new CodeDescriptionEntity(-1, "***", "**********"));
			SqlBinding.BindAttribute(row,"exclusion_end_session_id", exclusionEndTimeSession, new CodeDescriptionEntity(-1, "***", "**********"));
			SqlBinding.BindAttribute(row,"exclusion_length", exclusionLengthSession);
			SqlBinding.BindAttribute(row,"appeal_indicator", exclusionAppeal);
			SqlBinding.BindAttribute(row,"appeal_date", exclusionAppealDate);
			SqlBinding.BindAttribute(row,"appeal_result_id", exclusionAppealResult, new CodeDescriptionEntity(-1, "***", "**********"));
			SqlBinding.BindAttribute(row,"appeal_result_date", exclusionAppealResultDate);
      SqlBinding.BindAttribute(row, "appeal_reinstatement_date", appealReinstatementDate);
      SqlBinding.BindAttribute(row, "final_review_result_date", exclusionFinalReviewDate);
      SqlBinding.BindAttribute(row, "final_review_result_id", exclusionFinalReviewResult, 
          new CodeDescriptionEntity(-1, "***", "**********"));
      
			SqlBinding.BindAttribute(row,"comments", exclusionComments);
			SqlBinding.BindAttribute(row,"agency_involved", agencyInvolved);
			SqlBinding.BindAttribute(row,"academic_year", academicYear);
			SqlBinding.BindAttribute(row,"term", term);
			SqlBinding.BindAttribute(row,"hearing_date", committeeDate);
			SqlBinding.BindAttribute(row,"outcome_id", committeeResult);
			SqlBinding.BindAttribute(row,"reinstatement_date", reinstatementDate);
      SqlBinding.BindAttribute(row,"parental_representation", parentsRepresentation);
      SqlBinding.BindAttribute(row,"parttime_exclusion", parttimeExclusion);
			SqlBinding.BindAttribute(row,"excl_days_in_curr_year",exclusionDaysInCurrentYear);
      SqlBinding.BindAttribute(row,"senExpert_indicator", exclusionSenExpert);
      SqlBinding.BindAttribute(row, "exclusion_reason2_id", exclusionReason2, new CodeDescriptionEntity(-1, "***", "**********"));
      SqlBinding.BindAttribute(row, "exclusion_reason3_id", exclusionReason3, new CodeDescriptionEntity(-1, "***", "**********"));

      ExclusionLength = ExclusionLengthSession.Value/2;
			ExclusionLengthAttribute.ReadOnly = false;
      originalStartDate = StartDate;
      originalEndDate = EndDate;
      originalTypeID = ExclusionType == null ? 0 : ExclusionType.ID;
      LoadLevel = EntityLoadLevelEnum.Basic;
      
      CalculateAcademicYearAndTerm();
      ClearChangeFlag();
		}


		public StudentExclusion(StudentExclusion copyThis): this()
		{	 
			Assign(copyThis);
			ClearChangeFlag();
		}

		public virtual void Assign (StudentExclusion copyThis)
		{
			Attributes.CloneValues(copyThis.Attributes);
			if (parttimeExclusion.Value)
        ExclusionLengthAttribute.ReadOnly = false;
			else
        ExclusionLengthAttribute.ReadOnly = true;						

			documents.Clear();
			foreach (Document document in copyThis.Documents)
			{
				Documents.Add(document);
			}
      DOA = copyThis.DOA;
      DOL = copyThis.DOL;
      LoadLevel = copyThis.LoadLevel;
      originalStartDate = copyThis.originalStartDate;
      originalEndDate = copyThis.originalEndDate;
      originalTypeID = copyThis.originalTypeID;
		}

		#endregion

    #region Validation

		public void setMandatoryAttributes(bool flag)
		{
			exclusionType.Required = flag;
			exclusionReason.Required = flag;

			startDate.Required                  = flag;
      ExclusionLengthAttribute.ReadOnly = flag;

      startDate.ValidationDelegate                      = flag ? new Valid(startDateValidation) : null;
      endDate.ValidationDelegate                        = flag ? new Valid(endDateValidation) : null;
      exclusionType.ValidationDelegate                  = flag ? new Valid(typeValidation) : null;
      exclusionSession.ValidationDelegate               = flag ? new Valid(sessionValidation) : null;
      exclusionEndTimeSession.ValidationDelegate        = flag ? new Valid(sessionValidationEndTime) : null;
      exclusionAppealDate.ValidationDelegate            = flag ? new Valid(appealDateValidation) : null;
      exclusionAppealResultDate.ValidationDelegate      = flag ? new Valid(appealResultDateValidation) : null;
      exclusionAppealResult.ValidationDelegate          = flag ? new Valid(appealResultValidation) : null;
      appealReinstatementDate.ValidationDelegate        = flag ? new Valid(appealReinstatementDateValidation) : null;
      committeeDate.ValidationDelegate                  = flag ? new Valid(committeeDateValidation) : null;
      committeeResult.ValidationDelegate                = flag ? new Valid(committeeResultValidation) : null;
      reinstatementDate.ValidationDelegate              = flag ? new Valid(reinstatementDateValidation) : null;
      exclusionLength.ValidationDelegate                = flag ? new Valid(exclusionLengthValidation) : null;
      exclusionFinalReviewDate.ValidationDelegate       = flag ? new Valid(exclusionFinalReviewDateValidation) : null;
    }

		private bool startDateValidation()
		{
      startDate.ValidationFailureDescription= "";
      if (ReadOnly)
        return true;

			if (startDate.IsNull)
			{
				startDate.ValidationFailureDescription = Cache.UserInterfaceLabel("Exclusion") + " Start Date is required";
				return false;
			}
			if (StartDate < MinStartDate)
			{
				startDate.ValidationFailureDescription = Cache.UserInterfaceLabel("Exclusion") + " must belong to an academic year";
				return false;
			}
      if (StartDate < DOA)
      {
        startDate.ValidationFailureDescription = "Start date should be on or after date of admission";
        return false;
      }

			return true;
		}

    private bool endDateValidation()
    {
      endDate.ValidationFailureDescription = "";
      if (ReadOnly)
        return true;

      if (endDate.IsNull)
      {
        if (!IsPermanent && !IsReinstatedPermanent)
        {
          endDate.ValidationFailureDescription = Cache.UserInterfaceLabel("Exclusion") + " End Date is required";
          return false;
        }
        else
          return true;
      }

      if (EndDate > MaxEndDate)
      {
        endDate.ValidationFailureDescription = Cache.UserInterfaceLabel("Exclusion") + " must belong to an academic year";
        return false;
      }

      if (EndDate > DOL)
      {
        endDate.ValidationFailureDescription = "End date should be before date of leaving";
        return false;
      }

      if (!startDate.IsNull && StartDate > EndDate)
			{
        endDate.ValidationFailureDescription = Cache.UserInterfaceLabel("Exclusion") + " End Date should be after or equal Start Date";
        return false;
			}


      if (originalEndDate == EndDate && IsReinstatedFixed && !parttimeExclusion.Value)
      {
        if (originalTypeID != ExclusionType.ID)
        {
          endDate.ValidationFailureDescription = "When " + Cache.UserInterfaceLabel("Exclusion") + " type has been changed to reinstated exclusion end date should be modified";
          return false;
        }
      }
      else
        if (originalEndDate > Cache.DBMinDate && originalEndDate <= EndDate)
          if (IsReinstatedFixed || IsReinstatedPermanent)
            if (!parttimeExclusion.Value && originalTypeID != ExclusionType.ID)
            {
              endDate.ValidationFailureDescription = Cache.UserInterfaceLabel("Exclusion") +
                " reinstatement date cannot be after exclusion end date";
              return false;
            }
     
      return true;
    }

		private bool typeValidation()
		{
      exclusionType.ValidationFailureDescription= "";
      if(ExclusionType==null)
      {
        exclusionType.ValidationFailureDescription= Cache.UserInterfaceLabel("Exclusion") + " Type is required";
        return false;
      }
      if (ExclusionId <= 0)
      {
        if (IsReinstatedPermanent || IsReinstatedFixed)
        {
          exclusionType.ValidationFailureDescription = "New " + Cache.UserInterfaceLabel("Exclusion") + " cannot be reinstated";
          return false;
        }
      }

      if (IsReinstatedPermanent && reinstatementDate.IsNull && appealReinstatementDate.IsNull)
      {
        exclusionType.ValidationFailureDescription = "Reinstatement date is required";
        return false;    
      }

      return true;
		}

		private bool sessionValidation()
		{
      exclusionSession.ValidationFailureDescription= "";

      if ((ExclusionSession == null) && (!IsPermanent) && (!IsReinstatedPermanent))
      {

        if((!IsPermanent) && (!IsReinstatedPermanent))
				{
					exclusionSession.ValidationFailureDescription= Cache.UserInterfaceLabel("Exclusion") + " Start Session is required";
					return false;
				}
				else
					return true;
			}
			return true;
		}

    private bool sessionValidationEndTime()
    {
      exclusionEndTimeSession.ValidationFailureDescription = "";
      if ((ExclusionEndTimeSession == null) && (!IsPermanent) && (!IsReinstatedPermanent) && !SystemConfigurationCache.IsNISchool)
      {
        if ((!IsPermanent) && (!IsReinstatedPermanent))
        {
          exclusionEndTimeSession.ValidationFailureDescription = Cache.UserInterfaceLabel("Exclusion") + " End Session is required";
          return false;
        }
        else
          return true;
      }
      return true;
    }

    private bool appealDateValidation()
    {
      exclusionAppealDate.ValidationFailureDescription = "";
      if (ReadOnly)
        return true;

      if (ExclusionAppeal)
      {
        if (exclusionAppealDate.IsNull)
        {
          exclusionAppealDate.ValidationFailureDescription = !isRegionEngland ? "Appeal Date is required" : "IRP Review date is required";
          return false;
        }

        if (ExclusionAppealDate < StartDate)
        {
          exclusionAppealDate.ValidationFailureDescription = !isRegionEngland ? "Appeal Date must be after or equal Exclusion Start Date" : "IRP Review date must be after or equal Exclusion start date";
          return false;
        }

        if (!committeeDate.IsNull && ExclusionAppealDate < CommitteeDate)
        {
          exclusionAppealDate.ValidationFailureDescription = !isRegionEngland ? "Appeal Date must be after or equal Committee Hearing Date" : "IRP Review date must be after or equal Governor Review date";
          return false;
        }
      }
      else
      {
        if (!exclusionAppealDate.IsNull)
        {
          exclusionAppealDate.ValidationFailureDescription = !isRegionEngland ? "Appeal has not been received" : "IRP Review has not been requested";
          return false;
        }
      }

      return true;
    }

    private bool exclusionFinalReviewDateValidation()
    {

      if (!isRegionEngland)
          return true;

      exclusionFinalReviewDate.ValidationFailureDescription = "";
      if (ReadOnly)
        return true;

          if (!exclusionFinalReviewDate.IsNull)
          {
            if (ExclusionFinalReviewDate < StartDate)
            {
              exclusionFinalReviewDate.ValidationFailureDescription = "Final Review Date must be after or equal Exclusion Start Date";
              return false;
            }

            if (!exclusionAppealDate.IsNull && ExclusionFinalReviewDate < ExclusionAppealDate)
            {
              exclusionFinalReviewDate.ValidationFailureDescription = "Final Review Date must be after or equal IRP Review Date";
              return false;
            }

            if (!committeeDate.IsNull && ExclusionFinalReviewDate < CommitteeDate)
            {
              exclusionFinalReviewDate.ValidationFailureDescription = "Final Review Date must be after or equal Governor Review Date";
              return false;
            }
          }

          return true;
    }

    private bool appealResultDateValidation()
    {
      exclusionAppealResultDate.ValidationFailureDescription = "";
      if (ReadOnly)
        return true;

      if (ExclusionAppeal)
      {
        if (exclusionAppealResultDate.IsNull)
        {
          if (exclusionAppealResult.IsNull)
            return true;

          exclusionAppealResultDate.ValidationFailureDescription = !isRegionEngland ? "Appeal Result Date is required" : "IRP Review Result date is required";
          return false;
        }

        if (ExclusionAppealResultDate < ExclusionAppealDate)
        {
          exclusionAppealResultDate.ValidationFailureDescription = !isRegionEngland ? "Appeal Result Date must be after or equal Appeal Date" : "IRP Review Result date must be after or equal IRP Review date";
          return false;
        }
      }
      else
      {
        if (!exclusionAppealResultDate.IsNull)
        {
          exclusionAppealResultDate.ValidationFailureDescription = !isRegionEngland ? "Appeal has not been received" : "IRP Review has not been requested";
          return false;
        }
      }

      return true;
    }

    private bool appealResultValidation()
    {
      if (!ExclusionAppeal)
      {
        if (!exclusionAppealResult.IsNull)
        {
          exclusionAppealResult.ValidationFailureDescription = !isRegionEngland ? "Appeal has not been received" : "IRP Review has not been requested";
          return false;
        }
      }
      else
        if (!exclusionAppealResultDate.IsNull && exclusionAppealResult.IsNull)
        {
          exclusionAppealResult.ValidationFailureDescription = !isRegionEngland ? "Appeal Result is required" : "IRP Review Result is required";
          return false;
        }

      return true;
    }

    private bool committeeDateValidation()
    {
      committeeDate.ValidationFailureDescription = "";
      if (ExclusionType == null)
        return true;

      if (!IsReinstatedPermanent && !IsReinstatedFixed)
        return true;

			if (IsReinstatedPermanent)
			{
        if (committeeDate.IsNull)
			  {
          committeeDate.ValidationFailureDescription = !isRegionEngland ? "Disciplinary committee date is required" : "Governor Review date is required";
          return false;
			  }
			  if (!startDate.IsNull && StartDate > CommitteeDate)
			  {
          committeeDate.ValidationFailureDescription = !isRegionEngland ? "Disciplinary committee date must be after or equal " + 
                      Cache.UserInterfaceLabel("Exclusion") + " start date" : "Governor Review date must be after or equal " + Cache.UserInterfaceLabel("Exclusion") + " start date";
          return false;
			  }
			}
			else
			if (IsReinstatedFixed)
			{
			  if (!startDate.IsNull)
			    if (StartDate > CommitteeDate)
			    {
            committeeDate.ValidationFailureDescription = !isRegionEngland ? "Disciplinary committee date must be after or equal " + 
                        Cache.UserInterfaceLabel("Exclusion") + " start date" : "Governor Review date must be after or equal " + Cache.UserInterfaceLabel("Exclusion") + " start date";
            return false;
			    }
					else
						if (EndDate < CommitteeDate)
              {
                committeeDate.ValidationFailureDescription = !isRegionEngland ? "Disciplinary committee date must be before " + 
                      Cache.UserInterfaceLabel("Exclusion") + " end date" : "Governor Review date must be before " + Cache.UserInterfaceLabel("Exclusion") + " end date";
                return false;
              }

			}

      return true;
    }

    private bool committeeResultValidation()
    {
      committeeResult.ValidationFailureDescription = "";
      if (committeeResult.IsNull)
        return true;

      if (committeeDate.IsNull)
      {
         committeeResult.ValidationFailureDescription = !isRegionEngland ? "Disciplinary committee outcome may be specified only together with committee hearing date" : "Governor Review Result may be specified only together with Governor Review date";
        return false;
      }

      return true;
    }

    private bool appealReinstatementDateValidation()
    {
      appealReinstatementDate.ValidationFailureDescription = "";
      if (ExclusionAppealResult == null)
      {
        if (appealReinstatementDate.IsNull)
          return true;

        appealReinstatementDate.ValidationFailureDescription = !isRegionEngland ? "Appeal reinstatement date should be empty" : "IRP Reinstatement date should be empty";
        return false;
      }
      if (string.Compare(APPEAL_REINSTATED_NEW_MOD, ExclusionAppealResult.Code, true) == 0
        || string.Compare(APPEAL_REINSTATED_NEW, ExclusionAppealResult.Code, true) == 0
        || string.Compare(APPEAL_REINSTATED_OLD, ExclusionAppealResult.Code, true) == 0)
      {
        if (appealReinstatementDate.IsNull)
        {
          appealReinstatementDate.ValidationFailureDescription = !isRegionEngland ? "Appeal reinstatement date is required" : "IRP Reinstatement date is required";
          return false;
        }
        else
          if (!exclusionAppealResultDate.IsNull && AppealReinstatementDate < ExclusionAppealResultDate)
          {
            appealReinstatementDate.ValidationFailureDescription = !isRegionEngland ? "Appeal reinstatement date must be after or equal appeal result date" : "IRP Reinstatement date must be after or equal IRP Result date";
            return false;
          }
      }
      return true;
    }

    private bool reinstatementDateValidation()
    {
      reinstatementDate.ValidationFailureDescription = "";
      if (CommitteeResult == null)
      {
        if (reinstatementDate.IsNull)
          return true;

        reinstatementDate.ValidationFailureDescription = "Reinstatement date should be empty";
        return false;
      }
      if (string.Compare(APPEAL_REINSTATED_NEW_MOD, CommitteeResult.Code, true) == 0
        || string.Compare(APPEAL_REINSTATED_NEW, CommitteeResult.Code, true) == 0
        || string.Compare(APPEAL_REINSTATED_OLD, CommitteeResult.Code, true) == 0)
      {
        if (reinstatementDate.IsNull)
        {
          reinstatementDate.ValidationFailureDescription = "Reinstatement date is required";
          return false;
        }
        else
          if (!committeeDate.IsNull && ReinstatementDate < CommitteeDate)
          {
            reinstatementDate.ValidationFailureDescription = isRegionEngland ? "Governor Review Reinstatement date must be after or equal Governor Review date" :
                        "Reinstatement date must be after or equal committee hearing date";
            return false;
          }
          else
            if (IsReinstatedFixed && ReinstatementDate <= EndDate)
            { 
              reinstatementDate.ValidationFailureDescription = Cache.UserInterfaceLabel("Exclusion") + " end date must be before reinstatement date";
              return false;
            }
      }
      return true;
    }

    private bool exclusionLengthValidation()
    {
      exclusionLength.ValidationFailureDescription = "";
      
      if (parttimeExclusion.Value)
      {
        if (SystemConfigurationCache.LocaleCode == "WALES")
        {
          if ((int)(exclusionLength.Value * 4) * 0.25 != exclusionLength.Value)
        {
        exclusionLength.ValidationFailureDescription = Cache.UserInterfaceLabel("Exclusion") 
                                                        + " length should be mutiple of 0.25 days";
        return false;
              }
            }
        else
          if ((int)(exclusionLength.Value * 2) * 0.5 != exclusionLength.Value)
        {
        exclusionLength.ValidationFailureDescription = Cache.UserInterfaceLabel("Exclusion") 
                                                        + " length should be mutiple of 0.5 days";
        return false;
        }
      }
      return true;
    }
		#endregion

		#region Standard methods
	
		public virtual void ClearChangeFlag()
		{
			foreach (AbstractAttribute attr in attributes)
				attr.ClearChangeFlag();

			foreach (Document document in documents)
				document.ClearChangeFlags();
		}
		public virtual bool Changed()
		{
			bool result = false;
			foreach (AbstractAttribute attr in attributes)
				result = result || attr.Changed();

			result = documents.Changed () || result;
			return result;
		}

    public virtual ValidationErrors Validate()
		{
			ValidationErrors result = new ValidationErrors();
						
			foreach (AbstractAttribute attr in attributes)
			{
				if (!attr.Valid())
					result.Add(new ValidationError(attr.ValidationFailureDescription, string.Empty, null));
			}
			foreach(Document document in documents)
			{
				if (!document.Valid())
					result.Add(document.ValidationErrors);
			}
			return result;
		}
		
    public void ClearAppeal()
		{
			if (ExclusionAppealAttribute.Changed())
			{
				ExclusionAppeal = false;
				ExclusionAppealAttribute.IsNull = true;
			}
			if (ExclusionSenExpertAttribute.Changed())
			{
				ExclusionSenExpert = false;
				ExclusionSenExpertAttribute.IsNull = true;
			}
			if (ExclusionAppealDateAttribute.Changed())
			{
				ExclusionAppealDate = Cache.DBMinDate;
				ExclusionAppealDateAttribute.IsNull = true;
			}
			if (ExclusionAppealResultDateAttribute.Changed())
			{
				ExclusionAppealResultDate = Cache.DBMinDate;
				ExclusionAppealResultDateAttribute.IsNull = true;
			}
			if (ExclusionAppealResultAttribute.Changed())
			{
				ExclusionAppealResult = null;
				ExclusionAppealResultAttribute.IsNull = true;
			}
      if (AppealReinstatementDateAttribute.Changed())
      {
        AppealReinstatementDate = Cache.DBMinDate;
        AppealReinstatementDateAttribute.IsNull = true;
      }
		}
    public virtual void UndoChanges()
		{
			foreach (AbstractAttribute attr in attributes)
				attr.UndoChanges();
			documents.UndoChanges();
		}

  	public void PopulateFurther(DataSet data)
		{
			if (data.Tables.Count > 0)
				documents.Populate(data.Tables[0]);

      LoadLevel = EntityLoadLevelEnum.Further;
		}

		public void GenerateExclusionXML(DatabaseXMLParameter xmlParameter, bool deleted)
		{
      object[] row = new object[27];

			row[0] = ExclusionIDAttribute;
			row[1] = PersonIDAttribute;
			row[2] = ExclusionTypeAttribute;
			row[3] = ExclusionReasonAttribute;

			row[4] = StartDateAttribute;
			row[5] = EndDateAttribute;
			row[6] = ExclusionSessionAttribute;
			row[7] = ExclusionLengthAttribute.Value;
			row[8] = ExclusionAppeal?"T":"F";
			row[9] = ExclusionAppealDateAttribute;
      row[10] = ExclusionAppealResultAttribute;
      row[11] = ExclusionAppealResultDateAttribute;
      row[12] = appealReinstatementDate;
			row[13] = ExclusionCommentsAttribute;
			row[14] = AgencyInvolvedAttribute;
			row[15] = deleted ? "T" : "F";

			row[16] = CommitteeDateAttribute;
			row[17] = CommitteeResultAttribute;
			row[18] = ReinstatementDateAttribute;
			row[19] = ParentsRepresentation ? 1 : 0;
			row[20] = ParttimeExclusion ? 1 : 0;
			row[21] = ExclusionEndTimeSessionAttribute;
			row[22] = ExclusionSenExpert ? 1 : 0;
      row[23] = ExclusionFinalReviewDateAttribute;
      row[24] = ExclusionFinalReviewResultAttribute;
      row[25] = ExclusionReason2Attribute;
      row[26] = ExclusionReason3Attribute;
      xmlParameter.AppendData(row);
		}

    public static string[] GetExclusionXMLColumnsNames()
    {
      return new string[]
			       {"exclusionId",
			        "personId",
			        "exclusionType",
			        "exclusionReason",
			        "startDate",
			        "endDate",
			        "exclusionSession",
			        "exclusionLength",
			        "exclusionAppeal",
			        "exclusionAppealDate",
			        "exclusionAppealResult",
			        "exclusionAppealResultDate",
			        "appeal_reinstatement_date",
			        "exclusionComments",
			        "agencyInvolved",
			        "deleted",
			        "hearing_date",
			        "outcome_id",
			        "reinstatement_date",
			        "parental_representation",
			        "parttime_exclusion",
			        "exclusionEndTimeSession",
			        "exclusionSenExpert",
              "finalreviewresultdate",
              "finalreviewresult",
              "exclusionReason2",
              "exclusionReason3"};
    } 

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			if (ExclusionType != null)
				sb.AppendFormat("{0} ", ExclusionType.Description);

			sb.AppendFormat("from {0} ", StartDate.ToShortDateString());
			
			if (!EndDateAttribute.IsNull)
				sb.AppendFormat("till {0}", EndDate.ToShortDateString());

			return sb.ToString();
		}

		#endregion

    #region Utils

		public bool Overlaps(StudentExclusion exclusion)
		{
			DateTime startTime = ExclusionSession != null && ExclusionSession.Code == "PM" ? StartDate.AddHours(12) : StartDate;
			DateTime endTime = ExclusionEndTimeSession != null && ExclusionEndTimeSession.Code == "PM" ? EndDate.AddHours(12) : EndDate;
			DateTime startExclTime = exclusion.ExclusionSession != null && exclusion.ExclusionSession.Code == "PM" ? exclusion.StartDate.AddHours(12) : exclusion.StartDate;
			DateTime endExclTime = exclusion.ExclusionEndTimeSession != null && exclusion.ExclusionEndTimeSession.Code == "PM" ? exclusion.EndDate.AddHours(12) : exclusion.EndDate;
			
			if (startTime >= startExclTime)
				if (exclusion.EndDateAttribute.IsNull || startTime <= endExclTime)
					return true;

			if (!EndDateAttribute.IsNull && endTime >= startExclTime)
				if (exclusion.EndDateAttribute.IsNull || endTime <= endExclTime)
					return true;
			return false;
		}

    public void ApplyReinstatementDate()
    {
      if (IsReinstatedPermanent)
      {
        if (IsCommitteeReinstated && !ReinstatementDateAttribute.IsNull)
          EndDate = ReinstatementDate.AddDays(-1);
        else
          if (IsAppealReinstated && !AppealReinstatementDateAttribute.IsNull)
            EndDate = AppealReinstatementDate.AddDays(-1);
      }
      else
        if (IsReinstatedFixed && IsCommitteeReinstated && !ReinstatementDateAttribute.IsNull)
          EndDate = ReinstatementDate.AddDays(-1);

      if (!EndDateAttribute.IsNull && EndDate < StartDate)
        EndDate = StartDate;
    }
    #endregion

    #region IDocumentLinkedEntity Members

    int IDocumentLinkedEntity.ID
    {
      get
      {
        return ExclusionId;
      }
    }

    public Documents Documents
    {
      get
      {
        return documents;
      }
    }

    DocumentLinkedEntityType IDocumentLinkedEntity.EntityType
    {
      get
      {
        return DocManagementCache.DocumentLinkedEntityTypes.GetEntityType("EXCLUSION");
      }
    }

    public Document CreateNewDocument()
    {
      Document document;

      document = new Document(new DocumentLinkedEntitys(new DocumentLinkedEntity(PersonID, "PERSON"),
                  this), SystemInformation.Exclusions);
      document.DocumentType = DocManagementCache.DocumentTypes.ItemByCode("EXCLUSION") as DocumentType;

      return document;
    }
    #endregion

		public void CalculateAcademicYearAndTerm()
		{
			ExclusionEvent academicYear = null;
			ExclusionEvent term = null;
			if (!StartDateAttribute.IsNull)
			{
				academicYear = StudentCache.AcademicYears.GetEventOnDate(StartDate, StartDate);
				term = StudentCache.Terms.GetEventOnDate(StartDate, StartDate);
			}
			AcademicYearAttribute.Value = academicYear == null ? "Not defined" : academicYear.Description;
			TermAttribute.Value = term == null ? "Not defined" : term.Description;
		}

    #region IComparable Members

    public int CompareTo(object obj)
    {
      if (!(obj is StudentExclusion))
        return 0;

      StudentExclusion exclusion = (StudentExclusion) obj;

      if (StartDate < exclusion.StartDate)
        return 1;

      if (StartDate > exclusion.StartDate)
        return -1;
      return 0;
    }
    #endregion
  }
}
