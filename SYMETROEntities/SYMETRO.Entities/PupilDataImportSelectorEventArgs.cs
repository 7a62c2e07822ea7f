/*
 * Event data that carries the PupilDataImportSearch chosen in a pupil selector, exposed through a
 * read-only Student property.
 */
using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for PupilDataImportSelectorEventArgs.
	/// </summary>
	public class PupilDataImportSelectorEventArgs : EventArgs
	{
		#region Public Methods

		/// <summary>
		/// With this constructor, Student stays null.
		/// </summary>
		public PupilDataImportSelectorEventArgs()
		{}

		#region Constructors

		public PupilDataImportSelectorEventArgs(PupilDataImportSearch selectedStudent) : this()
		{
			this.student = selectedStudent;
		}
		#endregion

		#endregion

		#region Public properties
		
		public PupilDataImportSearch Student 
		{
			get {return this.student;}
		}

		#endregion

		#region Data Decelerations
		private PupilDataImportSearch student;
		#endregion

	}
}
