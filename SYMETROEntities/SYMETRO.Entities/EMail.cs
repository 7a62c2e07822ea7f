#region Using directives

using System;
using System.Data;
using System.Xml;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using SYMETRO.Data;


#endregion

namespace SYMETRO.Entities
{
	/// <summary>
	/// E-mail address of a person
	/// </summary>
	public class EMail: IBasicSingularEntity,  IIDCodeDescriptionEntity, IEntity, IValidateable, EntityDataSetMapper.IGetAttributes
	{
		/// <summary>
		/// Column names shared by ToXml and GetSaveXMLColumnNames, so the XML element names and the
		/// save columns always match.
		/// </summary>
		private static readonly string COLUMN_PERSON_ID = "person_id";
		private static readonly string COLUMN_EMAIL_ID = "email_id";
		private static readonly string COLUMN_EMAIL_ADDRESS = "email_address";
		private static readonly string COLUMN_LOCATION = "location";
		private static readonly string COLUMN_MAIN = "main";
		private static readonly string COLUMN_PRIMARY = "primary";
        private static readonly string COLUMN_NOTES = "notes";
        private static readonly string COLUMN_STATUS = "status";
        private static readonly string COLUMN_USE_FOR_FEES_DOCUMENTS = "use_for_fees_documents";

        private AttributesCollection attributes;
		/// <summary>
		/// Description and code are not bound from any row or included in Attributes(); they only
		/// serve the code/description interfaces.
		/// </summary>
		private StringAttribute description =  new StringAttribute(0, 100, InformationDomainEnum.enDomainNone);
		private StringAttribute code =  new StringAttribute(0, 100, InformationDomainEnum.enDomainNone);
        private IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.enDomainNone);
		private IntegerAttribute personID = new IntegerAttribute(0, InformationDomainEnum.enDomainNone);
		private EntityAttribute main = new EntityAttribute( InformationDomainEnum.enDomainNone, new AbstractCollectionReference(EMailMainCollection.GetValues));
		private EntityAttribute primary = new EntityAttribute(InformationDomainEnum.enDomainNone, new AbstractCollectionReference(EMailPrimaryCollection.GetValues));
		/// <summary>
		/// An address must be 1 to 60 characters long.
		/// </summary>
		private StringAttribute address = new StringAttribute(1, 60, InformationDomainEnum.enDomainNone);
		private StringAttribute notes = new StringAttribute(0, 60, InformationDomainEnum.enDomainNone);
		private EntityAttribute location = new EntityAttribute(InformationDomainEnum.enDomainNone, new AbstractCollectionReference(PersonCache.GetEmailLocations));
        private BoolAttribute useForFeesDocuments = new BoolAttribute(InformationDomainEnum.enDomainNone);

        /// <summary>
        /// Starts as New and becomes Unchanged after a row is bound. State reads it but may report
        /// Updated on top of it.
        /// </summary>
        internal EMailState state;


