using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A pupil's contact as a person summary.
	/// </summary>
	public class ContactSummary : PersonSummary
	{
		/// <summary>Binds row values into this contact's attributes.</summary>
		protected readonly RowBinding SqlBinding = new RowBinding();

		public ContactSummary()
		{
		}

		public ContactSummary(DataRow row) : base(row)
		{
		}

		/// <summary>
		/// Puts a row's values into attributes, as SqlBinding does.
		/// </summary>
		public class RowBinding
		{
			public void BindAttribute(DataRow row, string column, AbstractAttribute attribute)
			{
				Entities.SqlBinding.BindAttribute(row, column, attribute);
			}
		}
	}

	/// <summary>
	/// A pupil's contact with the person's full details.
	/// </summary>
	public class Contact : Person
	{
	}
}
