/*
 * Holds StudentHomework items in a list and records removed ones by ID, so UndoChanges can put
 * them back and Changed reports any removal. Changed reflects removals only, not edits within
 * items. GetSaveLinkedHomeworkXMLContent writes one link row per held homework.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace SYMETRO.Entities
{
	public class StudentHomeworks : ListAttribute
	{
		#region Fields
        /// <summary>
        /// Keyed by homework ID; cleared whenever the list is reloaded or recreated, and after an
        /// undo.
        /// </summary>
        private readonly Dictionary<int, StudentHomework> m_removedList = new Dictionary<int, StudentHomework>();
		#endregion

		#region Constructors

		public StudentHomeworks(InformationDomainEnum infoDomain):base(infoDomain)
		{
		}

		public StudentHomeworks(InformationDomainEnum infoDomain, DataTable table): this(infoDomain)
		{
			Populate(infoDomain, table.Rows );
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Appends the rows to the current list without clearing it, and forgets earlier removals.
		/// </summary>
		public void Populate(InformationDomainEnum infoDomain, DataRowCollection rows)
		{
			m_removedList.Clear();
			foreach (DataRow row in rows)
			{
				Add(new StudentHomework(infoDomain, row));
			}
		}

		protected override IList createEmptyList()
		{
			m_removedList.Clear();
			return new ArrayList();
		}

		public void Add(StudentHomework instance)
		{
			Value.Add(instance);
		}

		public void Remove(StudentHomework instance)
		{
            // If an ID is removed twice only the first instance is kept for undo, though both
            // leave the list.
            if (!m_removedList.ContainsKey(instance.ID))
            {
				m_removedList.Add(instance.ID, instance);
			}
            Value.Remove(instance);
        }

		/// <summary>
		/// Get the homework instance that has the specified id
		/// </summary>
		/// <param name="homeworkId"> The Id to search by fo</param>
		/// <returns>homework</returns>
		public StudentHomework GetHomeworkById(int homeworkId)
		{
			// Returns the first match, or null when no homework has that ID.
			return (from StudentHomework homework in Value 
				where homework.ID == homeworkId select homework).FirstOrDefault();
		}

		/// <summary>
		/// Loop through each homework saved and fill out the xmlParameter with the 
		/// link homework id, Original id and current homework id.
		/// </summary>
		public string GetSaveLinkedHomeworkXMLContent(int homeworkId)
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

			foreach (StudentHomework homework in Value)
			{
				homework.GetSaveLinkedHomeworkXML(xmlParameter, homeworkId);
			}

			return xmlParameter.XMLContent(StudentHomework.GetXMLLinkHomeworkColumnNames());
		}

		public override void UndoChanges()
		{
			foreach (int homeworkId in m_removedList.Keys)
			{
			    // Restored items go to the end of the list, not to their earlier positions.
			    Value.Add(m_removedList[homeworkId]);
			}
			
            m_removedList.Clear();
		}

        private bool isAnyHomeworkDeleted()
		{
		    return m_removedList.Count > 0;
		}

		public bool Changed()
		{
			return isAnyHomeworkDeleted();
		}
		#endregion
	}
}
