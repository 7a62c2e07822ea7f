/*
 * ArrayList of enrolment summaries whose added Add overload takes a StudentEnrolmentSummary.
 */
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for StudentEnrolmentSummarys.
	/// </summary>
	public class StudentEnrolmentSummarys : ArrayList 
	{
		public StudentEnrolmentSummarys()
		{
		}
		public void Add(StudentEnrolmentSummary aStudent)  
		{
			base.Add(aStudent);
		}   		
	}
}
