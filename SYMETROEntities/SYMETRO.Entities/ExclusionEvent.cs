using System.Data;

namespace SYMETRO.Entities
{
	
		/// <summary>
		/// One exclusion instance with its type, description and start and last date/time. It
		/// doubles as an academic year entry when read from StudentCache.AcademicYears.
		/// </summary>
		public class ExclusionEvent : IIDCodeDescriptionEntity
		{
			#region Declarations
			protected AttributesCollection attributes;
			private IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.NotDefined);
			private IntegerAttribute eventId = new IntegerAttribute(InformationDomainEnum.NotDefined);
			private IntegerAttribute eventTypeId = new IntegerAttribute(InformationDomainEnum.NotDefined);
			/// <summary>
			/// The description must be between 1 and 32 characters.
			/// </summary>
			private StringAttribute description = new StringAttribute(1,32,InformationDomainEnum.NotDefined);
			/// <summary>
			/// Both dates are bounded by Cache.DBMinDate and Cache.DBMaxDate.
			/// </summary>
			private DateTimeAttribute startDate = new DateTimeAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.NotDefined);
			private DateTimeAttribute endDate = new DateTimeAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.NotDefined);

			#endregion

			#region Constructors
			
			public ExclusionEvent()
			{
				attributes = new AttributesCollection(this);
			}

			public ExclusionEvent(DataRow row)
			{
                attributes = new AttributesCollection(this);
                // ID is taken from "event_instance_id". The separate "event_id" column goes into
                // EventId.
                SqlBinding.BindAttribute(row, "event_instance_id", id);
                SqlBinding.BindAttribute(row, "event_id", eventId);
                SqlBinding.BindAttribute(row, "event_type_id", eventTypeId);
                SqlBinding.BindAttribute(row, "description", description);
                SqlBinding.BindAttribute(row, "event_start", startDate);
                SqlBinding.BindAttribute(row, "event_end", endDate);
				
                // Flags are cleared after binding, so a freshly loaded instance reports no
                // changes.
                ClearChangeFlags();
						}
						
			#endregion

			#region Properties
			#region Attribute (Fields)

			#region Identity

			#region Own
			/// <summary>
			/// PK of event(exlusion) instance
			/// </summary>
			public IntegerAttribute IDAttribute{get{return id;}}

			/// <summary>
			/// for later use: Can be used to group event instances
			/// </summary>
			public IntegerAttribute EventIdAttribute{get{return eventId;}}

			/// <summary>
			/// FK to exlusion event type lookup
			/// </summary>
			public IntegerAttribute EventTypeIdAttribute{get {return eventTypeId;}}

			public StringAttribute DescriptionAttribute{get{return description;}}

			/// <summary>
			/// Starting date and time of event/exclusion
			/// </summary>
			public DateTimeAttribute StartDateAttribute { get { return startDate; } }

			/// <summary>
			/// Last (not to be confused with End of Exclusion) date and time of event/exclusion
			/// </summary>
			public DateTimeAttribute EndDateAttribute { get { return endDate; } }
			#endregion

			#endregion
            #endregion

			#region Attribute collection
			public AttributesCollection Attributes{get{return attributes;}}
			#endregion
						
			#region Simple types
			public int ID
			{
				get{return id.Value;} set{id.Value = value;}
			}			
			/// <summary>
			/// Can be used to group event instances
			/// </summary>
			public int EventId
			{
				get { return eventId.Value; } set { eventId.Value = value; }
			}

			/// <summary>
			/// FK to exlusion event type lookup
			/// </summary>
			public int EventTypeId
			{
				get { return eventTypeId.Value; } set{ eventTypeId.Value = value; }
			}

			public string Description
			{
				get{return description.Value;}set{description.Value = value;}
			}																												   

			/// <summary>
			/// Starting date of event/exclusion
			/// </summary>
			public System.DateTime StartDate
			{
				get{return startDate.Value;}
				set{startDate.Value = value;}
			}
			
			/// <summary>
			/// Last (not to be confused with End of Exclusion) day of event/exclusion
			/// </summary>
			public System.DateTime EndDate
			{
				get{return endDate.Value;}
				set{endDate.Value = value;}
			}
			#endregion
			#endregion
			#region Methods
			/// <summary>
			/// Once one attribute reports a change, the || short-circuits and later attributes are
			/// not asked.
			/// </summary>
			public virtual bool Changed()
			{
				bool result = false;
				foreach (AbstractAttribute aa in attributes)
				{
					result = result || aa.Changed();
				}
				return result;
			}

			public virtual bool Valid()
			{
				bool valid = true;

				foreach(AbstractAttribute aa in attributes)
				{
					// The non-short-circuit & calls Valid on every attribute even after one has
					// failed.
					valid = aa.Valid() & valid;
				}
				return valid;
			}

			public virtual void UndoChanges()
			{
				foreach (AbstractAttribute aa in Attributes)
				{
					aa.UndoChanges();
				}
			}

			public virtual void ClearChangeFlags()
			{
				foreach (AbstractAttribute aa in Attributes)
				{
					aa.ClearChangeFlag();
				}
			}
			#endregion

			#region IIDEntity
			/// <summary>
			/// The interface ID is read-only and reads the same attribute as the public ID.
			/// </summary>
			int IIDCodeDescriptionEntity.ID {get{return id.Value;}}
			#endregion	

			#region Properties
			public string Code 
			{
				// Code is the event type id as text, for example 3 becomes "3".
				get{return EventTypeId.ToString();}
			}

			#endregion
			public override string ToString()
			{
				return this.Description;
			}
		}
	}
