/*
 * Represents one dated assessment record for a person, with three coded concern values, notes, a
 * school number and an imported flag. Each value is held in an attribute object, all in the
 * domainSE0015 information domain. A record can be built empty, for a person id, or from a DataRow
 * bound by column name. GetFieldNames and FieldValues give index-aligned names and attribute
 * values for the collection's XML output. Change tracking and undo are delegated to
 * AbstractAttribute using this object.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Summary description for ServiceChildernConcern.
    /// </summary>
    public class StudentServiceChildernConcern : IValidateable
    {
        private AttributesCollection attributes;
        /// <summary>
        /// Shared by every attribute below, so all of them fall in the same information domain.
        /// </summary>
        private const InformationDomainEnum _infoDomain = InformationDomainEnum.domainSE0015;

        public AttributesCollection Attributes
        {
            get { return attributes; }
        }

        public int PersonId
        {
            get { return this.PersonIdAttribute.Value; }
        }

        public DateTime AssessmentDate
        {
            get { return this.AssessmentDateAttribute.Value; }
        }

        /// <summary>
        /// This is an explicit cast of the attribute's Value, so a value of another type throws
        /// instead of returning null.
        /// </summary>
        public ServiceChildernConcernCode MovingSchoolCode
        {
            get { return (ServiceChildernConcernCode)this.MovingSchoolCodeAttribute.Value; }
        }

        public ServiceChildernConcernCode DeploymentCode
        {
            get { return (ServiceChildernConcernCode)this.DeploymentCodeAttribute.Value; }
        }

        public ServiceChildernConcernCode SeparationCode
        {
            get { return (ServiceChildernConcernCode)this.SeparationCodeAttribute.Value; }
        }

        public string Notes
        {
            get { return this.NotesAttribute.Value; }
        }

        public string SchoolNumber
        {
            get { return this.SchoolNumberAttribute.Value; }
        }

        public bool Import
        {
            get { return this.Imported.Value; }
        }

        /// <summary>
        /// Not marked Required, and CopyFrom does not copy it, so a copy keeps its own record id.
        /// </summary>
        public IntegerAttribute RecordIdAttribute = new IntegerAttribute(InformationDomainEnum.domainSE0015);
        public IntegerAttribute PersonIdAttribute = new IntegerAttribute(InformationDomainEnum.domainSE0015);

        /// <summary>
        /// Dates outside the Cache.DBMinDate to Cache.DBMaxDate range are handed to the attribute
        /// as its bounds.
        /// </summary>
        public readonly DateAttribute AssessmentDateAttribute = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, _infoDomain);
        /// <summary>
        /// All three code attributes resolve their values against the same
        /// StudentCache.GetServiceChildernConcernCodes list.
        /// </summary>
        public readonly EntityAttribute MovingSchoolCodeAttribute = new EntityAttribute(_infoDomain, new AbstractCollectionReference(StudentCache.GetServiceChildernConcernCodes));
        public readonly EntityAttribute DeploymentCodeAttribute = new EntityAttribute(_infoDomain, new AbstractCollectionReference(StudentCache.GetServiceChildernConcernCodes));
        public readonly EntityAttribute SeparationCodeAttribute = new EntityAttribute(_infoDomain, new AbstractCollectionReference(StudentCache.GetServiceChildernConcernCodes));
        public readonly StringAttribute NotesAttribute = new StringAttribute(0, 500, _infoDomain);
        public readonly StringAttribute SchoolNumberAttribute = new StringAttribute(0, 4, _infoDomain);

        public BoolAttribute Imported = new BoolAttribute(_infoDomain);

        /// <summary>
        /// Field initializers run before this body, so AttributesCollection(this) receives a record
        /// whose attribute fields all exist. Person id and assessment date are the only attributes
        /// made Required.
        /// </summary>
        public StudentServiceChildernConcern()
        {
            attributes = new AttributesCollection(this);

            PersonIdAttribute.Required = true;
            AssessmentDateAttribute.Required = true;
        }

        /// <summary>
        /// The column names bound here are the same names GetFieldNames returns.
        /// </summary>
        public StudentServiceChildernConcern(DataRow row) : this()
        {
            SqlBinding.BindAttribute(row, "record_id", RecordIdAttribute);
            SqlBinding.BindAttribute(row, "person_id", PersonIdAttribute);
            SqlBinding.BindAttribute(row, "assessment_date", AssessmentDateAttribute);
            SqlBinding.BindAttribute(row, "moving_school_concern_id", MovingSchoolCodeAttribute);
            SqlBinding.BindAttribute(row, "deployment_concern_id", DeploymentCodeAttribute);
            SqlBinding.BindAttribute(row, "separation_concern_id", SeparationCodeAttribute);
            SqlBinding.BindAttribute(row, "notes", NotesAttribute);
            SqlBinding.BindAttribute(row, "school_number", SchoolNumberAttribute);
            SqlBinding.BindAttribute(row, "imported", Imported);
        }

        public StudentServiceChildernConcern(int personId) : this()
        {
            this.PersonIdAttribute.Value = personId;
        }

        /// <summary>
        /// The order must match FieldValues entry for entry: nine names for nine attributes.
        /// ToXmlParameter pairs them by position.
        /// </summary>
        public static string[] GetFieldNames()
        {
            return new string[] {
				"record_id",
				"person_id",
				"assessment_date",
				"moving_school_concern_id",
				"deployment_concern_id",
                "separation_concern_id",
				"notes",
                "school_number",
                "imported"};
        }

        /// <summary>
        /// Returns the attribute objects themselves, in the same order as GetFieldNames.
        /// </summary>
        public object[] FieldValues()
        {
            return new object[] {
				RecordIdAttribute,
				PersonIdAttribute,
				AssessmentDateAttribute,
				MovingSchoolCodeAttribute,
				DeploymentCodeAttribute,
                SeparationCodeAttribute,
				NotesAttribute,
                SchoolNumberAttribute,
                Imported
			};
        }

        /// <summary>
        /// Copies every value except RecordIdAttribute. IsNull is copied only for the assessment
        /// date; the other attributes take just their Value.
        /// </summary>
        public void CopyFrom(StudentServiceChildernConcern other)
        {
            this.PersonIdAttribute.Value = other.PersonIdAttribute.Value;
            this.AssessmentDateAttribute.Value = other.AssessmentDateAttribute.Value;
            this.AssessmentDateAttribute.IsNull = other.AssessmentDateAttribute.IsNull;
            this.MovingSchoolCodeAttribute.Value = other.MovingSchoolCodeAttribute.Value;
            this.DeploymentCodeAttribute.Value = other.DeploymentCodeAttribute.Value;
            this.SeparationCodeAttribute.Value = other.SeparationCodeAttribute.Value;
            this.NotesAttribute.Value = other.NotesAttribute.Value;
            this.SchoolNumberAttribute.Value = other.SchoolNumberAttribute.Value;
            this.Imported.Value = other.Imported.Value;
        }

        /// <summary>
        /// The clone comes from the parameterless constructor, so its record id is left at that
        /// constructor's default.
        /// </summary>
        public StudentServiceChildernConcern Clone()
        {
            StudentServiceChildernConcern other = new StudentServiceChildernConcern();
            other.CopyFrom(this);
            return other;
        }

        /// <summary>
        /// Checks only that a person id is present and that the date and the three code attributes
        /// are valid. Notes, school number and imported flag play no part here.
        /// </summary>
        public bool Valid()
        {
            return !this.PersonIdAttribute.IsNull &&
                this.AssessmentDateAttribute.Valid() &&
                this.MovingSchoolCodeAttribute.Valid() &&
                this.DeploymentCodeAttribute.Valid() &&
                this.SeparationCodeAttribute.Valid();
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
    }
}
