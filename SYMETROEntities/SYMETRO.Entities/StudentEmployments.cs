/*
 * Holds a student's employment records in a typed List<StudentEmployment>; Populate replaces them
 * from a table, sorts them and marks everything unchanged. Changed combines the list's own flag
 * with each item's, and ToXmlParameter returns null unless something changed. Overlaps checks date
 * clashes between records of the same employment type, and GetNextTempId supplies negative ids for
 * records not yet saved.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
	public class StudentEmployments : ListAttribute
	{
		public DateTime MinStartDate{get;set;}

		public StudentEmployments() : base(InformationDomainEnum.Student)
		{
			MinStartDate = Cache.DBMinDate;
		}

		public StudentEmployments(DataTable table) : this()
		{
			Populate(table);
		}

		public StudentEmployment FindById(int id)
		{
			// Casting Value to List<StudentEmployment> depends on createEmptyList returning that
			// type; the result is null when no record has the id.
			return ((System.Collections.Generic.List<StudentEmployment>)this.Value).Find(delegate(StudentEmployment emp) { return emp.IdAttribute.Value == id; });
		}

		public void Populate(DataTable table)
		{
			Value.Clear();
			foreach(DataRow row in table.Rows)
				Value.Add(new StudentEmployment(row));

			// Sort runs before the flags are cleared, so the reordering after loading is not left
			// showing as a change.
			Sort();
			ClearChangeFlags();
		}

		public void Sort() 
		{
			((System.Collections.Generic.List<StudentEmployment>)Value).Sort();
		}

		public bool Changed()
		{
			if (base.Changed())
				return true;

			foreach (StudentEmployment e in Value)
				if (e.Changed())
					return true;
			
			return false;
		}

		public void ClearChangeFlags()
		{
			ClearChangeFlag();
			foreach(StudentEmployment e in Value)
				e.ClearChangeFlags();
		}

		/// <summary>
		/// Once anything has changed, every record is written, not only the changed ones.
		/// </summary>
		public string ToXmlParameter()
		{
			if (!Changed())
				return null;

			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			foreach(StudentEmployment e in Value)
				xmlParameter.AppendData(e.FieldValues());

			return xmlParameter.XMLContent(StudentEmployment.GetFieldNames());
		}

		public void SetReadOnly(bool state)
		{
			foreach(StudentEmployment e in Value)
				e.SetReadOnly(state);
		}

		#region ListAttribute implementation
		protected override System.Collections.IList createEmptyList() 
		{
			return new System.Collections.Generic.List<StudentEmployment>();
		}
		#endregion

		public StudentEmployments Clone()
		{
			StudentEmployments newObj = new StudentEmployments();
			newObj.MinStartDate = this.MinStartDate;
			foreach (StudentEmployment emp in Value)
				newObj.Value.Add(emp.Clone());

			return newObj;
		}

		/// <summary>
		/// Determines if the supplied employment clashes the other employments
		/// in the collection.
		/// </summary>
		/// <param name="employment">The employment we wish to check</param>
		/// <returns>Whether the employment clashes or not</returns>
		public bool Overlaps(StudentEmployment employment)
		{			
			foreach(StudentEmployment s in this.Value)
			{
				// Only records of the same employment type but a different id are compared, so a
				// record never clashes with itself.
				if(s.P16EmploymentTypeAttribute.Value == employment.P16EmploymentTypeAttribute.Value &&
					s.IdAttribute.Value != employment.IdAttribute.Value)
				{
					// Two ranges clash when each starts on or before the other's end, and a null
					// end counts as open-ended; a record from day 1 to day 90 clashes with a new
					// one starting on day 60 that has no end.
					if(s.StartDateAttribute.Value <= employment.EndDateAttribute.Value ||
						employment.EndDateAttribute.IsNull)
					{
						if(employment.StartDateAttribute.Value <= s.EndDateAttribute.Value ||
							s.EndDateAttribute.IsNull)
							return true;
					}
				}
			}

			return false;
		}


		/// <summary>
		/// Counts down from -1 to the first id no record uses; with -1 and -2 taken, it returns -3.
		/// </summary>
		public int GetNextTempId()
		{
			int nextId = -1;

			while(FindById(nextId) != null)
				nextId--;

			return nextId; 
		}

	}
}
