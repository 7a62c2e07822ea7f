using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The contact lookups.
	/// </summary>
	public static class ContactCache
	{
		private static AbstractCollection contactStatuses = new AbstractCollection();

		/// <summary>Loads the contact statuses: rows of id, code, description, active.</summary>
		public static void Populate(DataTable contactStatusTable)
		{
			contactStatuses = new AbstractCollection();
			foreach (DataRow row in contactStatusTable.Rows)
				contactStatuses.Add(new ContactStatus(row));
		}

		public static AbstractCollection GetContactStatuses()
		{
			return contactStatuses;
		}
	}
}
