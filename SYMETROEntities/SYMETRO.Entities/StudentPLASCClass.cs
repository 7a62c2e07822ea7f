using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary of a student's information.
	/// </summary>
	public class StudentPLASCClass : StudentSummary
	{
		/// <summary>
		/// Built in the parameterless constructor, which the row constructor chains to, so
		/// UndoChanges always has a collection to iterate.
		/// </summary>
		private AttributesCollection attributes;

		public ValidationErrors Errors
		{
			get {return errors;}
		}
		private ValidationErrors errors = new ValidationErrors();

		// the required data items not included in the parent class
		private DateAttribute dob = new DateAttribute(InformationDomainEnum.None);
		/// <summary>
		/// Both class types take their allowed values from StudentCache.GetPLASCClassTypes.
		/// </summary>
		private EntityAttribute classType = new EntityAttribute(InformationDomainEnum.CEStatutory, new AbstractCollectionReference(StudentCache.GetPLASCClassTypes));
		private EntityAttribute prevTermClassType = new EntityAttribute(InformationDomainEnum.CEStatutory, new AbstractCollectionReference(StudentCache.GetPLASCClassTypes));

		public StudentPLASCClass() : base()
		{
			attributes = new AttributesCollection(this);
		}

		public StudentPLASCClass(System.Data.DataRow row) : this()
		{
			// The base fields are populated before the extra columns are bound; ClearChangeFlags
			// afterwards resets everything.
			this.Populate(row);
			SqlBinding.BindAttribute(row, "dob", dob);
			SqlBinding.BindAttribute(row, "class_type_id", classType);
			SqlBinding.BindAttribute(row, "prev_term_class_type_id", prevTermClassType);
			ClearChangeFlags();	
		}

		/// <summary>
		/// Returns the DOB attribute.
		/// </summary>
		public DateAttribute DOBAttribute
		{
			get {return this.dob;}
		}

		/// <summary>
		/// Returns this class type attribute.
		/// </summary>
		public EntityAttribute ClassTypeAttribute
		{
			get {return this.classType;}
		}

		/// <summary>
		/// returns the previous classtype attribute
		/// </summary>
		public EntityAttribute PrevTermClassTypeAttribute
		{
			get {return this.prevTermClassType;}
		}

		/// <summary>
		/// returns the studentversion dob attribute
		/// </summary>
		public DateTime DOB
		{
			// The time part is removed so DOB always falls at midnight.
			get {return this.dob.Value.Date;}
		}

		/// <summary>
		/// Returns the student's class.
		/// </summary>
		public StudentPLASCClassType ClassType
		{
			// Returns null when the stored value is not a StudentPLASCClassType.
			get{return this.classType.Value as StudentPLASCClassType;}
			set{this.classType.Value = value;}
		}

		/// <summary>
		/// Returns the previous term class
		/// </summary>
		public StudentPLASCClassType PrevTermClassType
		{
			get{return this.prevTermClassType.Value as StudentPLASCClassType;}
			set{this.prevTermClassType.Value = value;}
		}

		public override void ClearChangeFlags()
		{
			base.ClearChangeFlags ();

			// The dob flag is not cleared here, only the two class types.
			classType.ClearChangeFlag ();
			prevTermClassType.ClearChangeFlag ();
		}

		public override void UndoChanges()
		{
			foreach(AbstractAttribute attibute in attributes)
			{
				attibute.UndoChanges();
			}
		}

		public override bool Changed()
		{
			return AbstractAttribute.Changed(this);
		}

		/// <summary>
		/// Convenience method over Valid(ValidationErrors) when interim errors are of no interest.
		/// </summary>
		/// <returns>True if all AbstractAttributes are valid</returns>
		public override bool Valid()
		{
			// Errors accumulate in the shared errors list exposed through Errors.
			return AbstractAttribute.Valid(this, errors);
		}

		#region Save xml generation
		public void GenerateSaveXML(DatabaseXMLParameter xmlParam)
		{
			// Order must match GetSaveColumnNames: the person ID, then the class type.
			xmlParam.AppendData(this.personID, this.classType);
		}
		/// <summary>
		/// Get column names for save script generation
		/// </summary>
		/// <returns></returns>
		public static string[] GetSaveColumnNames()
		{
			return new string[] {"personId", "classTypeId"};
		}
		#endregion
	}
}
