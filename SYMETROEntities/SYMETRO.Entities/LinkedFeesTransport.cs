/*
 * Entity for one fees transport link: a transport type, a start and end date and comments, each
 * held in a change-tracking attribute. Every constructor runs initialiseAttributes first, which
 * builds the AttributesCollection that Assign relies on and wires the date checks, and ends by
 * clearing change flags. Populate reads a DataRow, Valid runs all attribute checks, and
 * GenerateFeesTransportDataInXML appends one row in the column order given by
 * GetTransportColumnNamesForXML.
 */
namespace SYMETRO.Entities
{
	using System;
	using System.Data;

	using System.Xml.Schema;

	/// <summary>
	/// Entity class for the table fees_transport_link.
	/// </summary>
	public class LinkedFeesTransport : IIDEntity
	{
		#region Constructors
		public LinkedFeesTransport()
		{
			this.initialiseAttributes();
			this.ClearChangeFlags();
		}

		public LinkedFeesTransport(int personId)
		{
			this.initialiseAttributes();
			this.ClearChangeFlags();
		}

		public LinkedFeesTransport(DataRow row)
		{
			this.initialiseAttributes();
			// Populate runs before ClearChangeFlags, so the values read from the row are not
			// reported as edits.
			this.Populate(row);
			this.ClearChangeFlags();
		}

		public LinkedFeesTransport(LinkedFeesTransport copyThis)
		{
			this.initialiseAttributes();
			// Assign needs this.Attributes, so initialiseAttributes has to run before it.
			this.Assign(copyThis);	
			this.ClearChangeFlags();
		}
		#endregion

		#region Public fields
		public EntityLoadLevelEnum LoadLevel;
		public ValidationErrors ValidationErrors = new ValidationErrors();
		#endregion

		#region Private fields
		/// <summary>
		/// Built in initialiseAttributes over this object; Assign clones values through it.
		/// </summary>
		protected AttributesCollection attributes;
		
