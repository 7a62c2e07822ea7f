/*
 * An ArrayList of StudentSummary items where Append skips any item whose ID is already present, so
 * merged lists hold no duplicate IDs.
 */
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for StudentSummarys.
	/// </summary>
	public class StudentSummarys : ArrayList, IStudentSummarys
	{
		public StudentSummarys()
		{

		}

		public void Add(StudentSummary aStudent)
		{
			base.Add(aStudent);
		}

		public void Append(StudentSummarys studentsummarys)
		{
			foreach (StudentSummary student in studentsummarys)
			{
				if (!this.Contains(student))
				{
					this.Add(student);
				}
			}
		}

		/// <summary>
		/// Matches by ID with a linear scan, not by reference.
		/// </summary>
		public bool Contains(StudentSummary stud)
		{
			foreach(StudentSummary student in this)
			{
				if (student.ID == stud.ID) return true;
			}
			return false;
		}
	}
}
