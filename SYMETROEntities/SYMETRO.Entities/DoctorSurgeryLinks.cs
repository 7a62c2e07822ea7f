using System.Collections;
using System.Data;
using System.Windows.Forms;
using SYMETRO.CoreDomains;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Student DoctorSurgeryLinks collection interface, including the ability to load from DataTables
	/// </summary>
	public class DoctorSurgeryLinks : System.Collections.CollectionBase
	{
		#region Constructors
		public DoctorSurgeryLinks()
		{}
		#endregion

		#region Constructors.Data
		/// <summary>
		/// Create a collection of doctor surgery link instances from the supplied data table
		/// </summary>
		/// <param name="table">Table of doctor surgery link data</param>
		public DoctorSurgeryLinks(DataTable table) 
		{
            Load(table);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Load clears the collection first, so a reload replaces the contents rather than
		/// appending. An empty table leaves the collection empty.
		/// </summary>
		public virtual void Load(DataTable table)
		{
			Clear();
			foreach (DataRow row in table.Rows)
				Add(new DoctorSurgeryLink(row));
		}
		#endregion

		#region Collection methods

		public int Add(DoctorSurgeryLink item)
		{
			return List.Add(item);
		}
		
		public void Insert(int index, DoctorSurgeryLink item)
		{
			List.Insert(index, item);
		}

		public void Remove(DoctorSurgeryLink item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// An index out of range throws from the indexer. A null entry at a valid index is skipped.
		/// </summary>
		public void Remove(int index)
		{
			DoctorSurgeryLink item = this[index];
			if (item != null)
                Remove(item);
		}


		public int IndexOf(DoctorSurgeryLink item) 
		{ 
			return(List.IndexOf(item)); 
		} 

		public bool Contains(DoctorSurgeryLink item) 
		{ 
			return(List.Contains(item)); 
		}
		#endregion

		#region Indexer
		/// <summary>
		/// This indexer is read-only. Entries are cast, so only DoctorSurgeryLink items should be
		/// placed in the list.
		/// </summary>
		public DoctorSurgeryLink this[int index]
		{
			get { return((DoctorSurgeryLink)List[index]); }
		}
		#endregion
	}
}
