/*
 * Models one calendar event definition as a set of attribute objects (ID, type, name, flags,
 * default day, duration, times and display order) that track change state, with typed properties
 * wrapping them. Instances are built from defaults, from an EventType, from another Event or from
 * a database row, and change flags are cleared at the end of the default and row constructors.
 * Change detection, undo and flag clearing walk the AttributesCollection. FieldValues and ToXml
 * flatten the attributes for stored procedures and XML.
 */
using System;
using System.Data;
using System.Xml;

namespace SYMETRO.Entities
{
	public class Event : IIDCodeDescriptionEntity, IComparable
	{
		#region Class Attributes
		/// <summary>
		/// Shared by all instances and decremented before use, so unsaved events get IDs -1, -2,
		/// and so on, which IsNew treats as new.
		/// </summary>
		private static int nextId = 0;
		AttributesCollection attributes;
		#endregion	//Class Attributes

		#region	Class Attribute operations
		private static int getNextId()
		{
		  return(--nextId);
		}

		// These are the attributes within an Event
		IntegerAttribute id = new IntegerAttribute(Metadata.InformationDomainEnum.CalendarInformation);
		IntegerAttribute eventTypeId = new IntegerAttribute(Metadata.InformationDomainEnum.CalendarInformation);
		StringAttribute description = new StringAttribute(1, 32, Metadata.InformationDomainEnum.CalendarInformation);
		BoolAttribute allowMultiple = new BoolAttribute(Metadata.InformationDomainEnum.CalendarInformation);
		BoolAttribute active = new BoolAttribute(Metadata.InformationDomainEnum.CalendarInformation);
		IntegerAttribute defaultDOW = new IntegerAttribute(Metadata.InformationDomainEnum.CalendarInformation);
		DoubleAttribute defaultDuration = new DoubleAttribute(Metadata.InformationDomainEnum.CalendarInformation);
		IntegerAttribute displayOrder = new IntegerAttribute(Metadata.InformationDomainEnum.CalendarInformation);
		TimeAttribute defaultStartTime = new TimeAttribute(Metadata.InformationDomainEnum.CalendarInformation);
		TimeAttribute defaultEndTime = new TimeAttribute(Metadata.InformationDomainEnum.CalendarInformation);

		// End of attributes
		#endregion	//Class Attribute operations

		#region Constructors
		public Event()
		{
			// Created first because ClearChangeFlags at the end of this constructor iterates it.
			attributes = new AttributesCollection(this);

			// A fresh negative ID marks the event as new until a stored ID replaces it.
			id.Value = getNextId();
			this.Active = true;
			this.AllowMultiple = true;


			id.Description = "Event ID";
			eventTypeId.Description = "Event Type ID";
			description.Description = "Event Name";
			active.Description = "Active State";
			allowMultiple.Description = "Allow Multiple State";
			defaultDuration.Description = "Default Event Duration";
			defaultDOW.Description = "Default Date Of Week";
			defaultStartTime.Description = "Default Start Time";
			defaultEndTime.Description = "Default End Time";
			displayOrder.Description = "Display Order";

			// Runs last so the defaults set above are not left flagged as changes.
			this.ClearChangeFlags();
		}

		/// <summary>
		/// Runs the default constructor, then copies the type's defaults; these values are set
		/// after the change flags were cleared and are not cleared again. A type described as
		/// "Holiday" gives the name "New Holiday".
		/// </summary>
		public Event( EventType eventType ) : this()
		{
			this.EventTypeId = eventType.ID;
			this.Description = "New " + eventType.Description;
			this.DefaultDuration = eventType.DefaultDuration;
			this.AllowMultiple = eventType.AllowMultiple;
			this.Active = true;
		}

		/// <summary>
		/// Copies the source's attribute values over the ones set by the default constructor,
		/// including its new negative ID; Assign does the same on an existing instance through the
		/// overload taking false.
		/// </summary>
		public Event( Event valueToClone ) : this()
		{
			this.Attributes.CloneValues( valueToClone.Attributes );
		}

		public void Assign( Event valueToAssign )
		{
			this.Attributes.CloneValues( valueToAssign.Attributes, false );
		}

