/*
 * Keeps a student's pupil premium records, one per academic year identified by a year string, in a
 * List<PupilPremium>. Populate loads the stored rows and adds a blank record for each missing year
 * from 2011 through the year after the current one. It then sorts the records and clears their
 * change flags. ToXmlParameter writes only the records worth saving, and UpdateFrom copies
 * eligibility and notes across by year.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;


using EntityDataSetMapper;

using SYMETRO.Entities.DataBinding;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for PupilPremiums.
	/// </summary>
	public class PupilPremiums : ListAttribute
    {


        #region initial setting
        /// <summary>
        /// Constructor. Default Constructor for PupilPremiums.
        /// </summary>
        public PupilPremiums()
            : base(InformationDomainEnum.StudentPupilPremium)
        {
            DateTime date = DateTime.Now;
            // Months January to July count toward the previous academic year, so March 2015 gives
            // 2014 and September 2015 gives 2015.
            CurrentYear = (date.Month < 8 ? (date.Year - 1) : date.Year);
        }

        /// <summary>
        /// Constructor. PupilPremiums from a DataTable.
        /// </summary>
        public PupilPremiums(DataTable table)
            : this()
        {
            Populate(table);
        }


        public int CurrentYear { get; set; }

        public void Populate(DataTable table)
        {
            Value.Clear();
            foreach (DataRow dataRow in table.Rows)
            {
                Value.Add(new PupilPremium(dataRow));
            }

            // With CurrentYear 2014, this ensures entries exist for 2011 to 2015; rows already
            // loaded for a year are kept, and only the gaps get a new PupilPremium(year).
            for (int i = 2011; i <= CurrentYear + 1; ++i)
            {
                if ( GetPupilPremium(i.ToString()) == null)
                    Value.Add(new PupilPremium(i.ToString()));
            }
            ((List<PupilPremium>)Value).Sort();
            ClearChangeFlags();
        }

        public bool Changed()
        {
            foreach (PupilPremium pp in Value)
                if (pp.Changed())
                    return true;
            return false;
        }

        /// <summary>
        /// Clear the change flag.
        /// </summary>
        public void ClearChangeFlags()
        {
            foreach (PupilPremium pp in Value)
            {
                pp.ClearChangeFlags();
            }
        }

        public string ToXmlParameter()
        {
            // Returns null rather than empty XML when no record has changed.
            if (!Changed())
                return null;

            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

            foreach (PupilPremium pp in Value)
            {
                // Records with Id 0, Eligible false and empty Notes are left out of the XML.
                if (pp.Id != 0 || pp.Eligible || !String.IsNullOrEmpty(pp.Notes))
                    xmlParameter.AppendData(pp.FieldValues());
            }

            return xmlParameter.XMLContent(PupilPremium.GetFieldNames());
        }

        public void SetReadOnly(bool state)
        {
            foreach (PupilPremium pp in Value)
            {
                pp.SetReadOnly(state);
            }
        }

        public PupilPremium GetPupilPremium(string year)
        {
            // The cast relies on createEmptyList returning a List<PupilPremium>; the result is the
            // first record whose AcadYear equals the string exactly, or null.
            return ((List<PupilPremium>)Value).Find(
                delegate(PupilPremium pp) { return pp.AcadYear == year; }
            );
        }

        public PupilPremium CurrentPupilPremium()
        {
            return GetPupilPremium(CurrentYear.ToString());
        }

        public string CurrentYearLabel()
        {
            return String.Format("Pupil Premium Indicator for year {0}/{1}", CurrentYear, CurrentYear+1);
        }

        #endregion

        protected override IList createEmptyList()
        {
            return new List<PupilPremium>();
        }
        public PupilPremiums Clone()
        {
            // Built through the default constructor, so CurrentYear is read from the clock again
            // rather than copied from this list.
            PupilPremiums newObjetc = new PupilPremiums();
            foreach (PupilPremium pp in Value)
                newObjetc.Value.Add(pp.Clone());
            return newObjetc;
        }

        public void UpdateFrom(PupilPremiums other)
        {
            foreach (PupilPremium pp in other.Value)
            {
                PupilPremium p = GetPupilPremium(pp.AcadYear);
                // Years missing from this list are skipped, and no new record is added for them.
                if (p != null)
                {
                    p.Eligible = pp.Eligible;
                    p.Notes = pp.Notes;
                }
            }
        }
    }
}
