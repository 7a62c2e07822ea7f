/*
 * Models one student's link to a homework by extending a student summary with a homework id,
 * handed-in and extended due dates, a comment and a result, each held as an attribute. A link is
 * built either from a database row, by binding the homework columns and then the base student
 * columns, or from an existing StudentSummary whose attributes it takes over. Change tracking,
 * clearing and undo all loop over the attribute collection built in the constructor. For saving,
 * GetSaveHomeworkStudentLinkXML appends six values in the order given by
 * GetXMLHomeworkStudentsColumnNames, so the two lists must change together.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
  public class HomeworkStudentLink : StudentSummary, EntityDataSetMapper.IGetAttributes
  {
    public ValidationErrors ValidationErrors = new ValidationErrors();

    /// <summary>
    /// Built in the constructor before anything else; ClearChangeFlag, Changed and UndoChanges loop
    /// over it as AbstractAttribute items.
    /// </summary>
    private AttributesCollection attributes;
    private IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.Curriculum);
    private IntegerAttribute homeworkid = new IntegerAttribute(InformationDomainEnum.Curriculum);
    /// <summary>
    /// Read back through StudentSummary with an "as" cast, so that property yields null when the
    /// stored value is not a StudentSummary; UndoChanges reverts it separately from the collection
    /// loop.
    /// </summary>
    private ObjectAttribute studentSummary = new ObjectAttribute(InformationDomainEnum.Curriculum); 
    /// <summary>
    /// A plain enum field rather than an attribute; HomeworkStudentLinks.UndoChanges uses it to
    /// find links whose Status is New.
    /// </summary>
    private HomeworkStudentLinkEnum status;
    /// <summary>
    /// Both dates accept only values between Cache.DBMinDate and Cache.DBMaxDate, and the
    /// constructor starts them as null.
    /// </summary>
    private DateAttribute handedInDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Curriculum);
    private DateAttribute ExtendedDueDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Curriculum);
    /// <summary>
    /// Comment text may hold up to 200 characters and the result up to 100.
    /// </summary>
    private StringAttribute comment = new StringAttribute(0, 200, InformationDomainEnum.Curriculum);
    private StringAttribute result = new StringAttribute(0, 100, InformationDomainEnum.Curriculum);
                          
    /// <summary>
    /// Builds the attribute collection first, so that setAttributeDescriptions and the attribute
    /// accessors have something to work on, then nulls the dates and result and hooks up the two
    /// validation delegates.
    /// </summary>
    public HomeworkStudentLink()
    {
        attributes = new AttributesCollection(this);
        setAttributeDescriptions();

        this.handedInDate.IsNull = true;
        this.HandedInDateAttribute.IsNull = true;

        this.ExtendedDueDate.IsNull = true;
        this.ExtendedDueDateAttribute.IsNull = true;

        this.handedInDate.ValidationDelegate += validHandedInDate;

        this.result.IsNull = true;
        this.result.ValidationDelegate += validResult;
    }

    /// <summary>
    /// Passes when the date is null or not later than DateTime.Today, which is midnight, so a value
    /// on today's date with a time after 00:00 also fails. When it passes, the failure description
    /// is reset to empty so an earlier message does not remain.
    /// </summary>
    public bool validHandedInDate()
    {
        bool valid = true;

        if (!this.handedInDate.IsNull && this.handedInDate.Value > DateTime.Today)
        {
            this.handedInDate.ValidationFailureDescription = "Handed In Date is invalid";
            valid = false;
        }
        else
        {
            this.handedInDate.ValidationFailureDescription = string.Empty;
        }

        return valid;
    }


    /// <summary>
    /// Rejects the result only when the handed-in date fails and the result is non-empty; an empty
    /// result is always accepted. Calling validHandedInDate also rewrites that date's failure
    /// description.
    /// </summary>
    public bool validResult()
    {
        bool valid = true;

        if (
               !this.validHandedInDate() &&
               !string.IsNullOrEmpty(this.result.Value)
            )
            valid = false;

        return valid;
    }

    /// <summary>
    /// Change flags are cleared after populate so that the values just loaded count as unchanged.
    /// </summary>
    public HomeworkStudentLink(DataRow row)
      : this()
    {
      populate(row);
      ClearChangeFlag();
    }

    /// <summary>
    /// Labels the summary's attributes too, then assigns them to the inherited fields, so the
    /// link's surname, forename, year group and the other fields come from the summary itself; the
    /// homework attributes keep their constructor defaults.
    /// </summary>
    public HomeworkStudentLink(StudentSummary summary)
      : this()
    {
        setAttributeDescriptions();

        summary.SurnameAttribute.Description = "Surname";
        summary.ForenameAttribute.Description = "Forename";
        summary.YearGroupAttribute.Description = "Year Group";
        summary.RegGroupAttribute.Description = "Reg Group";
        summary.HouseAttribute.Description = "House";

        
        this.id.Value = summary.ID;
        this.surname = summary.SurnameAttribute;
        this.forename = summary.ForenameAttribute;
        this.chosenName = summary.ChosenNameAttribute;
        this.personID = summary.PersonIDAttribute;
        this.yearGroup = summary.YearGroupAttribute;
        this.regGroup = summary.RegGroupAttribute;
        this.house = summary.HouseAttribute;
    }
        public IntegerAttribute HomeworkIdAttribute
        {
            get{return this.homeworkid;}
        }
        public AttributesCollection Attributes
        {
            get { return this.attributes;}
        }
        public HomeworkStudentLinkEnum Status
        {
            get{ return this.status;}
            set{this.status = value;}
        }
        public DateAttribute HandedInDateAttribute
        {
            get { return this.handedInDate;}
        }
        public DateAttribute ExtendedDueDateAttribute
        {
            get { return this.ExtendedDueDate; }
        }
        public StringAttribute CommentAttribute
        {
            get { return this.comment; }
        }
        public StringAttribute ResultAttribute
        {
            get { return this.result; }
        }
        public int HomeworkId
        {
            get{ return this.homeworkid.Value;}
            set { this.homeworkid.Value = value; }
        }
        public StudentSummary StudentSummary
        {
            get { return this.studentSummary.Value as StudentSummary; }
            set { this.studentSummary.Value = value; }
        }
        /// <summary>
        /// Binds the homework-specific columns by name, then calls doPopulate for the student
        /// columns.
        /// </summary>
        public void populate(DataRow dataRow)
        {
            SqlBinding.BindAttribute(dataRow, "homework_id", this.homeworkid);
            SqlBinding.BindAttribute(dataRow, "HandedInDate", this.handedInDate);
            SqlBinding.BindAttribute(dataRow, "ExtendedDueDate", this.ExtendedDueDate);
            SqlBinding.BindAttribute(dataRow, "comments", this.comment);
            SqlBinding.BindAttribute(dataRow, "result", this.result);

            this.doPopulate(dataRow);
        }
		/// <summary>
		/// Sets the ChangeFlag attribute to false
		/// </summary>
		public virtual void ClearChangeFlag()
		{
			foreach(AbstractAttribute attr in this.attributes)
				attr.ClearChangeFlag();
		}

		/// <summary>
		/// Determines whether or not any of the attributes have had their values
		/// changed.
		/// </summary>
		/// <returns>
		/// True if any of the attributes have changed otherwise false
		/// is returned.
		/// </returns>
		public override bool Changed()
		{
			// Because of the || short-circuit, once one attribute reports a change the rest are
			// not asked.
			bool changed = false;

			foreach(AbstractAttribute attr in this.attributes)
				changed = changed || attr.Changed();

			return changed;
		}

		/// <summary>
		/// Undoes any changes made to this Student
		/// </summary>
		public override void UndoChanges()
		{
			// Reverts each attribute, then the separately held studentSummary, and ends with
			// ClearChangeFlags so the reverted state counts as unchanged.
			foreach(AbstractAttribute attr in this.attributes)
				attr.UndoChanges();
            
            this.studentSummary.UndoChanges();
			this.ClearChangeFlags();
        }

        /// <summary>
        /// Each value's index must match the column names from GetXMLHomeworkStudentsColumnNames:
        /// the homework id fills "id" and personID fills "student_id". The attributes themselves
        /// are passed for ids, comment and result, while dates are passed as formatted strings.
        /// </summary>
        public void GetSaveHomeworkStudentLinkXML(DatabaseXMLParameter xmlParameter)
        {
            string dateTimeFormat = "yyyy-MM-dd HH:mm:ss";

            object[] values = new object[6];



            values[0] = this.homeworkid;
            values[1] = this.personID;
            // DateTime.MinValue is the marker for no date here, and IsNull is not consulted; any
            // other value is formatted, so 14:30 on a given day becomes "yyyy-MM-dd 14:30:00" with
            // the date parts filled in.
            if (this.handedInDate.Value == DateTime.MinValue)
            {
                values[2] = string.Empty; // set the value to empty se it will match SQL NULL
            }
            else
            {
                values[2] = this.handedInDate.Value.ToString(dateTimeFormat);
            }
            values[3] = this.comment;

            if (this.ExtendedDueDate.Value == DateTime.MinValue)
            {
                values[4] = string.Empty; // set the value to empty se it will match SQL NULL
            }
            else
            {
                values[4] = this.ExtendedDueDate.Value.ToString(dateTimeFormat);
            }
            values[5] = this.result;
            
            
            xmlParameter.AppendData(values);
        }

        /// <summary>
        /// Order must stay in step with the values array built in GetSaveHomeworkStudentLinkXML.
        /// </summary>
        public static string[] GetXMLHomeworkStudentsColumnNames()
        {
            return new string[] {
                                  "id", 
                                  "student_id",
                                  "handed_in_date",
                                  "comments",
                                  "extended_due_date",
                                  "result"
                              };
        }
        /// <summary>
        /// Gives EntityDataSetMapper the ten attributes it maps, student details first and homework
        /// details after; the homework id and the private id are not included.
        /// </summary>
        AbstractAttribute[] EntityDataSetMapper.IGetAttributes.Attributes()
        {
            return new AbstractAttribute[] 
            {
                this.PersonIDAttribute,
                this.SurnameAttribute,
                this.ForenameAttribute,
                this.YearGroupAttribute,        
                this.RegGroupAttribute,
                this.HouseAttribute,
                this.HandedInDateAttribute,
                this.ExtendedDueDateAttribute,
                this.CommentAttribute,
                this.ResultAttribute
            };
        }

        /// <summary>
        /// Labels come from the Description of each attribute; the constructor taking a summary
        /// calls this a second time, after this() has already run it.
        /// </summary>
        private void setAttributeDescriptions()
        {
            this.SurnameAttribute.Description = "Surname";
            this.ForenameAttribute.Description = "Forename";
            this.YearGroupAttribute.Description = "Year Group";
            this.RegGroupAttribute.Description = "Reg Group";
            this.HouseAttribute.Description = "House";
            this.HandedInDateAttribute.Description = "Handed In Date";
            this.CommentAttribute.Description = "Comments";
            this.ExtendedDueDateAttribute.Description = "Extended Due Date";
            this.ResultAttribute.Description = "Result";
        }
   }
}