		/// <summary>
		/// Overwrites the defaults with the row's columns, looked up by the names written here,
		/// then clears the flags again so loaded values start unchanged.
		/// </summary>
		public Event (DataRow row) : this()
		{
			// Bind the attributes to the fields in the row
			SqlBinding.BindAttribute(row, "event_id", id);
			SqlBinding.BindAttribute(row, "event_type_id", eventTypeId);
			SqlBinding.BindAttribute(row, "description", description, "-");
			SqlBinding.BindAttribute(row, "active_state", active );
			SqlBinding.BindAttribute(row, "allow_multiple", allowMultiple );
			SqlBinding.BindAttribute(row, "default_duartion", defaultDuration );
			SqlBinding.BindAttribute(row, "default_day_of_week", defaultDOW );
			SqlBinding.BindAttribute(row, "default_start_time", defaultStartTime );
			SqlBinding.BindAttribute(row, "default_end_time", defaultEndTime );
			SqlBinding.BindAttribute(row, "display_order", displayOrder );

			this.ClearChangeFlags();
		}
		#endregion

		/// <summary>
		/// Returns true at the first changed attribute and false only when none has changed.
		/// </summary>
		public bool Changed() 
		{
			foreach (AbstractAttribute attribute in this.Attributes)
			{
				if (attribute.Changed())
				{
					return true;
				}
			}

			return(false);
		}

		public ValidationErrors Validate() 
		{
			// AbstractAttribute.Valid fills this collection from this entity's attributes; an
			// empty result means no problem was found.
			ValidationErrors errors = new ValidationErrors();

			// Test for unspecified fields in the attributes
			AbstractAttribute.Valid( this, errors );

			return(errors);
		}

		public void UndoChanges() 
		{
			foreach (AbstractAttribute attribute in this.Attributes) 
			{
				attribute.UndoChanges();
			}
		}

		public void ClearChangeFlags() 
		{
			foreach (AbstractAttribute attribute in this.Attributes) 
			{
				attribute.ClearChangeFlag();
			}
		}

		public bool IsNew 
		{ 
			get 
			{
				// True for zero, for the negative IDs the constructor gives, and when the ID
				// attribute is null; e.g. a fresh Event with ID -1 is new, while one loaded with
				// event_id 42 is not.
				return((this.ID <= 0) || this.IDAttribute.IsNull );
			} 
		}

		#region SPROCS
		public static string[] GetFieldNames() 
		{
			// The ten names line up by position with the ten values FieldValues returns.
			return(new string[10] { "EventId", "EventTypeId", "Description", "ActiveState", "AllowMultiple", "DefaultDuration", "DefaultDOW", "DefaultStartTime", "DefaultEndTime", "DisplayOrder" } );
		}

		public object[] FieldValues() 
		{
			// Booleans go out through BoolToTF, and times go out as strings that are empty when
			// null.
			return(new object[]{ this.ID, 
								 this.EventTypeId, 
								 this.Description, 
								 			 		SqlBinding.BoolToTF(this.Active ),
								 			 		SqlBinding.BoolToTF(this.AllowMultiple ),
													 this.DefaultDuration,
													 this.DefaultDOW,
													 TimeToSQLTimeString(defaultStartTime),
													 TimeToSQLTimeString(defaultEndTime),
													 this.DisplayOrder });
		}

		/// <summary>
		/// A set value of nine thirty becomes "09:30:00" through TimeSpan.ToString; a null
		/// attribute gives an empty string.
		/// </summary>
		private string TimeToSQLTimeString(TimeAttribute aTime)
		{
			string returnString = "";
			if ( !aTime.IsNull )
			{
				returnString = aTime.Value.ToString();
			}
			return returnString;
		}
		#endregion
		
		#region Attributes
		public IntegerAttribute IDAttribute 
		{
			get{return(id);}
		}

		public IntegerAttribute EventTypeIdAttribute 
		{
			get{return(eventTypeId);}
		}

		public StringAttribute DescriptionAttribute 
		{
			get{return(description);}
		}

		public BoolAttribute ActiveAttribute 
		{
			get{return(active);}
		}

		public BoolAttribute AllowMultipleAttribute 
		{
			get{return(allowMultiple);}
		}

		public IntegerAttribute DefaultDowAttribute 
		{
			get{return(defaultDOW);}
		}

		public TimeAttribute DefaultStartTimeAttribute 
		{
			get{return(defaultStartTime);}
		}

		public TimeAttribute DefaultEndTimeAttribute 
		{
			get{return(defaultEndTime);}
		}

		public DoubleAttribute DefaultDurationAttribute 
		{
			get{return(defaultDuration);}
		}

		public IntegerAttribute DisplayOrderAttribute 
		{
			get{return(displayOrder);}
		}
		#endregion
		#region Properties
		public int ID 
		{
			get{return(id.Value);}
			set{id.Value = value;}
		}

