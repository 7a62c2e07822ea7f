/*
 * Event data holding one AllocateStudents collection, set once in the constructor and read through
 * SelectedAllocateStudents; the reference is shared, not copied.
 */
using System;

namespace SYMETRO.Entities
{
	public class AllocateStudentsSelectedEventArgs : EventArgs
	{
		#region Declarations
		private readonly AllocateStudents allocateStudents;
		#endregion 

		#region Constructor
		public AllocateStudentsSelectedEventArgs(AllocateStudents alls)
		{
			this.allocateStudents = alls;
		}
		#endregion

		#region Properties
		public AllocateStudents SelectedAllocateStudents
		{
			get { return this.allocateStudents; }
		}
		#endregion
	}
}
