using System.Data;
using System.Collections.Generic;
using System.Linq;

namespace SYMETRO.Entities
{
    #region class HomeworkStudentLinks
	
	public class HomeworkStudentLinks : ListAttribute
	{
        /// <summary>
        /// Links removed since the last ClearChangeFlag, keyed by student ID. UndoChanges uses them
        /// to restore the links, and Changed uses them to report a deletion.
        /// </summary>
        private readonly Dictionary<int, HomeworkStudentLink> m_removedList = new Dictionary<int, HomeworkStudentLink>();

        public HomeworkStudentLinks(InformationDomainEnum domain)
			: base(domain)
		{
		}

		public HomeworkStudentLinks(InformationDomainEnum infoDomain, DataTable tbl)
			:this(infoDomain)
		{
			populate(tbl);
		}

        private bool isAnyStudentDeleted()
        {
            return (m_removedList.Count > 0);
        }
	    /// <summary>
		/// Creates a new Empty list to represent the collection of homework
		/// student links.
		/// </summary>
		/// <returns>
		/// A newly created empty ArrayList instance.
		/// </returns>
	    protected override System.Collections.IList createEmptyList() 
		{
			return new System.Collections.ArrayList();
		}

        private void populate(DataTable table)
        {
            this.Value.Clear();
            // A reload discards pending removals as well as the current items.
            this.m_removedList.Clear();
            foreach (DataRow row in table.Rows)
                this.Add(new HomeworkStudentLink(row));
		}
		
		/// <summary>
		/// Adds a new HomeworkStudentLink instance to the collection
		/// </summary>
		/// <param name="item">The student entity we wish to add to the collection</param>
		/// <returns></returns>
		public int Add(HomeworkStudentLink item)
		{
			return Value.Add(item);
		}

        public HomeworkStudentLink GetStudentById(int studentID)
        {
            if (this.Value.Count > 0)
            {
              return this.Value.Cast<HomeworkStudentLink>().FirstOrDefault(student => student.ID == studentID);
            }
            return null;
        }
        /// <summary>
		/// Removes the specified item from the collection
		/// </summary>
		/// <param name="item">The HomeworkStudentLink entity that we wish to remove from the collection</param>
		public void Remove(HomeworkStudentLink item)
		{
			//Only attempt to remove the entity if it is not null
			if(item != null)
			{
                // If the same ID is removed twice, the first stored link is kept.
                if (this.m_removedList.ContainsKey(item.ID) == false)
                {
                    this.m_removedList.Add(item.ID, item);
                }
                Value.Remove(item);
			}
		}

		public bool Contains(HomeworkStudentLink item)
		{
			if(item == null)
				return false;
            
            // Matching is by PersonID, not by reference, so a different object for the same person
            // counts as contained.
            return (this.Value.Cast<HomeworkStudentLink>().Any(stud => stud.PersonID == item.PersonID));
		}

        /// <summary>
        /// Clears the list's own flag, the items' flags and the removed list.
        /// </summary>
        public override void ClearChangeFlag()
        {
            base.ClearChangeFlag();
            foreach (HomeworkStudentLink student in this.Value)
                student.ClearChangeFlag();

            this.m_removedList.Clear();
        }

        public override void UndoChanges()
        {
            // remove items that shouldn't have been there and undo changes of the rest
            HomeworkStudentLinks changedStudents = new HomeworkStudentLinks(InformationDomainEnum.Cache);
            // The items are copied first so that new links can be removed from Value without
            // modifying the list being enumerated.
            foreach (HomeworkStudentLink student in this.Value)
            {
                changedStudents.Add(student);
            }
            //delete new links
            foreach (HomeworkStudentLink link in changedStudents.Value.Cast<HomeworkStudentLink>().Where(link => link.Status == HomeworkStudentLinkEnum.New))
            {
                Value.Remove(link);
            }
            //re add deleted ones
            foreach (int item in m_removedList.Keys)
            {
                // Restored links are appended at the end, so their earlier positions are not kept.
                HomeworkStudentLink removedLink = m_removedList[item];
                if (removedLink.Status != HomeworkStudentLinkEnum.New && !this.Value.Contains(removedLink))
                    this.Value.Add(removedLink);
            }
            this.m_removedList.Clear();
            //undo the rest
            foreach (HomeworkStudentLink student in this.Value)
                student.UndoChanges();

            // Only the list's own flag is left to clear; the items were reset by their UndoChanges.
            base.ClearChangeFlag();
        }

        public bool Changed()
        {
            bool changed = false;
            changed =  changed || this.isAnyStudentDeleted();// saves us time 
            // There is no early exit. student.Changed runs before the ||, so every item is
            // evaluated.
            foreach (HomeworkStudentLink student in this.Value)
            {
                changed = student.Changed() || changed;
            }
            return changed;
        }
        
        /// <summary>
        /// Every link still in the list is written, changed or not. Removed links are not written.
        /// </summary>
        public string GetSaveHomeworkStudentXMLContent()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

            foreach (HomeworkStudentLink student in this.Value)
            {
                // homework id will already be set
                student.GetSaveHomeworkStudentLinkXML(xmlParameter);
            }

            return xmlParameter.XMLContent(HomeworkStudentLink.GetXMLHomeworkStudentsColumnNames());

        }



	}
	
	#endregion 
}
