/*
 * EventArgs carrying a StudentLeavers selection, set once in the constructor and exposed
 * read-only.
 */
using System;


namespace SYMETRO.Entities
{
	public class StudentsSelectedEventArgs : EventArgs
	{
		private readonly StudentLeavers entityObject;
		public StudentsSelectedEventArgs(StudentLeavers sums)
		{
			entityObject = sums;
		}
		//getter
		public StudentLeavers SelectedStudents
		{
			get 
			{
				return entityObject; 
			}
		}
	}



}
