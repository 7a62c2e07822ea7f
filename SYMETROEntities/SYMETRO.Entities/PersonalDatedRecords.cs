/*
 * Keeps a person's dated records in a list sorted by start date and duration, and reports a change
 * when any record changed or the count differs from the count at the last flag reset. Populate
 * fills the list from a DataTable, and records can then be looked up by a single date or by a date
 * window. ApplyById merges one edited record into the list, first trimming or removing other
 * records so they do not overlap it. ToXmlParameter writes all records, or only the changed ones,
 * as an XML parameter using PersonalDatedRecord's field names.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;


namespace SYMETRO.Entities
{

    
    public class PersonalDatedRecords : System.Collections.CollectionBase
    {
        /// <summary>
        /// Holds the count at the last ClearChangedFlags. Changed compares against it, so adds and
        /// removals are seen even when every remaining record is unchanged: for example, 3 loaded
        /// and 1 removed gives 2 against 3, which counts as changed.
        /// </summary>
        protected int loadCount;
        protected int personId;
        protected InformationDomainEnum informationDomain;

        
        public PersonalDatedRecords(int personIdentifier)
        {
            this.personId = personIdentifier;
        }

        public int PersonId 
        { 
            get { return personId;} 
        }

        
        public InformationDomainEnum InformationDomain 
        { 
            get { return informationDomain; } 
            set { informationDomain = value; } 
        }
        
        
        public PersonalDatedRecords(int personIdentifier, DataTable table) :  this(personIdentifier)
        {
            this.Populate(table);
            ClearChangedFlags();
        }


        public PersonalDatedRecords(int personIdentifier, PersonalDatedRecords valueToClone) : this(personIdentifier)
        {
            foreach (PersonalDatedRecord record in valueToClone)
            {
                // Each record is copied into a new object with the new person id, so the two
                // collections share no record objects.
                this.Add(new PersonalDatedRecord(personIdentifier, record));
            }
            ClearChangedFlags();
        }


        public virtual bool Changed() 
        {
            foreach (PersonalDatedRecord record in this)
            { 
                if (record.Changed()) {return true;}
            }
            return (this.Count != this.loadCount);
        }

        public void ClearChangedFlags()
        {
            foreach (PersonalDatedRecord record in this.List)
            { 
                record.ClearChangeFlags();
            }
            this.loadCount = this.Count;
        }
        #region | Add |

        /// <summary>
        /// Adds the given record objects themselves, not copies, so both collections then hold the
        /// same records. Without clearChangedFlags, loadCount keeps its old value and Changed may
        /// report true.
        /// </summary>
        public virtual void Assign(PersonalDatedRecords recordsToAssign, bool clearChangedFlags)
        {
            this.Clear();
            foreach (PersonalDatedRecord record in recordsToAssign)
            {
                Add(record);
            }
            if (clearChangedFlags)
            {
                ClearChangedFlags();
            }
        }

        public virtual int Add(PersonalDatedRecord item)
        {
            return this.List.Add(item);
        }

        /// <summary>
        /// Skips any record already in the list, so adding the same object twice leaves one entry.
        /// </summary>
        public virtual void Add(PersonalDatedRecords items)
        {
            foreach (PersonalDatedRecord item in items)
            {
                if (!this.Contains(item))
                    this.Add(item);
            }
        }
        #endregion
        
        /// <summary>
        /// Returns the first record in list order that starts on or before the date and whose end
        /// is null or on or after it. When records overlap, the earliest in sort order wins, and
        /// the result is null when no record covers the date.
        /// </summary>
        public virtual PersonalDatedRecord RecordOnDate(DateTime date)
        {
            // retur record that covers this date
            foreach (PersonalDatedRecord item in this.List)
            {
                if (item.StartDate <= date)
                {
                    if (item.EndDateAttribute.IsNull || item.EndDate >= date)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public virtual void Remove(PersonalDatedRecord item)
        {
            this.List.Remove(item);
        }

        public bool Contains(PersonalDatedRecord item)
        {
            return this.List.Contains(item);
        }
        
        #region IList Members

        public PersonalDatedRecord this[int index]
        {
            get
            {
                return (PersonalDatedRecord)this.List[index];
            }
        }

        #endregion

        public virtual void Populate(DataTable table)
        {
            this.Clear();
            foreach (DataRow row in table.Rows)
            {
                Add(new PersonalDatedRecord(personId, row));
            }
            // Sorting uses PersonalDatedRecord.CompareTo, which orders by start date and then by
            // duration.
            this.Sort();
            this.ClearChangedFlags();
        }


        public virtual string ToXmlParameter(bool changedOnly)
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            foreach (PersonalDatedRecord item in this.List)
            {
                // With changedOnly true, only edited records are written; with false, all of them
                // are.
                if ((changedOnly && item.Changed())|| !changedOnly)
                {
                    xmlParameter.AppendData(item.FieldValues());
                }
            }
            return xmlParameter.XMLContent(PersonalDatedRecord.GetFieldNames());
        }

        public void Sort()
        {
            this.InnerList.Sort();
        }

        /// <summary>
        /// Returns a new collection holding the same record objects, not copies, and carries over
        /// the information domain.
        /// </summary>
        public PersonalDatedRecords GetRecordsAt(DateTime startDate, DateTime endDate)
        {
            PersonalDatedRecords records = new PersonalDatedRecords(personId);
            records.informationDomain = informationDomain;
            foreach (PersonalDatedRecord record in this)
            {
                // The window test is strict on both sides, so a record that only touches the
                // window's edge is not included; an open end runs to Cache.DBMaxDate.
                if (record.StartDate < endDate && PersonalDatedRecord.GetEndDate(record.EndDateAttribute) > startDate)
                {
                    records.Add(record);
                }
            }
            records.Sort();
            return records;
        }

        public bool Valid (ValidationErrors errors)
        {
            bool result = true;
            foreach (PersonalDatedRecord record in this)
            {
                // Once one record fails, the && stops later records' Valid from being called, so
                // their errors are not collected.
                result = result && record.Valid(errors);
            }
            return result;
        }

        public void SetReadOnly(bool readOnly)
        {
            foreach (PersonalDatedRecord record in this)
            {
                record.SetReadOnly(readOnly);
            }
            
        }

        /// <summary>
        /// Returns false and changes nothing when the detail belongs to another person. Otherwise
        /// the other records are clipped around the detail, and then the record with the same ID
        /// (the last match, if several) is updated, or the detail itself is added.
        /// </summary>
        public virtual bool ApplyById(PersonalDatedRecord detail)
        {
            bool applied = false;
            if (detail.PersonId == this.personId)
            {
                PersonalDatedRecord existingDetail = null;
                foreach (PersonalDatedRecord item in this.List)
                {
                    if (item.ID == detail.ID)
                    {
                        existingDetail = item;
                    }
                }
                
                // adjust all other items so that they don't overlap 
                Hashtable itemsToDiscard = new Hashtable();

                foreach(PersonalDatedRecord record in this.List)
                {
                    if (record != existingDetail)
                    {
                        // A record that starts on or before the detail and runs into its start is
                        // cut to end one minute earlier. For example, a detail starting at 00:00
                        // on 1 February makes such a record end at 23:59 on 31 January.
                        if (record.StartDate <= detail.StartDate && 
                            PersonalDatedRecord.GetEndDate(record.EndDateAttribute) >= detail.StartDate)
                        {
                            record.EndDateAttribute.Value = detail.StartDate.AddMinutes(-1);
                        }

                        // A record that starts inside the detail and ends at or after the detail's
                        // end is moved to start one minute after that end.
                        if (record.StartDate > detail.StartDate && 
                            record.StartDate <= PersonalDatedRecord.GetEndDate(detail.EndDateAttribute) &&
                            PersonalDatedRecord.GetEndDate(record.EndDateAttribute) >= 
                                PersonalDatedRecord.GetEndDate(detail.EndDateAttribute))
                        {
                            record.StartDateAttribute.Value = PersonalDatedRecord.GetEndDate(detail.EndDateAttribute).AddMinutes(1);
                        }

                        // if the record starts and ends with in the window of the 
                        // controlling record then kill it
                        if (record.StartDate >= detail.StartDate && 
                            PersonalDatedRecord.GetEndDate(record.EndDateAttribute) <= PersonalDatedRecord.GetEndDate(detail.EndDateAttribute))
                        {
                            // Records are collected here and removed after the loop, because
                            // removing from an ArrayList while enumerating it throws
                            // InvalidOperationException.
                            itemsToDiscard.Add(record, record);
                        }
                        else if (record.Duration <= TimeSpan.Zero)
                        {
                            // not a valid period
                            itemsToDiscard.Add(record, record);
                        }
                    }
                }

                foreach(PersonalDatedRecord record in itemsToDiscard.Values)
                {
                    this.List.Remove(record);
                }

                if (existingDetail != null)
                {
                    // apply changes to existing record
                    existingDetail.ApplyChanges(detail);
                }
                else
                {
                    // add as a new detail
                    Add(detail);
                }
                // Sorts again, because start dates may have moved or a record may have been added.
                this.Sort();
                applied = true;
            }
            
            return applied;
        }
    }
}