		// attributes
		protected IntegerAttribute feesTransportLinkId = new IntegerAttribute(InformationDomainEnum.StudentId);
		protected EntityAttribute feesTransportsType = new EntityAttribute(InformationDomainEnum.StudentId, new AbstractCollectionReference(LookupCache.GetTransportTypes));
		protected DateAttribute startDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.StudentId);
		protected DateAttribute endDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.StudentId);
		protected StringAttribute comments = new StringAttribute(0, 200, InformationDomainEnum.StudentId);
		#endregion

		#region Properties
			
		public IntegerAttribute FeesTransportLinkIdAttribute
		{
			get{return feesTransportLinkId;}
		}
		public EntityAttribute FeesTransportsTypeAttribute
		{
			get{return feesTransportsType;}
		}
		public DateAttribute StartDateAttribute
		{
			get{return startDate;}
		}
		public DateAttribute EndDateAttribute
		{
			get{return endDate;}
		}
		public StringAttribute CommentsAttribute
		{
			get{return comments;}
		}
		public AttributesCollection Attributes
		{
			get{return attributes;}
		}
	
		public int FeesTransportLinkId
		{
			get{return feesTransportLinkId.Value;}
			set{feesTransportLinkId.Value = value;}
		}

		public FeesTransportType FeesTransportType
		{
			get { return this.feesTransportsType.Value as FeesTransportType; }
			set { this.feesTransportsType.Value = value; }
		}
		public DateTime StartDate
		{
			get{return startDate.Value;}
			set{startDate.Value = value;}
		}
		public DateTime EndDate
		{
			get{return endDate.Value;}
			set{endDate.Value = value;}
		}
		public string Comments
		{
			get{return comments.Value;}
			set{comments.Value = value;}
		}
	
		#endregion
	
		#region Methods


		private void initialiseAttributes()
		{
			this.attributes = new AttributesCollection(this);

			// Type and start date are required; end date and comments are not marked required
			// here.
			feesTransportsType.Required = true;
			startDate.Required = true;

			// Both dates get a cross-check against each other, so a bad pair fails both
			// attributes.
			startDate.ValidationDelegate += new Valid(validateStartDate);
			endDate.ValidationDelegate += new Valid(validateEndDate);

		}
		
		private bool validateStartDate()
		{
			bool isValid = true;
			// A null start, or a null end, passes; only a start later than the end fails, so equal
			// dates are valid. A start one day after the end sets the failure description and
			// returns false.
			if (startDate.IsNull) return isValid;
			if(!endDate.IsNull && (this.StartDate > this.EndDate))
			{
				// The message text is the key looked up through Cache.UserInterfaceLabel.
				startDate.ValidationFailureDescription = Cache.UserInterfaceLabel(START_DATE_ERR_MESSAGE);
				isValid = false;
			}
			
			return isValid;
		}
		
		private bool validateEndDate()
		{
			bool isValid = true;

			// Mirror of validateStartDate, so the same bad pair also flags the end date.
			if(endDate.IsNull) return isValid;

			if(!startDate.IsNull && (this.StartDate > this.EndDate))
			{
				endDate.ValidationFailureDescription = Cache.UserInterfaceLabel(END_DATE_ERR_MESSAGE);
				isValid = false;
			}
			return isValid;
		}		
		
		public void Populate(DataRow row)
		{
			SqlBinding.BindAttribute(row, "fees_transport_link_id", this.FeesTransportLinkIdAttribute);
			SqlBinding.BindAttribute(row, "fees_transport_id", this.FeesTransportsTypeAttribute);
			SqlBinding.BindAttribute(row, "start_date", this.StartDateAttribute);
			SqlBinding.BindAttribute(row, "end_date", this.EndDateAttribute);
			SqlBinding.BindAttribute(row, "comments", this.CommentsAttribute);

			this.LoadLevel = EntityLoadLevelEnum.Basic;
		}

		// Validation, Validation Errors
		public bool Valid()
		{
			bool result = true;

			this.ValidationErrors.Clear();
			// AbstractAttribute.Valid is handed the just-cleared ValidationErrors, so failures
			// from an earlier call are not kept.
			result = AbstractAttribute.Valid(this, this.ValidationErrors) && result;

			return result;
		}

		// Changed
		public bool Changed()
		{
			bool result = false;		
			
			result = AbstractAttribute.Changed(this) || result;

			return result;
		}

		// UndoChanges
		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}

		// ClearChangeFlags
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}

		// Assign
		public void Assign(LinkedFeesTransport copyThis)
		{
			// Copies every attribute value from the source through its AttributesCollection, plus
			// LoadLevel; ValidationErrors are not copied.
			this.Attributes.CloneValues(copyThis.Attributes);
			this.LoadLevel = copyThis.LoadLevel;
		}
	
		public string Description
		{
			get
			{
				// Null when no transport type is set, else the type's description.
				if(!this.feesTransportsType.IsNull)
				{
					return this.FeesTransportType.Description;
				}
				else
				{
					return default(string);
				}
			}
		}

	
		#region IIDEntity Members
		public int ID
		{
			// ID is the same value as FeesTransportLinkId.
			get{return this.FeesTransportLinkId;}
			set{this.FeesTransportLinkId = value;}
		}
		#endregion

		#region Import

		public void GenerateFeesTransportDataInXML(DatabaseXMLParameter xmlParameter, bool deleted)
		{
			// Both branches append the same five attributes; only the last value differs, "F" when
			// deleted is false and "T" when true, filling the deleted column.
			if(!deleted)
			{
				xmlParameter.AppendData(this.FeesTransportLinkIdAttribute,
					this.FeesTransportsTypeAttribute,	
					this.StartDateAttribute,
					this.EndDateAttribute,
					this.CommentsAttribute,
					"F");
			}
			else
			{
				xmlParameter.AppendData(this.FeesTransportLinkIdAttribute,
					this.FeesTransportsTypeAttribute,	
					this.StartDateAttribute,
					this.EndDateAttribute,
					this.CommentsAttribute,
					"T");
			}
		}

		/// <summary>
		/// Returns Column names for XML values
		/// </summary>
		public static string[] GetTransportColumnNamesForXML()
		{
			// Order must match the AppendData arguments in GenerateFeesTransportDataInXML, with
			// deleted last.
			return new string [] {"feesTransportLinkId", "feesTransportId", "startDate", "endDate", "comments", "deleted"};
		}
		#endregion
	
		/// <summary>
		/// Start date can be null - end date needn't be null - start date must come before end date
		/// </summary>
		private static string START_DATE_ERR_MESSAGE = "Start date should be before end date";

		/// <summary>
		/// End date can be null - start date needn't be null - end date must come after start date
		/// </summary>
		private static string END_DATE_ERR_MESSAGE = "End date should be later than start date";

		#endregion
	}
}
