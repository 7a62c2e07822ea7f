/*
 * Keeps an ArrayList of attendance records, loaded one per DataTable row, and combines their
 * validation, change state and save XML. Removing an item takes it out of the list entirely; a
 * deletion reaches the save XML only through an item whose Status is Deleted.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	public class CTFAttendanceHistorys : ListAttribute
	{
		protected override IList createEmptyList()
		{
			return new ArrayList();
		}

		public CTFAttendanceHistorys(InformationDomainEnum domain)
			: base(domain)
		{
		}

		public CTFAttendanceHistorys(InformationDomainEnum domain, DataTable dataTable)
			: base(domain)
		{
			Populate(dataTable);
		}

		/// <summary>
		/// Clears the list first, so reloading replaces rather than appends.
		/// </summary>
		public void Populate(DataTable dataTable)
		{
			Value.Clear();

			foreach (DataRow dataRow in dataTable.Rows)
				Add(new CTFAttendanceHistory(dataRow));
		}

		public void Add(CTFAttendanceHistory attendanceHistory)
		{
			Value.Add(attendanceHistory);
		}

		public void Clear()
		{
			Value.Clear();
		}

		public void Remove(CTFAttendanceHistory attendanceHistory)
		{
			Value.Remove(attendanceHistory);
		}

		public void RemoveAt(int index)
		{
			// Out-of-range indexes are ignored rather than thrown on.
			if ( index >= 0 && index < Value.Count )
				Value.RemoveAt(index);
		}

		public CTFAttendanceHistory this[int index]
		{
			get
			{
				return (CTFAttendanceHistory)Value[index];
			}
		}

		public bool Valid(ValidationErrors errors)
		{
			bool valid = base.Valid();

			foreach (CTFAttendanceHistory attendanceHistory in Value)
			{
				// Valid() is called before && so every item is validated and its errors are copied
				// into errors, even after an earlier failure.
				valid = attendanceHistory.Valid() && valid;
				errors.Add(attendanceHistory.ValidationErrors);
			}

			return (valid);
		}

		protected override bool isChanged()
		{
			bool changed = base.isChanged();

			if (! changed)
			{
				foreach (CTFAttendanceHistory attendanceHistory in Value)
				{
					if (attendanceHistory.Changed())
					{
						changed = true;
						break;
					}
				}
				// A Deleted item counts as a change even when its attributes are unchanged.
				foreach (CTFAttendanceHistory attendanceHistory in Value)
				{
					if (attendanceHistory.Status == CTFAttendanceHistoryStatus.Deleted)
					{
						changed = true;
						break;
					}
				}
			}

			return changed;
		}

		public string GetAttendanceHistorysSaveXMLContent()
		{
			DatabaseXMLParameter	xmlParameter    = new DatabaseXMLParameter();
			
			// Items with Unchanged status add no row.
			foreach (CTFAttendanceHistory attendanceHistory in Value)
				attendanceHistory.BuildAttendanceHistorySaveXML(xmlParameter);

			return xmlParameter.XMLContent(CTFAttendanceHistory.GetSaveXMLColumnNames());
		}
	}
}
