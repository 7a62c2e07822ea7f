/*
 * Per-person collection of TravellerDetail records built on PersonalDatedRecords. It is re-sorted
 * after Populate, after adding another collection and after a removal. It can be built from a
 * DataTable, cloned, or assigned from another collection, and can be written as XML. ApplyById
 * widens an incoming detail to cover existing records of the same type and source before passing
 * it to the base class.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
    public class TravellerDetails : PersonalDatedRecords, ITravelDetails
    {
        public TravellerDetails(int personIdentifier)
            : base(personIdentifier)
        {
            informationDomain = InformationDomainEnum.STUDENT_TRAVELLER_ITEM;
        }
        public TravellerDetails(int personIdentifier, System.Data.DataTable table)
            : this(personIdentifier)
        {
            Populate(table);
            base.ClearChangedFlags();
        }
        public TravellerDetails(int personIdentifier, TravellerDetails valueToClone)
            : this(personIdentifier)
        {
            // Each record is cloned with the new person id. The private add is used here, so no
            // sort happens during the loop.
            foreach (TravellerDetail detail in valueToClone.List)
            {
                add(new TravellerDetail(personIdentifier, detail));
            }
            loadCount = valueToClone.loadCount;
        }
        public void Assign(TravellerDetails recordsToAssign, bool clearChangedFlags)
        {
            // Assign adds the same instances from the source collection, not copies, so both
            // collections then share those record objects.
            base.Clear();
            foreach (TravellerDetail r in recordsToAssign)
            {
                Add(r);
            }
            loadCount = recordsToAssign.loadCount;
            if (clearChangedFlags)
            {
                base.ClearChangedFlags();
            }
        }
        public int Add(TravellerDetail item)
        {
            return base.Add(item);
        }
        public void Add(TravellerDetails items)
        {
            base.Add(items);
            base.Sort();
        }
        private void add(TravellerDetail item)
        {
            base.Add(item);
        }
        /// <summary>
        /// The as cast gives null when the base finds no record or finds one that is not a
        /// TravellerDetail.
        /// </summary>
        public ITravelDetail RecordOnDate(DateTime date)
        {
            return base.RecordOnDate(date) as TravellerDetail;
        }

        public void Remove(TravellerDetail item)
        {
            base.Remove(item);
            Sort();
        }

        public TravellerDetail this[int index]
        {
            get { return base[index] as TravellerDetail; }
        }
        public override void Populate(System.Data.DataTable table)
        {
            // The steps run in order: clear, load each row, clear the change flags, then sort.
            Clear();
            foreach (System.Data.DataRow row in table.Rows)
            {
                add(new TravellerDetail(personId, row));
            }
            ClearChangedFlags();
            Sort();
        }

        public override string ToXmlParameter(bool changedOnly)
        {
            DatabaseXMLParameter param = new DatabaseXMLParameter();
            foreach (TravellerDetail detail in List)
            {
                // With changedOnly false every record is written; otherwise only those whose
                // Changed() is true.
                if ((changedOnly && detail.Changed()) || !changedOnly)
                {
                    param.AppendData(detail.FieldValues());
                }
            }
            return param.XMLContent(TravellerDetail.GetFieldNames());
        }

        public ITravelDetail GetNewDetail(bool readOnly)
        {
            // The new detail is created for this collection's person but is not added to it.
            TravellerDetail det = new TravellerDetail(personId);
            if(readOnly)
            {
                det.SetReadOnly(readOnly);
            }
            return det;
        }
        /// <summary>
        /// Returns false without any change if the incoming detail has no data source or no
        /// traveller type.
        /// </summary>
        public bool ApplyById(ITravelDetail detail)
        {
            if (detail.DatasourceAttribute.IsNull || detail.TravellerTypeAttribute.IsNull)
            {
                return false;
            }
            // Sorting first means existing records are scanned in the base class's order, so one
            // widening can feed into the next comparison.
            Sort();
            foreach (TravellerDetail existingDetail in List)
            {
                if (existingDetail.Datasource.ID == detail.Datasource.ID
                    && existingDetail.TravellerType.ID == detail.TravellerType.ID)
                {
                    // Only records with the same data source and traveller type are considered. If
                    // the existing record starts earlier and its end reaches at least one minute
                    // before midnight of the new start day, the new start is moved back. For
                    // example, existing from 1 Mar, new from 5 Mar, existing end on or after 4 Mar
                    // 23:59: the new start becomes 1 Mar.
                    if(existingDetail.StartDate < detail.StartDate
                        && PersonalDatedRecord.GetEndDate(existingDetail.EndDateAttribute) >= detail.StartDate.Date.AddMinutes(-1)
                        )
                        {
                            detail.StartDateAttribute.Value = existingDetail.StartDate;
                        }
                    // The same rule applies at the other end: an existing record that ends later
                    // and starts no more than a minute after the new end's day begins pulls the
                    // new end forward.
                    if(PersonalDatedRecord.GetEndDate(existingDetail.EndDateAttribute) > PersonalDatedRecord.GetEndDate(detail.EndDateAttribute)
                        && existingDetail.StartDate.Date.AddMinutes(-1) <= PersonalDatedRecord.GetEndDate(detail.EndDateAttribute))
                        {
                        detail.EndDateAttribute.Value = existingDetail.EndDate;
                        // IsNull is copied after the value, so an open-ended existing record
                        // leaves the merged detail open-ended too.
                        detail.EndDateAttribute.IsNull=existingDetail.EndDateAttribute.IsNull;
                    }
                }
            }
            // The cast requires the incoming ITravelDetail to be a PersonalDatedRecord.
            return base.ApplyById((PersonalDatedRecord)detail);
        }
    }
}
