using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Define EventType entity.
	/// </summary>
	public class EventType : IIDCodeDescriptionEntity, IComparable
	{		
		/// <summary>
		/// Every attribute field below is registered into this collection, which Changed,
		/// UndoChanges and ClearChangeFlags iterate; an attribute left out of it escapes change
		/// tracking.
		/// </summary>
		private AttributesCollection attributes;
		private IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.Master);
		private StringAttribute code = new StringAttribute(1, 10, InformationDomainEnum.Master);
		private StringAttribute description = new StringAttribute(1, 32, InformationDomainEnum.Master);
		private IntegerAttribute colourNum = new IntegerAttribute(0, int.MaxValue, InformationDomainEnum.Master);
		/// <summary>
		/// One character long; NonConcurrent and Contiguous test it against "N" and "C", ignoring
		/// case.
		/// </summary>
		private StringAttribute concurrencyRule = new StringAttribute(1, 1, InformationDomainEnum.Master);
		private BoolAttribute allowDefaultTime = new BoolAttribute(InformationDomainEnum.Master);
		private BoolAttribute system = new BoolAttribute(InformationDomainEnum.Master);
		private DoubleAttribute defaultDuration = new DoubleAttribute(InformationDomainEnum.Master);
		private BoolAttribute allowMultiple = new BoolAttribute(InformationDomainEnum.Master);
		/// <summary>
		/// A minimum length of zero lets the default statuses be left empty, unlike the code and
		/// description, which need at least one character.
		/// </summary>
		private StringAttribute defaultRegStatus = new StringAttribute(0, 36, InformationDomainEnum.Master);
		private StringAttribute defaultTTStatus = new StringAttribute(0, 1, InformationDomainEnum.Master);
		private StringAttribute defaultSiteStatus = new StringAttribute(0, 1, InformationDomainEnum.Master);
		private IntegerAttribute displayOrder = new IntegerAttribute(InformationDomainEnum.Master);
		
		#region Constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public EventType()
		{
			// The collection is built before the descriptions are set, so it must come first in
			// the constructor.
			this.attributes = new AttributesCollection(this);
			id.Description = "Event Type ID";
			code.Description = "Event Type Code";
			description.Description = "Event Type Description";
			colourNum.Description = "Colour";
			concurrencyRule.Description = "Concurrency Rule";
			allowDefaultTime.Description = "Allow Default Event Time";
			system.Description = "System Flag";
			defaultDuration.Description = "Default Event Duration";
			allowMultiple.Description = "Allow Multiple Events";
			defaultRegStatus.Description = "Default Registration Status";
			defaultTTStatus.Description = "Default Timetable Status";
			defaultSiteStatus.Description = "Default School State";
			displayOrder.Description = "Display Order";
		}

		/// <summary>
		/// This constructor initialises the entity from a result set.
		/// </summary>
		/// <param name="row">DataRow object.</param>
		public EventType(DataRow row) : this()
		{
			// The column name "concurency_rule" below matches the result set as spelled;
			// correcting it here alone would stop the rule from binding.
			SqlBinding.BindAttribute(row, "event_type_id", id);
			// Code and description pass "-" as an extra argument, which the other bindings do not.
			SqlBinding.BindAttribute(row, "code", code, "-");
			SqlBinding.BindAttribute(row, "description", description, "-");
			SqlBinding.BindAttribute(row, "colour", colourNum);
			SqlBinding.BindAttribute(row, "concurency_rule", concurrencyRule);
			SqlBinding.BindAttribute(row, "system", system);
			SqlBinding.BindAttribute(row, "allow_default_time", allowDefaultTime);
			SqlBinding.BindAttribute(row, "default_duration", defaultDuration);
			SqlBinding.BindAttribute(row, "allow_multiple", allowMultiple);
			SqlBinding.BindAttribute(row, "default_reg_status", defaultRegStatus);
			SqlBinding.BindAttribute(row, "default_tt_status", defaultTTStatus);
			SqlBinding.BindAttribute(row, "default_site_status", defaultSiteStatus);
			SqlBinding.BindAttribute(row, "display_order", displayOrder);
			// Binding from the row marks every attribute as changed, so flags are cleared to make
			// a freshly loaded entity report Changed() as false.
			ClearChangeFlags();
		}
		#endregion

		#region IIDCodeDescriptionEntity Members

		/// <summary>
		/// Explicit interface members forward to the public properties so both routes read and
		/// write the same attribute.
		/// </summary>
		int IIDCodeDescriptionEntity.ID
		{
			get { return this.ID; }
		}

		string IIDCodeDescriptionEntity.Code
		{
			get { return this.Code; }
		}

		string IIDCodeDescriptionEntity.Description
		{
			get { return this.Description; }
			set { this.Description = value; }
		}
		#endregion

		/// <summary>
		/// Return true if any attribute has been changed.
		/// </summary>
		public bool Changed()
		{
			// Stops at the first changed attribute; an entity with no changes walks the whole
			// collection.
			foreach(AbstractAttribute attribute in attributes)
			{
				if (attribute.Changed())
					return true;
			}
			return false;
		}

		/// <summary>
		/// Validate current entity
		/// </summary>
		public ValidationErrors Validate()
		{
			ValidationErrors errors = new ValidationErrors();
			
			// The per-attribute limits given in the field initialisers, such as length 1 to 10 for
			// the code, are checked here and collected into errors.
			AbstractAttribute.Valid(this, errors);
			
			return errors;
		}

		/// <summary>
		/// Undo attribute changes
		/// </summary>
		public void UndoChanges()
		{
			foreach(AbstractAttribute attribute in Attributes)
			{
				attribute.UndoChanges();
			}
        }
		/// <summary>
		/// Clear the change flags of all the atrributes in this entity
		/// </summary>
		public void ClearChangeFlags()
		{
			foreach (AbstractAttribute attribute in Attributes)
			{
				attribute.ClearChangeFlag();
			}
		}						

		/// <summary>
		/// ID attribute property
		/// </summary>
		public IntegerAttribute IDAttribute
		{
			get{return id;}
		}

		/// <summary>
		/// Description attribute property
		/// </summary>
		public StringAttribute DescriptionAttribute
		{
			get{return description;}
		}

		/// <summary>
		/// Code Attribute property
		/// </summary>
		public StringAttribute CodeAttribute
		{
			get{return code;}
		}

		/// <summary>
		/// Concurrency rule attribute property
		/// </summary>
		public StringAttribute ConcurrencyRuleAttribute
		{
			get{return concurrencyRule;}
		}

		/// <summary>
		/// Allow default event time attribute property
		/// </summary>
		public BoolAttribute AllowDefaultTimeAttribute
		{
			get{return allowDefaultTime;}
		}
		
		/// <summary>
		/// System Flag attribute property
		/// </summary>
		public BoolAttribute SystemAttribute
		{
			get{return system;}
		}

		/// <summary>
		/// Display Order attribute property
		/// </summary>
		public IntegerAttribute DisplayOrderAttribute
		{
			get{return displayOrder;}
		}

		/// <summary>
		/// Default Duration Attribute
		/// </summary>
		public DoubleAttribute DefaultDurationAttribute
		{
			get{return defaultDuration;}
		}

		/// <summary>
		/// Allow multiple attribute property
		/// </summary>
		public BoolAttribute AllowMultipleAttribute
		{
			get{return allowMultiple;}
		}

		/// <summary>
		/// Default Registration status attribute property
		/// </summary>
		public StringAttribute DefaultRegStatusAttribute
		{
			get{return defaultRegStatus;}
		}

		/// <summary>
		/// Default Timetable status attribute property
		/// </summary>
		public StringAttribute DefaultTTStatusAttribute
		{
			get{return defaultTTStatus;}
		}

		/// <summary>
		/// Default School State status attribute property
		/// </summary>
		public StringAttribute DefaultSiteStatusAttribute
		{
			get{return defaultSiteStatus;}
		}
		
		#region ID

		/// <summary>
		/// Property ID.
		/// </summary>
		public int ID
		{
			get{ return id.Value; }
			set{ id.Value = value; }
		}

		#endregion

		#region Description

		/// <summary>
		/// Property Description.
		/// </summary>
		public string Description
		{
			get{ return description.Value; }
			set{ description.Value = value; }
		}

		#endregion

		#region Code

		/// <summary>
		/// Property Code.
		/// </summary>
		public string Code
		{
			get{ return code.Value; }
			set{ code.Value = value; }
		}

		#endregion
		
		#region ConcurrencyRule

		/// <summary>
		/// Property ConcurrencyRule.
		/// </summary>
		public string ConcurrencyRule
		{
			get{ return concurrencyRule.Value; }
			set{ concurrencyRule.Value = value; }
		}

		#endregion

		#region AllowDefaultTime

		/// <summary>
		/// Property AllowDefaultTime.
		/// </summary>
		public bool AllowDefaultTime
		{
			get{ return allowDefaultTime.Value; }
			set{ allowDefaultTime.Value = value; }
		}

		#endregion

		#region SystemFlag

		/// <summary>
		/// Property SystemFlag.
		/// </summary>
		public bool SystemFlag
		{
			get{ return system.Value; }
			set{ system.Value = value; }
		}

		#endregion

		#region DisplayOrder

		/// <summary>
		/// Property DisplayOrder.
		/// </summary>
		public int DisplayOrder
		{
			get{ return displayOrder.Value; }
			set{ displayOrder.Value = value; }
		}

		#endregion

		#region DefaultDuration

		/// <summary>
		/// Property DefaultDuration.
		/// </summary>
		public double DefaultDuration
		{
			get{ return defaultDuration.Value; }
			set{ defaultDuration.Value = value; }
		}

		#endregion

		#region AllowMultiple

		/// <summary>
		/// Property AllowMultiple.
		/// </summary>
		public bool AllowMultiple
		{
			get{ return allowMultiple.Value; }
			set{ allowMultiple.Value = value; }
		}

		#endregion
		
		#region DefaultRegStatus

		/// <summary>
		/// Property DefaultRegStatus.
		/// </summary>
		public string DefaultRegStatus
		{
			get{ return defaultRegStatus.Value; }
			set{ defaultRegStatus.Value = value; }
		}

		#endregion

		#region DefaultTTStatus

		/// <summary>
		/// Property DefaultTTStatus.
		/// </summary>
		public string DefaultTTStatus
		{
			get{ return defaultTTStatus.Value; }
			set{ defaultTTStatus.Value = value; }
		}

		#endregion

		#region DefaultSiteStatus

		/// <summary>
		/// Property DefaultSiteStatus.
		/// </summary>
		public string DefaultSiteStatus
		{
			get{ return defaultSiteStatus.Value; }
			set{ defaultSiteStatus.Value = value; }
		}

		#endregion

		#region NonConcurrent

		/// <summary>
		/// Property NonConcurrent.
		/// </summary>
		public bool NonConcurrent
		{
			// Case-insensitive, so "n" also counts as non-concurrent.
			get{ return (string.Compare(this.ConcurrencyRule,"N", true)==0); }
		}

		#endregion

		#region Contiguous

		/// <summary>
		/// Property Contiguous.
		/// </summary>
		public bool Contiguous
		{
			get{ return (string.Compare(this.ConcurrencyRule,"C", true)==0);}
		}

		#endregion

		/// <summary>
		/// Returns true if this event can only be allday
		/// </summary>
		public bool AllDayOnlyEvent
		{
			get
			{
				// The code is matched against the EventTypes constants ignoring case, so renaming
				// a constant changes which stored types count as all-day.
				return (string.Compare(Code, EventTypes.AcadYear, true) == 0 ||
						string.Compare(Code, EventTypes.AttYear, true) == 0 ||
						string.Compare(Code, EventTypes.BankHoliday, true) == 0 || 
						string.Compare(Code, EventTypes.HalfTerm, true) == 0 || 
						string.Compare(Code, EventTypes.Holiday, true) == 0 || 
						string.Compare(Code, EventTypes.Term, true) == 0);
			}
		}

		/// <summary>
		/// Returns true if this event can occur for one day only
		/// </summary>
		public bool OneDayOnlyEvent
		{
			get
			{
				// A public holiday is both all-day and one-day only; an Inset day is one-day only.
				return (string.Compare(Code, EventTypes.BankHoliday, true) == 0 || 
						string.Compare(Code, EventTypes.Inset, true) == 0);
			}
		}

		/// <summary>
		/// Returns Description by default.
		/// </summary>
		public override string ToString()
		{
			return Description;
		}

		public AttributesCollection Attributes
		{
			get{return attributes;}
		}

		#region IComparable Members

		/// <summary>
		/// Orders by DisplayOrder alone, so EventTypes.Sort relies on this; two types with the same
		/// order compare equal and their relative order is not fixed.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			// The cast gives null for anything that is not an EventType, and reading
			// sub.DisplayOrder then throws.
			EventType sub = obj as EventType;
			if (this.DisplayOrder < sub.DisplayOrder)
			{
				return -1;
			}
			if (this.DisplayOrder > sub.DisplayOrder)
			{
				return 1;
			}
			return 0;
		}
		#endregion
	}
}
