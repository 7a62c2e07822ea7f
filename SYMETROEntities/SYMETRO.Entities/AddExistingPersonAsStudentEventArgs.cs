/*
 * Event data carrying the Person handed to the constructor, which replaces the field's initial new
 * Person, so Person returns exactly that argument.
 */
using System;

namespace SYMETRO.Entities
{
	public class AddExistingPersonAsStudentEventArgs : System.EventArgs
	{
	
		private Person person = new Person();
		
		public AddExistingPersonAsStudentEventArgs (Person person)
		{
			this.person = person;
		}
	
		public Person Person
		{
			get
			{
				return person;
			}
		}
	}
}
