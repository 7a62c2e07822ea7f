/*
 * Holds one person's attendance record for a year (sessions possible, attended, authorised and
 * unauthorised, plus the school) as attribute objects that carry value, null state, required flag
 * and change tracking. A record is built empty for a person, copied from another record, or loaded
 * from a DataRow with its change flags then cleared. Valid() rebuilds ValidationErrors from the
 * attribute rules, the year check, a school check and checks of the session counts against
 * sessions possible. Status decides what BuildAttendanceHistorySaveXML writes, and its slot order
 * must match GetSaveXMLColumnNames.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
	public class CTFAttendanceHistory : IValidateable
	{
		protected const string MSG_ERROR_NOT_VALID_YEAR	= "{0} is not a valid year (must be between 1900 and 2099).";

		/// <summary>
		/// Accepts a year whose first two characters are 19 or 20 and whose last two are digits, so
		/// 1900 to 2099. For example, "2015" passes, "2105" fails on its second character and
		/// "19A0" fails on its third. Only four characters are read, relying on the fixed length of
		/// 4 set for year; on failure it sets the year's failure description and returns false.
		/// </summary>
		public bool year_ValidationDelegate()
		{
			bool result =
				(((year.Value[0] == '1' && year.Value[1] == '9') ||
				  (year.Value[0] == '2' && year.Value[1] == '0')) &&
				   Char.IsDigit(year.Value[2]) &&
				   Char.IsDigit(year.Value[3]));

			if (!result)
				year.ValidationFailureDescription = MSG_ERROR_NOT_VALID_YEAR;
			
			return result;
		}

		public IntegerAttribute AttendanceHistoryIDAttribute
		{
			get {	return attendanceHistoryID; }
		}

		public IntegerAttribute PersonIDAttribute
		{
			get {	return personID; }
		}

		public StringAttribute YearAttribute
		{
			get {	return year; }
		}

		public IntegerAttribute SessionsPossibleAttribute
		{
			get {	return sessionsPossible; }
		}

		public IntegerAttribute SessionsAttendedAttribute
		{
			get {	return sessionsAttended; }
		}

		public IntegerAttribute SessionsUnauthorisedAttribute
		{
			get {	return sessionsUnauthorised; }
		}

		public IntegerAttribute SessionsAuthorisedAttribute
		{
			get {	return sessionsAuthorised; }
		}

		public int AttendanceHistoryID
		{
			get {	return attendanceHistoryID.Value; }
		}
    
		public int PersonID
		{
			get {	return personID.Value; }
		}

		public string Year
		{
			get {	return year.Value; }
			set {	year.Value = value; }
		}

		public int SessionsPossible
		{
			get {	return sessionsPossible.Value; }
			set {	sessionsPossible.Value = value; }
		}

		public int SessionsAttended
		{
			get {	return sessionsAttended.Value; }
			set {	sessionsAttended.Value = value; }
		}

		public int SessionsUnauthorised
		{
			get {	return sessionsUnauthorised.Value; }
			set {	sessionsUnauthorised.Value = value; }
		}

		public int SessionsAuthorised
		{
			get {	return sessionsAuthorised.Value; }
			set {	sessionsAuthorised.Value = value; }
		}

		public School School
		{
			get	{	return school; }
		}

		/// <summary>
		/// Unchanged records are skipped on save, and Deleted records send only their ID and
		/// status.
		/// </summary>
		public CTFAttendanceHistoryStatus Status = CTFAttendanceHistoryStatus.Unchanged;
		public ValidationErrors ValidationErrors = new ValidationErrors();
		
		protected IntegerAttribute attendanceHistoryID		= new IntegerAttribute(InformationDomainEnum.LearnerPremises);
		protected IntegerAttribute personID					= new IntegerAttribute(InformationDomainEnum.LearnerPremises);
		protected StringAttribute  year						= new StringAttribute(4,4,InformationDomainEnum.LearnerPremises);
		/// <summary>
		/// Each session count is bounded 0 to 999 by its attribute; the limits against sessions
		/// possible are checked separately in Valid().
		/// </summary>
		protected IntegerAttribute sessionsPossible			= new IntegerAttribute(0,999,InformationDomainEnum.LearnerPremises);
		protected IntegerAttribute sessionsAttended			= new IntegerAttribute(0,999,InformationDomainEnum.LearnerPremises);
		protected IntegerAttribute sessionsUnauthorised		= new IntegerAttribute(0,999,InformationDomainEnum.LearnerPremises);
		protected IntegerAttribute sessionsAuthorised		= new IntegerAttribute(0,999,InformationDomainEnum.LearnerPremises);
		private School school = new School();

		/// <summary>
		/// Setup shared by every public constructor through this(): it marks the year and all four
		/// session counts required and hooks the year check into the year's validation.
		/// </summary>
		private CTFAttendanceHistory()
		{
			year.Required						= true;
			sessionsPossible.Required			= true;
			sessionsAttended.Required			= true;
			sessionsUnauthorised.Required		= true;
			sessionsAuthorised.Required			= true;

			year.ValidationDelegate = new Valid(year_ValidationDelegate);

			// The ID starts at -1; the DataRow constructor and Assign overwrite it, while a record
			// made from a person ID keeps it.
			attendanceHistoryID.Value	= -1;
		}

		public CTFAttendanceHistory(int personID):this()
		{
			this.personID.Value = personID;
		}

		public CTFAttendanceHistory(CTFAttendanceHistory attendanceHistory):this()
		{
			Assign(attendanceHistory);
		}

		public CTFAttendanceHistory(DataRow dataRow):this()
		{
			SqlBinding.BindAttribute(dataRow, "attendance_history_id",		attendanceHistoryID);
			SqlBinding.BindAttribute(dataRow, "person_id",					personID);
			SqlBinding.BindAttribute(dataRow, "year",						year);
			SqlBinding.BindAttribute(dataRow, "sessions_possible",			sessionsPossible);
			SqlBinding.BindAttribute(dataRow, "sessions_attended",			sessionsAttended);
			SqlBinding.BindAttribute(dataRow, "sessions_authorised",		sessionsAuthorised);
			SqlBinding.BindAttribute(dataRow, "sessions_unauthorised",		sessionsUnauthorised);
			school.Populate(dataRow);
			// Loaded records start as Unchanged with change flags cleared, so values just read
			// from the row do not count as edits for Changed().
			Status = CTFAttendanceHistoryStatus.Unchanged;
			ClearChangeFlags();
		}

		/// <summary>
		/// Copies every attribute's value and null state, the school and the Status from another
		/// record. IsNull is copied after Value so the null state left is the source's; change
		/// flags are not cleared here.
		/// </summary>
		public void Assign(CTFAttendanceHistory attendanceHistory)
		{
			attendanceHistoryID.Value		= attendanceHistory.attendanceHistoryID.Value;
			attendanceHistoryID.IsNull		= attendanceHistory.attendanceHistoryID.IsNull;
			personID.Value					= attendanceHistory.personID.Value;
			personID.IsNull					= attendanceHistory.personID.IsNull;
			year.Value						= attendanceHistory.year.Value;
			year.IsNull						= attendanceHistory.year.IsNull;
			sessionsPossible.Value			= attendanceHistory.sessionsPossible.Value;
			sessionsPossible.IsNull			= attendanceHistory.sessionsPossible.IsNull;
			sessionsAttended.Value			= attendanceHistory.sessionsAttended.Value;
			sessionsAttended.IsNull			= attendanceHistory.sessionsAttended.IsNull;
			sessionsAuthorised.Value		= attendanceHistory.sessionsAuthorised.Value;
			sessionsAuthorised.IsNull		= attendanceHistory.sessionsAuthorised.IsNull;
			sessionsUnauthorised.Value		= attendanceHistory.sessionsUnauthorised.Value;
			sessionsUnauthorised.IsNull		= attendanceHistory.sessionsUnauthorised.IsNull;
			school.Assign(attendanceHistory.School);
			Status							= attendanceHistory.Status;
		}

		/// <summary>
		/// Names an attribute in messages: its Description when non-empty, otherwise the name given
		/// by an AttributesCollection built over the owner.
		/// </summary>
		private string attributeDisplayName(AbstractAttribute attribute, object owner)
		{
			if ( attribute.Description.Length != 0 )
			{
				return attribute.Description;
			}
			else
			{
				return(new AttributesCollection(owner).GetName(attribute));
			}
		}


		/// <summary>
		/// Clears ValidationErrors and refills it, so earlier errors never linger. Every check runs
		/// and adds its own error rather than stopping at the first, and the result is true only
		/// when none were added.
		/// </summary>
		public bool Valid()
		{
			string MSG_ERROR_ATTRIBUTE_REQUIRED	= Cache.UserInterfaceLabel("{0} is required.");
			string MSG_ERROR_VALUE_TOO_BIG		= Cache.UserInterfaceLabel("{0} must not exceed {1}.");
			string MSG_ERROR_SUMS_TOO_BIG		= Cache.UserInterfaceLabel("Sum of {0}, {1} and {2} must not exceed {3}.");

			ValidationErrors.Clear();

			AbstractAttribute.Valid( this, ValidationErrors );
			AbstractAttribute.Valid(school, ValidationErrors);
			// A school ID of 0 counts as no school chosen and adds a School is required error.
			if (((object)school == null) || (school.ID == 0))
			{
				string errorMessage = string.Format(MSG_ERROR_ATTRIBUTE_REQUIRED, Cache.UserInterfaceLabel("School"));
				ValidationErrors.Add(new ValidationError(errorMessage, "", null));
			}

			// check that sessions_attended does not exceed sessions possible
			if(!sessionsPossible.IsNull && !sessionsAttended.IsNull && (sessionsAttended.Value > sessionsPossible.Value))
			{
				string errorMessage = string.Format(MSG_ERROR_VALUE_TOO_BIG, attributeDisplayName(sessionsAttended, this), attributeDisplayName(sessionsPossible, this));
				ValidationErrors.Add(new ValidationError(errorMessage, "", null));
			}
		
			// check that sessions_authorised does not exceed sessions possible
			if(!sessionsPossible.IsNull && !sessionsAuthorised.IsNull && (sessionsAuthorised.Value > sessionsPossible.Value))
			{
				string errorMessage = string.Format(MSG_ERROR_VALUE_TOO_BIG, attributeDisplayName(sessionsAuthorised, this), attributeDisplayName(sessionsPossible, this));
				ValidationErrors.Add(new ValidationError(errorMessage, "", null));
			}

			// check that sessions_unauthorised does not exceed sessions possible
			if(!sessionsPossible.IsNull && !sessionsUnauthorised.IsNull && (sessionsUnauthorised.Value > sessionsPossible.Value))
			{
				string errorMessage = string.Format(MSG_ERROR_VALUE_TOO_BIG, attributeDisplayName(sessionsUnauthorised, this), attributeDisplayName(sessionsPossible, this));
				ValidationErrors.Add(new ValidationError(errorMessage, "", null));
			}

			// check that sessions_authorised + sessions_unauthorised + sessions_unattended does not exceed sessions possible
			if(!sessionsPossible.IsNull && 
				!sessionsAttended.IsNull && 
				!sessionsUnauthorised.IsNull && 
				!sessionsAuthorised.IsNull && 
				(sessionsAttended.Value + sessionsUnauthorised.Value + sessionsAuthorised.Value) > sessionsPossible.Value)
			{
				// Each count can pass its own check yet fail here. With 10 possible, 6 attended, 3
				// authorised and 2 unauthorised, no single count exceeds 10, but 6 + 3 + 2 = 11
				// does, so only this sum error is added. The check is skipped when any of the four
				// is null.
				string errorMessage = string.Format(MSG_ERROR_SUMS_TOO_BIG, attributeDisplayName(sessionsAttended, this), attributeDisplayName(sessionsAuthorised, this), attributeDisplayName(sessionsUnauthorised, this), attributeDisplayName(sessionsPossible, this));
				ValidationErrors.Add(new ValidationError(errorMessage, "", null));
			}

			return (ValidationErrors.Count == 0);
		}

		/// <summary>
		/// Counts as changed when any attribute of this record or of its school has changed;
		/// ClearChangeFlags and UndoChanges below likewise act on both.
		/// </summary>
		public bool Changed()								{	return (AbstractAttribute.Changed(this) || AbstractAttribute.Changed(school)); }
		public void ClearChangeFlags()						
		{
			AbstractAttribute.ClearChangeFlags( this );
			AbstractAttribute.ClearChangeFlags( school ); 
		}

		public virtual void UndoChanges()
		{		
			AbstractAttribute.UndoChanges( this );
			AbstractAttribute.UndoChanges( school ); 
		}

		/// <summary>
		/// Appends one row: slot 0 ID, 1 person, 2 year, 3 school ID, 4 to 7 the session counts, 8
		/// status as an int, in the order of GetSaveXMLColumnNames. Reordering either list breaks
		/// the mapping.
		/// </summary>
		public void BuildAttendanceHistorySaveXML(DatabaseXMLParameter xmlParameter)
		{
			if (Status == CTFAttendanceHistoryStatus.Unchanged)
				return;

			Object[] parameters = new Object[] 
			{
				attendanceHistoryID,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			};

			// A deleted record sends only its ID and status, leaving slots 1 to 7 null.
			if (Status != CTFAttendanceHistoryStatus.Deleted)
			{
				parameters[1] = personID;
				parameters[2] = year;
				parameters[3] = school.IDAttribute;
				parameters[4] = sessionsPossible;
				parameters[5] = sessionsAttended;
				parameters[6] = sessionsUnauthorised;
				parameters[7] = sessionsAuthorised;
			}

			parameters[8] = (int)this.Status;

			xmlParameter.AppendData(parameters);
		}

		public static string[] GetSaveXMLColumnNames()
		{
			return new string[] { "attendance_history_id", "person_id", "year", "school_id", "sessions_possible", "sessions_attended", "sessions_unauthorised", "sessions_authorised", "status" };
		}
	}
}
