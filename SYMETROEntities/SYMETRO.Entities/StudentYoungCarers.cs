/*
 * Keeps a person's young-carer records as a list and builds one XML parameter from the edited ones
 * for saving. Populate creates a record per table row and then sorts. The single-record Add does
 * not call Sort itself, while adding a whole collection and Remove do. A record takes part in
 * saving when its Status is not NotSet: ToXmlParameter sends only those records, Changed reports
 * them, and UndoChanges drops Added records and resets the rest. Setting
 * InformationDomainYoungCarer pushes the domain onto the collection and onto every record.
 */
using System;
using System.Data;
using System.ComponentModel;
using SYMETRO.Data;
using SYMETRO.Entities.DinnerMoney;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Class Name: StudentYoungCarers
    /// Description: Collects the StudentYoungCarer records for a given Student in SYMETRO.
    /// </summary>
    public class StudentYoungCarers : PersonalDatedRecords
    {
        #region Constructors

        public StudentYoungCarers(int personIdentifier)
            : base(personIdentifier)
        {
        }

        /// <summary>
        /// Only stores the domain. Records added later do not receive it from this constructor.
        /// </summary>
        public StudentYoungCarers(int personIdentifier, InformationDomainEnum domain)
            : base(personIdentifier)
        {
            informationDomain = domain;
        }

        /// <summary>
        /// Flags are cleared after loading so a freshly read table reports no changes.
        /// </summary>
        public StudentYoungCarers(int personIdentifier, DataTable table)
            : this(personIdentifier)
        {
            Populate(table);
            ClearChangedFlags();
        }

        public StudentYoungCarers(int personIdentifier, DataTable table, InformationDomainEnum domain)
            : this(personIdentifier)
        {
            // The domain is set after Populate so it reaches the records just created, replacing
            // the YoungCarer domain they got from their DataRow constructor.
            Populate(table);
            InformationDomainYoungCarer = domain;
            ClearChangedFlags();
        }

        public StudentYoungCarers(int personIdentifier, StudentYoungCarers valueToClone)
            : this(personIdentifier)
        {
            // Each source record becomes a new record built by the cloning constructor, under the
            // new person identifier.
            foreach (StudentYoungCarer record in valueToClone.List)
            {
                Add(new StudentYoungCarer(personIdentifier, record));
            }
        }

        #endregion

        #region Attributes

        public InformationDomainEnum InformationDomainYoungCarer
        {
            get { return informationDomain; }
            set
            {
                // The inherited domain is set first. Then only records whose domain differs are
                // updated, and each updated record pushes the domain onto its attributes.
                InformationDomain = value;

                foreach (StudentYoungCarer record in List)
                {
                    if (record.InformationDomain != value)
                        record.InformationDomain = value;
                }
            }
        }

        #endregion



        #region Commands

        public void Assign(StudentYoungCarers recordsToAssign, bool clearChangedFlags)
        {
            // The records are added as the same objects, not copies, so both collections hold
            // them. They keep the source order because this Add does not call Sort.
            Clear();

            foreach (StudentYoungCarer record in recordsToAssign)
            {
                Add(record);
            }

            if (clearChangedFlags)
                ClearChangedFlags();
        }

        public new int Add(StudentYoungCarer item)
        {
            // Hides the base Add so only young-carer records are accepted. No Sort follows, unlike
            // the collection Add and Remove.
            return base.Add(item);
        }

        public new void Add(StudentYoungCarers items)
        {
            base.Add(items);
            Sort();
        }

        /// <summary>
        /// Finds the young carer record for a date
        /// </summary>
        /// <param name="date">DateTime, of what you would like to find a young carer record.</param>
        /// <returns>A StudentYoungCarer instance, if no record were found 'null' (nothing) is returned.</returns>
        public new StudentYoungCarer RecordOnDate(DateTime date)
        {
            return base.RecordOnDate(date) as StudentYoungCarer;
        }

        public new void Remove(StudentYoungCarer item)
        {
            base.Remove(item);
            Sort();
        }

        #endregion

        #region Queries

        public override void Populate(DataTable table)
        {
            // Clearing first makes repeated calls replace the content. Each record takes the
            // collection's personId, and one Sort runs after all rows are added.
            Clear();

            foreach (DataRow row in table.Rows)
            {
                Add(new StudentYoungCarer(personId, row));
            }

            Sort();
        }

        public string ToXmlParameter()
        {
            var xmlParam = new DatabaseXMLParameter();
            foreach (StudentYoungCarer record in List)
            {
                // Records still at NotSet are left out, so unchanged records are never sent. The
                // columns are named from GetFieldNames.
                if (record.Status != DinnerMoney.StatusEnum.NotSet)
                {
                    xmlParam.AppendData(record.FieldValues());
                }
            }
            return xmlParam.XMLContent(StudentYoungCarer.GetFieldNames());
        }

        public override bool Changed()
        {
            // When the base check finds nothing, the collection still counts as changed if any
            // record carries a Status. The search stops at the first such record.
            bool changed = base.Changed();
            if (!changed)
            {
                foreach (StudentYoungCarer record in this)
                {
                    if (record.Status != DinnerMoney.StatusEnum.NotSet)
                    {
                        changed = true;
                        break;
                    }
                }
            }
            return changed;
        }

        public virtual void UndoChanges()
        {
            // remove any added records
            for (int index = 0; index < List.Count; index++)
            {
                if (((StudentYoungCarer)List[index]).Status == DinnerMoney.StatusEnum.Added)
                {
                    List.RemoveAt(index);
                    // Stepping back rechecks the slot the next record moved into. With Added
                    // records at index 0 and 1, removing the first shifts the second to 0, and
                    // index returns to 0 to catch it.
                    index--;
                }
            }

            // un-delete, un-edit any deleted or edited records
            foreach (StudentYoungCarer record in List)
            {
                // Each remaining record undoes its own changes first. Its Status is then reset so
                // it is no longer sent or counted as changed.
                record.UndoChanges();
                if (record.Status != DinnerMoney.StatusEnum.NotSet)
                {
                    record.Status = SYMETRO.Entities.DinnerMoney.StatusEnum.NotSet;
                }
            }
        }

        #endregion

        #region Items


        public new StudentYoungCarer this[int index]
        {
            // Returns null when the item at index is not a StudentYoungCarer.
            get { return base[index] as StudentYoungCarer; }
        }

        #endregion
    }
}
