/*
 * Models a telephone number as a set of attribute objects that are loaded from DataRows,
 * validated, written to display XML and turned into rows of a save parameter. Each Telephone keeps
 * a stored state that the State property combines with per-attribute change flags. Loading ends
 * with ClearChangeFlags, which leaves the phone Unchanged, and a later attribute change makes it
 * read as Updated. TelephoneCollection holds the phones, decides whether a deleted phone is
 * dropped or marked, keeps at most one main per device and one primary, and gathers the changed
 * phones into one save XML. TelephoneDevices, TelephoneLocations and TelephoneMainCollection hold
 * the lookup values the entity attributes refer to.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml;
using SYMETRO.Entities;
using EntityDataSetMapper;
using Database.Utility.DatabaseXMLParameterisation;

namespace SYMETRO.Entities
{
	//****************************
	// Telephone class
	//****************************
	public class Telephone : IBasicSingularEntity, IIDCodeDescriptionEntity
	{
		/// <summary>
		/// Built over this instance in the constructor; State, Validate and the copy constructor
		/// walk the attributes through it.
		/// </summary>
		private AttributesCollection telattributes;
		
		//fields
		private StringAttribute description =
			new StringAttribute(0, 100, InformationDomainEnum.SYMETRO);
		private StringAttribute code =
			new StringAttribute(0, 100, InformationDomainEnum.SYMETRO);
		private IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.SYMETRO);
		private IntegerAttribute personID = new IntegerAttribute(0, InformationDomainEnum.SYMETRO);
		private StringAttribute number = new StringAttribute(1, 20, InformationDomainEnum.SYMETRO);
		/// <summary>
		/// Main and primary draw their allowed values from fixed collections, while location and
		/// device draw theirs from lists held by PersonCache.
		/// </summary>
		private EntityAttribute main =
			new EntityAttribute(InformationDomainEnum.SYMETRO, new AbstractCollectionReference(TelephoneMainCollection.GetValues));
		private EntityAttribute primary = new EntityAttribute(
			InformationDomainEnum.SYMETRO, new AbstractCollectionReference(TelephonePrimaryCollection.GetValues));
		private StringAttribute notes = new StringAttribute(0,60, InformationDomainEnum.SYMETRO);
		protected EntityAttribute location =
			new EntityAttribute(InformationDomainEnum.SYMETRO, new AbstractCollectionReference(PersonCache.GetTelephoneLocations));
		private EntityAttribute device = new EntityAttribute(
			InformationDomainEnum.SYMETRO, new AbstractCollectionReference(PersonCache.GetTelephoneDevices));
		/// <summary>
		/// This is the raw stored state; the State property adds attribute changes on top, so read
		/// through State unless the bare stored value is wanted.
		/// </summary>
		internal TelephoneState state;

		//****************************
		// Constructors
		//****************************

		/// <summary>
		/// Initialises a new instance of a blank telephone.
		/// </summary>
		public Telephone()
		{
			// Create class id attributes
			telattributes = new AttributesCollection(this);
			// New phones default to the main entry with code T, which TelephoneMainCollection
			// lists as Yes; that static collection already exists by the time this runs.
			this.MainAttribute.Value = TelephoneMainCollection.GetValues().ItemByCode("T");
			// Remains New until a load or ClearChangeFlags sets it to Unchanged.
			state = TelephoneState.New;
			// Make mandatory attributes required
			main.Required = true;
			primary.Required = true;
			location.Required = true;
			device.Required = true;
			setAttributeDescriptions();
		}

		public Telephone(DataRow row) : this()
		{
			// This runs after this(), so the defaults set there (main T, state New) are replaced
			// by the row values and by ClearChangeFlags, which leaves the phone Unchanged.
			SqlBinding.BindAttribute(row, "telephone_id", id);
			SqlBinding.BindAttribute(row, "person_id", personID);
			SqlBinding.BindAttribute(row, "device", device, 
				new CodeDescriptionEntity(-1,"XXX","XXXXXXXXXX"));
			SqlBinding.BindAttribute(row, "location", location, 
				new CodeDescriptionEntity(-1,"XXX","XXXXXXXXXX"));
			SqlBinding.BindAttribute(row, "number", number);
			SqlBinding.BindAttribute(row, "main", main,
				new CodeDescriptionEntity(-1,"XXX","XXXXXXXXXX"));
			SqlBinding.BindAttribute(row, "primary", primary, 
				new CodeDescriptionEntity(-1,"XXX","XXXXXXXXXX"));
			SqlBinding.BindAttribute(row, "notes", notes);
			// Clear attribute Changed flags
			this.ClearChangeFlags();
			setAttributeDescriptions();
		}

		public Telephone(Telephone source):this()
		{
			// Values are cloned attribute by attribute. The state is taken from source.State, so a
			// source stored as Unchanged but with a changed attribute yields a copy marked
			// Updated.
			this.TelAttributes.CloneValues(source.TelAttributes);
			this.state = source.State;
			setAttributeDescriptions();
		}

		/// <summary>
		/// Only the six user-facing attributes move to the given domain; id and personID stay in
		/// the SYMETRO domain.
		/// </summary>
		public void setInformationDomain(InformationDomainEnum informationDomainEnum)
		{
			number.InformationDomain = informationDomainEnum;
			notes.InformationDomain = informationDomainEnum;
			device.InformationDomain = informationDomainEnum;
			location.InformationDomain = informationDomainEnum;
			main.InformationDomain = informationDomainEnum;
			primary.InformationDomain = informationDomainEnum;
		}
		//****************************
		// Properties
		//****************************

		public IntegerAttribute IDAttribute
		{
			get { return id; }
		}

		public IntegerAttribute PersonIDAttribute
		{
			get { return personID; }
		}

		public EntityAttribute DeviceAttribute
		{
			get { return device; }
		}

		public EntityAttribute LocationAttribute
		{
			get { return location; }
		}

		public StringAttribute NumberAttribute
		{
			get { return number; }
			set { number = value; }
		}

		public EntityAttribute MainAttribute
		{
			get { return main; }
		}

		public EntityAttribute PrimaryAttribute
		{
			get { return primary; }
		}

		public StringAttribute NotesAttribute
		{
			get { return notes; }
		}

		public string Description
		{
			get { return description.Value; }
			set { description.Value = value; }
		}

		public string Code
		{
			get { return code.Value; }
		}

		public int ID
		{
			get { return id.Value; }
		}

		public int PersonID
		{
			get { return personID.Value; }
			set { personID.Value = value; }
		}

		public TelephoneDevice Device
		{
			get{ return device.Value as TelephoneDevice;}
		}
		
		public TelephoneLocation Location
		{
			get{ return location.Value as TelephoneLocation;}
		}

		public string Number
		{
			get { return number.Value; }
			set { number.Value = value; }
		}

		public CodeDescriptionEntity Main
		{
			get { return main.Value as CodeDescriptionEntity; }
			set { main.Value = value;}
		}

		public CodeDescriptionEntity Primary
		{
			get { return primary.Value as CodeDescriptionEntity; }
			set { primary.Value = value;}
		}

		public string Notes
		{
			get { return notes.Value; }
		}

		public AttributesCollection TelAttributes
		{
			get{return telattributes;}
		}

		/// <summary>
		/// Binds without the extra lookup argument that the row constructor passes, then leaves the
		/// phone Unchanged, so a blank phone populated this way is no longer New.
		/// </summary>
		public void Populate(DataRow dataRow)
		{
			SqlBinding.BindAttribute(dataRow, "telephone_id", id);
			SqlBinding.BindAttribute(dataRow, "person_id", personID);
			SqlBinding.BindAttribute(dataRow, "device", device);
			SqlBinding.BindAttribute(dataRow, "location", location);
			SqlBinding.BindAttribute(dataRow, "number", number);
			SqlBinding.BindAttribute(dataRow, "main", main);
			SqlBinding.BindAttribute(dataRow, "primary", primary);
			SqlBinding.BindAttribute(dataRow, "notes", notes);
			// Clear attribute Changed flags
			this.ClearChangeFlags();
		}
		
		public void Populate(DataRow dataRow, DataColumnCollection dataColumns)
		{
			SqlBinding.BindAttribute(dataRow, "telephone_id", id);
			SqlBinding.BindAttribute(dataRow, "person_id", personID);
			SqlBinding.BindAttribute(dataRow, "device", device);
			SqlBinding.BindAttribute(dataRow, "location", location);
			SqlBinding.BindAttribute(dataRow, "number", number);
			SqlBinding.BindAttribute(dataRow, "main", main);
			SqlBinding.BindAttribute(dataRow, "primary", primary);
			SqlBinding.BindAttribute(dataRow, "notes", notes);
			// Clear attribute Changed flags
			this.ClearChangeFlags();
		}
		
		/// <summary>
		/// Resets both the attribute flags and the stored state, so New or Deleted also become
		/// Unchanged; a phone cleared this way adds no row to the save XML.
		/// </summary>
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags( this);
			state = TelephoneState.Unchanged;
		}

		/// <summary>
		/// These names are used only in GetSaveXMLColumnNames, whose order must match the data
		/// slots filled in BuildTelephoneSaveXML.
		/// </summary>
		private static readonly string COLUMN_PERSON_ID = "person_id";
		private static readonly string COLUMN_PHONE_ID = "telephone_id";
		private static readonly string COLUMN_DEVICE = "device";
		private static readonly string COLUMN_LOCATION = "location";
		private static readonly string COLUMN_NUMBER = "number";
		private static readonly string COLUMN_MAIN = "main";
		private static readonly string COLUMN_PRIMARY = "primary";
		private static readonly string COLUMN_NOTES = "notes";
		private static readonly string COLUMN_STATUS = "status";
		
		public virtual TelephoneState State
		{
			get 
			{
				// A stored state other than Unchanged wins, and only an Unchanged phone is checked
				// for changed attributes. For example, a loaded phone whose number attribute
				// reports Changed reads as Updated while the stored state still holds Unchanged.
				if(TelephoneState.Unchanged != state){
					return state;
				}
				foreach(AbstractAttribute attribute in this.TelAttributes){
					if(attribute.Changed()){
						return TelephoneState.Updated;
					}
				}
				return state;                   
			}
			set { state = value;}
		}

		protected string StateToString()
		{
			// Gives the one-letter status code written to XML: D, I, U or N; any other state
			// yields an empty string.
			switch(this.State){
				case TelephoneState.Deleted: return "D";
				case TelephoneState.New: return "I";
				case TelephoneState.Updated: return "U";
				case TelephoneState.Unchanged: return "N";
			default:
				return "";
			}
		}
		
		public void Delete()
		{
			// Only marks the phone; for New phones, removing them from a list is handled by
			// TelephoneCollection.Delete.
			this.state = TelephoneState.Deleted;
		}

		public bool Valid(ValidationErrors errors)
		{
			return AbstractAttribute.Valid(this, errors);
		}

		public bool Valid()
		{
			return AbstractAttribute.Valid(this);
		}

		/// <summary>
		/// Unlike Valid, this collects one message per failing attribute. Each attribute's
		/// ValidationFailureDescription is used as a format string, with the attribute's name from
		/// TelAttributes as argument {0}.
		/// </summary>
		public ValidationErrors Validate()
		{
			ValidationErrors errors = new ValidationErrors();
			foreach(AbstractAttribute attribute in this.TelAttributes){
				if(!attribute.Valid()){
					errors.Add(new ValidationError(
						string.Format(attribute.ValidationFailureDescription, this.TelAttributes.GetName(attribute)), 
						"", null));
				}
			}
			return errors;
		}

		public bool Changed()
		{
			return AbstractAttribute.Changed(this);
		}

		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}

		public virtual XmlElement ToXml(XmlDocument document)
		{
			XmlElement phoneElement = document.CreateElement("phone");
			// When the device attribute's domain may not be viewed, an empty phone element is
			// returned, so the collection still gets one element per phone.
			if(!Cache.InformationDomains.ViewPermitted(this.DeviceAttribute.InformationDomain)){
				return phoneElement;
			}
			XmlElement element = null;
			element = document.CreateElement("person_id");
			element.InnerText = this.PersonID.ToString();
			phoneElement.AppendChild(element);
			element = document.CreateElement("telephone_id");
			element.InnerText = ID.ToString();
			phoneElement.AppendChild(element);
			element = document.CreateElement("device");
			element.InnerText = this.Device.Code;
			phoneElement.AppendChild(element);
			element = document.CreateElement("location");
			element.InnerText = this.Location.Code;
			phoneElement.AppendChild(element);
			element = document.CreateElement("number");
			element.InnerText = this.Number;
			phoneElement.AppendChild(element);
			element = document.CreateElement("main");
			element.InnerText = this.Main.Code;
			phoneElement.AppendChild(element);
			element = document.CreateElement("primary");
			// A missing primary is written as F.
			element.InnerText = (this.Primary == null) ? "F" : this.Primary.Code;
			phoneElement.AppendChild(element);
			element = document.CreateElement("notes");
			element.InnerText = this.Notes;
			phoneElement.AppendChild(element);
			element = document.CreateElement("status");
			element.InnerText = StateToString();
			phoneElement.AppendChild(element);
			return phoneElement;
		}

		public void BuildTelephoneSaveXML(DatabaseXMLParameter xmlParameter)
		{
			// Unchanged phones add no row; every other state adds exactly one row of nine slots.
			if(TelephoneState.Unchanged != State)
			{
				object[] data = new object[9];
				data[0] = ID;
			
				// A deleted phone sends only its ID in slot 0 and its status in slot 8; slots 1 to
				// 7 stay null.
				if (State != TelephoneState.Deleted)
				{
					data[1] = PersonID;
					data[2] = Device;
					data[3] = Location;
					data[4] = Number;
					data[5] = Main;
					data[6] = Primary;
					// A null notes attribute is sent as null rather than as its Value.
					data[7] = (NotesAttribute.IsNull)?null:Notes;
				}
				data[8] = StateToString();
				xmlParameter.AppendData(data);
			}
		}

		public static string[] GetSaveXMLColumnNames()
		{
			return new string[]
			{
				Telephone.COLUMN_PHONE_ID,
				Telephone.COLUMN_PERSON_ID,
				Telephone.COLUMN_DEVICE,
				Telephone.COLUMN_LOCATION,
				Telephone.COLUMN_NUMBER,
				Telephone.COLUMN_MAIN,
				Telephone.COLUMN_PRIMARY,
				Telephone.COLUMN_NOTES,
				Telephone.COLUMN_STATUS
			};
		}

		public void SetMain()
		{
			// Index 0 of TelephoneMainCollection is the T (Yes) entry; SetSecondary uses index 1,
			// the F (No) entry.
			Main = (CodeDescriptionEntity)TelephoneMainCollection.GetMain();
		}

		public void SetSecondary()
		{
			Main = (CodeDescriptionEntity)TelephoneMainCollection.GetSecondary();
		}

		public void SetPrimary()
		{
			Primary = (CodeDescriptionEntity)TelephonePrimaryCollection.GetPrimary();
		}

		public void SetNonPrimary()
		{
			Primary = (CodeDescriptionEntity)TelephonePrimaryCollection.GetNonPrimary();
		}

		public void SetReadOnly()
		{
			AttributesCollection attributes = new AttributesCollection(this);
			attributes.SetAllReadOnly(true);
		}

		public string ReplaceInvalidChar(string str)
		{
			// Strips every ¬ and £ character; for example, 0113£¬4 becomes 01134.
			str = str.Replace("¬","");
			str = str.Replace("£","");
            return str;
		}

		private void setAttributeDescriptions()
		{
			DeviceAttribute.Description = "Device";
			LocationAttribute.Description = "Location";
			NumberAttribute.Description = "Number";
			MainAttribute.Description = "Main";
			PrimaryAttribute.Description = "Primary";
			NotesAttribute.Description = "Notes";
		}

		/// <summary>
		/// Returns the attributes.
		/// </summary>
		public AbstractAttribute[] Attributes()
		{
			// Lists only the six user-facing attributes; id, personID, code and description are
			// left out.
			return new AbstractAttribute[] {
											   this.DeviceAttribute,
											   this.LocationAttribute,
											   this.NumberAttribute,
											   this.MainAttribute,
											   this.PrimaryAttribute,
											   this.NotesAttribute
										   };
		}
	}

	//****************************
	// TelephoneCollection
	//****************************
	public class TelephoneCollection: ListAttribute
	{
		public TelephoneCollection(InformationDomainEnum domain): base(domain)
		{
		}
		
		/// <summary>
		/// Delegates to Load, so each row's phone has its user-facing attributes moved to the given
		/// domain.
		/// </summary>
		public TelephoneCollection(DataTable table, InformationDomainEnum domain):base(domain)
		{
			Load(table,domain);
		}
		
		protected override IList createEmptyList()
		{
			return new ArrayList();
		}

		public int Add(Telephone item)
		{
			return this.Value.Add(item);
		}

		public void Remove(Telephone item)
		{
			this.Value.Remove(item);
		}

		public int IndexOf(Telephone item)
		{
			return this.Value.IndexOf(item);
		}

		/// <summary>
		/// A linear search that returns the index of the first phone with that ID, or -1 when there
		/// is none; GenerateUniqueID relies on -1 meaning the ID is unused.
		/// </summary>
		public int IndexOf(int telephoneID)
		{
			foreach(Telephone telephone in this.Value){
				if (telephoneID == telephone.ID){
					return this.Value.IndexOf(telephone);
				}
			}
			return -1;
		}

		public Telephone Item(int itemIndex)
		{
			// Returns null for an entry that is not a Telephone; an out-of-range index throws from
			// the list.
			return this.Value[itemIndex] as Telephone ;
		}

		public void Load(DataTable table, InformationDomainEnum domain)
		{
			// Each Load overload clears the list first, so loading replaces the existing phones
			// rather than merging with them.
			this.Value.Clear();
			foreach(DataRow row in table.Rows){
				// Each phone is built blank, moved to the domain, then filled; Populate leaves it
				// Unchanged.
				Telephone telephone = new Telephone();
				telephone.setInformationDomain(domain);
				telephone.Populate(row);
				this.Add(telephone);
			}
		}

		public void Load(DataRow[] rows, InformationDomainEnum domain)
		{
			this.Value.Clear();
			foreach(DataRow row in rows){
				Telephone telephone = new Telephone();
				telephone.setInformationDomain(domain);
				telephone.Populate(row);
				this.Add(telephone);
			}
		}

		/// <summary>
		/// Uses the row constructor, which passes the placeholder lookups and keeps the SYMETRO
		/// domain.
		/// </summary>
		public void Load(DataTable table)
		{
			this.Value.Clear();
			foreach(DataRow datarow in table.Rows){
				this.Add(new Telephone(datarow));
			}
		}

		public void Delete(Telephone telephone)
		{
			// A New phone is removed from the list, so it never reaches the save XML; any other
			// phone is only marked Deleted and still sends a D row.
			if(TelephoneState.New == telephone.State)
			{
				Remove(telephone);
			}
			else
			{
				telephone.Delete();
			}
		}

		public TelephoneState State
		{
			get
			{
				// Any phone that is not Unchanged makes the whole list Updated; an empty list
				// reads as Unchanged.
				foreach(Telephone telephone in this.Value){
					if(TelephoneState.Unchanged != telephone.State){
						return TelephoneState.Updated;
					}
				}
				return TelephoneState.Unchanged;
			}
		}

		public int GenerateUniqueID()
		{
			// Counts down from -1 and returns the first ID that no phone holds; with phones -1 and
			// -2 present, it returns -3. It throws only when every value from -1 down to
			// int.MinValue + 1 is taken.
			for(int newID = -1; newID > int.MinValue; newID--)
			{
				if (IndexOf(newID) < 0)
				{
					return newID;
				}
			}
			throw new Exception("Unique telephone ID cannot be generated");
		}

		public XmlElement ToXml(XmlDocument document)
		{
			XmlElement phonesElement = document.CreateElement("phones");
			// Deleted phones are included and carry status D.
			foreach(Telephone telephone in this.Value){
				phonesElement.AppendChild(telephone.ToXml(document));
			}
			return phonesElement;
		}
		
		public string GetTelephonesSaveXML()
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			foreach(Telephone telephone in this.Value)
			{
				telephone.BuildTelephoneSaveXML(xmlParameter);
			}
			return xmlParameter.XMLContent(Telephone.GetSaveXMLColumnNames());
		}

		public override bool Valid()
		{
			// A collection that is not Visible always passes.
			if(!Visible) return true;
			this.ValidationFailureDescription = "";
			bool ok = true;
			int mainTelephoneCount = 0;
			int primaryTelephoneCount = 0;
			ValidationErrors errors = new ValidationErrors();
			foreach(Telephone telephone in this.Value){
				if(telephone.State != TelephoneState.Deleted){
					ok = telephone.Valid(errors);
					if(!ok){
						// Stops at the first invalid phone and shows that phone's first error as a
						// status message.
						Cache.StatusMessage(errors.Item(0).Message, UserMessageEvents.UserMessageEventEnum.Error);
						break;
					}	
					// A phone counts as main only when both its device code and its main code
					// equal T, ignoring case.
					if(string.Compare(telephone.Device.Code, TELEPHONE_IS_MAIN, true) == 0 &&
						string.Compare(telephone.Main.Code, TELEPHONE_IS_MAIN, true) == 0){
						mainTelephoneCount++;
					}
					if(string.Compare (telephone.Primary.Code, TELEPHONE_IS_PRIMARY, true) == 0){
						primaryTelephoneCount++;
					}
				}
			}
			// The main check runs first, so when both counts exceed one, only the main message is
			// kept.
			if(ok && mainTelephoneCount > 1)
			{
				ok = false;
				ValidationFailureDescription = "More than one daytime telephone defined";
			}
			if(ok && primaryTelephoneCount > 1)
			{
				ok = false;
				ValidationFailureDescription = "More than one primary telephone defined";
			}
			return ok;
		}

		public override void UndoChanges()
		{
			// Undoes the list's own changes first, then each phone's.
			base.UndoChanges();
			foreach(Telephone telephone in this.Value){
				telephone.UndoChanges();
			}
		}

		public void ClearChangeFlags()
		{
			// Afterwards every phone reads Unchanged until an attribute changes again, so the save
			// XML gets no rows.
			foreach(Telephone telephone in this.Value){
				telephone.ClearChangeFlags();
			}
		}

		public ValidationErrors Validate()
		{
			bool ok = true;
			int mainTelephoneCount = 0;
			int primaryTelephoneCount = 0;
			ValidationErrors errors = new ValidationErrors();
			// A collection that is not Visible returns an empty error list.
			if (!Visible)
			{
				return errors;
			}
			foreach(Telephone telephone in this.Value){
				if(TelephoneState.Deleted != telephone.State)
				{
					// Unlike Valid, every live phone is checked and all errors are kept; null
					// lookups are skipped rather than counted.
					errors.Add(telephone.Validate());
					if(telephone.Device != null && string.Compare(telephone.Device.Code, TELEPHONE_IS_MAIN, true) == 0 &&
						telephone.Main != null && string.Compare(telephone.Main.Code, TELEPHONE_IS_MAIN, true) == 0)
					{
						mainTelephoneCount++;
					}
					if(telephone.Primary != null && string.Compare (telephone.Primary.Code, TELEPHONE_IS_PRIMARY, true) == 0)
					{
						primaryTelephoneCount++;
					}
				}
			}
			if(mainTelephoneCount > 1)
			{
				errors.Add(new ValidationError("More than one daytime telephone defined", "", null));
			}
			if(primaryTelephoneCount > 1)
			{
				errors.Add(new ValidationError("More than one primary telephone defined", "", null));

			}
			// Any error stops here, so the main-pairing pass below runs only on a list that passed
			// every check.
			if (errors.Count > 0)
			{
				return errors;
			}
			//Ensure there is only one "Day ( Main)" telephone per 'Device'.             
						
			for(int i = 0; i < this.Value.Count; i++)
			{
				Telephone main = this.Value[i] as Telephone;
                if(main != null && main.State != TelephoneState.Deleted)
				{
					// Each live main is paired with the first later live main on its device.
					ok = true;
					int j = i + 1;
					while( ok && j < this.Value.Count)
					{
						Telephone secondary = this.Value[j++] as Telephone;
						if(secondary != null && secondary.State != TelephoneState.Deleted && secondary.Main.Code == TELEPHONE_IS_MAIN && main.Main.Code == secondary.Main.Code &&
							main.Device.ID == secondary.Device.ID)
						{
							// This pass changes data: of two live main phones sharing a device ID,
							// the later one stays main and the earlier one becomes secondary. For
							// example, main phones at indices 0 and 2 on the same device end as F
							// and T.
							secondary.SetMain();
							main.SetSecondary();
							// Ends the inner scan after one swap; the outer loop still visits the
							// later phone in its turn.
							ok = false;
						}
					}
				}
			}
			return errors;
		}

		/// <summary>
		/// Returns the first phone with main T and location H, deleted ones included; with no match
		/// it returns a new Telephone that is not added to the list, rather than null.
		/// </summary>
		public Telephone GetMainHome()
		{
			foreach(Telephone telephone in this.Value){
				if(telephone.Main.Code == TELEPHONE_IS_MAIN &&
					telephone.Location.Code == TELEPHONE_LOCATION_HOME){
					return telephone;
				}
			}
			return new Telephone();
		}

		/// <summary>
		/// A miss returns a new Telephone, not added to the list, whose main is T by default.
		/// </summary>
		public Telephone GetMainPhone()
		{
			foreach(Telephone telephone in this.Value){
				if(telephone.Main.Code == TELEPHONE_IS_MAIN){
					return telephone;
				}
			}
			return new Telephone();
		}
		
		public Telephone GetPrimaryPhone()
		{
			foreach(Telephone telephone in this.Value){
				if(telephone.Primary.Code == TELEPHONE_IS_PRIMARY){
					return telephone;
				}
			}
			// Unlike GetMainPhone, a miss returns null.
			return null;
		}

		public void SetMainPhone(Telephone mainTelephone)
		{
			// The given phone need not be in the list. Every other live phone on the same device
			// code, compared ignoring case, is made secondary.
			mainTelephone.SetMain();
			for(int i = 0; i < this.Value.Count; i++)
			{
				Telephone secondary = this.Value[i] as Telephone;
				if(TelephoneState.Deleted != secondary.State && secondary != mainTelephone && 
					string.Compare(secondary.Device.Code, mainTelephone.Device.Code, true) == 0)
				{
					secondary.SetSecondary();
				}
			}
		}

		public void SetPrimaryPhone(Telephone primaryTelephone)
		{
			primaryTelephone.SetPrimary();
			for(int i = 0; i < this.Value.Count; i++)
			{
				Telephone phone = this.Value[i] as Telephone;
				// Every other live phone is made non-primary, whatever its device.
				if(TelephoneState.Deleted != phone.State && phone != primaryTelephone)
				{
					phone.SetNonPrimary();
				}
			}
		}

		public void ClearPrimaryPhone()
		{
			foreach(Telephone telephone in this.Value){
				if(telephone.State != TelephoneState.Deleted){
						telephone.SetNonPrimary();
				}
			}
		}

		public void ReplaceInvalidChar()
		{
			foreach(Telephone telephone in this.Value){
				// Applies to every phone in the list, deleted ones included.
				telephone.Number = telephone.ReplaceInvalidChar(telephone.Number);
			}
		}

		/// <summary>
		/// T matches the Yes entry of TelephoneMainCollection; main and primary share this code,
		/// and H is the location code that GetMainHome looks for.
		/// </summary>
		private const string TELEPHONE_IS_MAIN = "T";
		private const string TELEPHONE_IS_PRIMARY = "T";
		private const string TELEPHONE_LOCATION_HOME = "H";

	}

	public class TelephoneDevices : AbstractCollection
	{
		public TelephoneDevices()
		{}

		/// <summary>
		/// Builds one TelephoneDevice per row; each reads lookup_value_id, code, description and
		/// active.
		/// </summary>
		public TelephoneDevices(DataRowCollection rows)
		{
			foreach (DataRow row in rows)
			{
				Add(new TelephoneDevice(row));
			}
		}

		public TelephoneDevices(DataTable table)
		{
			foreach (DataRow row in table.Rows)
			{
				Add(new TelephoneDevice(row));
			}
		}

		public void Add(TelephoneDevice item)
		{
			base.Add(item);
		}
	}

	public class TelephoneDevice : AbstractDataLookup
	{
		public TelephoneDevice(DataRow datarow)
		{
			// Fills fields inherited from AbstractDataLookup, reading each column by name.
			SqlBinding.BindAttribute(datarow, "lookup_value_id", id);
			SqlBinding.BindAttribute(datarow, "code", code);
			SqlBinding.BindAttribute(datarow, "description", description);
			SqlBinding.BindAttribute(datarow, "active", active);
		}

	}

	public class TelephoneLocations : AbstractCollection
	{
		public TelephoneLocations()
		{}

		/// <summary>
		/// Same shape as TelephoneDevices, but builds TelephoneLocation entries.
		/// </summary>
		public TelephoneLocations(DataRowCollection rows)
		{
			foreach (DataRow row in rows)
			{
				Add(new TelephoneLocation(row));
			}
		}

		public TelephoneLocations(DataTable table)
		{
			foreach (DataRow row in table.Rows)
			{
				Add(new TelephoneLocation(row));
			}
		}

		public void Add(TelephoneLocation item)
		{
			base.Add(item);
		}
	}

	public class TelephoneLocation : AbstractDataLookup
	{
		public TelephoneLocation(DataRow datarow)
		{
			SqlBinding.BindAttribute(datarow, "lookup_value_id", id);
			SqlBinding.BindAttribute(datarow, "code", code);
			SqlBinding.BindAttribute(datarow, "description", description);
			SqlBinding.BindAttribute(datarow, "active", active);
		}
	}

	public class TelephoneMainCollection : AbstractCollection
	{
		/// <summary>
		/// Initialises a new instance of the TelephoneMainCollection class.
		/// </summary>
		private TelephoneMainCollection()
		{
			// Order matters: GetMain and GetSecondary read indices 0 and 1, and Telephone's
			// constructor looks up code T.
			Add(new CodeDescriptionEntity(1, "T", "Yes"));
			Add(new CodeDescriptionEntity(2, "F", "No"));
		}

		/// <summary>
		/// A single shared instance, created when the type is first used; the private constructor
		/// keeps it the only one.
		/// </summary>
		static private TelephoneMainCollection values = new TelephoneMainCollection();

		/// <summary>
		/// Returns a Main.Yes.No collection
		/// </summary>
		public static AbstractCollection GetValues()
		{
			return values;
		}

		public static IIDCodeDescriptionEntity GetMain()
		{
			return values.ItemByIndex(0);
		}

		public static IIDCodeDescriptionEntity GetSecondary()
		{
			return values.ItemByIndex(1);
		}
	}

}
