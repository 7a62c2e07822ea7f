using System;
using System.Data;

using SYMETRO.Entities;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Class for a collection of StudentDisability records.
    /// </summary>
    public class StudentDisabilities : PersonalDatedRecords
    {
        #region constructor
        /// <summary>
        /// Constructor which associates a person with the records.
        /// </summary>
        /// <param name="personIdentifier"></param>
        public StudentDisabilities(Int32 personIdentifier)
            : base(personIdentifier)
        {

        }

        /// <summary>
        /// Constructor which associates a person with the records.
        /// </summary>
        /// <param name="personIdentifier"></param>
        /// <param name="domain"></param>
        public StudentDisabilities(Int32 personIdentifier, InformationDomainEnum domain)
            : base(personIdentifier)
        {
            // The domain is stored only in the collection's field. No record is updated, because
            // the collection is empty at this point.
            informationDomain = domain;

        }

        /// <summary>
        /// Constructor which associates a person with the records, and populates the records from the given datatable.
        /// At construction all objects are marked as not changed.
        /// </summary>
        /// <param name="personIdentifier"></param>
        /// <param name="table"></param>
        public StudentDisabilities(Int32 personIdentifier, DataTable table)
            : this(personIdentifier)
        {
            this.Populate(table);
            // This clears the change flags on the records that Populate has just loaded.
            ClearChangedFlags();
        }

        /// <summary>
        /// Constructor which associates a person with the records, and populates the records from the given datatable.
        /// At construction all objects are marked as not changed.
        /// </summary>
        /// <param name="personIdentifier"></param>
        /// <param name="table"></param>
        /// <param name="domain"></param>
        public StudentDisabilities(Int32 personIdentifier, DataTable table, InformationDomainEnum domain)
            : this(personIdentifier)
        {
            // The domain is applied after Populate, so the loaded records get it. Populate builds
            // them as Unassigned.
            Populate(table);
            InformationDomainDisabilties = domain;
            ClearChangedFlags();
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="personIdentifier"></param>
        /// <param name="valueToClone"></param>
        public StudentDisabilities(Int32 personIdentifier, StudentDisabilities valueToClone)
            : this(personIdentifier)
        {
            // Each record is deep-copied for the given person, keeping its status. The copies are
            // not sorted again.
            foreach (StudentDisability valueToDuplicate in valueToClone.List)
            {
                Add(new StudentDisability(personIdentifier, valueToDuplicate));
            }
        }
        #endregion

        #region Accessors

        ///<summary>
        ///InformationDomain on object
        /// </summary>
        public InformationDomainEnum InformationDomainDisabilties
        {
            // The getter reads the base field, and the setter writes it through
            // base.InformationDomain and then pushes the value to every record.
            get { return informationDomain; }
            set
            {
                base.InformationDomain = value;
                foreach (StudentDisability item in this.List)
                {
                    item.InformationDomain = value;
                }
            }
        }
        #endregion

        #region Processing

        /// <summary>
        /// The supplied records are assigned to this collection.
        /// It is assumed that a SELECT has been done for these records and they hold no change information.
        /// </summary>
        /// <param name="recordsToAssign"></param>
        /// <param name="clearChangedFlags"></param>
        public void Assign(StudentDisabilities recordsToAssign, bool clearChangedFlags)
        {
            // The record objects are shared with recordsToAssign, not copied.
            Clear();
            foreach (StudentDisability valueToAssign in recordsToAssign)
            {
                Add(valueToAssign);
            }
            if (clearChangedFlags)
            {
                ClearChangedFlags();
            }
        }

        /// <summary>
        /// Adds the new record to this collection
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Add(StudentDisability item)
        {
            return base.Add(item);
        }

        /// <summary>
        /// Adds the supplied records each individually to this collection and then resorts this collection.
        /// </summary>
        /// <param name="items"></param>
        public void Add(StudentDisabilities items)
        {
            // The collection is sorted again after a bulk add, because RecordOnDate expects a
            // sorted order. Single Add does not sort.
            base.Add(items);
            Sort();
        }

        /// <summary>
        /// Gets the StudentDisability object that presently holds for the given date. It is assumed that the colleciton is sorted descending.
        /// if no such record is found for the given date, null is returned.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public new StudentDisability RecordOnDate(DateTime date)
        {
            // Returns null when no record holds on that date. This relies on the collection being
            // sorted descending.
            return base.RecordOnDate(date) as StudentDisability;
        }

        /// <summary>
        /// Removes the given record. No deletion stuff is done.
        /// </summary>
        /// <param name="item"></param>
        new public void Remove(StudentDisability item)
        {
            // Only the record is removed from memory. Nothing marks it Deleted for saving.
            base.Remove(item);
            Sort();
        }

        /// <summary>
        /// Supplied StudentDisabilities are assigned to this collection, clears current entities,
        /// and clears the associations between attributes and DataTable
        /// </summary>
        /// <param name="table"></param>
        ///
        public override void Populate(DataTable table)
        {
            // Existing records are dropped first, so a Populate replaces the contents instead of
            // appending.
            Clear();
            foreach (DataRow row in table.Rows)
            {
                // Records are built with the Unassigned domain. The domain is applied later by the
                // caller.
                Add(new StudentDisability(personId, row));
            }
            // The collection is sorted so that RecordOnDate gets the descending order it relies
            // on.
            Sort();
        }

        /// <summary>
        /// Returns an XML formatted string with the information in this object that has been changed
        /// </summary>
        /// <returns></returns>
        public string ToXmlParameter()
        {
            DatabaseXMLParameter parameters = new DatabaseXMLParameter();


            foreach (StudentDisability studentDisability in this.List)
            {
                // Only records whose status is not Unchanged are sent. Attribute edits without a
                // status change are left out. With nothing changed, the XML holds only the field
                // names.
                if (studentDisability.Status != SYMETRO.Entities.DinnerMoney.StatusEnum.Unchanged)
                {
                    parameters.AppendData(studentDisability.FieldValues());
                }
            }
            return parameters.XMLContent(StudentDisability.GetFieldNames());

        }

        /// <summary>
        /// Indicates whether any information has been changed and needs to be saved.
        /// </summary>
        /// <returns></returns>
        public override bool Changed()
        {
            // check whether records themselves have changed
            bool changed = base.Changed();
            // A status other than Unchanged counts as a change even when no attribute value
            // differs, for example a record marked Deleted.
            if (!changed)
            {
                // check workflow flag
                foreach (StudentDisability studentDisability in this)
                {
                    if (studentDisability.Status != SYMETRO.Entities.DinnerMoney.StatusEnum.Unchanged)
                    {
                        changed = true;
                        break;
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Revert un-committed changes made to the collection
        /// </summary>
        public virtual void UndoChanges()
        {
            // remove new entries
            for (int k = 0; k < List.Count; k++)
            {
                // Records marked New are dropped outright. The index steps back after each removal
                // so the next item is not skipped.
                if (((StudentDisability)List[k]).Status == SYMETRO.Entities.DinnerMoney.StatusEnum.New)
                {
                    List.RemoveAt(k);
                    k--;
                }
            }
            // revert other entries
            foreach (StudentDisability studentDisability in List)
            {
                // Each record that remains is reverted and reset to Unchanged, so a record marked
                // Deleted comes back.
                studentDisability.UndoChanges();
                if (studentDisability.Status != SYMETRO.Entities.DinnerMoney.StatusEnum.Unchanged)
                {
                    studentDisability.Status = SYMETRO.Entities.DinnerMoney.StatusEnum.Unchanged;
                }
            }
        }
        #endregion

        /// <summary>
        /// Item StudentDisability
        /// </summary>
        public StudentDisability this[int index]
        {
            // Null when the item at that index is not a StudentDisability.
            get { return base[index] as StudentDisability; }
        }
        /// <summary>
        /// return the List index of the requested id
        /// </summary>
        /// <param name="studentDisabilityID"></param>
        /// <returns></returns>
        public int IndexOf(int studentDisabilityID)
        {
            foreach (StudentDisability studentDisability in List)
            {
                if (studentDisabilityID == studentDisability.ID)
                {
                    // Returns the first match by record ID, or -1 if there is none.
                    return List.IndexOf(studentDisability);
                }
            }
            return -1;
        }

        /// <summary>
        /// return the List index of the requested data
        /// </summary>
        /// <param name="studentDisabilityTypeID"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public int IndexOf(int studentDisabilityTypeID, DateTime startDate, DateTime endDate)
        {
            foreach (StudentDisability studentDisability in List)
            {
                // Match on type, start date and end date together. This throws for a record that
                // has no type set.
                if (studentDisabilityTypeID == studentDisability.StudentDisabilityTypeAttribute.Value.ID
                    && startDate == studentDisability.StartDate
                    && endDate == studentDisability.EndDate)
                {
                    return List.IndexOf(studentDisability);
                }
            }
            return -1;
        }

    }
}
