/*
 * Holds a list of StudentPLASCClass entries built from DataTable rows or StudentSummary objects,
 * and applies class types to all of them at once. ClearClassType and AssignClassType match types
 * by ID, while IsClassTypeSelected matches them by code. Changed, UndoChanges and ToXML pass over
 * the entries, and ToXML writes only the changed ones into one save parameter.
 * StudentPLASCClassTypes fills itself with one StudentPLASCClassType lookup per table row.
 */
using System.Data;
using SYMETRO.Entities;
using System.Collections;
using System.Collections.Generic;

namespace SYMETRO.Entities
{
    public class StudentPLASCClasses : CollectionBase
    {
        public ValidationErrors ValidationErrors = new ValidationErrors();

        #region Constructors

        public StudentPLASCClasses()
        {
        }


        public
        StudentPLASCClasses(DataTable dataTable)
        {
            this.Populate(dataTable);
        }

        #endregion Constructors

        public void Populate(DataTable dataTable)
        {
            // Clearing first makes a repeated Populate replace the contents rather than append to
            // them.
            this.Clear();

            foreach (DataRow row in dataTable.Rows)
            {
                Add(new StudentPLASCClass(row));
            }
        }
        public void Add(StudentPLASCClass stud)
        {
            new StudentPLASCClass();
            List.Add(stud);
        }

        public void Add(StudentSummary stud)
        {
            // A StudentSummary is not stored itself; its values are copied by Assign into a new
            // entry.
            StudentPLASCClass stuClass = new StudentPLASCClass();
            stuClass.Assign(stud);
            List.Add(stuClass);
        }

        public void Insert(int index, StudentPLASCClass stud)
        {
            List.Insert(index, stud);
        }

        public void Remove(int index)
        {
            // An out-of-range index is silently ignored.
            if (index >= 0 && index < List.Count)
            {
                List.RemoveAt(index);
            }
        }

        public void Remove(StudentPLASCClass stud)
        {
            List.Remove(stud);
        }

        public StudentPLASCClass Item(int itemIndex)
        {
            // The cast with as gives null if the stored object is not a StudentPLASCClass; an
            // index outside the list throws from the underlying IList.
            return List[itemIndex] as StudentPLASCClass;
        }

        public void ClearClassType(StudentPLASCClassType classType)
        {
            if (classType != null)
            {
                foreach (StudentPLASCClass studentClass in this)
                {
                    // Entries with no class type are skipped, so only entries whose type ID equals
                    // the given one are cleared.
                    if (!studentClass.ClassTypeAttribute.IsNull)
                    {
                        if (studentClass.ClassType.IDAttribute.Value == classType.IDAttribute.Value)
                        {
                            studentClass.ClassType = null;
                        }
                    }
                }
            }
        }

        public void AssignClassType(StudentPLASCClassType classType)
        {
            if (classType != null)
            {
                foreach (StudentPLASCClass studentClass in this)
                {
                    // Entries that already hold a type with the same ID are left alone; every
                    // other entry gets its own new StudentPLASCClassType object, so no two entries
                    // share one instance.
                    if (studentClass.ClassTypeAttribute.IsNull || studentClass.ClassType.IDAttribute.Value != classType.IDAttribute.Value)
                    {
                        studentClass.ClassType = new SYMETRO.Entities.StudentPLASCClassType(classType.IDAttribute.Value, classType.CodeAttribute.Value, classType.Description);
                    }
                }
            }
        }

        public bool Changed()
        {
            // Stops at the first changed entry; an empty collection returns false.
            foreach (StudentPLASCClass stud in this)
            {
                if (stud.Changed())
                {
                    return true;
                }
            }
            return false;
        }

        public void UndoChanges()
        {
            foreach (StudentPLASCClass stud in this)
            {
                stud.UndoChanges();
            }
        }

        public bool IsClassTypeSelected(StudentPLASCClassType classType)
        {

            foreach (StudentPLASCClass studentClass in this)
            {
                if (!studentClass.ClassTypeAttribute.IsNull)
                {
                    // Unlike ClearClassType and AssignClassType, this compares by code, so two
                    // types with different IDs but equal codes count as a match.
                    if (studentClass.ClassType.CodeAttribute.Value == classType.CodeAttribute.Value)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsClassTypeEmpty()
        {
            foreach (StudentPLASCClass studentClass in this)
            {
                // True as soon as one entry has no class type; an empty collection returns false.
                if (studentClass.ClassTypeAttribute.IsNull)
                {
                    return true;
                }
            }

            return false;
        }

        public string ToXML()
        {
            DatabaseXMLParameter studentClassParam = new DatabaseXMLParameter();

            foreach (StudentPLASCClass studentClass in this)
            {
                // Unchanged entries are left out, so the XML carries only edits; if nothing
                // changed, the parameter holds no rows.
                if (studentClass.Changed())
                {
                    studentClass.GenerateSaveXML(studentClassParam);
                }
            }

            // The column list comes from StudentPLASCClass, so it must agree with what
            // GenerateSaveXML writes for each row.
            return studentClassParam.XMLContent(StudentPLASCClass.GetSaveColumnNames());
        }
    }

    /// <summary>
    /// Extends ExtendedDataLookup
    /// </summary>
    public class StudentPLASCClassType : SYMETRO.Entities.ExtendedDataLookup
    {
        public StudentPLASCClassType(DataRow row) : base(row)
        {
        }
        public StudentPLASCClassType(int id, string code, string desc)
        {
            // Builds a lookup without a DataRow, setting the code through the base field and
            // marking it active.
            IDAttribute.Value = id;
            this.code.Value = code;
            this.Description = desc;
            base.ActiveAttribute.Value = true;
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }


    /// <summary>
    /// Extends ExtendedDataLookups
    /// </summary>
    public class StudentPLASCClassTypes : SYMETRO.Entities.ExtendedDataLookups
    {
        /// <summary>
        /// Rows are added in table order, one lookup per row.
        /// </summary>
        public StudentPLASCClassTypes(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                base.Add(new SYMETRO.Entities.StudentPLASCClassType(row));
            }
        }
    }
}
