/*
 * Represents one learner support award for a student, with each field held as a public attribute
 * in an AttributesCollection. A row is bound by column name, and GetFieldNames and FieldValues
 * list the same six fields in the same order for the XML save. The code and award date are marked
 * required, and Valid checks that the person and code are present and the award date is valid.
 * Clone builds a fresh instance and fills it through CopyFrom, and change tracking goes through
 * static AbstractAttribute helpers.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for StudentLearnerSupport.
	/// </summary>
	public class StudentLearnerSupport : IValidateable
	{
		private AttributesCollection attributes;
		private	const InformationDomainEnum _infoDomain = InformationDomainEnum.Student;

		public AttributesCollection Attributes { get { return attributes; } }
		public int PersonId { get { return this.PersonIdAttribute.Value; } }
		public DateTime AwardDate { get { return this.AwardDateAttribute.Value; } }
		public string Notes { get { return this.NotesAttribute.Value; } }
		public string AcademicYear { get { return this.AcademicYearAttribute.Value; } }
		public LearnerSupportCode LearnerSupportCode
		{ 
			// An explicit cast, so a value of any other type throws instead of giving null.
			get { return (LearnerSupportCode)this.LearnerSupportCodeAttribute.Value; }
		}
		public IntegerAttribute	 RecordIdAttribute	= new IntegerAttribute(InformationDomainEnum.Student);
		public IntegerAttribute  PersonIdAttribute		= new IntegerAttribute(InformationDomainEnum.Student);

		/// <summary>
		/// Values for the code are resolved against StudentCache.GetLearnerSupportCodes.
		/// </summary>
		public readonly EntityAttribute LearnerSupportCodeAttribute = new EntityAttribute(InformationDomainEnum.Student, new AbstractCollectionReference(StudentCache.GetLearnerSupportCodes));
		public readonly StringAttribute NotesAttribute = new StringAttribute(0, 1024, InformationDomainEnum.Student);
		public readonly DateAttribute AwardDateAttribute = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Student);
		public readonly StringAttribute AcademicYearAttribute = new StringAttribute(0, 10, InformationDomainEnum.Student);

		public StudentLearnerSupport()
		{
			attributes = new AttributesCollection(this);
			
			LearnerSupportCodeAttribute.Required = true; 
			AwardDateAttribute.Required = true;
		}

		/// <summary>
		/// Change flags are not cleared here; StudentLearnerSupports.Populate clears them after
		/// adding each loaded row.
		/// </summary>
		public StudentLearnerSupport(DataRow row) : this()
		{
			SqlBinding.BindAttribute(row, "record_id", this.RecordIdAttribute);
			SqlBinding.BindAttribute(row, "person_id", this.PersonIdAttribute);
			SqlBinding.BindAttribute(row, "learner_support_code_id", this.LearnerSupportCodeAttribute);
			SqlBinding.BindAttribute(row, "award_date", this.AwardDateAttribute);
			SqlBinding.BindAttribute(row, "notes", this.NotesAttribute);
			SqlBinding.BindAttribute(row, "academic_year", this.AcademicYearAttribute);
		}

		/// <summary>
		/// Starts a new record for a person, leaving RecordIdAttribute at its default.
		/// </summary>
		public	StudentLearnerSupport(int personId) : this()
		{
			this.PersonIdAttribute.Value = personId;
		}

		public static string[] GetFieldNames()
		{
			return new string[]{"record_id",
								   "person_id",
								   "learner_support_code_id",
								   "award_date",
								   "notes",
								   "academic_year"};
		}

		/// <summary>
		/// Indexes match GetFieldNames: record_id, person_id, learner_support_code_id, award_date,
		/// notes, academic_year.
		/// </summary>
		public object[] FieldValues()
		{
			return new object[] { RecordIdAttribute,
								   PersonIdAttribute,
								   LearnerSupportCodeAttribute,
								   AwardDateAttribute,
								   NotesAttribute,
								   AcademicYearAttribute};
		}

		/// <summary>
		/// RecordIdAttribute is not copied, so a clone keeps the new instance's default record id;
		/// only the award date copies its IsNull state as well as its value.
		/// </summary>
		public void CopyFrom(StudentLearnerSupport other)
		{
			this.PersonIdAttribute.Value = other.PersonIdAttribute.Value;
			this.LearnerSupportCodeAttribute.Value = other.LearnerSupportCodeAttribute.Value;
			this.AwardDateAttribute.Value = other.AwardDateAttribute.Value;
			this.AwardDateAttribute.IsNull = other.AwardDateAttribute.IsNull;
			this.NotesAttribute.Value = other.NotesAttribute.Value;
			this.AcademicYearAttribute.Value = other.AcademicYearAttribute.Value;
		}

		public StudentLearnerSupport Clone()
		{
			StudentLearnerSupport newStudentLearnerSupport = new StudentLearnerSupport();
			newStudentLearnerSupport.CopyFrom(this);
			return newStudentLearnerSupport;
		}
		#region IValidateable Members
		public bool Valid()
		{
			return !PersonIdAttribute.IsNull && !LearnerSupportCodeAttribute.IsNull && !PersonIdAttribute.IsNull &&
				AwardDateAttribute.Valid();
		}
		#endregion

		public bool Changed() { return AbstractAttribute.Changed(this); }
		public void ClearChangeFlags() { AbstractAttribute.ClearChangeFlags(this); }
		public void UndoChanges() { AbstractAttribute.UndoChanges(this); }
	}
}
