using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for Students.
	/// </summary>
	public class Students : ArrayList
	{
		public Students()
		{
		}
		
		/// <summary>
		/// Typed overload for adding a single Student; returns the index from ArrayList.Add.
		/// </summary>
		public int Add(Student s)
		{
			return base.Add(s);
		
		}
	}


}
