using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Container for a student newcomer collection
	/// </summary>
	public class StudentNewcomers : ListAttribute
	{
		#region Constructor, Member Declaration & Property

		private AttributesCollection attributes;

		public ValidationErrors ValidationErrors = new ValidationErrors();

		/// <summary>
		/// Default constructor of the StudentNewcomers
		/// </summary>
        public StudentNewcomers()
            : base(InformationDomainEnum.CE)
        {
            // Created before Populate so the collection exists when items are added.
            attributes = new AttributesCollection(this);
        }

			/// <summary>
			/// Overloaded constructor.
			/// </summary>
			/// <param name="dataTable">DataTable containing the student newcomers' information</param>
			public StudentNewcomers(DataTable dataTable)
            : base(InformationDomainEnum.CE)
        {
            attributes = new AttributesCollection(this);
				Populate(dataTable);
				// Redundant with the clear at the end of Populate, but leaves a freshly loaded
				// list unchanged.
				this.ClearChangeFlag();
			}

		#endregion

		#region Populate Method 
		/// <summary>
		/// Populates the StudentNewcomerses collections. 
		/// </summary>
		/// <param name="dataTable">DataTable containing the student newcomers' information</param>
		public void Populate(DataTable dataTable)
		{
			foreach (DataRow row in dataTable.Rows)
			{
				this.Add(new StudentNewcomer(row));
			}
			// Clears each item's status too, so loaded rows start Unchanged.
			this.ClearChangeFlag();
		}
		#endregion
		#region wrappers for common ILIst methods
		/// <summary>
		/// Adds an item to the StudentNewcomerss.
		/// </summary>
		/// <param name="newcomerDetails"> StudentNewcomer to add.</param>
		public void Add(StudentNewcomer newcomerDetails)
		{
			this.Value.Add(newcomerDetails);
		}
		/// <summary>
		/// Inserts an StudentNewcomer to the StudentNewcomerss at specified the index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="newcomerDetails">An StudentNewcomer to insert.</param>
		public void Insert(int index, StudentNewcomer newcomerDetails)
		{
			this.Value.Insert(index, newcomerDetails);
		}

		/// <summary>
		/// Returns the number of the student newcomer details.
		/// </summary>
		/// <returns>Number of items.</returns>
		public int Count()
		{
			return this.Value.Count;
		}

		/// <summary>
		/// Removes the element at specified index in StudentNewcomers.
		/// </summary>
		/// <param name="index">Specified index.</param>
		public void Remove(int index)
		{
			if (index >= 0 && index < this.Value.Count)
			{
				this.Value.RemoveAt(index);
			}
		}

		/// <summary>
		/// Removes an item in StudentNewcomers collecion.
		/// </summary>
		/// <param name="newcomerDetails">An item to remove.</param>
		public void Remove(StudentNewcomer newcomerDetails)
		{
			this.Value.Remove(newcomerDetails);
		}

		/// <summary>
		/// Gets an item at specified index in the StudentNewcomerss.
		/// </summary>
		/// <param name="itemIndex"></param>
		/// <returns></returns>
		public StudentNewcomer Item(int itemIndex)
		{
			return (this.Value[itemIndex] as StudentNewcomer);
		}
		/// <summary>
		/// Loads the rows of datatable into the StudentNewcomers
		/// </summary>
		/// <param name="rows"> rows to add in to the newcomers</param>
		public void Load(DataRow[] rows)
		{
			// Unlike Populate, this does not clear change flags, so the loaded items may report as
			// changed.
			this.Value.Clear();
			foreach(DataRow row in rows)
			{
				this.Add(new StudentNewcomer(row));
			}
				
		}

		/// <summary>
		/// Clears the Student Newcomers
		/// </summary>
		public void Clear()
		{
			this.Value.Clear();
		}


		/// <summary>
		/// Sorts the list nd reverses it to find the latest entry.
		/// </summary>
		public void sort()
		{
			((ArrayList)this.Value).Sort(new NewcomerStartDateComparer());
			((ArrayList)this.Value).Reverse();
		}
		#endregion

		#region Child factory implementation
		protected override IList createEmptyList()
		{
			return new ArrayList();
		}
		#endregion

		#region Save xml generation
		public string GetStudentNewcomerXML()
		{
			DatabaseXMLParameter xmlParam = new DatabaseXMLParameter();
			foreach(StudentNewcomer newcomer in this.Value)
			{
				// Every item is written regardless of status; the XML is the full list.
				newcomer.GenerateSaveXML(xmlParam);
			}
			return xmlParam.XMLContent(StudentNewcomer.GetSaveColumnNames());
		}
		#endregion

		#region Validation, Change & clearflags
		/// <summary>
		/// Checks whether any attribute has changed, overriddes base something has changed property.
		/// </summary>
		protected override bool isChanged()
		{
			bool changed = base.isChanged();

			if (!changed) 
			{
				foreach (StudentNewcomer newcomerDetail in this.Value)
				{
					// Item Changed() can update that item's EntityStatus as a side effect.
					if (newcomerDetail.Changed())
					{
						changed = true;
						break;
					}
				}

			}
			return changed;


		}

		/// <summary>
		/// Sets the change flags to false on all non derived data attributes.
		/// </summary>
		public override void ClearChangeFlag()
		{
			base.ClearChangeFlag();

			foreach (StudentNewcomer newcomerDetail in this.Value)
				newcomerDetail.ClearChangeFlags();
		}
		#endregion
	}

	/// <summary>
	/// Provides object comparison of StudentNewcomer entity
	/// </summary>
	public class NewcomerStartDateComparer : IComparer
	{
	/// <summary>
	/// Compares two objects and return an integer value indicating their relation
	/// </summary>
	/// <param name="x">An object to compare</param>
	/// <param name="y">An object to compare</param>
	/// <returns>An integer value indicating the relation between x and y</returns>
		public int Compare(object x, object y)
		{
			StudentNewcomer studNewcomerX = (StudentNewcomer)x;
			StudentNewcomer studNewcomerY = (StudentNewcomer)y;

			
			// Throws InvalidCastException if the list holds anything other than StudentNewcomer.
			return studNewcomerX.NewcomerStartDate.CompareTo(studNewcomerY.NewcomerStartDate); 
		}
	}
}