		/// <summary>
		/// Initializes a new instance of the <see cref="EMail"/> class. 
		/// </summary>
		public EMail()
		{
            this.attributes = new AttributesCollection(this);
			// New addresses default to main and primary ("T"). A caller adding a second address
			// must clear these, or the collection's Validate reports duplicates.
			MainAttribute.Value = EMailMainCollection.GetValues().ItemByCode("T");
			PrimaryAttribute.Value = EMailPrimaryCollection.GetValues().ItemByCode("T");
            // AddressValid runs with the other attribute checks, so its failure text is what
            // Validate reports for the address.
            this.address.ValidationDelegate += new SYMETRO.Entities.Valid(this.AddressValid);
            this.state = EMailState.New;
			// Required is set after the defaults are assigned, so the three lookups always start
			// with a value.
			this.main.Required = true;
			this.primary.Required = true;
			this.location.Required = true;
            this.setAttributeDescriptions();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EMail"/> class. 
		/// </summary>
		/// <param name="row">The row.</param>
		public EMail( DataRow row):this()
		{
			SqlBinding.BindAttribute( row, "email_id", this.id);
			SqlBinding.BindAttribute( row, "person_id", this.personID);
			// The placeholder entity is the fallback handed to the binder when the row's value has
			// no match in the lookup. It has id -1 so it cannot collide with a real lookup entry.
			SqlBinding.BindAttribute( row, "location", this.location, new CodeDescriptionEntity( -1, "XXX", "XXXXXXXXXX"));
			SqlBinding.BindAttribute( row, "main", this.main, new CodeDescriptionEntity( -1, "XXX", "XXXXXXXXXX"));
			SqlBinding.BindAttribute( row, "primary", this.primary, new CodeDescriptionEntity( -1, "XXX", "XXXXXXXXXX"));
			SqlBinding.BindAttribute( row, "email_address", this.address);
			SqlBinding.BindAttribute( row, "notes", this.notes);
			SqlBinding.BindAttribute( row, "use_for_fees_documents", this.useForFeesDocuments);

			// Binding marks attributes as changed. Clearing the flags here makes a freshly loaded
			// row read as Unchanged instead of New or Updated.
			this.ClearChangeFlags();
            this.setAttributeDescriptions();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EMail"/> class. 
		/// </summary>
		/// <param name="source">The source.</param>
		public EMail(EMail source):this()
		{
			// The copy takes the source's reported State. That is Updated if the source has edits,
			// even though its internal field may still say Unchanged.
			this.EAttributes.CloneValues(source.EAttributes);
			this.State = source.State;
            this.setAttributeDescriptions();
		}

		/// <summary>
		/// Populates the person e-mail from the DataRow
		/// </summary>
		/// <param name="dataRow">DataRow object</param>
		/// <param name="dataColumns">Data column collection</param>
		public void Populate( DataRow dataRow, DataColumnCollection dataColumns)
		{
			SqlBinding.BindAttribute(dataRow, "email_id", this.id);
			SqlBinding.BindAttribute(dataRow, "person_id", this.personID);
			SqlBinding.BindAttribute(dataRow, "location", this.location);
			SqlBinding.BindAttribute(dataRow, "main", this.main);
			SqlBinding.BindAttribute(dataRow, "primary", this.primary);
			SqlBinding.BindAttribute(dataRow, "email_address", this.address);
			SqlBinding.BindAttribute(dataRow, "notes", this.notes);
			SqlBinding.BindAttribute(dataRow, "use_for_fees_documents", this.useForFeesDocuments);
			// Must come last. Any binding after it would leave the entity looking Updated.
			this.ClearChangeFlags();
		}

		/// <summary>
		/// Populates the person e-mail from the DataRow
		/// </summary>
		/// <param name="dataRow">DataRow object</param>
		public void Populate( DataRow dataRow)
		{
			SqlBinding.BindAttribute(dataRow, "email_id", this.id);
			SqlBinding.BindAttribute(dataRow, "person_id", this.personID);
			SqlBinding.BindAttribute(dataRow, "location", this.location);
			SqlBinding.BindAttribute(dataRow, "main", this.main);
			SqlBinding.BindAttribute(dataRow, "primary", this.primary);
			SqlBinding.BindAttribute(dataRow, "email_address", this.address);
			SqlBinding.BindAttribute(dataRow, "notes", this.notes);
			SqlBinding.BindAttribute(dataRow, "use_for_fees_documents", this.useForFeesDocuments);
			this.ClearChangeFlags();
		}

		/// <summary>
		/// Sets the database information domain
		/// </summary>
		/// <param name="informationDomainEnum">Domain enum</param>
		public void setInformationDomain( InformationDomainEnum informationDomainEnum)
		{
			// id and personID keep their domain. ToXml checks only the address's domain, so that
			// domain decides whether the whole element is written.
			this.address.InformationDomain = informationDomainEnum;
			this.location.InformationDomain = informationDomainEnum;
			this.main.InformationDomain = informationDomainEnum;
			this.primary.InformationDomain = informationDomainEnum;
			this.notes.InformationDomain = informationDomainEnum;
            this.useForFeesDocuments.InformationDomain = informationDomainEnum;
		}

		/// <summary>
		/// Gets the ID attribute.
		/// </summary>
		/// <value>The ID attribute.</value>
		public IntegerAttribute IDAttribute
		{
			get {return this.id;}
		}

		/// <summary>
		/// Gets the person ID attribute.
		/// </summary>
		/// <value>The person ID attribute.</value>
		public IntegerAttribute PersonIDAttribute
		{
			get {return this.personID;}
		}

		/// <summary>
		/// Gets the location attribute.
		/// </summary>
		/// <value>The location attribute.</value>
		public EntityAttribute LocationAttribute
		{
			get {return this.location;}
		}

		/// <summary>
		/// Gets the main attribute.
		/// </summary>
		/// <value>The main attribute.</value>
		public EntityAttribute MainAttribute
		{
			get {return this.main;}
		}

		/// <summary>
		/// Gets the primary attribute.
		/// </summary>
		/// <value>The primary attribute.</value>
		public EntityAttribute PrimaryAttribute
		{
			get {return this.primary;}
		}

		/// <summary>
		/// Gets the address attribute.
		/// </summary>
		/// <value>The address attribute.</value>
		public StringAttribute AddressAttribute
		{
			get {return this.address;}
		}

		/// <summary>
		/// Gets the notes attribute.
		/// </summary>
		/// <value>The notes attribute.</value>
		public StringAttribute NotesAttribute
		{
			get {return this.notes;}
		}

        /// <summary>
        /// Gets the use for fees documents attribute.
        /// </summary>
        /// <value>The use for fees documents attribute.</value>
        public BoolAttribute UseForFeesDocumentsAttribute
        {
            get { return this.useForFeesDocuments; }
        }
		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get{return this.description.Value;}
			set{this.description.Value = value;}
		}

		/// <summary>
		/// Gets the code.
		/// </summary>
		/// <value>The code.</value>
		public string Code
		{
			get{return this.code.Value;}
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <value>The ID.</value>
		public int ID
		{
			get{return this.id.Value;}
		}

		/// <summary>
		/// Gets or sets the person ID.
		/// </summary>
		/// <value>The person ID.</value>
		public int PersonID
		{
			get{return this.personID.Value;}
			set{this.personID.Value = value;}
		}

		/// <summary>
		/// Gets the location.
		/// </summary>
		/// <value>The location.</value>
		public EmailLocation Location
		{
			get {return this.location.Value as EmailLocation;}
		}

		/// <summary>
		/// Gets the main.
		/// </summary>
		/// <value>The main.</value>
		public CodeDescriptionEntity Main
		{
			get {return this.main.Value as CodeDescriptionEntity;}
            private set { this.main.Value = value; }
		}

		/// <summary>
		/// Gets the primary.
		/// </summary>
		/// <value>The primary.</value>
		public CodeDescriptionEntity Primary
		{
			get {return this.primary.Value as CodeDescriptionEntity;}
            set { this.primary.Value = value; }
		}

		/// <summary>
		/// Gets the address.
		/// </summary>
		/// <value>The address.</value>
		public string Address
		{
			get {return this.address.Value;}
		}

        /// <summary>
        /// Gets the domain part of the address.
        /// </summary>
        /// <value>The domain.</value>
        public string Domain
        {
            get { return this.address.Value.Substring(this.address.Value.IndexOf('@')); }
        }

		/// <summary>
		/// Gets the notes.
		/// </summary>
		/// <value>The notes.</value>
		public string Notes
		{
			get {return this.notes.Value;}
		}

		public bool UseForFeesDocuments
		{
			get { return this.useForFeesDocuments.Value; }
			set { this.useForFeesDocuments.Value = value; }
		}

		/// <summary>
		/// Not part of EAttributes, so switching it never marks the entity as changed. It defaults
		/// to false, which turns the domain rule off.
		/// </summary>
		private BoolAttribute validateDomain = new BoolAttribute(InformationDomainEnum.enDomainNone);
		public bool ValidateDomain
		{
			get { return this.validateDomain.Value; }
			set { this.validateDomain.Value = value; }
		}

		/// <summary>
		/// Addresses the valid.
		/// </summary>
		/// <returns></returns>
		private bool AddressValid()
		{
			if (this.AddressAttribute.IsNull)
			{
                this.AddressAttribute.ValidationFailureDescription = "E-Mail address cannot be empty";
				return false;
			}
            if (Regex.IsMatch(this.Address, "^.+@.+\\..+$"))
            {
                // The domain rule applies only when all of these hold: main is "T", location is
                // "W", the domain list is not empty, the domain is not listed, and ValidateDomain
                // is on. An empty domain list lets any domain through.
                if (this.Main != null && this.Main.Code == "T" && this.Location != null && this.Location.Code == "W"
                    && Cache.EmailDomains.Keys.Count > 0 && !Cache.EmailDomains.ContainsKey(Domain.ToLower().Trim()) && ValidateDomain)
                {
                    List<string> domainList = new List<string>();
                    foreach (EmailDomain domain in Cache.EmailDomains.Values)
                    {
                        domainList.Add(domain.DomainName);
                    }

                    // The allowed names are listed in the order of the cache's values, for the
                    // failure message.
                    string domainNames = string.Join(",", domainList.ToArray());

                    this.AddressAttribute.ValidationFailureDescription = "Main work email addresses for Staff members should be in the following domain(s): <"
                        + domainNames + ">";
                    return false;
                }

                return true;
            }

            this.AddressAttribute.ValidationFailureDescription = "Invalid E-Mail address";
            return false;
		}

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        /// <returns></returns>
        public AttributesCollection EAttributes
		{
			get { return this.attributes; }
		}

		/// <summary>
		/// Changeds this instance.
		/// </summary>
		/// <returns></returns>
		public bool Changed()
		{
			return AbstractAttribute.Changed(this);
		}

		/// <summary>
		/// Undoes the changes.
		/// </summary>
		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}

		/// <summary>
		/// Clears the change flags.
		/// </summary>
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
            this.state = EMailState.Unchanged;
		}

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		public virtual EMailState State
		{
			get 
			{
				// New and Deleted override attribute changes. Only Unchanged is refined by
				// checking attributes.
				if (EMailState.Unchanged != this.state)
				{
					return this.state;
				}
				
				foreach (AbstractAttribute attribute in this.EAttributes)
				{
					if (attribute.Changed())
					{
						return EMailState.Updated;
					}
				}
				return this.state;
			}
			set{this.state = value;}
		}

