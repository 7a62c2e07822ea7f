using System;
using System.Data;
using System.Text;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Homework set for a class group, with its own change tracking, validation and undo, and the
	/// XML rows used to save it and its links to other homework.
	/// </summary>
	public class StudentHomework : IIDEntity
	{
		// Error Messages
		private readonly string DUE_DATE_ERR_MESSAGE = "Due date must be on or after the start date.";
		private readonly string TITLE_ERR_MESSAGE = "Title is required.";

		private AttributesCollection attributes;
		private PersonSummary created_By;
		private IntegerAttribute id;
		private StringAttribute title;
		private StringAttribute description;
		private DateAttribute start_date;
		private DateAttribute created_date;
		private DateAttribute due_date;
		private IntegerAttribute subject_id;
		private StringAttribute subject_description;
		private EventInstance event_instance;
		private IntegerAttribute base_group_id;
		private StringAttribute group_description;
		private HomeworkStudentLinks studentLinks;
		private IntegerAttribute original_id;
		private IntegerAttribute group_id;
		private IntegerAttribute aspect_id;
		private StringAttribute friendly_aspect_name;
		private IntegerAttribute resultset_id;
		private BoolAttribute show_late;

		private StringAttribute aspect_name;
		private StringAttribute resultset_name;
		private StringAttribute aspect_type;

		public StudentHomework (InformationDomainEnum infoDomain)
		{
			createAttributes(infoDomain);
		}
		/// <summary>
		/// Loads the attributes from a single result row. The student links stay empty unless the
		/// DataSet constructor is used.
		/// </summary>
		public StudentHomework(InformationDomainEnum infoDomain, DataRow dataRow) : this(infoDomain)
		{
			populate(dataRow);
		}
		/// <summary>
		/// Expects the homework row as the first row of table 0 and the student links in table 1.
		/// An empty table 0 throws before any links are read.
		/// </summary>
		public StudentHomework(InformationDomainEnum infoDomain, DataSet dataSet)
			: this(infoDomain, dataSet.Tables[0].Rows[0])
		{
			// This replaces the empty link collection created by createAttributes, so anything
			// holding the earlier instance goes stale.
			studentLinks = new HomeworkStudentLinks(infoDomain, dataSet.Tables[1]);
		}
		public ValidationErrors ValidationErrors = new ValidationErrors();
		
		#region Properties
		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		public int ID
		{
			get
			{
				return id.Value;
			}
			set
			{
				id.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		public string Description
		{
			get
			{
				return description.Value;
			}
			set
			{
				description.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		public string Title
		{
			get
			{
				return title.Value;
			}
			set
			{
				title.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the date the homework was started on.
		/// </summary>
		public DateTime Start_Date
		{
			get
			{
				return start_date.Value;
			}
			set
			{
				start_date.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the date the homework was created on.
		/// </summary>
		public DateTime CreatedDate
		{
			get
			{
				return created_date.Value;
			}
			set
			{
				created_date.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the date the homework was due on.
		/// </summary>
		public DateTime DueDate
		{
			get
			{
				return due_date.Value;
			}
			set
			{
				due_date.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the subject id.
		/// </summary>
		public int Subject_Id
		{
			get
			{
				return subject_id.Value;
			}
			set
			{
				subject_id.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the subject description.
		/// </summary>
		public string Subject_Desc
		{
			get
			{
				return subject_description.Value;
			}
			set
			{
				subject_description.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the Base Group Id.
		/// </summary>
		public int Base_Group_Id
		{
			get
			{
				return base_group_id.Value;
			}
			set
			{
				base_group_id.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets the Group Description.
		/// </summary>
		public string GroupDescription
		{
			get
			{
				return group_description.Value;
			}
			set
			{
				group_description.Value = value;
			}
		}

		public EventInstance EventInstance
		{
			get
			{
				return event_instance;
			}
			set
			{
				event_instance = value;
			}
		}

		/// <summary>
		/// Gets or sets the original Id.
		/// </summary>
		public int OriginalId
		{
			get
			{
				return original_id.Value;
			}
			set
			{
				original_id.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the ShowLate flag.
		/// </summary>
		public bool ShowLate
		{
			get
			{
				return show_late.Value;
			}
			set
			{
				show_late.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the Id of an Assessment Aspect.
		/// </summary>
		public int Aspect_Id
		{
			get
			{
				return aspect_id.Value;
			}
			set
			{
				aspect_id.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the Id of an Assessment Resultset (Testbank).
		/// </summary>
		public int Resultset_Id
		{
			get
			{
				return resultset_id.Value;
			}
			set
			{
				resultset_id.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the Assessment Aspect name.
		/// </summary>
		public string AspectName
		{
			get
			{
				return aspect_name.Value;
			}
			set
			{
				aspect_name.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the Assessment Resultset (Testbank) name.
		/// </summary>
		public string ResultsetName
		{
			get
			{
				return resultset_name.Value;
			}
			set
			{
				resultset_name.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the Assessment Aspect type.
		/// </summary>
		public string AspectType
		{
			get
			{
				return aspect_type.Value;
			}
			set
			{
				aspect_type.Value = value;
			}
		}
		#endregion

		#region Attribute_Accessors

		public AttributesCollection Attributes
		{
			get
			{
				return attributes;
			}
		}

		public IntegerAttribute OriginalIdAttribute
		{
			get
			{
				return original_id;
			}
		}

		public IntegerAttribute GroupIdAttribute
		{
			get
			{
				return group_id;
			}
		}

		public IntegerAttribute IDAttribute
		{
			get
			{
				return id;
			}
		}
		
		public StringAttribute DescriptionAttribute
		{
			get
			{
				return description;
			}
		}

		/// <summary>
		/// The misspelt name is public, so renaming it breaks callers.
		/// </summary>
		public StringAttribute TitleAttribte
		{
			get
			{
				return title;
			}

		}

		public DateAttribute StartDateAttribute
		{
			get
			{
				return start_date;
			}
		}

		public DateAttribute CreatedDateAttribute
		{
			get
			{
				return created_date;
			}
		}

		public DateAttribute DueDateAttribute
		{
			get
			{
				return due_date;
			}
		}

		public IntegerAttribute SubjectIdAttribute
		{
			get
			{
				return subject_id;
			}
		}

		public StringAttribute SubjectDescAttribute
		{
			get
			{
				return subject_description;
			}
		}

		public PersonSummary CreatedByAttribute
		{
			get
			{
				return created_By;
			}
		}

		/// <summary>
		/// Gets the Created By Person.
		/// </summary>
		public PersonSummary CreatedBy
		{
			get
			{
				return created_By;
			}
		}

		public HomeworkStudentLinks StudentSummarys
		{
			get
			{
				return studentLinks;
			}
		}

		public IntegerAttribute BaseGroupIdAttribute
		{
			get
			{
				return base_group_id;
			}
		}

		public StringAttribute GroupDescriptionAttribute
		{
			get
			{
				return group_description;
			}
		}

		public BoolAttribute ShowLateAttribute
		{
			get
			{
				return show_late;
			}
		}

		public StringAttribute AspectNameAttribute
		{
			get
			{
				return aspect_name;
			}
		}

		public StringAttribute FriendlyAspectNameAttribute
		{
			get
			{
				return friendly_aspect_name;
			}
		}

		public StringAttribute ResultsetNameAttribute
		{
			get
			{
				return resultset_name;
			}
		}

		public StringAttribute AspectTypeAttribute
		{
			get
			{
				return aspect_type;
			}
		}
		#endregion

		#region Private_Methods

		/// <summary>
		/// Sets the attribute to be mandatory field in the user interface.
		/// </summary>
		private void makeFieldsMandatory()
		{
			title.Required = true;
			start_date.Required = true;
			due_date.Required = true;
		}

		/// <summary>
		/// Every attribute must exist before the AttributesCollection is built. The collection is
		/// passed this, so an attribute added after it may be missed by the change, undo and
		/// validation loops.
		/// </summary>
		private void createAttributes(InformationDomainEnum informationDomainEnum)
		{
			id = new IntegerAttribute(0, informationDomainEnum);
			title = new StringAttribute(0, 50, informationDomainEnum);
			description = new StringAttribute(0, 500, informationDomainEnum);
			// Dates are bounded by the database's own range, so a value the database cannot store
			// fails attribute validation instead.
			start_date = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomainEnum);
			created_By = new PersonSummary();
			created_date = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomainEnum);
			due_date = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, informationDomainEnum);
			base_group_id = new IntegerAttribute(informationDomainEnum);
			group_description = new StringAttribute(informationDomainEnum);
			studentLinks = new HomeworkStudentLinks(informationDomainEnum);
			subject_id = new IntegerAttribute(informationDomainEnum);
			subject_description = new StringAttribute(0, 100, informationDomainEnum);
			original_id = new IntegerAttribute(0, informationDomainEnum);
			group_id = new IntegerAttribute(0, informationDomainEnum);
			aspect_id = new IntegerAttribute(0, informationDomainEnum);
			friendly_aspect_name = new StringAttribute(0, 50, informationDomainEnum);
			resultset_id = new IntegerAttribute(0, informationDomainEnum);
			event_instance = new EventInstance();
			show_late = new BoolAttribute(informationDomainEnum);
			aspect_name = new StringAttribute(0, 100, informationDomainEnum);
			resultset_name = new StringAttribute(0, 100, informationDomainEnum);
			aspect_type = new StringAttribute(0, 100, informationDomainEnum);

			attributes = new AttributesCollection(this);

			// The created date comes from the database and is never sent back in the save XML.
			created_date.ReadOnly = true;

			makeFieldsMandatory();

			// Validators are attached after Required is set. validTitle trims the value, so a
			// title made only of spaces fails with TITLE_ERR_MESSAGE.
			title.ValidationDelegate += new Valid(validTitle);
			due_date.ValidationDelegate += new Valid(validDueDate);
		}

		/// <summary>
		/// Column names must match the stored query result. For example, the subject id comes from
		/// "subject_code_id" and the description from "desc".
		/// </summary>
		private void populate(DataRow dataRow)
		{
			SqlBinding.BindAttribute(dataRow, "homework_id", id);
			SqlBinding.BindAttribute(dataRow, "title", title);
			SqlBinding.BindAttribute(dataRow, "desc", description);
			SqlBinding.BindAttribute(dataRow, "start_date", start_date);
			SqlBinding.BindAttribute(dataRow, "created_date", created_date);
			SqlBinding.BindAttribute(dataRow, "due_date", due_date);
			SqlBinding.BindAttribute(dataRow, "base_group_id", base_group_id);
			SqlBinding.BindAttribute(dataRow, "group_description", group_description);
			SqlBinding.BindAttribute(dataRow, "subject_code_id", subject_id);
			SqlBinding.BindAttribute(dataRow, "subj_desc", subject_description);
			SqlBinding.BindAttribute(dataRow, "group_id", group_id);
			SqlBinding.BindAttribute(dataRow, "aspect_id", aspect_id);
			SqlBinding.BindAttribute(dataRow, "aspect_friendly_name", friendly_aspect_name);
			SqlBinding.BindAttribute(dataRow, "resultset_id", resultset_id);
			SqlBinding.BindAttribute(dataRow, "show_late", show_late);
			SqlBinding.BindAttribute(dataRow, "aspect_name", aspect_name);
			SqlBinding.BindAttribute(dataRow, "resultset_name", resultset_name);
			SqlBinding.BindAttribute(dataRow, "aspect_type", aspect_type);
			// The event instance and the creator are built from the same row, so their columns
			// share the row with the homework columns.
			event_instance = new EventInstance(dataRow);
			created_By.Populate(dataRow);

		}

		#endregion

		#region Public Methods 

		public override string ToString()
		{
			return description.Value;
		}		

		/// <summary>
		/// Joins group and lesson with " - " only when both are non-empty. For example, "7B" and
		/// "Maths" give "7B - Maths", and "" and "Maths" give "Maths".
		/// </summary>
		public string GetLessonInformation()
		{
			StringBuilder resultText = new StringBuilder();
			string lesson = event_instance.Description;
			string group = group_description.Value;

			resultText.Append(group);
			if (resultText.ToString() != string.Empty && lesson != string.Empty)
			{
				resultText.Append(" - ");
			}
			resultText.Append(lesson);

			return resultText.ToString();
		}
		#endregion Public Methods

		public virtual void ClearChangeFlags()
		{
			foreach ( AbstractAttribute attribute in attributes )
			{
				attribute.ClearChangeFlag();
			}
		}

		#region IObjectHasErrors Members

		public bool Valid()
		{		
			ValidationErrors.Clear();
			return AbstractAttribute.Valid( this, ValidationErrors );
		}

		#endregion

		#region IChanged Members

		/// <summary>
		/// The bitwise OR makes studentLinks.Changed() run even when an attribute has already
		/// changed, so the result covers both the attributes and the links.
		/// </summary>
		public bool Changed()
		{
			bool isChanged = false ;

			foreach (AbstractAttribute attribute in attributes)
			{
				isChanged = isChanged || attribute.Changed();
			}

			isChanged = studentLinks.Changed() | isChanged;
			return isChanged ;
		}

		#endregion

		/// <summary>
		/// Undo any changes that may
		/// have been made to this user.
		/// </summary>
		public void UndoChanges()
		{
			// Links are undone before the attribute values. ClearChangeFlags runs last so the
			// restored values are not reported as changed.
			studentLinks.UndoChanges();
			// undo values
			AbstractAttribute.UndoChanges( this );
			
			// reset the change flags
			ClearChangeFlags() ;
		}

		/// <summary>
		///  Verifies that the title has been filled in.
		/// </summary>
		/// <returns></returns>
		private bool validTitle()
		{
			bool valid = true;

			if (title.Value.Trim().Length == 0)
			{
				title.ValidationFailureDescription = TITLE_ERR_MESSAGE;
				valid = false;
			}

			return valid;
		}

		/// <summary>
		/// If the Due date is not empty and the due date less than start date
		/// then display an error to say this situation is not valid
		/// </summary>
		/// <returns>If the due date is not valid then false. Otherwise true.</returns>
		private bool validDueDate()
		{
			// An empty due date passes. Otherwise it must be on or after the start date, and the
			// same day is allowed.
			bool valid      = true;
			
			if ( !due_date.IsNull )
			{
				if ( due_date.Value < start_date.Value )
				{
					due_date.ValidationFailureDescription = DUE_DATE_ERR_MESSAGE;
					valid = false;
				}
			}

			return valid;
		}

		public string GetSaveHomeworkXMLContent()
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			GetSaveHomeworkXML(xmlParameter);

			return xmlParameter.XMLContent(GetXMLHomeworkColumnNames());
		}

		/// <summary>
		///  Fills out the XMLParameters with the current
		/// </summary>
		public void GetSaveHomeworkXML(DatabaseXMLParameter xmlParameter)
		{
			// The slots are positional and must stay in the same order as
			// GetXMLHomeworkColumnNames, 15 entries each.
			Object[] parameters = new Object[15];
			parameters[0] = id.Value;
			parameters[1] = title.Value;
			// Slot 2 holds the attribute object, not its Value as the other slots do.
			parameters[2] = description;
			parameters[3] = start_date.Value;
			parameters[4] = due_date.Value;
			parameters[5] = subject_id.Value;
			// created_by is always the current user, whoever first created the homework.
			parameters[6] = Cache.CurrentUser.PersonID;
			// An event or group id of zero or below is saved as database null rather than as the
			// number.
			if (event_instance.IDAttribute.Value <= 0)
			{
				parameters[7] = DBNull.Value;
			}
			else
			{
				parameters[7] = event_instance.IDAttribute.Value;
			}
			if (base_group_id.Value <= 0)
			{
				parameters[8] = DBNull.Value;
			}
			else
			{
				parameters[8] = base_group_id.Value;
			}
			parameters[9] = original_id.Value;
			parameters[10] = group_id.Value;
			parameters[11] = aspect_id.Value;
			parameters[12] = friendly_aspect_name.Value;
			// When the resultset id is zero or below, slot 13 is left as a C# null rather than
			// DBNull.
			if (resultset_id.Value > 0)
			{
				parameters[13] = resultset_id.Value;
			}
			parameters[14] = show_late.Value;
			xmlParameter.AppendData(parameters);
		}

		public static string[] GetXMLHomeworkColumnNames()
		{
			// same order as the GetSaveXML 
			string[] columns = { "id", "title", "description", "start_date", "due_date", "subject_code_id", "created_by", "event_instance_id", "base_group_id", "original_homewrok_id", "group_id", "aspect_id", "aspect_friendly_name", "resultset_id", "show_late" };
			return columns;
		}

		/// <summary>
		/// Fills out parameters with the link homework id, currently saved homework
		/// original id, and currently saved homework id.
		/// </summary>
		public void GetSaveLinkedHomeworkXML(DatabaseXMLParameter xmlParameter, int homeworkId)
		{
			// The order is the id passed in, then the group, then this homework's id, which maps
			// to the columns "id", "group_id" and "link_homework_id".
			Object[] parameters = new Object[3];
			parameters[0] = homeworkId;
			parameters[1] = group_id.Value;
			parameters[2] = id.Value;
			xmlParameter.AppendData(parameters);
		}

		public static string[] GetXMLLinkHomeworkColumnNames()
		{
			// same order as the GetSaveXML 
			string[] columns = { "id", "group_id", "link_homework_id" };
			return columns;
		}
	}
}
