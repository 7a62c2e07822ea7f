/*
 * Keeps a list of PupilDataImportSearch results for display, one per DataRow, and builds the list
 * view columns whose widths come from the ListWidth field.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml.Serialization;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for PupilDataImportSearches.
	/// </summary>
	[DataDictionaryAttribute("")]
	public class PupilDataImportSearches : CollectionBase
	{
		public int ListWidth;

		#region Constructors

		public PupilDataImportSearches()
		{
		}

		#endregion

		public PupilDataImportSearch this[int index]
		{
			// Returns null for an index outside the list instead of throwing.
			get
			{
				if (index >= 0 && index < this.Count)
					return (PupilDataImportSearch) this.List[index];
				else
					return null;
			}
		}

		public void Populate(DataRowCollection dataRows, DataColumnCollection dataColumns)
		{
			foreach (DataRow row in dataRows)
			{
				Add( new PupilDataImportSearch(row, dataColumns) );
			}
		}

		/// <summary>
		/// Writes to InnerList directly, so the CollectionBase OnInsert and OnRemove hooks are not
		/// called for Add or Remove.
		/// </summary>
		public void Add(PupilDataImportSearch instance)
		{
			this.InnerList.Add( instance );
		}

		public void Remove(PupilDataImportSearch instance)
		{
			this.InnerList.Remove( instance );
		}

		/// <summary>
		/// Compares by PersonID, not by reference, so a different object for the same pupil counts
		/// as present. Null gives false.
		/// </summary>
		public bool Contains(PupilDataImportSearch instance)
		{
			if (instance != null)
			{
				foreach (PupilDataImportSearch search in this)
				{
					if (instance.PersonID == search.PersonID)
						return true;
				}
			}
			return false;
		}

		public PupilDataImportListViewColumns GetListViewColumns()
		{	//surname, forename, gender, dob, reg group
			PupilDataImportListViewColumns columns = new PupilDataImportListViewColumns();

			// Takes 20 off a positive ListWidth, or uses 412 when it is zero or negative. The
			// columns use 24, 24, 11.5, 18.5 and 15.5 percent, which is 93.5 percent in all. With
			// a ListWidth of 500, the base is 480, giving surname 115.2→115, gender 55.2→55, DOB
			// 88.8→89 and reg group 74.4→74 after Convert.ToInt32 rounds.
			double listWidthLocal = ListWidth > 0 ? ListWidth - 20 : 412;
			int surname = Convert.ToInt32((listWidthLocal * 24)/100);
			int forename = Convert.ToInt32((listWidthLocal * 24)/100);
			int gender = Convert.ToInt32((listWidthLocal * 11.5)/100);
			int dob = Convert.ToInt32((listWidthLocal * 18.5)/100);
			int regGroup = Convert.ToInt32((listWidthLocal * 15.5)/100);

			columns.Add(new PupilDataImportListViewColumn("Surname", surname, PupilDataImportColumnAlignment.LEFT));
			columns.Add(new PupilDataImportListViewColumn("Forename", forename, PupilDataImportColumnAlignment.LEFT));
			columns.Add(new PupilDataImportListViewColumn("Gender", gender, PupilDataImportColumnAlignment.LEFT));
			columns.Add(new PupilDataImportListViewColumn("DOB", dob, PupilDataImportColumnAlignment.LEFT));
			columns.Add(new PupilDataImportListViewColumn("Reg Group", regGroup, PupilDataImportColumnAlignment.LEFT));

			return columns;
		}
	}
}