		/// <summary>
		/// Converts the state to a string.
		/// </summary>
		/// <returns></returns>
		protected string StateToString()
		{
			// Status codes written to the save XML: D = Deleted, I = New, U = Updated, N =
			// Unchanged.
			switch (this.State)
			{
				case EMailState.Deleted:
					return "D";
				case EMailState.New:
					return "I";
				case EMailState.Updated:
					return "U";
				case EMailState.Unchanged:
					return "N";
				default:
					return "";
			}
		}

		/// <summary>
		/// Deletes this instance.
		/// </summary>
		public void Delete()
		{
			this.state = EMailState.Deleted;
		}

		/// <summary>
		/// Determines whether the instance is valid.
		/// </summary>
		/// <returns></returns>
		public bool Valid()
		{
			return AbstractAttribute.Valid(this);
		}

		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <returns></returns>
		public ValidationErrors Validate()
		{
			ValidationErrors messages = new ValidationErrors();

			foreach (AbstractAttribute attribute in this.EAttributes)
			{
				if (!attribute.Valid())
				{
					// The failure text is a format string. {0} receives the attribute's name in
					// the collection.
					messages.Add(new ValidationError(String.Format(attribute.ValidationFailureDescription, this.EAttributes.GetName(attribute)), "", null));
				}
			}

			return messages;
		}

