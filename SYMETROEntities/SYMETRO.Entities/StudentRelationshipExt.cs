using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{

	/// Base class for individual rows in StudentRelationships
	public class StudentRelationshipExt : StudentRelationship
	{
		private StudentSummary student = new StudentSummary();
		
		public ValidationErrors ValidationErrors = new ValidationErrors();

		// information holders
		private IntegerAttribute relationID = new IntegerAttribute(0, InformationDomainEnum.PersonData);
		private BoolAttribute parentalResponsibility = new BoolAttribute(InformationDomainEnum.StudentContacts);
		private IntegerAttribute priority = new IntegerAttribute(1, 10, InformationDomainEnum.StudentContacts);
		private BoolAttribute correspondence = new BoolAttribute(InformationDomainEnum.StudentContacts);
		private BoolAttribute pupilReport = new BoolAttribute(InformationDomainEnum.StudentContacts);
		private EntityAttribute contactStatus = new EntityAttribute(InformationDomainEnum.StudentContacts, new AbstractCollectionReference(ContactCache.GetContactStatuses));
		private BoolAttribute copyBills = new BoolAttribute(InformationDomainEnum.StudentContacts);
		private IntegerAttribute personID = new IntegerAttribute(InformationDomainEnum.PersonData);
		private EntityAttribute relationType = new EntityAttribute(InformationDomainEnum.StudentContacts,new AbstractCollectionReference(LookupCache.GetRelationTypes), true);
		protected BoolAttribute legalOrder = new BoolAttribute(InformationDomainEnum.StudentContacts);
		protected EntityAttribute contactPrioritySource = new EntityAttribute(InformationDomainEnum.StudentDetails, new AbstractCollectionReference(LookupCache.GetContactPrioritySources));
		protected BoolAttribute electronicCommunication = new BoolAttribute(InformationDomainEnum.StudentContacts);

		// Electronic bill attributes.

		private BoolAttribute emailBills = new BoolAttribute(InformationDomainEnum.StudentContacts);
		private BoolAttribute billPayer = new BoolAttribute(InformationDomainEnum.StudentContacts); 


		/*Constructor*/
		
		/// <param name="row">A DataRow from a database query to the view symetro_relationship_ext</param>
		public StudentRelationshipExt(DataRow row) 
		{
			Populate(row);
		}

		/*Constructor*/
		
		/// Used when adding a new record directly, rather than from a database query
		public StudentRelationshipExt(int personID) : base()
		{ 
			// -1 marks a relationship not yet tied to a stored student; the real student key
			// travels in Student.PersonIDAttribute, which is what the save data sends.
			studentID.Value = -1;
			this.personID.Value = personID;
			priority.Required = true;
			relationType.Required = true;
			// A new contact link is created for an enrolled pupil, not an applicant, so the flag
			// starts as "F".
			isApplicant.Value = "F";
		}

		

		//used in creation of the duplicate of a student Relation for the TabNavigation
		public StudentRelationshipExt(StudentRelationshipExt studentRelationshipExt):this(-1)
		{
			// The chained constructor sets Required on priority and relation type before Assign
			// overwrites priority's Required with the source's value; relation type keeps Required
			// = true whatever the source had.
			this.Assign(studentRelationshipExt);
		}

		#region override methods in StudentRelationship

		/*Populate()*/
		
		//<param name="row">a DataRow containing a database query to view symetro_relationship_ext</param>
		public override void Populate(DataRow dataRow)
		{
			base.Populate(dataRow);
			SqlBinding.BindAttribute(dataRow, "status_id", contactStatus);
			SqlBinding.BindAttribute(dataRow, "correspondence", correspondence);
			SqlBinding.BindAttribute(dataRow, "parental_responsibility", parentalResponsibility);
			SqlBinding.BindAttribute(dataRow, "priority", priority);
			SqlBinding.BindAttribute(dataRow, "pupil_report", pupilReport);
			SqlBinding.BindAttribute(dataRow, "legal_order", legalOrder);
			SqlBinding.BindAttribute(dataRow, "person_id", personID);
			SqlBinding.BindAttribute(dataRow, "relation_type_id", relationType);
			SqlBinding.BindAttribute(dataRow, "relation_id", this.relationID);
			SqlBinding.BindAttribute(dataRow, "contact_priority_source_id", contactPrioritySource);
			SqlBinding.BindAttribute(dataRow, "electronic_communication", electronicCommunication);

			SqlBinding.BindAttribute(dataRow, "bill_payer", billPayer);
			SqlBinding.BindAttribute(dataRow, "copy_bills", copyBills);
			SqlBinding.BindAttribute(dataRow, "email_bill", emailBills);
			// A row already marked as bill payer is loaded read-only, so the flag can be set here
			// but not cleared through this object; a row loaded without it stays editable.
			billPayer.ReadOnly = billPayer.Value;	
			
			student = new StudentSummary(dataRow);
			// The student summary is rebuilt from the same row, then given the student_id column
			// as its key; a DBNull in that column throws an InvalidCastException here.
			student.PersonIDAttribute.Value = (int) dataRow["student_id"];
			// Priority is mandatory only when the loaded row already had one, so rows saved
			// without a priority still pass validation.
			priority.Required = ! priority.IsNull;

		}

	
		/// <summary>
		/// Copies field by field rather than by reference so the copy can be edited and discarded
		/// without touching the source; the StudentSummary itself is shared, not copied.
		/// </summary>
		public virtual void Assign(StudentRelationshipExt studentRelationshipExt)
		{
			relationID.Value = studentRelationshipExt.relationID.Value;
			studentID.Value = studentRelationshipExt.studentID.Value;
			personID.Value = studentRelationshipExt.personID.Value;
			relationType.Value = studentRelationshipExt.relationType.Value;
			priority.Value = studentRelationshipExt.priority.Value;
			priority.IsNull = studentRelationshipExt.priority.IsNull;
			priority.Required = studentRelationshipExt.priority.Required;
			legalOrder.Value = studentRelationshipExt.legalOrder.Value;
			parentalResponsibility.Value = studentRelationshipExt.parentalResponsibility.Value;
			pupilReport.Value = studentRelationshipExt.pupilReport.Value;
			contactStatus.Value = studentRelationshipExt.contactStatus.Value;
			correspondence.Value = studentRelationshipExt.correspondence.Value;
			surname.Value = studentRelationshipExt.surname.Value;
			forename.Value = studentRelationshipExt.forename.Value;
			gender.Value = studentRelationshipExt.gender.Value;
			isApplicant.Value = studentRelationshipExt.isApplicant.Value;
			regGroup.Value = studentRelationshipExt.regGroup.Value;
			yearGroup.Value = studentRelationshipExt.yearGroup.Value;
			billPayer.Value = studentRelationshipExt.billPayer.Value;
            billPayer.ReadOnly = studentRelationshipExt.billPayer.ReadOnly;
			copyBills.Value	= studentRelationshipExt.copyBills.Value;
			emailBills.Value = studentRelationshipExt.emailBills.Value;
			contactPrioritySource.Value = studentRelationshipExt.contactPrioritySource.Value;
			electronicCommunication.Value = studentRelationshipExt.electronicCommunication.Value;

			// Required as a clone is actually a clone of a clone
			this.Student = studentRelationshipExt.Student;

			// Status is copied last so the values set above do not leave the copy looking changed
			// when the source was unchanged.
			Status = studentRelationshipExt.Status;
		}
		#endregion // public members and methods


		#region properties

		public IntegerAttribute RelationIDAttribute{get{return relationID;}}
		public BoolAttribute ParentalResponsibilityAttribute{get{return parentalResponsibility;}}
		public IntegerAttribute PriorityAttribute{get{return priority;}}
		public BoolAttribute CorrespondenceAttribute{get{return correspondence;}}
		public BoolAttribute PupilReportAttribute{get{return pupilReport;}}
		public EntityAttribute StatusAttribute{get{return contactStatus;}}
		public BoolAttribute CopyBillsAttribute{get{return copyBills;}}
		public IntegerAttribute PersonIDAttribute{get {return personID;}}
		public EntityAttribute RelationTypeAttribute{get{return relationType;}}
		public BoolAttribute LegalOrderAttribute{get {return legalOrder;}}
		public BoolAttribute ElectronicCommunicationAttribute{get {return electronicCommunication;}}
		public EntityAttribute ContactPrioritySourceAttribute{get{return contactPrioritySource;}}
		public BoolAttribute EmailBillsAttribute{get{return emailBills;}}
		public BoolAttribute BillPayerAttribute{get{return billPayer;}}

		public int RelationID{get{return relationID.Value;}}
		public bool ParentalResponsibility
		{
			get{return this.parentalResponsibility.Value;}
			set{this.parentalResponsibility.Value = value;}
		}
		public int Priority
		{
			get{return this.priority.Value;}
			set{this.priority.Value = value;}
		}
		public bool Correspondence
		{
			get{return this.correspondence.Value;}
			set{this.correspondence.Value = value;}
		}
		public bool PupilReport
		{
			get{return this.pupilReport.Value;}
			set{this.pupilReport.Value = value;}
		}
		public ContactStatus ContactStatus
		{
			get{return this.contactStatus.Value as ContactStatus;}
			set{this.contactStatus.Value = value;}
		}
		public bool CopyBills
		{
			get{return this.copyBills.Value;}
			set{copyBills.Value = value;}
		}
		public int PersonID{get{return personID.Value;}}
		public RelationType RelationType
		{
			get{return this.relationType.Value as RelationType;}
			set{this.relationType.Value = value;}
		}
		public bool LegalOrder
		{
			get{return this.legalOrder.Value;}
			set{this.legalOrder.Value = value;}
		}

		public StudentSummary Student
		{
			get{return this.student;}
			set{this.student = value;}
		}
		public bool ElectronicCommunication
		{ 
			get{ return this.electronicCommunication.Value; }
			set{ this.electronicCommunication.Value = value; }
		}
		public ContactPrioritySource ContactPrioritySource
		{
			get{return this.contactPrioritySource.Value as ContactPrioritySource;}
			set{this.contactPrioritySource.Value = value;}
		}
		public bool EmailBills
		{
			get{return emailBills.Value;}
			set{emailBills.Value = value;}
		}
		public bool BillPayer
		{ 
			get{ return this.billPayer.Value; }
			set{ this.billPayer.Value = value; }
		} 
 	
		#endregion

		#region builder for saving xml

		/*BuildStudentRelationshipExtSaveXML()*/

		//<param name="xmlParameter">An object to append all the data to that is to be saved to the database</param>
		
		//builds up the xml to save the change/s to StudentRelationship
		public void BuildStudentRelationshipExtSaveXML(DatabaseXMLParameter xmlParameter)
		{
			// Unchanged rows add nothing, so a save holds only inserts, updates and deletes.
			if (Status == StudentRelationshipStatus.Unchanged )
			{
				return;
			}
			// Slot positions must match GetSaveXMLColumnNames one for one: 16 slots, 0 to 15, with
			// IsApplicant at 13 and Status at 15.
			Object[] data = new Object[16];
			data[0] = RelationIDAttribute;
			data[1] = student.PersonIDAttribute;
			data[2] = personID;
			// IsApplicant is sent even for deletions, together with the three keys in slots 0 to
			// 2.
			data[13] = isApplicant;
			// a deleted relationship only needs its keys
			if (Status != StudentRelationshipStatus.Deleted)
			{
				data[3] = correspondence;
				data[4] = parentalResponsibility;
				data[5] = relationType;
				data[6] = priority;
				data[7] = pupilReport;
				data[8] = legalOrder;
				data[9] = contactStatus;
				data[10] = copyBills;
				data[11] = emailBills;
				data[12] = contactPrioritySource;
				data[14] = electronicCommunication;
			}
			// Status travels as its integer value and tells the stored procedure whether to
			// insert, update or delete the row.
			data[15] = (int) Status;
			//appends the data to the xmlParameter
			xmlParameter.AppendData(data);
		}

		//builds up the the columnnames to save the change/s to StudentRelationship
		public static string[] GetSaveXMLColumnNames()
		{			
			// Changing the order or count here means changing the data array in
			// BuildStudentRelationshipExtSaveXML in step.
			return new string[]{"RelationId", "StudentId", "ContactId", "Correspondence", "ParentalResponsibility", "RelationTypeId",
								   "Priority", "PupilReport", "LegalOrder", "ContactStatus", "CopyBills", "EmailBills", "ContactPrioritySource", "IsApplicant", "ElectronicCommunication", "Status"};											
		}
		#endregion
	
		#region validation
		public virtual bool Valid()
		{
			// Errors from an earlier run are cleared so they are not reported twice.
			this.ValidationErrors.Clear();
			bool valid = true;
			valid = AbstractAttribute.Valid(this, this.ValidationErrors) && valid;
			return valid;
		}
		#endregion		
	}
	
	
	
	/// Base class for a collection of StudentRelationship objects
	public class StudentRelationships : ListAttribute
	{
		// a collection of StudentRelationshipExt objects added to a StudentRelationship Object.
		/// <returns>An ArrayList of StudentRelationshipExt items</returns>
		override protected IList createEmptyList()
		{
			return new ArrayList();
		}
		
		public ValidationErrors ValidationErrors = new ValidationErrors();

		/*Constructor*/
		public StudentRelationships() : base(InformationDomainEnum.StudentContacts)
		{}

		/*Constructor*/
		
		///<param name="table">A DataTable from a database query to the view symetro_relationship_ext</param>
		public StudentRelationships(DataTable table):base(InformationDomainEnum.StudentContacts)
		{
			Populate(table);
		}

		/*Constructor*/
		
		/// <param name="type">An enumerated type which indicates which type of relationship to create</param>
		public StudentRelationships(DataTable table, StudentRelationshipType type):base(InformationDomainEnum.StudentContacts)
		{
			Populate(table, type);
		}

		#region populate collections
		public void Populate(DataTable table)
		{
			foreach(DataRow row in table.Rows)
			{
				Add(row); 
			}
		}

		public void Populate(DataTable table, StudentRelationshipType type)
		{
			foreach(DataRow row in table.Rows)
			{
				Add(row, type); 
			}
		}
		#endregion

		#region adding and removing student relationships
		public void Add(StudentRelationship relation)
		{
			Value.Add(relation);
		}

		///<param name="relation">A DataRow containing a database query of view symetro_relationship_ext</param>
		public void Add(DataRow relation)
		{
			Value.Add(new StudentRelationshipExt(relation));
		}
		
		///<param name="datarow">A DataRow containing either a database query of symetro_relationship or symetro_relationship_ext</param>
		///<param name="type">An enumerated type which indicates the type of StudentRelationship to add to the ArrayList</param>
		public void Add(DataRow datarow, StudentRelationshipType type)
		{
			if(type==StudentRelationshipType.Base)
				Value.Add(new StudentRelationship(datarow));
			else
				Value.Add(new StudentRelationshipExt(datarow));
		}

		public void Remove(StudentRelationshipExt studentRelationshipExt)
		{
			Value.Remove(studentRelationshipExt);
		}

		public int UndeletedCount
		{
			get
			{
				int count = 0;
				foreach(object member in Value)
				{
					// Deleted rows stay in the list until saved, so they are left out of this
					// count.
					if(((StudentRelationship)member).Status != StudentRelationshipStatus.Deleted)
					{	
						count++;
					}
                }
				return count;
			}
		}
		#endregion
		
		#region status
		/// <summary>
		/// Reports Updated if any row is not Unchanged, including new and deleted rows; an empty
		/// list is Unchanged.
		/// </summary>
		public StudentRelationshipStatus Status
		{
			get
			{
				foreach( StudentRelationship studentRelationship in Value )
				{
					// If the member is not empty and then that member has been changed
					if(StudentRelationshipStatus.Unchanged != studentRelationship.Status )
					{
						return StudentRelationshipStatus.Updated;
					}
				}
				return StudentRelationshipStatus.Unchanged;
			}
		}
		#endregion

		#region builder for saving xml

		//builds up the xml string to save the change/s to the StudentRelationship
		public string GetSaveXMLContent()
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			// Only StudentRelationshipExt members are saved; a base StudentRelationship is passed over.
			foreach(object member in Value)
			{
				StudentRelationshipExt student = member as StudentRelationshipExt;
				if(student!=null && student.Status!=StudentRelationshipStatus.Unchanged)
				{
					student.BuildStudentRelationshipExtSaveXML( xmlParameter );
				}
			} 
			return xmlParameter.XMLContent(StudentRelationshipExt.GetSaveXMLColumnNames());
		}
		#endregion

		#region validation
		public override bool Valid()
		{
			// Per-row checks and the duplicate check run only when the list itself passed its base
			// checks.
			bool valid = base.Valid();
			if(valid)
			{
				this.ValidationErrors.Clear();
				foreach(object member in Value)
				{
					StudentRelationshipExt student = member as StudentRelationshipExt;
					// Members that are no StudentRelationshipExt and deleted rows are skipped, and rows
					// are validated only when the user may update student contacts; otherwise valid
					// keeps its earlier value.
					if(student!=null && student.Status != StudentRelationshipStatus.Deleted && Cache.InformationDomains.UpdatePermitted(InformationDomainEnum.StudentContacts))
					{
						valid = student.Valid();

					}
					// Stops at the first failing row and adds only that row's errors.
					if (!valid)
					{
						this.ValidationErrors += student.ValidationErrors;
                        break;
					}
				}
				//check for duplicates.Begin from i=0.
				for (int i=0;valid&&(i<this.Value.Count);i++)
				{
					StudentRelationship relation=this.Value[i] as StudentRelationship;
					if(relation!=null && relation.Status!=StudentRelationshipStatus.Deleted)

						for (int j=i+1;valid&&(j<this.Value.Count);)
						{
							// Deleted rows are no duplicates; rows compare by their student's key.
							StudentRelationship checkRelation=this.Value[j++] as StudentRelationship;
							if (checkRelation!=null && checkRelation.Status!=StudentRelationshipStatus.Deleted)
								if (StudentKey(relation) == StudentKey(checkRelation))
									{
										valid=false;
										this.ValidationErrors.Add(new ValidationError("Same student is found more than once","ContactRelation",checkRelation));
										// Records the first error message, which may come from an
										// earlier row's errors rather than this duplicate.
										lastValidationError = this.ValidationErrors.Item(0).Message;
										break;
									}
						 }
				}
				
			}
			return valid;
		}

		/// <summary>The student's key: an unsaved relationship's ID is -1, its student travels in Student.</summary>
		private static int StudentKey(StudentRelationship relation)
		{
			StudentRelationshipExt ext = relation as StudentRelationshipExt;
			return ext == null ? relation.ID : ext.Student.PersonID;
		}
		#endregion validation

	}

}
