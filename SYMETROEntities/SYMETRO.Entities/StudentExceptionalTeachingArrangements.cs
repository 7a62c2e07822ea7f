/*
 * Keeps exceptional teaching arrangements in the ArrayList Value of a list attribute and adds
 * item-level change tracking on top of the base list's own. Loading through the DataTable
 * constructor, Populate or Load adds items, then clears both the list's and each item's change
 * flags, which also sets every item's status to Unchanged. isChanged combines the base result with
 * every item's Changed. The XML method writes each item's five values under a five-name column
 * list.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
    public class StudentExceptionalTeachingArrangements : ListAttribute
    {
        private AttributesCollection attributes;
        public ValidationErrors ValidationErrors = new ValidationErrors();
        
        #region public methods
        public StudentExceptionalTeachingArrangements(): base(InformationDomainEnum.Student)
        {
            this.attributes = new AttributesCollection(this);
        }
        public StudentExceptionalTeachingArrangements(DataTable dataTable) :base(InformationDomainEnum.Student)
        {
            this.attributes = new AttributesCollection(this);
            this.Populate(dataTable);
            this.ClearChangeFlag();
        }
        /// <summary>
        /// Appends to any items already present rather than replacing them, unlike Load.
        /// </summary>
        public void Populate(DataTable dataTable)
        {
            foreach( DataRow dataRow in dataTable.Rows)
            {
                this.Add(new StudentExceptionalTeachingArrangement(dataRow));
            }
            this.ClearChangeFlag();
        }
        public void Add(StudentExceptionalTeachingArrangement expTechingDetails)
        {
            this.Value.Add(expTechingDetails);
        }
        public void Insert(int index, StudentExceptionalTeachingArrangement expTechingDetails)
        {
            this.Value.Insert(index,expTechingDetails);
        }
        public int Count()
        {
            return this.Value.Count;
        }
        /// <summary>
        /// An index outside the list is ignored rather than raising an error.
        /// </summary>
        public void Remove(int index)
        {
            if (index >= 0 && index < this.Value.Count)
                Value.RemoveAt(index);
        }
        public void Remove(StudentExceptionalTeachingArrangement expTechingDetails)
        {
            this.Value.Remove(expTechingDetails);
        }
        /// <summary>
        /// An index outside the list throws from ArrayList. An item of another type returns null
        /// because of the as cast.
        /// </summary>
        public StudentExceptionalTeachingArrangement Item(int itemIndex)
        {
            return this.Value[itemIndex] as StudentExceptionalTeachingArrangement;
        }
        /// <summary>
        /// Replaces the contents and clears the change flags, so the loaded rows do not report
        /// as changed.
        /// </summary>
        public void Load(DataRow[] rows)
        {
            this.Value.Clear();
            foreach( DataRow dataRow in rows)
            {
                Add(new StudentExceptionalTeachingArrangement(dataRow));
            }
            this.ClearChangeFlag();
        }
        /// <summary>
        /// Unlike Load, this leaves change flags untouched.
        /// </summary>
        public void Clear()
        {
            this.Value.Clear();
        }

        /// <summary>
        /// Sorts by start date, newest first.
        /// </summary>
        public void sort()
        {
            ((ArrayList) this.Value).Sort(new ExcptTeachStartDateComparer());
            ((ArrayList) this.Value).Reverse();
        }

        /// <summary>
        /// Returning an ArrayList is what lets sort cast Value to ArrayList.
        /// </summary>
        protected override IList createEmptyList()
        {
            return new ArrayList();
        }

        public string GetStudentExceptionalTeachingArrangementXML()
        {

            DatabaseXMLParameter databaseXMLParameter = new DatabaseXMLParameter();

            foreach (StudentExceptionalTeachingArrangement studExptTechingArr in this.Value)
            {
                studExptTechingArr.GenerateSaveXML(databaseXMLParameter);
            }
            // Five names in the order GenerateSaveXML appends its values, with status last.
            return databaseXMLParameter.XMLContent(new String[] {
                "stud_eta_id",
                "start_date",
                "end_date",
                "description",
                "status"
                });
        }

        /// <summary>
        /// Calling each item's Changed() may update that item's status as a side effect. Every
        /// item is checked, so each changed item is updated.
        /// </summary>
        protected override bool isChanged()
        {
            bool isChanged = base.isChanged();
            foreach (StudentExceptionalTeachingArrangement studExpTeachingArr in this.Value)
            {
                if (studExpTeachingArr.Changed())
                {
                    isChanged = true;
                }
            }
            return isChanged;
        }

        /// <summary>
        /// Each item's ClearChangeFlags also resets its status, so after a load every item reads
        /// Unchanged.
        /// </summary>
        public override void ClearChangeFlag()
        {
            base.ClearChangeFlag();
            foreach (StudentExceptionalTeachingArrangement studExpTeachingArr in this.Value)
            {
                studExpTeachingArr.ClearChangeFlags();
            }
        }
        #endregion
    }

    /// <summary>
    /// Orders by start date ascending; sort reverses the result to give newest first.
    /// </summary>
    public class ExcptTeachStartDateComparer : IComparer
    {
        public int Compare(Object x, Object y)
        {
            StudentExceptionalTeachingArrangement ex =
                (StudentExceptionalTeachingArrangement)x;

            StudentExceptionalTeachingArrangement ey =
                (StudentExceptionalTeachingArrangement)y;

            return ex.ExpTechStartDate.CompareTo(ey.ExpTechStartDate);
        }
    }
}