		/// <summary>
		/// Converts to XML element
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns></returns>
		public virtual XmlElement ToXml(XmlDocument document)
		{
			XmlElement element;
			XmlElement child;

			element = document.CreateElement("email");
			// Without view permission on the address domain, an empty "email" element is returned.
			// Callers still get one element per address.
			if (!Cache.InformationDomains.ViewPermitted(this.AddressAttribute.InformationDomain))
			{
				return element;
			}

			child = document.CreateElement(COLUMN_PERSON_ID);
			child.InnerText = this.PersonID.ToString();
			element.AppendChild(child);

			child = document.CreateElement(COLUMN_EMAIL_ID);
			child.InnerText = this.ID.ToString();
			element.AppendChild(child);

			child = document.CreateElement(COLUMN_LOCATION);
			// Location and Main are read without null checks, so they must be set before calling
			// this.
			child.InnerText = this.Location.Code;
			element.AppendChild(child);

			child = document.CreateElement(COLUMN_MAIN);
			child.InnerText = this.Main.Code;
			element.AppendChild(child);

			child = document.CreateElement(COLUMN_PRIMARY);
			// A missing primary value is written as "F".
			child.InnerText = this.Primary == null ? "F" : this.Primary.Code;
			element.AppendChild(child);

			child = document.CreateElement(COLUMN_EMAIL_ADDRESS);
			child.InnerText = this.Address;
			element.AppendChild(child);

			child = document.CreateElement(COLUMN_NOTES);
			child.InnerText = this.Notes;
			element.AppendChild(child);

			child = document.CreateElement(COLUMN_STATUS);
			child.InnerText = this.StateToString();
			element.AppendChild(child);

			child = document.CreateElement(COLUMN_USE_FOR_FEES_DOCUMENTS);
			child.InnerText = this.UseForFeesDocuments.ToString();
			element.AppendChild(child);

			return element;
		}

