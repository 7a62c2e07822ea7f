using SYMETRO.AttributeCommon;
using SYMETRO.EntityCommon;
using System.Data;


namespace SYMETRO.Entities
{
	/// <summary>
	/// Child protection record consists of a startdate, endDate, LEA and comment
	/// StartDate copes with date approximations.
	/// The end date can not be in the future.
	/// 
	/// </summary>
	public class ChildProtectionRecord : PersonalDatedRecord   
	{
		/// <summary>
		/// A dated child protection entry with an optional comment of up to 1024 characters and a
		/// required local authority.
		/// </summary>
		StringAttribute comment = new StringAttribute(0, 1024, InformationDomainEnum.CHILD_PROTECTION); 
		EntityAttribute lea = new EntityAttribute(InformationDomainEnum.CHILD_PROTECTION); 
  
		public ChildProtectionRecord(int personIdentifier):base(personIdentifier)
		{
			//Should be populated using an override constructor.
			comment.Required = false;
			// The local authority must be set for the record to be valid; the comment may stay
			// empty.
			lea.Required = true;  
			// set the type of binding used for entity to ID
			lea.TypeOfBindingUsedWhenReading =  EntityAttribute.enumEntityAttributeBinding.BIND_TO_ID;
		}

		//Populated by a Standard DataRow
		public ChildProtectionRecord(int personIdentifier,DataRow row):this(personIdentifier)
		{
			Populate(row);
		}

		//Clone      
		public ChildProtectionRecord(int personIdentifier,ChildProtectionRecord valueToClone):base(personIdentifier, valueToClone)
		{
			comment.Required = false;   // should be populated using an override constructor.
			// The clone sets the same requirements and binding again, since the base clone
			// constructor does not set these fields here.
			lea.TypeOfBindingUsedWhenReading =  EntityAttribute.enumEntityAttributeBinding.BIND_TO_ID;
			lea.Required = true;  // should be populated using an override constructor.
		}

		//Populate using a standard row -Overriden as the comment can be null!! 
		public override void Populate(DataRow row)
		{
			base.Populate(row);
			// Named binding lets a null comment column leave the attribute unset instead of
			// failing.
			SqlBinding.BindAttribute(row, "comment", comment); 
			
			// Though LEAtoId and LEAfromId are obtained from lookups, they can be treated like all other information as a read only only
			lea.Value = new LocalAuthority(row);
				

			// Flags are cleared last, so values just loaded from the database do not count as user
			// changes.
			ClearChangeFlags();
		}

		//Properties
		public StringAttribute CommentAttribute
		{ 
			get{ return comment;}
		}
 

		public EntityAttribute LEAAttribute 
		{ 
			get{ return lea;}
		}

		public string Comment
		{ 
			get{ return comment.Value;}
		}
 
		//Procedures and functions	
		private static AbstractCollection getEmptyCollection()
		{ 
			return new AbstractCollection();
		}

		//EtelRE Integration
		public static new string[] GetFieldNames()
		{
            // These names must keep the same order and count as the values from FieldValues.
            return new string[] { "RecordId", "PersonId", "StartDate", "EndDate", "LocalAuthorityId", "Comment" };
		}
 
		public override object[] FieldValues()
		{
			// Expects a local authority to be set; a null value here would throw before the XML is
			// built.
			return new object[] { base.ID, base.PersonId, base.StartDateAttribute, base.EndDateAttribute, lea.Value.ID, comment};
		}

        /// <summary>
        /// Copies dates through the base, then comment and authority, so edits from a working copy
        /// land on this record.
        /// </summary>
        public void ApplyChanges(ChildProtectionRecord record)
        {
            base.ApplyChanges(record);
            comment.Value = record.comment.Value;
            lea.Value = record.lea.Value;
        }
		 
	}
}
