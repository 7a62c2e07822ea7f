/*
 * Keeps the time-in-unit rows for a group of students inside a list attribute, so the list has its
 * own change flag alongside each row's. Rows come from a data table or from student summaries, and
 * one value can be set on every student or reset. Changed also validates every row and posts the
 * last error, or a blank, as the status message through Cache. GetSaveXML writes only the rows
 * that report a change.
 */
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
    public class StudentTimeInUnits : ListAttribute
    {
        private static string m_CensusTerm = string.Empty;
        private static string m_CensusYear = string.Empty;
        /// <summary>
        /// An int with no initializer, so it holds 0. ClearUnitContactTime resets times to this
        /// value.
        /// </summary>
        private int DEFAULT_UNITCONTACTTIME;

        public ValidationErrors ValidationErrors = new ValidationErrors();

        // default constructor
        public StudentTimeInUnits() : base(0) { }

        public StudentTimeInUnits(DataTable dataTable) : base(0)
        {
            Populate(dataTable);
        }

        /// <summary>
        /// Adds rows without clearing existing ones, then clears all change flags so the loaded
        /// values are the baseline.
        /// </summary>
        public void Populate(DataTable dataTable)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                Add(new StudentTimeInUnit(row));
            }

            ClearChangeFlags();
        }

        public void Add(StudentTimeInUnit student)
        {
            this.Value.Add(student);
        }
                
        /// <summary>
        /// Copies the summary into a new row through Assign. That row has no range delegate on its
        /// attribute, but its own Changed and Valid still run the check.
        /// </summary>
        public void Add(StudentSummary student)
        {
            StudentTimeInUnit studentInUnit = new StudentTimeInUnit();
            studentInUnit.Assign(student);
            this.Value.Add(studentInUnit);
        }
        
        public void Insert(int index, StudentTimeInUnit stud)
        {
            this.Value.Insert(index, stud);
        }

        /// <summary>
        /// An index outside 0 to Count-1 is ignored.
        /// </summary>
        public void Remove(int index)
        {
            if ((index >= 0) && (index < base.Value.Count))
            {
                Value.RemoveAt(index);
            }
        }
        
        public void Remove(StudentTimeInUnit stud)
        {
            Value.Remove(stud);
        }
        
        public StudentTimeInUnit Item(int itemIndex)
        {
            return base.Value[itemIndex] as StudentTimeInUnit;
        }
        
        /// <summary>
        /// Sets the value only where the time is null or different. Rows that already hold it are
        /// left alone.
        /// </summary>
        public void AssignUnitContactTime(int unitContactTimeValue)
        {
            foreach (StudentTimeInUnit studentInUnit in base.Value)
            {
                if (studentInUnit.TimeInUnitAttribute.IsNull || studentInUnit.TimeInUnitAttribute.Value != unitContactTimeValue)
                {
                    studentInUnit.TimeInUnit = unitContactTimeValue;
                }
            }
        }
        
        /// <summary>
        /// Compares by time value, returning true when any student already holds the given row's
        /// value.
        /// </summary>
        public bool IsStudentTimeInUnitselected(StudentTimeInUnit unitContactTime)
        {
            foreach (StudentTimeInUnit studentInUnit in base.Value)
            {
                if (!studentInUnit.TimeInUnitAttribute.IsNull && studentInUnit.TimeInUnitAttribute.Value == unitContactTime.TimeInUnitAttribute.Value)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// True when at least one student has no time. An empty list returns false.
        /// </summary>
        public bool IsUnitContactTimeEmpty()
        {
            foreach (StudentTimeInUnit student in base.Value)
            {
                if (student.TimeInUnitAttribute.IsNull)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// Null times stay null, and set times become DEFAULT_UNITCONTACTTIME. For example, a
        /// student with 30 becomes 0.
        /// </summary>
        public void ClearUnitContactTime()
        {
            foreach (StudentTimeInUnit studentInUnit in base.Value)
            {
                if (!studentInUnit.TimeInUnitAttribute.IsNull && studentInUnit.TimeInUnitAttribute.Value != DEFAULT_UNITCONTACTTIME)
                {
                    studentInUnit.TimeInUnit = DEFAULT_UNITCONTACTTIME;
                }
            }
        }
        
        // Returns true if any of the mapping objects are new, changed or deleted
        public bool Changed()
        {
            bool ret = false;
            
            foreach (StudentTimeInUnit studentTimeInUnit in base.Value)
            {
                // Once ret is true, the || skips Changed on the remaining rows, so their range
                // checks do not run in this loop.
                ret = ret || studentTimeInUnit.Changed();
            }

            // Every call also validates all rows and updates the status message. It shows the last
            // error's text on failure and a blank otherwise.
            if (!Valid())
            {
                // Blanks the message first, so an earlier error is not left showing when the error
                // list is empty.
                Cache.StatusMessage("", UserMessageEvents.UserMessageEventEnum.BLANK);
                if (ValidationErrors.Count > 0)
                {
                    Cache.StatusMessage(ValidationErrors.Item(ValidationErrors.Count - 1).Message, UserMessageEvents.UserMessageEventEnum.ERROR);
                }
            }
            else
            {
                Cache.StatusMessage("", UserMessageEvents.UserMessageEventEnum.BLANK);
            }

            return ret;
        }

        /// <summary>
        /// Undoes the list attribute itself, then each row in turn.
        /// </summary>
        public void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);

            foreach (StudentTimeInUnit studentTimeInUnit in base.Value)
            {
                studentTimeInUnit.UndoChanges();
            }
        }

        /// <summary>
        /// Clears the list attribute's own flag, then each row's.
        /// </summary>
        public void ClearChangeFlags()
        {
            base.ClearChangeFlag();

            foreach (StudentTimeInUnit studentTimeInUnit in Value)
            {
                studentTimeInUnit.ClearChangeFlags();
            }
        }

        public override bool Valid()
        {
            bool valid = true;
            ValidationErrors.Clear();
            // Checks the list attribute's own rules before looking at the rows.
            valid = valid && base.Valid();

            foreach (StudentTimeInUnit studentTimeInUnit in base.Value)
            {
                // Once valid is false, the && skips Valid on later rows. Their Errors are still
                // added, carrying whatever those rows held before.
                valid = valid && studentTimeInUnit.Valid();
                ValidationErrors.Add(studentTimeInUnit.Errors);
            }

            return valid;
        }

        /// <summary>
        /// Supplies the ArrayList that serves as the backing store for Value.
        /// </summary>
        protected override IList createEmptyList()
        {
            return new ArrayList();
        }

        public static string CensusTerm
        {
            get { return m_CensusTerm; }
        }

        public static string CensusYear
        {
            get { return m_CensusYear; }
        }

        // XML functions for Save Stored Procedure
        public string GetSaveXML()
        {
            DatabaseXMLParameter xmlParam = new DatabaseXMLParameter();

            foreach (StudentTimeInUnit studTimeInUnit in base.Value)
            {
                // Each row's Changed also runs its range check, so building the XML refreshes
                // every row's Errors.
                if (studTimeInUnit.Changed())
                {
                    studTimeInUnit.GenerateSaveXML(xmlParam);
                }
            }

            return xmlParam.XMLContent(StudentTimeInUnit.GetSaveColumnNames());
        }
    }
}