		/// <summary>
		/// Builds the email save XML.
		/// </summary>
		/// <param name="xmlParameter">The XML parameter.</param>
		public void BuildEmailSaveXML(DatabaseXMLParameter xmlParameter)
		{
			if (this.State != EMailState.Unchanged)
			{
				// The slot order must match GetSaveXMLColumnNames: id, person, location, main,
				// primary, address, notes, fees flag, status.
				object[] data = new object[9];
				data[0] = this.ID;

                // Deleted rows send only the id and status "D". The other slots stay null.
                if (this.State != EMailState.Deleted)
				{
					data[1] = this.PersonID;
					data[2] = this.Location;
					data[3] = this.Main;
					data[4] = this.Primary;
					data[5] = this.Address;
					data[6] = NotesAttribute.IsNull ? null : this.Notes;
					data[7] = this.UseForFeesDocuments;
				}

				data[8] = this.StateToString();
                xmlParameter.AppendData(data);
			}
		}

		/// <summary>
		/// Gets the save XML column names.
		/// </summary>
		/// <returns></returns>
		public static string[] GetSaveXMLColumnNames()
		{
			return new string[]
				{
					COLUMN_EMAIL_ID,
					COLUMN_PERSON_ID,
					COLUMN_LOCATION,
					COLUMN_MAIN,
					COLUMN_PRIMARY,
					COLUMN_EMAIL_ADDRESS,
					COLUMN_NOTES,
					COLUMN_USE_FOR_FEES_DOCUMENTS,
					COLUMN_STATUS,
				};
		}

		/// <summary>
		/// Sets the read only.
		/// </summary>
		public void SetReadOnly()
		{
			// Creates a new collection over this entity rather than using this.attributes.
			AttributesCollection attributes = new AttributesCollection(this);

			attributes.SetAllReadOnly(true);
		}

		/// <summary>
		/// Sets the primary.
		/// </summary>
		public void SetPrimary()
		{
			this.Primary = EMailPrimaryCollection.GetPrimary() as CodeDescriptionEntity;
		}

		/// <summary>
		/// Sets the non primary.
		/// </summary>
		public void SetNonPrimary()
		{
            this.Primary = EMailPrimaryCollection.GetNonPrimary() as CodeDescriptionEntity;
		}

		/// <summary>
		/// Sets the main.
		/// </summary>
		internal void SetMain()
		{
			// Internal so that only this assembly can make an address main. Main's setter is
			// private.
			this.Main = EMailMainCollection.GetMain() as CodeDescriptionEntity;
		}

		/// <summary>
		/// Sets the secondary.
		/// </summary>
		public void SetSecondary()
		{
			this.Main = EMailMainCollection.GetSecondary() as CodeDescriptionEntity;
		}

		/// <summary>
		/// setAttributeDescriptions() method
		/// </summary>
		private void setAttributeDescriptions()
		{
			this.AddressAttribute.Description = "Address";
			this.LocationAttribute.Description = "Location";
			this.MainAttribute.Description = "Main";
			this.PrimaryAttribute.Description = "Primary";
			this.NotesAttribute.Description = "Notes";
		}

		/// <summary>
		/// Replaces the invalid char.
		/// </summary>
		/// <param name="str">The STR.</param>
		/// <returns></returns>
		public string ReplaceInvalidChar(string str)
		{
			// Only '¬' and '£' are removed. Other characters are left as they are.
			str = str.Replace("¬", "");
			str = str.Replace("£", "");

			return str;
		}
	
		/// <summary>
		/// To the array.
		/// </summary>
		/// <returns></returns>
		public AbstractAttribute[] Attributes()
		{
			// The id and person id are not in this list.
			return new AbstractAttribute[]
				{
					this.AddressAttribute,
					this.LocationAttribute,
					this.MainAttribute,
					this.PrimaryAttribute,
					this.NotesAttribute,
					this.UseForFeesDocumentsAttribute,
				};
		}
	}
}
