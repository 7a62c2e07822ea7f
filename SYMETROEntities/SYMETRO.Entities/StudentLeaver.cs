/*
 * Represents a pupil's leaving record on top of the inherited StudentSummary fields. Each value
 * lives in a typed attribute object tagged with an information domain, and is exposed both as that
 * attribute and as a plain property that reads and writes its Value. Instances are built empty,
 * from a Student or StudentSummary, copied from another leaver, or bound column by column from a
 * DataRow. Every constructor creates the AttributesCollection over this instance, and Changed
 * walks that collection to see whether anything was edited. GenerateLeaversXML and
 * GenerateLeaversXMLForApp each append one row whose value order matches a static column-name
 * list, so each pair must change together.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
  public class StudentLeaver : StudentSummary,IIDEntity,IValidateable
  {
    /// <summary>
    /// Holds the school history row ID, read from school_history_id and sent back as the HistoryID
    /// column on save.
    /// </summary>
    protected IntegerAttribute historyId= new IntegerAttribute(InformationDomainEnum.Timetabling);
    public IntegerAttribute HistoryIDAttribute	{ get { return historyId; } }
    public int HistoryID
    {
      get { return historyId.Value; }
      set { historyId.Value = value; }
    }

    /// <summary>
    /// The leaving date attribute is built with Cache.DBMinDate as its lower bound and one day
    /// before Cache.DBMaxDate as its upper bound.
    /// </summary>
    protected DateAttribute dateOfLeaving = new DateAttribute(Cache.DBMinDate,Cache.DBMaxDate.AddDays(-1),InformationDomainEnum.Timetabling);
    public DateAttribute DateOfLeavingAttribute	{ get { return dateOfLeaving; } }
    public DateTime DateOfLeaving
    {
      get { return dateOfLeaving.Value; }
      set { dateOfLeaving.Value = value; }
    }

    /// <summary>
    /// Reason and destination are entities picked from lookup lists that LookupCache supplies. The
    /// getters cast with as, so a value of any other type reads as null.
    /// </summary>
    protected EntityAttribute leavingReason	= new EntityAttribute (
      InformationDomainEnum.Timetabling,
      new AbstractCollectionReference(LookupCache.GetLeavingReasons));
    public EntityAttribute LeavingReasonAttribute	{ get { return leavingReason; } }
    public LeavingReason LeavingReason
    {
      get { return leavingReason.Value as LeavingReason; }
      set { leavingReason.Value = value; }
    }

    private readonly BoolAttribute m_StudentTakingGapYearAttribute = new BoolAttribute(InformationDomainEnum.Timetabling);
    public BoolAttribute StudentTakingGapYearAttribute { get { return m_StudentTakingGapYearAttribute; } }
    public bool StudentTakingGapYear
    {
      get { return m_StudentTakingGapYearAttribute.Value; }
      set { m_StudentTakingGapYearAttribute.Value = value; }
    }

    protected EntityAttribute destination	= new EntityAttribute (
      InformationDomainEnum.Timetabling , 
      new AbstractCollectionReference(LookupCache.GetStudentDestinations)
      ,true);
    public EntityAttribute DestinationAttribute	{ get { return destination; } }
    public StudentDestination Destination
    {
      get { return destination.Value as StudentDestination; }
      set { destination.Value = value; }
    }
    /// <summary>
    /// Unlike the other leaving fields, this one uses InformationDomainEnum.None. It is not bound
    /// by the DataRow constructor, so only the copy constructor or the setter gives it a value.
    /// </summary>
    protected EntityAttribute learningAimReason	= new EntityAttribute (
      InformationDomainEnum.None,
      new AbstractCollectionReference(LookupCache.GetLearningAimsWithrawalReasons)
      ,true);
    public EntityAttribute LearningAimReasonAttribute	{ get { return learningAimReason; } }
    public LearningAimsWithdrawalReason LearningAimsWithdrawalReason
    {
      get { return learningAimReason.Value as LearningAimsWithdrawalReason; }
      set { learningAimReason.Value = value; }
    }

    /// <summary>
    /// The free-text destination attribute is constructed with 0 and 60 as its length arguments.
    /// </summary>
    protected StringAttribute destinationDescription= new StringAttribute(0,60,InformationDomainEnum.Timetabling); 

    public StringAttribute DestinationDescriptionAttribute
    {
      get { return destinationDescription;}

    }

    public string DestinationDescription
    {
      get { return destinationDescription.Value; }
      set { destinationDescription.Value = value; }
    }

    protected EntityAttribute groundsForRemoval = new EntityAttribute(
      InformationDomainEnum.Timetabling, new AbstractCollectionReference(LookupCache.GetStudentGroundsForRemovals),true);
    public EntityAttribute GroundsForRemovalAttribute { get { return groundsForRemoval; } }


    /// <summary>
    /// Intake group and application status are used only by GenerateLeaversXMLForApp. Neither is
    /// bound from a DataRow.
    /// </summary>
    private IntegerAttribute intakeGroupId = new IntegerAttribute ( InformationDomainEnum.SchoolSettings ) ;
    public IntegerAttribute IntakeGroupIDAttribute  { get { return intakeGroupId; } }
    public int IntakeGroupID
    {
      get { return intakeGroupId.Value ; }
      set { intakeGroupId.Value = value ; }
    }

    private IntegerAttribute appStatusId = new IntegerAttribute ( InformationDomainEnum.SchoolSettings ) ;
    public IntegerAttribute AppStatusIDAttribute  { get { return appStatusId; } }
    public int AppStatusID
    {
      get { return appStatusId.Value ; }
      set { appStatusId.Value = value ; }
    }
    
    /// <summary>
    /// Date of birth is constructed with the full DateTime range, unlike the leaving date.
    /// </summary>
    protected DateAttribute dateOfBirth = new DateAttribute (DateTime.MinValue,DateTime.MaxValue);
    public DateAttribute DateOfBirthAttribute	{ get { return dateOfBirth; } }
    public DateTime DateOfBirth
    {
      get { return dateOfBirth.Value; }
      set { dateOfBirth.Value = value; }
    }
    public StudentGroundsForRemoval GroundsForRemoval
    {
      get { return groundsForRemoval.Value as StudentGroundsForRemoval; }
      set { groundsForRemoval.Value = value; }
    }


    /// <summary>
    /// Valid clears and refills this list on each call, and StudentLeavers.Valid merges it into the
    /// collection's errors.
    /// </summary>
    public ValidationErrors ValidationErrors = new ValidationErrors();
    private AttributesCollection attributes;
    public AttributesCollection Attributes { get { return attributes; } }

    /// <summary>
    /// Sets the person ID to 0, so a new leaver starts with a definite ID rather than an unset one.
    /// </summary>
    public StudentLeaver()
    {
      personID.Value = 0;
      attributes=new AttributesCollection(this);
    }

    /// <summary>
    /// Only the person ID is taken from the Student. All leaving fields keep their initial
    /// attribute values.
    /// </summary>
    public StudentLeaver(Student stud) 
    {
      ID = stud.PersonID;
      attributes=new AttributesCollection(this);
    }


    /// <summary>
    /// Copies identity and grouping fields from a summary. StudentLeavers.Add(StudentSummary) uses
    /// this to wrap a pupil as a new leaver.
    /// </summary>
    public StudentLeaver(StudentSummary stud)
    {
      ID = stud.ID;
      Surname = stud.Surname;
      Forename = stud.Forename;
      RegGroup = stud.RegGroup;
      YearGroup= stud.YearGroup;
      House= stud.House;
      Gender= stud.Gender;
      attributes=new AttributesCollection(this);
    }

    /// <summary>
    /// Used by StudentLeavers.AppendLeavers. Values are copied one by one into this leaver's own
    /// attributes. Entity-valued fields such as LeavingReason, Destination and GroundsForRemoval
    /// are assigned by reference, so both leavers point at the same lookup objects.
    /// </summary>
    public StudentLeaver(StudentLeaver lvr)
    {
      attributes=new AttributesCollection(this);

      ID = lvr.ID;
      Surname = lvr.Surname;
      Forename = lvr.Forename;
      RegGroup = lvr.RegGroup;
      YearGroup= lvr.YearGroup;
      House= lvr.House;
      Gender= lvr.Gender;
      MiddleName = lvr.MiddleName;
      AdmissionNumber= lvr.AdmissionNumber;
      HistoryID= lvr.HistoryID;
      IntakeGroupID = lvr.IntakeGroupID;
      AppStatusID = lvr.AppStatusID;
      
      // The admission date value is copied into this leaver's own attribute.
      if (!lvr.dateOfAdmission.IsNull) dateOfAdmission.Value= lvr.dateOfAdmission.Value;
      // Dates are copied only when set in the source. A null leaving date, birth date or expected
      // start date therefore stays null here instead of taking the source's Value.
      if (!lvr.DateOfLeavingAttribute.IsNull) DateOfLeaving= lvr.DateOfLeaving;
      LeavingReason= lvr.LeavingReason;
      StudentTakingGapYear = lvr.StudentTakingGapYear;
      Destination= lvr.Destination;
      learningAimReason.Value = lvr.learningAimReason.Value;
      GroundsForRemoval = lvr.GroundsForRemoval;
      DestinationDescription= lvr.DestinationDescription;

      if(lvr.DateOfBirthAttribute.IsNull==false)
        DateOfBirth= lvr.DateOfBirth;

      if(!lvr.DestinationExpectedStartDateAttribute.IsNull)
        DestinationExpectedStartDate= lvr.DestinationExpectedStartDate;

      // The destination school is copied field by field into this leaver's own School object,
      // because DestinationInstitution has no setter.
      DestinationInstitution.ID = lvr.DestinationInstitution.ID;
      DestinationInstitution.Name = lvr.DestinationInstitution.Name;
    }
    /// <summary>
    /// Column names must match the query result. For example, current_reg feeds RegGroupAttribute,
    /// start_date feeds the admission date and end_date feeds the leaving date.
    /// </summary>
    public StudentLeaver(DataRow datarow)
    {
      attributes=new AttributesCollection(this);
      SqlBinding.BindAttribute(datarow,"person_id",PersonIDAttribute);
      SqlBinding.BindAttribute(datarow,"Surname",SurnameAttribute);
      SqlBinding.BindAttribute(datarow,"Forename",ForenameAttribute);
      SqlBinding.BindAttribute(datarow,"MiddleName",MiddleNameAttribute);
      SqlBinding.BindAttribute(datarow,"current_reg",RegGroupAttribute);
      SqlBinding.BindAttribute(datarow,"current_Year",YearGroupAttribute);
      SqlBinding.BindAttribute(datarow,"House",HouseAttribute);
      SqlBinding.BindAttribute(datarow,"Gender",GenderAttribute);
      SqlBinding.BindAttribute(datarow,"Photo",PhotoAttribute);
      SqlBinding.BindAttribute(datarow,"Latest_Adno",admissionNumber);
      SqlBinding.BindAttribute(datarow,"LegalSurname",LegalSurnameAttribute);
      SqlBinding.BindAttribute(datarow,"ChosenForename",ChosenNameAttribute);
      SqlBinding.BindAttribute(datarow,"school_history_id",HistoryIDAttribute);
      SqlBinding.BindAttribute(datarow,"start_date",DateOfAdmissionAttribute);
      SqlBinding.BindAttribute(datarow,"end_date",DateOfLeavingAttribute);
      // The three lookup bindings each pass a CodeDescriptionEntity with ID -1 as an extra
      // argument after the target attribute.
      SqlBinding.BindAttribute(datarow,"reason_for_leaving_id",LeavingReasonAttribute
        ,new CodeDescriptionEntity(-1,"***","**********")) ;
      SqlBinding.BindAttribute(datarow,"destination_id",DestinationAttribute
        ,new CodeDescriptionEntity(-1,"***","**********")) ;
      SqlBinding.BindAttribute(datarow,"destination",DestinationDescriptionAttribute);
      SqlBinding.BindAttribute(datarow,"gap_year",m_StudentTakingGapYearAttribute);
      SqlBinding.BindAttribute(datarow,"dob",DateOfBirthAttribute); 
      SqlBinding.BindAttribute(datarow,"destination_expected_start_date", DestinationExpectedStartDateAttribute);
      SqlBinding.BindAttribute(datarow, "grounds_for_removal_id", GroundsForRemovalAttribute, new CodeDescriptionEntity(-1, "***", "**********"));

      School destinationInstitution = DestinationInstitution;
      // The destination school columns are optional. If destination_institution_id is absent, both
      // School attributes keep their initial state. If it is DBNull, both are marked null.
      // Otherwise the ID and name columns are bound.
      if (datarow.Table.Columns.Contains("destination_institution_id"))
      {
        if (datarow["destination_institution_id"] is DBNull)
        {
          destinationInstitution.IDAttribute.IsNull = true;
          destinationInstitution.NameAttribute.IsNull = true;
        }
        else
        {
          SqlBinding.BindAttribute(datarow, "destination_institution_id", destinationInstitution.IDAttribute);
          SqlBinding.BindAttribute(datarow, "destination_institution_name", destinationInstitution.NameAttribute);
        }
      }
    }

    private School _destinationInstitution = new School();
    public School DestinationInstitution
    {
      get { return _destinationInstitution; }
    }

    protected DateAttribute destinationExpectedStartDate = new DateAttribute();
    public DateAttribute DestinationExpectedStartDateAttribute
    {
      get { return destinationExpectedStartDate; }
    }

    public DateTime DestinationExpectedStartDate
    {
      get { return destinationExpectedStartDate.Value; }
      set { destinationExpectedStartDate.Value = value; }
    }

    /// <summary>
    /// Puts the inherited admission date in the Timetabling domain, then lets the base class run
    /// its own domain assignments.
    /// </summary>
    protected override void setInformationDomain()
    {
      this.dateOfAdmission.InformationDomain=InformationDomainEnum.Timetabling;
      base.setInformationDomain ();
    }
    
    /// <summary>
    /// Valid only when an admission date exists and the leaving date is empty or later than it;
    /// an invalid record adds an error naming the pupil.
    /// </summary>
    public override bool Valid()
    {
      // Starts false, so a leaver with no admission date always fails. Because the comparison uses
      // a strict >, a leaving date equal to the admission date fails, while one a day later
      // passes.
      bool valid = false;
      ValidationErrors.Clear();

      if (!this.dateOfAdmission.IsNull)
      {
        valid = (this.DateOfLeavingAttribute.IsNull || this.DateOfLeaving> this.DateOfAdmission);
      }
      if (!valid) 
      {
        ValidationErrors.Add(new ValidationError(this.ChosenListName,"studentLeaver.Valid",this));
      }

      return valid;
    }
    
    /// <summary>
    /// Reports true if any attribute in the collection has changed. Once changed is true, || skips
    /// asking the remaining attributes.
    /// </summary>
    public bool Changed()
    {
      bool changed= false;
      foreach (AbstractAttribute a in attributes)
      {
        changed= changed || a.Changed();
      }
      return changed;
    }

    /// <summary>
    /// Appends one save row in the order of GetSaveXMLColumnNames. An unset leaving date becomes
    /// null; otherwise it is formatted as yyyy-MM-dd. A missing reason, destination or grounds for
    /// removal becomes an empty string; otherwise its ID is sent as text.
    /// </summary>
    public void GenerateLeaversXML(DatabaseXMLParameter xmlParameter)
    {
      xmlParameter.AppendData(ID, this.historyId,
        (this.DateOfLeavingAttribute.IsNull) ? null : this.DateOfLeaving.ToString("yyyy-MM-dd"),
        (this.LeavingReason == null) ? "" : this.LeavingReason.ID.ToString(),
        (this.Destination == null) ? "" : this.Destination.ID.ToString(),
        this.DestinationDescription,
        this.StudentTakingGapYear,
        this.learningAimReason,
        this.destinationExpectedStartDate,
        (GroundsForRemoval == null) ? "" : GroundsForRemoval.ID.ToString(),
        DestinationInstitution.ID);
    }

    /// <summary>
    /// Eleven names, one for each value GenerateLeaversXML appends, in the same order.
    /// </summary>
    public static string[] GetSaveXMLColumnNames()
    {
      return new string[] { "ID", "HistoryID", "LeavingDate", "LeavingReason", "Destination", "DestinationDescription", "GapYear", "LearningAimReason", "DestinationExpectedStartDate", "GroundsForRemoval", "DestinationInstitutionId" };
    }

    /// <summary>
    /// Appends the four-value row for application creation, with the leaving date null when unset;
    /// the order matches GetXMLColumnNamesForCreatingApp.
    /// </summary>
    public void GenerateLeaversXMLForApp(DatabaseXMLParameter xmlParameter)
    {
      xmlParameter.AppendData(ID, IntakeGroupID,AppStatusID,
        (this.DateOfLeavingAttribute.IsNull)?null:this.DateOfLeaving.ToString("yyyy-MM-dd") );
    }
    
    public static string[] GetXMLColumnNamesForCreatingApp()
    {
      return new string[] { "ID", "intake_group_id","app_status_id","date_of_leaving" };
    }

  }
}
