/*
 * Loads a person's previous names from a table into a list attribute and validates them against
 * the person's date of birth. That date is a DateAttribute the caller passes in, and the list only
 * reads it. Each PreviousName binds its columns and then clears its change flags, so freshly
 * loaded names start unchanged.
 */
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A name a person had before, and when and why it changed.
	/// </summary>
	public class PreviousName
	{
		/// <summary>
		/// A minimum length of 1 makes the surname required, so StringAttribute reports "{0} is
		/// required"; the forename's minimum of 0 lets it be empty.
		/// </summary>
		private readonly StringAttribute surname = new StringAttribute(1, 60, InformationDomainEnum.NotSet);
		private readonly StringAttribute forename = new StringAttribute(0, 60, InformationDomainEnum.NotSet);
		private readonly DateAttribute dateOfChange = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.NotSet);
		private readonly EntityAttribute reason = new EntityAttribute(InformationDomainEnum.NotSet, new AbstractCollectionReference(StudentCache.GetPreviousNameChangeReasons));

		public PreviousName(InformationDomainEnum informationDomain, DataRow row)
		{
			// Overrides the domain the field initializers gave each attribute, so all of them take
			// the caller's domain.
			foreach (AbstractAttribute attribute in AbstractAttribute.AttributesOf(this))
				attribute.InformationDomain = informationDomain;
			surname.Description = "Previous Surname";
			dateOfChange.Description = "Date of Change";
			SqlBinding.BindAttribute(row, "surname", surname);
			SqlBinding.BindAttribute(row, "forename", forename);
			SqlBinding.BindAttribute(row, "date_of_change", dateOfChange);
			SqlBinding.BindAttribute(row, "reason_id", reason);
			AbstractAttribute.ClearChangeFlags(this);
		}

		public DateAttribute DateOfChangeAttribute
		{
			get { return dateOfChange; }
		}
	}

	/// <summary>
	/// The previous names of a person, none of which may have changed before the person was born.
	/// </summary>
	public class PreviousNames : ListAttribute
	{
		private const string MSG_CHANGE_BEFORE_BIRTH = "The date of a name change cannot be before the date of birth";

		private readonly DateAttribute dateOfBirth;

		public PreviousNames(InformationDomainEnum informationDomain, DateAttribute dateOfBirth) : base(informationDomain)
		{
			this.dateOfBirth = dateOfBirth;
		}

		public PreviousNames(InformationDomainEnum informationDomain, DateAttribute dateOfBirth, DataTable table) : this(informationDomain, dateOfBirth)
		{
			foreach (DataRow row in table.Rows)
				Value.Add(new PreviousName(informationDomain, row));
		}

		protected override IList createEmptyList()
		{
			return new ArrayList();
		}

		/// <summary>Validates each name, adding an error for each failure.</summary>
		public bool Valid(ValidationErrors errors)
		{
			// Starts from the per-name result of AbstractAttribute.Valid; the birth-date check
			// below can only turn it false, never back to true.
			bool valid = AbstractAttribute.Valid(Value, errors);
			foreach (PreviousName name in Value)
			{
				// An unknown date of birth or date of change skips the check. Because the test is
				// strictly less than, a change dated the day before birth fails and one on the
				// birth date passes.
				if (!dateOfBirth.IsNull && !name.DateOfChangeAttribute.IsNull && name.DateOfChangeAttribute.Value < dateOfBirth.Value)
				{
					valid = false;
					errors.Add(new ValidationError(Cache.UserInterfaceLabel(MSG_CHANGE_BEFORE_BIRTH), name.DateOfChangeAttribute.Description, name));
				}
			}
			return valid;
		}
	}
}
