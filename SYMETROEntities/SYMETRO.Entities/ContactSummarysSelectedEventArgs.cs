using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Carries the contact summaries selected.
	/// </summary>
	public class ContactSummarysSelectedEventArgs : EventArgs
	{
		public ContactSummarysSelectedEventArgs(PersonSummaryCollection summarys)
		{
			SelectedContacts = summarys;
		}

		public PersonSummaryCollection SelectedContacts { get; private set; }
	}
}
