/*
 * Event data that carries a StudentExtendedSummarys selection, fixed at construction and read
 * through SelectedStudents.
 */
using SYMETRO.Entities;


namespace SYMETRO.Entities
{
	public class StudentSummarysSelectedEventArgs 
	{
		private readonly StudentExtendedSummarys entityObject;
		public StudentSummarysSelectedEventArgs (StudentExtendedSummarys sums)
		{
			entityObject = sums;
		}
		//getter
		public StudentExtendedSummarys SelectedStudents
		{
			get 
			{
				return entityObject; 
			}
		}
	}



}
