using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The lookup lists the session holds; this part holds the person lookups, empty until
	/// PopulatePersonLookups loads them.
	/// </summary>
	public static partial class LookupCache
	{
		private const int COUNTRIES = 0;
		private const int BLOOD_GROUPS = 1;
		private const int TITLES = 2;
		private const int GENDERS = 3;
		private const int PRONOUNS = 4;
		private const int ROLES = 5;

		private static CountryCollection countries = new CountryCollection();
		private static AbstractCollection bloodGroups = new AbstractCollection();
		private static AbstractCollection titles = new AbstractCollection();
		private static AbstractCollection genders = new AbstractCollection();
		private static AbstractCollection pronouns = new AbstractCollection();
		private static Roles roles = new Roles();

		/// <summary>
		/// Loads the person lookups from the tables at these positions: countries, blood groups,
		/// titles, genders, pronouns (lookup_value_id, code, description, active) and roles (the
		/// same plus role_bit).
		/// </summary>
		public static void PopulatePersonLookups(DataSet dataSet)
		{
			countries = new CountryCollection();
			fill(countries, dataSet.Tables[COUNTRIES], row => new Country(row));
			fill(bloodGroups = new AbstractCollection(), dataSet.Tables[BLOOD_GROUPS], row => new BloodGroup(row));
			fill(titles = new AbstractCollection(), dataSet.Tables[TITLES], row => new Title(row));
			fill(genders = new AbstractCollection(), dataSet.Tables[GENDERS], row => new Gender(row));
			fill(pronouns = new AbstractCollection(), dataSet.Tables[PRONOUNS], row => new Pronoun(row));
			roles = new Roles();
			fill(roles, dataSet.Tables[ROLES], row => new Role(row));
		}

		private static void fill(AbstractCollection collection, DataTable table, Func<DataRow, IIDCodeDescriptionEntity> make)
		{
			foreach (DataRow row in table.Rows)
				collection.Add(make(row));
		}

		public static AbstractCollection Genders
		{
			get { return genders; }
		}

		public static AbstractCollection Pronouns
		{
			get { return pronouns; }
		}

		public static Roles Roles
		{
			get { return roles; }
		}

		public static AbstractCollection GetCountriesCollection()
		{
			return countries;
		}

		public static AbstractCollection GetBloodGroups()
		{
			return bloodGroups;
		}

		public static AbstractCollection GetTitles()
		{
			return titles;
		}

		public static AbstractCollection GetGenders()
		{
			return genders;
		}

		public static AbstractCollection GetPronouns()
		{
			return pronouns;
		}
	}
}
