using System.Data;

namespace SYMETRO.Entities.DinnerMoney
{
	/// <summary>
	/// A dietary preference a pupil may have, read from a row's id, code, description and active columns.
	/// </summary>
	public class StudentDietaryPreference : DataLookup
	{
		public StudentDietaryPreference(DataRow row) : base(row)
		{
		}
	}

	/// <summary>
	/// The dietary preferences of a pupil, taken from those the dinner-money cache holds.
	/// </summary>
	public class StudentDietaryPreferences : AbstractCollection
	{
		/// <summary>Replaces the list by the cached preferences whose IDs the rows' dietary_preference_id give.</summary>
		public void PopulateByID(DataTable table)
		{
			Clear();
			foreach (DataRow row in table.Rows)
			{
				IIDCodeDescriptionEntity preference = Cache.GetStudentDietaryPreferences().ItemByID(System.Convert.ToInt32(row["dietary_preference_id"]));
				if (preference != null)
					Add(preference);
			}
		}
	}
}
