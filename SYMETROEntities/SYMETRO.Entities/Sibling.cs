using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Class to represent a sibling of a student within the system.
    /// </summary>
    public class Sibling
    {
        public SiblingStatus Status = SiblingStatus.Unchanged;
        protected IntegerAttribute siblingId = new IntegerAttribute(InformationDomainEnum.ContactWrite);
        protected IntegerAttribute mainPersonId = new IntegerAttribute(InformationDomainEnum.ContactWrite);
        /// <summary>
        /// The trailing true is a constructor flag; siblingType is also marked Required during
        /// initialisation.
        /// </summary>
        protected EntityAttribute siblingType = new EntityAttribute(InformationDomainEnum.ContactWrite, new AbstractCollectionReference(PersonCache.GetSiblingTypes), true);
        protected PersonSummary siblingPerson;
        protected StringAttribute siblingName = new StringAttribute(true, InformationDomainEnum.ContactWrite);
        /// <summary>
        /// Built in initialiseSiblingEntity; Changed, ClearChangeFlags and SetReadOnly iterate it,
        /// so it must exist before any of them run.
        /// </summary>
        protected AttributesCollection attributes; //Attribute Collection
        public ValidationErrors ValidationErrors = new ValidationErrors();

        /// <summary>
        /// Creates an uninitialised Sibling.
        /// </summary>
        public Sibling()
        {
            initialiseSiblingEntity();
            // Flags are cleared after setup so a new blank sibling does not report as changed.
            ClearChangeFlags();
        }

        /// <summary>
        /// Creates an initialised Sibling based on the int supplied.
        /// This is intended to be used for populating a new sibling with the student id.
        /// </summary>
        /// <param name="personId"> The unique identifier of the student to be added as a sibling.</param>
        public Sibling(int personId)
        {
            initialiseSiblingEntity();
            // The main person id is set before clearing flags, so the preset id is not counted as
            // an edit.
            mainPersonId.Value = personId;
            ClearChangeFlags();
        }

        /// <summary>
        /// Creates a populated Sibling based on the DataRow passed.
        /// </summary>
        /// <param name="row">
        /// A DataRow containing the data from which the entity should be populated.
        /// </param>
        public Sibling(DataRow row)
        {
            initialiseSiblingEntity();
            SqlBinding.BindAttribute(row, "sibling_id", siblingId);
            SqlBinding.BindAttribute(row, "sibling_type_id", siblingType);
            SqlBinding.BindAttribute(row, "person_id_1", mainPersonId);
            // The same row supplies the sibling person, so the row must also carry the person
            // columns read by PersonSummary.
            siblingPerson = new PersonSummary(row);
            // Rows use the legal full name, while the SiblingPerson setter uses the chosen full
            // name, so the stored name format depends on how the person was set.
            siblingName.Value = siblingPerson.LegalFullName;
            ClearChangeFlags();
        }

        /// <summary>
        /// Creates a populated Sibling based on the Sibling passed.
        /// </summary>
        /// <param name="copyThis">The Sibling who's values should be cloned.</param>
        public Sibling(Sibling copyThis)
        {
            initialiseSiblingEntity();
            Assign(copyThis);
            ClearChangeFlags();
        }

        /// <summary>
        /// Returns the collection of attributes.
        /// </summary>
        public AttributesCollection Attributes
        {
            get { return attributes; }
        }

        /// <summary>
        /// Implements the sibling id column.
        /// </summary>
        public IntegerAttribute SiblingIdAttribute
        {
            get{ return siblingId; }
        }

        /// <summary>
        /// Implements the main person id column.
        /// </summary>
        public IntegerAttribute MainPersonIdAttribute
        {
            get { return mainPersonId; }
        }

        /// <summary>
        /// Implements the sibling type column.
        /// </summary>
        public EntityAttribute SiblingTypeAttribute
        {
            get { return siblingType; }
        }

        /// <summary>
        /// Implements the sibling name column.
        /// </summary>
        public StringAttribute SiblingNameAttribute
        {
            get { return siblingName; }
        }

        public int SiblingId
        {
            get { return siblingId.Value; }
            set { siblingId.Value = value; }
        }

        public int MainPersonId
        {
            get { return mainPersonId.Value; }
            set { mainPersonId.Value = value; }
        }

        public SiblingType SiblingType
        {
            get { return siblingType.Value as SiblingType; }
            set { siblingType.Value = value; }
        }

        /// <summary>
        /// The sibling person object.
        /// </summary>
        public PersonSummary SiblingPerson
        {
            get { return siblingPerson; }
            // The name is refreshed from the new person; setting this to null throws when
            // ChosenFullName is read.
            set { siblingPerson = value; siblingName.Value = siblingPerson.ChosenFullName; }
        }

        /// <summary>
        /// Performs standard integrity checks over all constituent attributes, plus a check that a sibling person has been provided.
        /// </summary>
        public bool Valid()
        {
            ValidationErrors.Clear();
            // siblingSupplied is evaluated first, so attribute validation is skipped and adds no
            // errors when the person checks fail.
            return siblingSupplied() && AbstractAttribute.Valid(this, ValidationErrors);
        }
        
        /// <summary>
        /// Performs a check, over all constituent attributes, to see whether any are changed.
        /// </summary>
        /// <returns>
        /// A boolean that indicates whether any of the attributes have been changed.
        /// </returns>
        public bool Changed()
        {
            bool changed = false;
            foreach(AbstractAttribute attribute in attributes)
                changed = changed || attribute.Changed();
            return changed;
        }

        /// <summary>
        /// Resets the change flags on all attributes, to false, so Changed() will return false.
        /// </summary>
        /// <remarks>
        /// This should be used when after a populate, it is desirable to start change detection.
        /// </remarks>
        public void ClearChangeFlags()
        {
            foreach(AbstractAttribute attribute in attributes)
                attribute.ClearChangeFlag();
        }

        /// <summary>
        /// Sets the read only flags on all attributes, to true.
        /// </summary>
        public void SetReadOnly()
        {
            foreach(AbstractAttribute attribute in attributes)
                attribute.ReadOnly = true;
        }

        /// <summary>
        /// Clones the structure but does not instantiate new attributes, rather it reassigns references and the effect of change is the same.
        /// </summary>
        /// <param name="copyThis">The sibling to copy.</param>
        public void Assign(Sibling copyThis)
        {
            Attributes.CloneValues(copyThis.Attributes);
            // Goes through the property setter when a person is set, so the sibling name is
            // recomputed from the chosen full name after the values are cloned.
            if (copyThis.SiblingPerson != null)
                SiblingPerson = copyThis.SiblingPerson;
            else
                siblingPerson = null;
            Status = copyThis.Status;
        }

        /// <summary>
        /// Determines whether both instances of sibling have the same target sibling.
        /// </summary>
        public bool HasSameSiblingPerson(Sibling secondSibling)
        {
            // Throws if either sibling has no sibling person; callers need the person set on both.
            return siblingPerson.PersonID == secondSibling.SiblingPerson.PersonID;
        }

        /// <summary>
        /// Determines whether the sibling is the same person as the person maintained by the sibling maintenance screen
        /// </summary>
        public bool IsSiblingMainPerson(Sibling sibling)
        {
            return MainPersonId == sibling.SiblingPerson.ID;
        }

        /// <summary>
        /// Generates XML containing sibling id, person ids, sibling type id and status
        /// </summary>
        public void GenerateSiblingXML(DatabaseXMLParameter xmlParameter)
        {
            // The order must match GetSaveXMLColumnNames: id, main person, sibling person, type,
            // then status as an integer.
            object[] parameterValues = new object[]
            {
                SiblingIdAttribute,
                MainPersonIdAttribute,
                siblingPerson.PersonIDAttribute,
                SiblingTypeAttribute,
                (int)Status
            };
            xmlParameter.AppendData(parameterValues);
        }

        /// <summary>
        /// returns the sibling xml column names
        /// </summary>
        public static string[] GetSaveXMLColumnNames()
        {
            return new string[] { "SiblingId",
                                  "Person1Id",
                                  "Person2Id",
                                  "SiblingTypeId",
                                  "Status" };
        }

        private void initialiseSiblingEntity()
        {
            siblingType.Required = true;
            attributes = new AttributesCollection(this);
        }

        /// <summary>
        /// Sets an observation for Valid that the sibling or a sibling person has not been supplied.
        /// </summary>
        private bool siblingSupplied()
        {
            bool siblingValid = true;
            // All checks add their errors, so several messages can be returned from a single call.
            if (mainPersonId.IsNull)
            {
                ValidationErrors.Add(new ValidationError("Main Person not selected", "Person Browser"));
                siblingValid = false;
            }
            if (siblingPerson == null)
            {
                ValidationErrors.Add(new ValidationError("Sibling not selected", "Person Browser"));
                siblingValid = false;
            }
            else
                if (siblingPerson.PersonIDAttribute.IsNull)
                {
                    ValidationErrors.Add(new ValidationError("Sibling not selected", "Person Browser"));
                    siblingValid = false;
                }
            else
                if (MainPersonId == siblingPerson.PersonID)
                {
                    ValidationErrors.Add(new ValidationError("Invalid sibling", "Person Browser"));
                    siblingValid = false;
                }
            return siblingValid;
        }
    }

    /// <summary>
    /// Class to represent a list of Siblings.
    /// </summary>
    public class Siblings : ListAttribute
    {
        public ValidationErrors ValidationErrors = new ValidationErrors();

        /// <summary>
        /// Creates an uninitialised Siblings class
        /// </summary>
        public Siblings() : base(InformationDomainEnum.StudentContacts)
        {
        }

        /// <summary>
        /// Creates an populated Siblings class based on the DataTable passed.
        /// </summary>
        /// <param name="table">A DataTable containing the data from which the entity should be populated.</param>
        public Siblings(DataTable table) : base(InformationDomainEnum.StudentContacts)
        {
            Populate(table);
        }

        /// <summary>
        /// Populates an uninitialised Siblings based on the DataTable passed.
        /// </summary>
        /// <param name="table">A DataTable containing the data from which the entity should be populated.</param>
        public void Populate(DataTable table)
        {
            // Clears existing items before loading, so Populate replaces any current contents.
            Value.Clear();
            foreach (DataRow row in table.Rows)
            {
                Value.Add(new Sibling(row));
            }
        }

        protected override IList createEmptyList()
        {
            return new ArrayList();
        }

        /// <summary>
        /// Adds a sibling in to sibling collection.
        /// </summary>
        /// <param name="item">Sibling to add to the collection.</param>
        public void Add(Sibling item)
        {
            Value.Add(item);
        }

        /// <summary>
        /// Removes sibling based on input index.
        /// </summary>
        /// <param name="index">Index of the sibling to remove.</param>
        public void Remove(int index)
        {
            // Out-of-range indexes are ignored silently instead of throwing.
            if (index >= 0 && index < Value.Count)
            {
                Value.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes sibling based on input element.
        /// </summary>
        /// <param name="item">Sibling to remove to the collection.</param>
        public void Remove(Sibling item)
        {
            Value.Remove(item);
        }

        /// <summary>
        /// Indexer access.
        /// </summary>
        /// <param name="index">The index within the collection.</param>
        public Sibling Item(int index)
        {
            return Value[index] as Sibling;
        }

        /// <summary>
        /// Validates the sibling collection.
        /// </summary>
        public override bool Valid()
        {
            bool result = base.Valid();

            // Sibling checks run only when the base list is valid, and ValidationErrors is cleared
            // only in that branch.
            if (result)
            {
                ValidationErrors.Clear();
                foreach (Sibling sibling in Value)
                {
                    // Deleted siblings are skipped so a removed entry cannot block saving.
                    if (sibling != null && sibling.Status != SiblingStatus.Deleted)
                    {
                        if (!sibling.Valid())
                        {
                            result = false;
                            ValidationErrors += sibling.ValidationErrors;
                        }
                    }
                }
                // The duplicate scan runs only when every sibling is valid. Each pair is checked
                // once, with idx2 starting after idx1.
                for (int idx1 = 0; result && idx1 < Value.Count; idx1++)
                {
                    Sibling sibling1 = Value[idx1] as Sibling;
                    if (sibling1 != null && sibling1.Status != SiblingStatus.Deleted)
                    {
                        for (int idx2 = idx1 + 1; result && idx2 < Value.Count; idx2++)
                        {
                            Sibling sibling2 = Value[idx2] as Sibling;
                            // Deleted siblings are skipped here too, so a person removed and added
                            // again is not a duplicate.
                            if (sibling2 != null && sibling2.Status != SiblingStatus.Deleted && sibling1.HasSameSiblingPerson(sibling2))
                            {
                                result = false;
                                ValidationErrors.Add(new ValidationError("Same sibling  is found more than once", "Siblings", sibling2));
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method is designed to support the add residence functionality of the person browser
        /// In add residence mode where a new residence is created as a copy of an existing residence whilst maintaining the original,
        /// The sibling records associated with the Residence are also copied.
        /// The way this is implemented after clone of the Residence object is to then do a read for the sibling data for the original
        /// residence and check against the person id changing the information to suit the new residence if required.
        /// </summary>
        public void CopySiblings(Siblings newSiblings, int personId)
        {
            foreach (Sibling newSibling in newSiblings.Value)
            {
                bool alreadyExists = false;
                foreach (Sibling sibling in Value)
                {
                    // An incoming sibling is skipped if its person is already listed, or if it is
                    // the main person of an existing entry.
                    if (sibling.HasSameSiblingPerson(newSibling))
                    {
                        alreadyExists = true;
                        break;
                    }

                    if (sibling.IsSiblingMainPerson(newSibling))
                    {
                        alreadyExists = true;
                        break;
                    }
                }
                if (!alreadyExists)
                {
                    // Re-point the siblings onto the new main residence ie the new person.
                    newSibling.MainPersonId = personId;
                    newSibling.Status = SiblingStatus.New;
                    // Zero id and the New status make the save XML treat the copy as a fresh row
                    // for the new person.
                    newSibling.SiblingId = 0;
                    Add(newSibling);
                }
            }
        }

        /// <summary>
        /// Sets all siblings in the collection to read-only
        /// </summary>
        public void SetReadOnly()
        {
            foreach (Sibling sibling in Value)
            {
                sibling.SetReadOnly();
            }
        }

        /// <summary>
        /// Returns the xml of all the changed sibling
        /// </summary>
        public string GetSaveXMLContent()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            foreach (Sibling sibling in Value)
            {
                // Only siblings whose status is not Unchanged are written, so the XML holds new,
                // changed or deleted rows only.
                if (sibling.Status != SiblingStatus.Unchanged)
                    sibling.GenerateSiblingXML(xmlParameter);
            }
            return xmlParameter.XMLContent(Sibling.GetSaveXMLColumnNames());
        }
    }

    /// <summary>
    /// An entity object (business object) that represents a renderable item from the lookup database table.
    /// </summary>
    public class SiblingType : AbstractDataLookup
    {
        /// <summary>
        /// Represents a renderable item.
        /// </summary>
        /// <param name="datarow">A DataRow that represents the SiblingType entity to initialise to.</param>
        public SiblingType(DataRow datarow)
        {
            SqlBinding.BindAttribute(datarow, "lookup_value_id", id);
            SqlBinding.BindAttribute(datarow, "code", code);
            SqlBinding.BindAttribute(datarow, "description", description);
            SqlBinding.BindAttribute(datarow, "active", active);
        }
    }

    /// <summary>
    /// Custom collection of SiblingType entities.
    /// </summary>
    public class SiblingTypes : AbstractCollection
    {
        /// <summary>
        /// Constructs an empty SiblingTypes collection.
        /// </summary>
        public SiblingTypes()
        {
        }

        /// <summary>
        /// Constructs an populated collection of SiblingType objects based on the data collection of DataRows.
        /// </summary>
        /// <param name="rows">Database table contains the id, code, and description  of sibling types.</param>
        public SiblingTypes(DataRowCollection rows)
        {
            foreach (DataRow row in rows)
            {
                Add(new SiblingType(row));
            }
        }

        /// <summary>
        /// Constructs an populated collection of SiblingTypes based on the input DataTable.
        /// </summary>
        /// <param name="table">
        /// A <c>DataTable</c> containing the data from which the collection should be populated.
        /// </param>
        public SiblingTypes(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                Add(new SiblingType(row));
            }
        }

        /// <summary>
        /// Adds a sibling type in to sibling type collection.
        /// </summary>
        /// <param name="item">Sibling type item to add.</param>
        public void Add(SiblingType item)
        {
            base.Add(item);
        }
    }
}
