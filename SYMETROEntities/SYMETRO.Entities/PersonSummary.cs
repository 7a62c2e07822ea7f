using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using SYMETRO.CachedLookups;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Entity class that represents a summary of a <c>Person</c>
    ///  </summary>
    public class PersonSummary : IIDEntity
    {
        /// <summary>
        /// The identifier of an <c>IIDEntity</c>.
        /// Sets the <c>PersonID</c>.
        /// </summary>
        public int ID
        {
            get { return PersonID; }
            // Only the value is written; PersonID has no setter, so ID is the only public way to
            // assign the identifier after construction.
            set { personID.Value = value; }
        }

        /// <summary>
        /// The description of an <c>IIDEntity</c>.
        /// Obtains the chosen full name.
        /// </summary>
        public string Description
        {
            // The description always uses the chosen full name; SetDescAsChosenListName affects
            // only ToString, not this property.
            get { return ChosenFullName; }
        }

        /// <summary>
        /// A property that indicates whether the <c>Description</c> is derived from the chosen list name.
        /// </summary>
        public bool SetDescAsChosenListName
        {
            get { return setDescAsChosenListName.Value; }
            set { setDescAsChosenListName.Value = value; }
        }

        /// <summary>
        /// Sets the information doamain for the attributes.
        /// </summary>
        protected virtual void setInformationDomain()
        {
            // All attributes are narrowed to Read after construction, overriding the View domain
            // given in their field initialisers. A subclass override can widen them again.
            personID.InformationDomain = InformationDomainEnum.Read;
            surname.InformationDomain = InformationDomainEnum.Read;
            forename.InformationDomain = InformationDomainEnum.Read;
            middleName.InformationDomain = InformationDomainEnum.Read;
            chosenName.InformationDomain = InformationDomainEnum.Read;
            legalSurname.InformationDomain = InformationDomainEnum.Read;
            title.InformationDomain = InformationDomainEnum.Read;
            pronoun.InformationDomain = InformationDomainEnum.Read;
            gender.InformationDomain = InformationDomainEnum.Read;
            role.InformationDomain = InformationDomainEnum.Read;
        }

        /// <summary>
        /// The <c>IntegerAttribute</c> for the <c>PersonID</c>.
        /// </summary>
        public IntegerAttribute PersonIDAttribute
        {
            get { return personID; }
        }

        /// <summary>
        /// The <c>StringAttribute</c> for the <c>Surname</c>.
        /// </summary>
        public StringAttribute SurnameAttribute
        {
            get { return surname; }
        }

        /// <summary>
        /// The <c>StringAttribute</c> for the <c>Forename</c>.
        /// </summary>
        public StringAttribute ForenameAttribute
        {
            get { return forename; }
        }

        /// <summary>
        /// The <c>StringAttribute</c> for the <c>MiddleName</c>.
        /// </summary>
        public StringAttribute MiddleNameAttribute
        {
            get { return middleName; }
        }

        /// <summary>
        /// The <c>StringAttribute</c> for the <c>ChosenName</c>.
        /// </summary>
        public StringAttribute ChosenNameAttribute
        {
            get { return chosenName; }
        }

        /// <summary>
        /// The <c>StringAttribute</c> for the <c>LegalSurname</c>.
        /// </summary>
        public StringAttribute LegalSurnameAttribute
        {
            get { return legalSurname; }
        }

        /// <summary>
        /// The <c>EntityAttribute</c> for the <c>Title</c>.
        /// </summary>
        public EntityAttribute TitleAttribute
        {
            get { return title; }
        }

        /// <summary>
        /// The <c>EntityAttribute</c> for the <c>Gender</c>.
        /// </summary>
        public EntityAttribute GenderAttribute
        {
            get { return gender; }
        }

        /// <summary>
        /// The <c>EntityAttribute</c> for the <c>Pronoun</c>.
        /// </summary>
        public EntityAttribute PronounAttribute
        {
            get { return pronoun; }
        }

        /// <summary>
        /// The <c>IntegerAttribute</c> for the <c>Role</c>.
        /// </summary>
        public IntegerAttribute RoleAttribute
        {
            get { return role; }
        }

        /// <summary>
        /// An explicit accessor for the value of the identifier of the person.
        /// </summary>
        public int PersonID
        {
            get { return personID.Value; }
        }

        /// <summary>
        /// An explicit accessor for the value of the surname of the person.
        /// </summary>
        public string Surname
        {
            get { return surname.Value; }
            set { surname.Value = value; }
        }

        /// <summary>
        /// An explicit accessor for the value of the forename of the person.
        /// </summary>
        public string Forename
        {
            get { return forename.Value; }
            set { forename.Value = value; }
        }

        /// <summary>
        /// An explicit accessor for the value of the middle name of the person.
        /// </summary>
        public string MiddleName
        {
            get { return middleName.Value; }
            set { middleName.Value = value; }
        }

        /// <summary>
        /// An explicit accessor for the value of the chosen name of the person.
        /// </summary>
        public string ChosenName
        {
            get { return chosenName.Value; }
            set { chosenName.Value = value; }
        }

        /// <summary>
        /// An explicit accessor for the value of the legal surname of the person.
        /// </summary>
        public string LegalSurname
        {
            get { return legalSurname.Value; }
            set { legalSurname.Value = value; }
        }

        /// <summary>
        /// An explicit accessor for the value of the title of the person.
        /// </summary>
        public Title Title
        {
            get
            {
                return title.Value as Title;
            }
            set
            {
                title.Value = value;
            }
        }

        /// <summary>
        /// An explicit accessor for the value of the gender of the person.
        /// </summary>
        public Gender Gender
        {
            get
            {
                return gender.Value as Gender;
            }
            set
            {
                gender.Value = value;
            }
        }

        /// <summary>
        /// An explicit accessor for the value of the pronoun of the person.
        /// </summary>
        public Pronoun Pronoun
        {
            get
            {
                return pronoun.Value as Pronoun;
            }
            set
            {
                pronoun.Value = value;
            }
        }

        /// <summary>
        /// An explicit accessor for the value of the person's role.
        /// </summary>
        public int Role
        {
            get { return role.Value; }
            set { role.Value = value; }
        }

        /// <summary>
        /// Gets a string that combines the title, forename and surname of the person.
        /// </summary>
        public string LegalContacFullName
        {
            get
            {
                StringBuilder fullName = new StringBuilder();
                // Title is appended through its own ToString, so the text shown depends on the
                // Title type rather than on its Description.
                if (Title != null)
                {
                    fullName.Append(Title);
                    fullName.Append(" ");
                }

                if (Forename != null && Forename.Length > 0)
                {
                    fullName.Append(Forename);
                    fullName.Append(" ");
                }

                // Legal surname takes precedence; the ordinary surname is used only when the legal
                // surname is null or empty. Example: Forename "Ann", Surname "Lee", LegalSurname
                // "Moss" gives "Ann Moss".
                if (LegalSurname != null && LegalSurname.Length > 0)
                {
                    fullName.Append(LegalSurname);
                }
                else
                {
                    fullName.Append(Surname);
                }

                return fullName.ToString();
            }
        }
        /// <summary>
        /// Same as LegalContacFullName but also includes the middle name. With no title and every
        /// part set, "Ann Jo Moss" is produced; a missing middle name leaves no double space.
        /// </summary>
        public string LegalFullName
        {
            get
            {
                StringBuilder fullName = new StringBuilder();
                if (Title != null)
                {
                    fullName.Append(Title);
                    fullName.Append(" ");
                }

                if (Forename != null && Forename.Length > 0)
                {
                    fullName.Append(Forename);
                    fullName.Append(" ");
                }

                if (MiddleName != null && MiddleName.Length > 0)
                {
                    fullName.Append(MiddleName);
                    fullName.Append(" ");
                }

                if (LegalSurname != null && LegalSurname.Length > 0)
                {
                    fullName.Append(LegalSurname);
                }
                else
                {
                    fullName.Append(Surname);
                }

                return fullName.ToString();
            }
        }

        /// <summary>
        /// Gets a string that combines the title, forename and surname of the person.
        /// </summary>
        public string PayerFullName
        {
            get
            {
                StringBuilder fullName = new StringBuilder();
                if (Title != null)
                {
                    fullName.Append(Title);
                    fullName.Append(" ");
                }

                if (Forename != null && Forename.Length > 0)
                {
                    fullName.Append(Forename);
                    fullName.Append(" ");
                }

                // Unlike the legal variants, this uses only the ordinary surname. When the surname
                // is empty, the result keeps the trailing space after the forename.
                if (Surname != null && Surname.Length > 0)
                {
                    fullName.Append(Surname);
                }

                return fullName.ToString();
            }
        }

        /// <summary>
        /// Gets a string that combines the title, chosen/forename and surname of the person.
        /// </summary>
        public string ChosenFullName
        {
            get
            {
                StringBuilder fullName = new StringBuilder();
                if (Title != null)
                {
                    fullName.Append(Title);
                    fullName.Append(" ");
                }

                // A non-empty chosen name replaces the forename rather than being added to it. The
                // surname is appended even when null, which StringBuilder treats as nothing.
                if (ChosenName != null && ChosenName.Length > 0)
                {
                    fullName.Append(ChosenName);
                    fullName.Append(" ");
                }
                else if (Forename != null && Forename.Length > 0)
                {
                    fullName.Append(Forename);
                    fullName.Append(" ");
                }
                fullName.Append(Surname);

                return fullName.ToString();
            }
        }

        /// <summary>
        /// Gets a string that combines the title with initials and surname of the person.
        /// </summary>
        public string ChosenAbbreviatedName
        {
            get
            {
                StringBuilder fullName = new StringBuilder();
                if (Title != null)
                {
                    fullName.AppendFormat("{0} ", Title); ;
                }

                if (Forename != null && Forename.Length > 0)
                {
                    // Only the first character of each name is used as an initial, so "Ann" "Jo"
                    // "Lee" gives "A. J. Lee".
                    fullName.AppendFormat("{0}. ", Forename.Substring(0,1));
                }

                if (MiddleName != null && MiddleName.Length > 0)
                {
                    fullName.AppendFormat("{0}. ", MiddleName.Substring(0, 1));
                }

                fullName.Append(Surname);

                return fullName.ToString();
            }
        }
        /// <summary>
        /// List form puts the surname first, followed by a comma that is always written. Example:
        /// "Moss, Ann Jo", or just "Lee," when no other parts exist.
        /// </summary>
        public string LegalListName
        {
            get
            {
                StringBuilder listName = new StringBuilder();
                if (LegalSurname != null && LegalSurname.Length > 0)
                {
                    listName.Append(LegalSurname);
                }
                else
                {
                    listName.Append(Surname);
                }

                listName.Append(",");

                if (Title != null)
                {
                    listName.Append(" ");
                    listName.Append(Title);
                }

                if (Forename != null && Forename.Length > 0)
                {
                    listName.Append(" ");
                    listName.Append(Forename);
                }

                if (MiddleName != null && MiddleName.Length > 0)
                {
                    listName.Append(" ");
                    listName.Append(MiddleName);
                }

                return listName.ToString();
            }
        }

        /// <summary>
        /// Gets a string that combines the surname, title and chosen name of the person.
        /// </summary>
        public string ChosenListName
        {
            get
            {
                StringBuilder listName = new StringBuilder();
                listName.Append(Surname);

                // The comma is written only when something will follow it, so a person with only a
                // surname gives "Lee" rather than "Lee,".
                if (Title != null || !string.IsNullOrEmpty(ChosenName) || !string.IsNullOrEmpty(Forename))
                    listName.Append(",");

                if (Title != null)
                {
                    listName.Append(" ");
                    listName.Append(Title);
                }

                if (ChosenName != null && ChosenName.Length > 0)
                {
                    listName.Append(" ");
                    listName.Append(ChosenName);
                }
                else if (Forename != null && Forename.Length > 0)
                {
                    listName.Append(" ");
                    listName.Append(Forename);
                }

                return listName.ToString();
            }
        }

        public string RoleText
        {
            get
            {
                string result = LookupCache.Roles.ToString(Role);

                // An empty lookup result is shown as the "None" interface label in angle brackets,
                // so a role never displays as blank.
                if (result.Length == 0)
                {
                    result = "<" + Cache.UserInterfaceLabel("None") + ">";
                }

                return result;
            }
        }

        /// <summary>
        /// The internal, unique identifier of the person.
        /// </summary>
        protected IntegerAttribute personID = new IntegerAttribute(InformationDomainEnum.View);
        /// <summary>
        /// The surname of the person.
        /// </summary>
        protected StringAttribute surname = new StringAttribute(1, 60, InformationDomainEnum.View);
        /// <summary>
        /// The forename of the person.
        /// </summary>
        protected StringAttribute forename = new StringAttribute(0, 60, InformationDomainEnum.View);
        /// <summary>
        /// The middle name of the person.
        /// </summary>
        protected StringAttribute middleName = new StringAttribute(0, 60, InformationDomainEnum.View);
        /// <summary>
        /// The chosen name of the person.
        /// </summary>
        protected StringAttribute chosenName = new StringAttribute(0, 60, InformationDomainEnum.View);
        /// <summary>
        /// The legal surname of the person.
        /// </summary>
        protected StringAttribute legalSurname = new StringAttribute(0, 60, InformationDomainEnum.View);
        /// <summary>
        /// The title of the person.
        /// </summary>
        protected EntityAttribute title = new EntityAttribute(InformationDomainEnum.View, new AbstractCollectionReference(LookupCache.GetTitles));
        /// <summary>
        /// The gender of the person.
        /// </summary>
        protected EntityAttribute gender = new EntityAttribute(InformationDomainEnum.View, new AbstractCollectionReference(LookupCache.GetGenders));
        /// <summary>
        /// The pronoun of the person.
        /// </summary>
        protected EntityAttribute pronoun = new EntityAttribute(InformationDomainEnum.View, new AbstractCollectionReference(LookupCache.GetPronouns));
        /// <summary>
        /// The <c>Role</c> of the person.
        /// </summary>
        protected IntegerAttribute role = new IntegerAttribute(0, InformationDomainEnum.View);
        /// <summary>
        /// A flag that indicates whether the <c>Description</c> should derived from the chosen list name.
        /// </summary>
        protected BoolAttribute setDescAsChosenListName = new BoolAttribute(InformationDomainEnum.View);

        /// <summary>
        /// Creates an uninitialised <c>PersonSummary</c>.
        /// </summary>
        public PersonSummary()
        {
            // Gender is matched by its code when reading rows, so the "gender" column is expected
            // to hold a code rather than an id.
            gender.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.Code;
            // Runs after the field initialisers, so the Read domain replaces the View domain given
            // to each attribute.
            setInformationDomain();
        }

        /// <summary>
        /// Creates an initialised <c>PersonSummary</c> based on the <c>DataTableCollection</c> passed.
        /// </summary>
        /// <param name="dataTables">
        /// A <c>DataTableCollection</c> containing the data from which the entity should be populated.
        /// </param>
        public PersonSummary(DataTableCollection dataTables)
            : this()
        {
            Populate(dataTables);
        }

        /// <summary>
        /// Creates a populated <c>PersonSummary</c> based on the <c>DataRow</c> passed.
        /// </summary>
        /// <param name="dataRow">
        /// A <c>DataRow</c> containing the data from which the entity should be populated.
        /// </param>
        public PersonSummary(DataRow dataRow)
            : this()
        {
            Populate(dataRow);
        }

        /// <summary>
        /// Creates a populated <c>PersonSummary</c> based on the <c>PersonSummary</c> passed.
        /// </summary>
        /// <param name="personSummary">
        /// A <c>PersonSummary</c> containing the entity from which we should be populated.
        /// </param>
        public PersonSummary(PersonSummary personSummary)
            : this()
        {
            Assign(personSummary);
        }
        /// <summary>
        /// Populates an uninitialised <c>PersonSummary</c> from a select query.
        /// </summary>
        /// <param name="dataTables">
        /// A <c>DataTableCollection</c> containing the data from which the entity should be populated.
        /// </param>
        public void Populate(DataTableCollection dataTables)
        {
            doPopulate(dataTables);

            // Change flags are cleared after loading so freshly read values do not count as edits.
            ClearChangeFlags();
        }

        /// <summary>
        /// Populates an uninitialised <c>PersonSummary</c> based on the <c>DataTableCollection</c> passed.
        /// </summary>
        /// <param name="dataTables">
        /// A <c>DataTableCollection</c> containing the data from which the entity should be populated.
        /// </param>
        /// <remarks>
        /// This method actually performs the populate. It is protected and virtual so it
        /// can be overridden by a subclass.
        /// </remarks>
        protected virtual void doPopulate(DataTableCollection dataTables)
        {
            // An empty table collection or an empty first table leaves the entity unpopulated
            // rather than throwing; only the first row of the first table is ever read.
            if (dataTables.Count < 1 || dataTables[0].Rows.Count < 1)
            {
                return;
            }

            doPopulate(dataTables[0].Rows[0]);
        }

        /// <summary>
        /// Populates an uninitialised <c>PersonSummary</c> from a select query.
        /// </summary>
        /// <param name="dataRow">
        /// A <c>DataRow</c> containing the data from which the entity should be populated.
        /// </param>
        public void Populate(DataRow dataRow)
        {
            doPopulate(dataRow);

            ClearChangeFlags();
        }

        /// <summary>
        /// Populates an uninitialised <c>Person</c> based on the <c>DataRow</c> passed.
        /// </summary>
        /// <param name="dataRow">
        /// A <c>DataRow</c> containing the data from which the entity should be populated.
        /// </param>
        /// <remarks>
        /// This method actually performs the populate. It is protected and virtual so it
        /// can be overridden by a subclass.
        /// </remarks>
        protected virtual void doPopulate(DataRow dataRow)
        {
            // Pronoun is never bound from the row, so it keeps its default after a populate.
            SqlBinding.BindAttribute(dataRow, "person_id", personID);
            SqlBinding.BindAttribute(dataRow, "surname", surname);
            SqlBinding.BindAttribute(dataRow, "forename", forename);
            SqlBinding.BindAttribute(dataRow, "midname", middleName);
            SqlBinding.BindAttribute(dataRow, "chosen_forename", chosenName);
            SqlBinding.BindAttribute(dataRow, "legal_surname", legalSurname);
            SqlBinding.BindAttribute(dataRow, "title_id", title);
            SqlBinding.BindAttribute(dataRow, "gender", gender);
            SqlBinding.BindAttribute(dataRow, "aggregate_role", role);
        }

        /// <summary>
        /// Assigns the value of the passed in <c>PersonSummary</c> to this <c>PersonSummary</c>.
        /// </summary>
        /// <param name="personSummary">
        /// The <c>PersonSummary</c> who's values should be cloned.
        /// </param>
        public virtual void Assign(PersonSummary personSummary)
        {
            // Value and IsNull are copied separately so a null source stays null even though its
            // Value has been copied.
            personID.Value = personSummary.personID.Value;
            personID.IsNull = personSummary.personID.IsNull;
            surname.Value = personSummary.surname.Value;
            surname.IsNull = personSummary.surname.IsNull;
            forename.Value = personSummary.forename.Value;
            forename.IsNull = personSummary.forename.IsNull;
            middleName.Value = personSummary.middleName.Value;
            middleName.IsNull = personSummary.middleName.IsNull;
            legalSurname.Value = personSummary.legalSurname.Value;
            legalSurname.IsNull = personSummary.legalSurname.IsNull;
            chosenName.Value = personSummary.chosenName.Value;
            chosenName.IsNull = personSummary.chosenName.IsNull;
            title.Value = personSummary.title.Value;
            title.IsNull = personSummary.title.IsNull;
            pronoun.Value = personSummary.pronoun.Value;
            pronoun.IsNull = personSummary.pronoun.IsNull;
            gender.Value = personSummary.gender.Value;
            gender.IsNull = personSummary.gender.IsNull;
            role.Value = personSummary.role.Value;
            role.IsNull = personSummary.role.IsNull;
        }

        /// <summary>
        /// Assigns the internal attributes of this entity by reference from a passed in entity.
        /// </summary>
        /// <param name="personSummary">
        /// The <c>PersonSummary</c> from whom values should be aggregated.
        /// </param>
        /// <remarks>
        /// This is a variant of assignment used by CBOs to create a structure where changes
        /// to entities are automatically reflected in all CBOs that use those entities.
        /// </remarks>
        public virtual void AssignByReference(PersonSummary personSummary)
        {
            // The attribute objects are shared, not copied, so an edit through either entity shows
            // in both.
            personID = personSummary.personID;
            surname = personSummary.surname;
            forename = personSummary.forename;
            middleName = personSummary.middleName;
            legalSurname = personSummary.legalSurname;
            chosenName = personSummary.chosenName;
            title = personSummary.title;
            gender = personSummary.gender;
            pronoun = personSummary.pronoun;
            role = personSummary.role;
        }

        /// <summary>
        /// Performs standard integrity checks over all constituent attributes.
        /// </summary>
        /// <returns>
        /// A boolean that indicates whether the entity's constituent attributes are valid.
        /// </returns>
		public virtual bool Valid()
        {
            return AbstractAttribute.Valid(this);
        }

        /// <summary>
        /// Performs a check, over all constituent attributes, to see whether any are changed.
        /// </summary>
        /// <returns>
        /// A boolean that indicates whether any of the attributes have been changed.
        /// </returns>
        public virtual bool Changed()
        {
            return AbstractAttribute.Changed(this);
        }

        /// <summary>
        /// Clears the changed flags on all internal attributes.
        /// </summary>
        /// <remarks>
        /// For use by the end user who in using a CBO to change an entity decides to undo
        /// any changes made before persisting the entity.
        /// </remarks>
        public virtual void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }

        /// <summary>
        /// Resets the change flags on all attributes, to false, so Changed() will return false.
        /// </summary>
        /// <remarks>
        /// This should be used when after a populate, it is desirable to start change detection.
        /// </remarks>
        public virtual void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
        }

        /// <summary>
        /// The full name of the person.
        /// </summary>
        /// <returns>
        /// A composite string containing the title, forename and surname of the person.
        /// </returns>
        [Obsolete("Use either LegalFullName or ChosenFullName instead.")]
        public virtual string FullName
        {
            get
            {
                // The title attribute's ToString is used directly, and forename and surname are
                // always joined by a space even when the forename is empty.
                string fullName = title.ToString();

                if (fullName.Length != 0) fullName += " ";

                fullName += $"{forename.Value} {surname.Value}";

                return fullName;
            }
        }

        /// <summary>
        /// The name of the person using titles dereferenced to give description.
        /// </summary>
        [Obsolete("Use either LegalFullName or ChosenFullName instead.")]
        public virtual string TitleFullName
        {
            get
            {
                StringBuilder fullName = new StringBuilder();
                // Checks title.IsNull, yet then reads Title, which is a cast; if the value is not
                // a Title the cast gives null before Description is read.
                if (!title.IsNull)
                {
                    fullName.Append(Title.Description);
                    fullName.Append(" ");
                }
                fullName.Append(Forename);
                fullName.Append(" ");
                fullName.Append(Surname);

                return fullName.ToString();
            }
        }
        /// <summary>
        /// Override the Object.ToString method to perform the necessary operation to convert this object to it's string equivalent.
        /// </summary>
        /// <returns>A <c>String</c> value containing the string equivalent of this object.</returns>
        public override string ToString()
        {
            // The flag chooses between surname-first list output and the legal full name;
            // Description ignores this flag.
            if (setDescAsChosenListName.Value)
            {
                return ChosenListName;
            }
            else
            {
                return LegalFullName;
            }
        }
    }


    /// <summary>
    /// Collection of PersonSummary entities.
    /// </summary>
    public class PersonSummaryCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PersonSummaryCollection()
            : base()
        {

        }

		/// <summary>
		/// Initialise the collection from the passed data table.
		/// </summary>
		/// <param name="table" />
		public PersonSummaryCollection(DataTable table)
		{
			Load(table);
		}

        /// <summary>
        /// Adds the specified item to the collection.
        /// </summary>
        /// <param name="item">Element to add to the collection.</param>
        /// <returns><c>Integer</c> representing the position in the underlying collection that the element was added.</returns>
        public int Add(PersonSummary item)
        {
            return List.Add(item);
        }

        /// <summary>
        /// Inserts the specified element to at the given position.
        /// </summary>
        /// <param name="index">The index of element to insert.</param>
        /// <param name="item">The element to insert.</param>
        public void Insert(int index, PersonSummary item)
        {
            List.Insert(index, item);
        }

        /// <summary>
        /// Removes the input element from the collection.
        /// </summary>
        /// <param name="item">The element to remove.</param>
        public void Remove(PersonSummary item)
        {
            List.Remove(item);
        }

        /// <summary>
        /// Returns the index of the element being searched for.
        /// </summary>
        /// <param name="item">The element to return the index for.</param>
        /// <returns>The index of the element. If not found, returns -1.</returns>
        public int IndexOf(PersonSummary item)
        {
            return List.IndexOf(item);
        }

        /// <summary>
        /// Indicates whether the collection has the specified element.
        /// </summary>
        /// <param name="item">The element to test for.</param>
        /// <returns>True if the collection contains the element. False otherwise.</returns>
        public bool Contains(PersonSummary item)
        {
            return List.Contains(item);
        }

        /// <summary>
        /// Copies a collection into the specified array.
        /// </summary>
        /// <param name="array">Location to copy to.</param>
        /// <param name="index">Starting index.</param>
        public void CopyTo(PersonSummary[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Indexer access.
        /// </summary>
        /// <param name="index">The index within the collection.</param>
        /// <returns>Returns the PersonSummary at the specificed index.</returns>
        public PersonSummary this[int index]
        {
            get
            {
                return (PersonSummary)List[index];
            }
        }

        /// <summary>
        /// Checks to see whether the person with the specified ID exists in the collection
        /// </summary>
        /// <returns>True if found, false if not.</returns>
        public bool Exists(int personID)
        {
            bool found = false;
            
            // Linear scan that compares ID, which returns PersonID; the first match ends the
            // search.
            foreach (PersonSummary person in List)
            {
                if(person.ID == personID)
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        public void Load(DataTable table)
        {
            // Clears the collection before loading, so Load replaces any existing contents instead
            // of adding to them.
            Clear();

            foreach (DataRow dataRow in table.Rows)
            {
                Add(new PersonSummary(dataRow));
            }
        }
    }
}
