/*
 * Holds one related student's details as typed attribute objects, filled either from constructor
 * arguments or from a DataRow whose columns are bound by name. Each plain property reads and
 * writes the Value of its backing attribute, so both fill paths and later edits share the same
 * storage. The IIDEntity members expose the student ID and surname to code that handles entities
 * through that interface.
 */
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Student relationship
	/// </summary>
	public class StudentRelationship : IIDEntity
	{
		/// <summary>
		/// Starts with a student ID of 0 and an applicant flag of "F"; the other attributes keep
		/// whatever their own field initialisers give them.
		/// </summary>
		public StudentRelationship()
		{
			this.studentID.Value = 0;
			this.isApplicant.Value = "F";
		}

		public StudentRelationship(int id,
					string surname,
					string forename,
					string midname,
					string reg, string year, string relationship,
					string gender, string isApplicant)
		{
			this.studentID.Value = id;
			this.surname.Value = surname;
			this.forename.Value = forename;
			this.regGroup.Value = reg;
			this.yearGroup.Value = year;
			this.gender.Value = gender;
			this.isApplicant.Value = isApplicant;
		}

		public StudentRelationship(DataRow row)
		{
			// Fills every attribute through Populate; because it is virtual, a subclass override
			// is what runs here, during construction.
			Populate(row);
		}

		public virtual void Populate(DataRow row)
		{
			// Each binding maps one column name to one attribute, e.g. the "year" column fills
			// YearGroupAttribute and "regGroup" fills RegGroupAttribute.
			SqlBinding.BindAttribute(row, "student_id", this.StudentIDAttribute);
			SqlBinding.BindAttribute(row, "surname", this.SurnameAttribute);
			SqlBinding.BindAttribute(row, "forename", this.ForenameAttribute);
			SqlBinding.BindAttribute(row, "regGroup", this.RegGroupAttribute);
			SqlBinding.BindAttribute(row, "year", this.YearGroupAttribute);
			SqlBinding.BindAttribute(row, "gender", this.GenderAttribute);
			SqlBinding.BindAttribute(row, "is_applicant", this.IsApplicantAttribute);
		}

		/// <summary>
		/// Starts as Unchanged, and nothing in this class changes it, so only callers set the
		/// relationship's state.
		/// </summary>
		private StudentRelationshipStatus status = StudentRelationshipStatus.Unchanged;
		public StudentRelationshipStatus Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		protected IntegerAttribute studentID = new IntegerAttribute(InformationDomainEnum.PersonId);
		public IntegerAttribute StudentIDAttribute
		{
			get
			{
				return this.studentID;
			}
		}

		protected StringAttribute surname = new StringAttribute(1, 60, InformationDomainEnum.PersonName);
		public StringAttribute SurnameAttribute
		{
			get
			{
				return surname;
			}
		}

		protected StringAttribute forename = new StringAttribute(1, 60, InformationDomainEnum.PersonName);
		public StringAttribute ForenameAttribute
		{
			get
			{
				return forename;
			}
		}

		protected StringAttribute regGroup = new StringAttribute(0, 12, InformationDomainEnum.PersonName);
		public StringAttribute RegGroupAttribute
		{
			get
			{
				return regGroup;
			}
		}

		protected StringAttribute yearGroup = new StringAttribute(0, 12, InformationDomainEnum.PersonName);
		public StringAttribute YearGroupAttribute
		{
			get
			{
				return yearGroup;
			}
		}

		protected StringAttribute gender = new StringAttribute(1, 1, InformationDomainEnum.PersonName);
		public StringAttribute GenderAttribute
		{
			get
			{
				return gender;
			}
		}

		protected StringAttribute isApplicant = new StringAttribute(1, 1, InformationDomainEnum.PersonId);
		public StringAttribute IsApplicantAttribute
		{
			get
			{
				return this.isApplicant;
			}
		}

		/// <summary>
		/// Shares storage with StudentIDAttribute, so setting ID also changes that attribute's
		/// Value.
		/// </summary>
		public int ID
		{
			get
			{
				return studentID.Value;
			}
			set
			{
				studentID.Value = value;
			}
		}

		public string Surname
		{
			get
			{
				return surname.Value;
			}
			set
			{
				surname.Value = value;
			}
		}

		public string Forename
		{
			get
			{
				return forename.Value;
			}
			set
			{
				forename.Value = value;
			}
		}

		public string RegGroup
		{
			get
			{
				return regGroup.Value;
			}
			set
			{
				regGroup.Value = value;
			}
		}

		public string YearGroup
		{
			get
			{
				return yearGroup.Value;
			}
			set
			{
				yearGroup.Value = value;
			}
		}

		public string Gender
		{
			get
			{
				return gender.Value;
			}
			set
			{
				gender.Value = value;
			}
		}

		public string IsApplicant
		{
			get
			{
				return this.isApplicant.Value;
			}
			set
			{
				this.isApplicant.Value = value;
			}
		}

		/// <summary>
		/// Repeats the same mapping so code holding only the interface reads and writes the same
		/// student ID.
		/// </summary>
		int IIDEntity.ID
		{
			get
			{
				return studentID.Value;
			}
			set
			{
				studentID.Value = value;
			}
		}

		/// <summary>
		/// Interface callers get the surname alone as the description; the forename is not part of
		/// it.
		/// </summary>
		string IIDEntity.Description
		{
			get
			{
				return this.surname.Value;
			}
		}
	}
}
