/*
 * Holds provider-status rows for a group of students and can give all of them one provider status
 * or take it away. Rows come from a data table or are built from student summaries. Changed,
 * UndoChanges and GetSaveXML pass the work down to each row, and only rows that report a change go
 * into the save XML.
 */
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
    public class StudentProviderStatuses : CollectionBase
    {
        public ValidationErrors ValidationErrors = new ValidationErrors();
        
        // default constructor
        public StudentProviderStatuses() { }

        public StudentProviderStatuses(DataTable dataTable)
        {
            Populate(dataTable);
        }

        /// <summary>
        /// Clears first, so a second call replaces the rows.
        /// </summary>
        public void Populate(DataTable dataTable)
        {
            Clear();

            foreach (DataRow row in dataTable.Rows)
            {
                Add(new StudentProviderStatus(row));
            }
        }
        
        public void Add(StudentProviderStatus stud)
        {
            new StudentProviderStatus();
            this.List.Add(stud);
        }
                
        /// <summary>
        /// Copies the summary into a new StudentProviderStatus through Assign, so the caller's
        /// object itself is not stored.
        /// </summary>
        public void Add(StudentSummary stud)
        {
            StudentProviderStatus student = new StudentProviderStatus();
            student.Assign(stud);
            this.List.Add(student);
        }
        
        public void Insert(int index, StudentProviderStatus stud)
        {
            this.List.Insert(index, stud);
        }

        /// <summary>
        /// An index outside 0 to Count-1 is ignored rather than throwing.
        /// </summary>
        public void Remove(int index)
        {
            if ((index >= 0) && (index < this.List.Count))
            {
                List.RemoveAt(index);
            }
        }
        
        public void Remove(StudentProviderStatus stud)
        {
            this.List.Remove(stud);
        }
        
        /// <summary>
        /// Returns null when the item at that index is not a StudentProviderStatus.
        /// </summary>
        public StudentProviderStatus Item(int itemIndex)
        {
            return this.List[itemIndex] as StudentProviderStatus;
        }
        
        /// <summary>
        /// Matches by ID, and a null argument does nothing. Any student whose provider has that ID
        /// is left with no provider.
        /// </summary>
        public void ClearProviderStatus(StudentPLASCClassType providerStatus)
        {
            if (providerStatus != null)
            {
                foreach (StudentProviderStatus student in this)
                {
                    if (!student.ProviderAttribute.IsNull && student.Provider.IDAttribute.Value == providerStatus.IDAttribute.Value)
                    {
                        student.Provider = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gives each student its own new copy built from the status's ID, code and description, so
        /// no two students share one object. Students already holding that ID are not reassigned.
        /// </summary>
        public void AssignProviderStatus(StudentPLASCClassType providerStatus)
        {
            if (providerStatus != null)
            {
                foreach (StudentProviderStatus student in this)
                {
                    if ((student.ProviderAttribute.IsNull || student.Provider.IDAttribute.Value != providerStatus.IDAttribute.Value))
                    {
                           student.Provider = new StudentPLASCClassType(providerStatus.IDAttribute.Value, providerStatus.CodeAttribute.Value, providerStatus.Description);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns at the first student that reports a change.
        /// </summary>
        public bool Changed()
        {
            foreach (StudentProviderStatus student in this)
            {
                if (student.Changed())
                {
                    return true;
                }
            }
            
            return false;
        }
        
        public void UndoChanges()
        {
            foreach (StudentProviderStatus student in this)
            {
                student.UndoChanges();
            }
        }
        
        /// <summary>
        /// Compares by code, unlike ClearProviderStatus and AssignProviderStatus, which compare by
        /// ID.
        /// </summary>
        public bool IsProviderStatusSelected(StudentPLASCClassType providerStatus)
        {
            foreach (StudentProviderStatus student in this)
            {
                if (!student.ProviderAttribute.IsNull && student.Provider.CodeAttribute.Value == providerStatus.CodeAttribute.Value)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// True when at least one student has no provider. An empty list returns false.
        /// </summary>
        public bool IsProviderStatusEmpty()
        {
            foreach (StudentProviderStatus student in this)
            {
                if (student.ProviderAttribute.IsNull) 
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Only rows whose Changed returns true are written. The column names are added once at the
        /// end.
        /// </summary>
        public string GetSaveXML()
        {
            DatabaseXMLParameter xmlParam = new DatabaseXMLParameter();

            foreach (StudentProviderStatus provider in this)
            {
                if (provider.Changed())
                {
                    provider.GenerateSaveXML(xmlParam);
                }
            }

            return xmlParam.XMLContent(StudentProviderStatus.GetSaveColumnNames());
        }
    }
}