		public int EventTypeId 
		{
			get{return(eventTypeId.Value);}
			set{eventTypeId.Value = value;}
		}

		public string Description 
		{
			get{return(description.Value);}
			set{description.Value = value;}
		}

		public bool Active 
		{
			get{return(active.Value);}
			set{active.Value = value;}
		}

		public bool AllowMultiple 
		{
			get{return(allowMultiple.Value);}
			set{allowMultiple.Value = value;}
		}

		public int DisplayOrder 
		{
			get{return(displayOrder.Value);}
			set{displayOrder.Value = value;}
		}

		public double DefaultDuration 
		{
			get{return(defaultDuration.Value);}
			set{defaultDuration.Value = value;}
		}

		public TimeSpan DefaultStartTime 
		{
			get{return(defaultStartTime.Value);}
			set{defaultStartTime.Value = value;}
		}

		public TimeSpan DefaultEndTime 
		{
			get{return(defaultEndTime.Value);}
			set{defaultEndTime.Value = value;}
		}

		public int DefaultDOW 
		{
			get{return(defaultDOW.Value);}
			set{defaultDOW.Value = value;}
		}

		public EventType EventType
		{
			get
			{
				// Depends on CalendarCache.PopulateEventTypes having loaded the types; the as cast
				// yields null if the found item is not an EventType.
				return(CalendarCache.EventTypes.ItemByID( EventTypeId ) as EventType);
			}
		}
		#endregion

		#region Overrides
		public override string ToString()
		{
			return(this.Description );
		}
		#endregion


		#region IEntityAttributes Members

		public AttributesCollection Attributes
		{
			get	
			{
				return(this.attributes);
			}
		}

		#endregion

		#region IIDCodeDescriptionEntity Members

		int IIDCodeDescriptionEntity.ID
		{
			get
			{
				return ( this.ID );
			}
		}

		string IIDCodeDescriptionEntity.Code
		{
			get
			{
				// The numeric ID doubles as the code, e.g. ID 7 gives "7", since Event has no
				// separate code attribute.
				return ( this.ID.ToString() );
			}
		}

		string IIDCodeDescriptionEntity.Description
		{
			get
			{
				return ( this.Description );
			}
			set
			{
				this.Description = value;
			}
		}

		#endregion

		#region IComparable Interface
		public int CompareTo(object obj)
		{	
			// obj must be a non-null Event; only DisplayOrder is compared, so lower numbers sort
			// first and equal numbers compare equal whatever their IDs.
			Event e = obj as Event;

			if (this.DisplayOrder < e.DisplayOrder)
			{
				return -1;
			}
			else if (this.DisplayOrder > e.DisplayOrder)
			{
				return 1;
			}

			return 0;
		}
		#endregion

		#region	ToXml
		public XmlElement	ToXml	( SYMETROXmlDocument document )
		{
			// Adds one child per attribute and skips any for which the document's CreateElement
			// returns null.
			XmlElement	element	= document.CreateElement( "event" );
			XmlElement	childElement	= null;

			childElement	= document.CreateElement( "event_id", this.IDAttribute );
			if ( childElement != null )
				element.AppendChild( childElement );

			childElement	= document.CreateElement( "event_type_id", this.EventTypeIdAttribute );
			if ( childElement != null )
				element.AppendChild( childElement );

			childElement	= document.CreateElement( "description", this.DescriptionAttribute );
			if ( childElement != null )
				element.AppendChild( childElement );

			childElement	= document.CreateElement( "default_duration", this.DefaultDurationAttribute );
			if ( childElement != null )
				element.AppendChild( childElement );

			childElement	= document.CreateElement( "default_day_of_week", this.DefaultDowAttribute );
			if ( childElement != null )
				element.AppendChild( childElement );

			childElement	= document.CreateElement( "default_start_time", this.DefaultStartTimeAttribute );
			if ( childElement != null )
				element.AppendChild( childElement );

			childElement	= document.CreateElement( "default_end_time", this.DefaultEndTimeAttribute );
			if ( childElement != null )
				element.AppendChild( childElement );

			childElement	= document.CreateElement( "allow_multiple", this.AllowMultipleAttribute );
			if ( childElement != null )
				element.AppendChild( childElement );

			childElement	= document.CreateElement( "active_state", this.ActiveAttribute );
			if ( childElement != null )
				element.AppendChild( childElement );

			childElement	= document.CreateElement( "display_order", this.DisplayOrderAttribute );
			if ( childElement != null )
				element.AppendChild( childElement );

			return ( element );
		}
		#endregion	// ToXml
    }
}
