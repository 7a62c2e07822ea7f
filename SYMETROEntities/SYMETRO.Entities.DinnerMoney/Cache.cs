using System.Data;

namespace SYMETRO.Entities.DinnerMoney
{
	/// <summary>
	/// The dinner-money lookups.
	/// </summary>
	public static class Cache
	{
		private static AbstractCollection studentDietaryPreferences = new AbstractCollection();

		/// <summary>Loads the dietary preferences a pupil may have: rows of id, code, description, active.</summary>
		public static void Populate(DataTable dietaryPreferenceTable)
		{
			studentDietaryPreferences = new AbstractCollection();
			foreach (DataRow row in dietaryPreferenceTable.Rows)
				studentDietaryPreferences.Add(new StudentDietaryPreference(row));
		}

		public static AbstractCollection GetStudentDietaryPreferences()
		{
			return studentDietaryPreferences;
		}
	}
}
