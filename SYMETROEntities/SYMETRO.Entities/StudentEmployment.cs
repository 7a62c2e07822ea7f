/*
 * Holds one student employment record as a set of attribute objects that carry value, null,
 * change, read-only and validation state. A data row is bound into these attributes by column
 * name, and GetFieldNames and FieldValues list the same six columns in matching order. Valid walks
 * the editable attributes and stops at the first failure; the constructor hooks the end-date check
 * in as a delegate. Change tracking and undo are handed to AbstractAttribute's static helpers.
 */
using System;
using System.Data;


namespace SYMETRO.Entities
{
	public class StudentEmployment : System.IComparable<StudentEmployment>, EntityDataSetMapper.IGetAttributes
	{
		private const string ERROR_MSG_END_DATE = "The end date cannot be before the start date";

		private const InformationDomainEnum _infoDomain = InformationDomainEnum.INF_STUDENT_EMPLOYMENT;

		public string ValidationFailureDescription { get; private set; }

		/// <summary>
		/// The allowed employment types come from LookupCache.GetP16EmploymentTypes.
		/// </summary>
		public EntityAttribute P16EmploymentTypeAttribute = new EntityAttribute(InformationDomainEnum.INF_STUDENT_PERSONAL_ASSIGN, new AbstractCollectionReference(LookupCache.GetP16EmploymentTypes));
		public readonly IntegerAttribute IdAttribute = new IntegerAttribute(InformationDomainEnum.INF_STUDENT_EMPLOYMENT);
		public readonly DateAttribute StartDateAttribute = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.INF_STUDENT_EMPLOYMENT);
		public readonly DateAttribute EndDateAttribute = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.INF_STUDENT_EMPLOYMENT);
		public readonly IntegerAttribute HoursAttribute = new IntegerAttribute(0, 99);
		public readonly StringAttribute NotesAttribute = new StringAttribute(0, 1024);

		public StudentEmployment()
		{
			P16EmploymentTypeAttribute.Description = "Employment Type";
			StartDateAttribute.Description = "Start Date";
			EndDateAttribute.Description = "End Date";
			HoursAttribute.Description = "Hours/Week";
			NotesAttribute.Description = "Notes";

			StartDateAttribute.Required = true;
			EndDateAttribute.ValidationDelegate += new Valid(validateEndDate);
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so descriptions, the required flag and
		/// the end-date delegate are in place before any column is bound.
		/// </summary>
		public StudentEmployment(DataRow row) : this()
		{
			SqlBinding.BindAttribute(row, "stud_employment_id", IdAttribute);
			SqlBinding.BindAttribute(row, "p16_employment_type", P16EmploymentTypeAttribute);
			SqlBinding.BindAttribute(row, "start_date", StartDateAttribute);
			SqlBinding.BindAttribute(row, "end_date", EndDateAttribute);
			SqlBinding.BindAttribute(row, "hours", HoursAttribute);
			SqlBinding.BindAttribute(row, "notes", NotesAttribute);
		}

		/// <summary>
		/// The order here must match FieldValues index for index, including the id column that
		/// Attributes leaves out.
		/// </summary>
		public static string[] GetFieldNames()
		{
			return new string[] {
				"stud_employment_id",
				"p16_employment_type",
				"start_date",
				"end_date",
				"hours",
				"notes"
			};
		}

		public object[] FieldValues()
		{
			return new object[] {
				IdAttribute,
				P16EmploymentTypeAttribute,
				StartDateAttribute,
				EndDateAttribute,
				HoursAttribute,
				NotesAttribute
			};
		}

		public void CopyFrom(StudentEmployment other)
		{
			IdAttribute.Value = other.IdAttribute.Value;
			P16EmploymentTypeAttribute.Value = other.P16EmploymentTypeAttribute.Value;
			StartDateAttribute.Value = other.StartDateAttribute.Value;
			// Both dates copy their IsNull flag along with Value, so a missing date stays missing
			// in the copy.
			StartDateAttribute.IsNull = other.StartDateAttribute.IsNull;
			EndDateAttribute.Value = other.EndDateAttribute.Value;
			EndDateAttribute.IsNull = other.EndDateAttribute.IsNull;
			HoursAttribute.Value = other.HoursAttribute.Value;
			NotesAttribute.Value = other.NotesAttribute.Value;
		}

		public StudentEmployment Clone()
		{
			// Building through the default constructor gives the clone its own descriptions and
			// its own end-date delegate, which points at the clone's dates rather than this
			// object's.
			StudentEmployment result = new StudentEmployment();
			result.CopyFrom(this);
			return result;
		}

		public void SetReadOnly(bool state)
		{
			P16EmploymentTypeAttribute.ReadOnly = state;
			StartDateAttribute.ReadOnly = state;
			EndDateAttribute.ReadOnly = state;
			HoursAttribute.ReadOnly = state;
			NotesAttribute.ReadOnly = state;
		}

		public bool Valid()
		{
			ValidationFailureDescription = "";
			// Attributes are checked in Attributes order and the id is never checked, so only the
			// first failing attribute's message is kept.
			foreach(AbstractAttribute a in Attributes())
			{
				if(!a.Valid())
				{
					// The attribute's message is used as a format string, with its Description
					// such as "Hours/Week" as the argument.
					ValidationFailureDescription = String.Format(a.ValidationFailureDescription, a.Description);
					return false;
				}
			}
			return true;
		}

		public bool Changed()
		{
			return AbstractAttribute.Changed(this);
		}

		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}

		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}

		public int CompareTo(StudentEmployment other)
		{
			// The other record is compared against this one, so a sort puts the latest start date
			// first.
			return other.StartDateAttribute.Value.CompareTo(StartDateAttribute.Value);
		}

		public AbstractAttribute[] Attributes()
		{
			return new AbstractAttribute[]
			{
				P16EmploymentTypeAttribute,
				StartDateAttribute,
				EndDateAttribute,
				HoursAttribute,
				NotesAttribute
			};
		}

		private bool validateEndDate()
		{
			// Passes when either date is null, and equal dates also pass.
			if(!StartDateAttribute.IsNull && !EndDateAttribute.IsNull && StartDateAttribute.Value > EndDateAttribute.Value)
			{
				EndDateAttribute.ValidationFailureDescription = Cache.UserInterfaceLabel(ERROR_MSG_END_DATE);
				return false;
			}
			return true;
		}
	}
}
