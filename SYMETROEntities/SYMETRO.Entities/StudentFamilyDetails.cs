/*
 * Gathers a student's family data: contacts and siblings from tables 1 and 2, salutation,
 * addressee and a mailing flag from the first row of table 0, and the student's address
 * collection. StudentHomeAddressId searches those addresses for today's home address. Validation,
 * undo and flag clearing are delegated to AbstractAttribute helpers, and Changed adds explicit
 * checks on some members.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
    public class StudentFamilyDetails
    {
        /// <summary>
        /// Positions in the DataTableCollection passed to the constructor. Table 0 holds the basic
        /// row.
        /// </summary>
        private const int TABLE_STUD_CONTACTS = 1;
        private const int TABLE_STUD_SIBLINGS = 2;

        protected StudentContacts studentContacts = new StudentContacts();
        protected Siblings siblings = new Siblings();

        protected StringAttribute salutation    = new StringAttribute( 0, 200, InformationDomainEnum.StudentFamilyInformation );
        protected StringAttribute addressee     = new StringAttribute( 0, 200, InformationDomainEnum.StudentFamilyInformation );
        protected BoolAttribute  mailingPoint   = new BoolAttribute( InformationDomainEnum.StudentFamilyInformation );
        /// <summary>
        /// Neither constructor populates this.
        /// </summary>
        protected FamilyLinks familylinks       = new FamilyLinks();

		/// <summary>
		/// Needs at least three tables and at least one row in table 0. Otherwise the indexers
		/// throw before construction completes.
		/// </summary>
		public StudentFamilyDetails( Student student, DataTableCollection tabs ) : base() 	
        {   	
			studentContacts.Populate( tabs[TABLE_STUD_CONTACTS ] );
			siblings.Populate( tabs[TABLE_STUD_SIBLINGS ] );
            Populate( tabs[ 0 ].Rows[ 0 ] );
            StudAddresses = student.StudAddresses;
		}

        public StudentFamilyDetails() : base()
        {   }

        private void Populate( DataRow basicRow )
        {
            SqlBinding.BindAttribute( basicRow, "Salutation", salutation );
            SqlBinding.BindAttribute( basicRow, "Addressee", addressee );
            // The Mail column supplies the mailing-point flag.
            SqlBinding.BindAttribute( basicRow, "Mail", mailingPoint );
        }
		
		// Attribute Properties
		public StringAttribute SalutationAttribute
		{	get{ return salutation; }	}
		public StringAttribute AddresseeAttribute
		{	get{ return addressee; }	}
		public BoolAttribute   MailingPointAttribute
		{	get{ return mailingPoint; }	}
		public StudentContacts StudentContacts
		{	get{ return studentContacts; }	}
		public Siblings Siblings
		{	get{ return siblings; }	}
		public FamilyLinks FamilyLinks
		{   get { return familylinks;   } }

		// Value Properties
		public string Salutation
		{	
			get{ return salutation.Value;	}
			set{ salutation.Value = value;	}
		}

		public string Addressee
		{	
			get{ return addressee.Value;	}
			set{ addressee.Value = value;	}
		}

		public bool MailingPoint
		{	
			get{ return mailingPoint.Value;	}
			set{ mailingPoint.Value = value;	}
		}

        private PersonAddressCollection studAddresses;
        public PersonAddressCollection StudAddresses
        {
            get { return studAddresses; }
            set { studAddresses = value; }
        }

        /// <summary>
        /// Returns the ID of the first address current today whose type code is "H". Returns 0 when
        /// there is no such address or when StudAddresses is null.
        /// </summary>
        public int StudentHomeAddressId
        {
            get
            {
                int address_id = 0;
                if( studAddresses != null )
                {
                    foreach( PersonAddress personAddress in
                                studAddresses.GetCurrentAddresses( System.DateTime.Today ) )
                    {
                        if( personAddress.AddressType.CodeAttribute.Value == "H" )
                        {
                            return personAddress.ID;
                        }
                    }
                }
                return address_id;
            }
        }

        #region IValidateble Members

        public virtual bool Valid( ValidationErrors validationErrors )
        {   return AbstractAttribute.Valid( this, validationErrors );  }

        #endregion

        #region IChangedable Members

        /// <summary>
        /// Combines the AbstractAttribute check with explicit checks of mailingPoint, salutation,
        /// siblings and studentContacts. The || short-circuit stops at the first true.
        /// </summary>
        public virtual bool Changed()
        {
            return AbstractAttribute.Changed( this ) || mailingPoint.Changed() || salutation.Changed()  
                    || siblings.Changed() || studentContacts.Changed();
        }

        #endregion

        #region IUndoable Members

        /// <summary>
        /// Delegates entirely to AbstractAttribute.UndoChanges on this instance.
        /// </summary>
        public virtual void UndoChanges()
        {   AbstractAttribute.UndoChanges( this );   }
        

        #endregion

        #region IClearChangeable Members

        /// <summary>
        /// Delegates entirely to AbstractAttribute.ClearChangeFlags on this instance.
        /// </summary>
        public virtual void ClearChangeFlags()
        {   AbstractAttribute.ClearChangeFlags( this );    }

        #endregion
    }
}
