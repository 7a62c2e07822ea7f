/*
 * Keeps the lookup lists of the pupil records in static fields, and Populate replaces each list
 * whole from the tables of a DataSet, read by position. Until Populate runs, each field holds an
 * empty collection, so readers get an empty list rather than null. The properties and the Get
 * methods hand out the current lists. The Get methods return AbstractCollection, so an
 * EntityAttribute given one as its AbstractCollectionReference reaches whatever list the field
 * holds at each read. Running Populate again swaps every list for a new one.
 */
using System;
using System.Data;
using SYMETRO.Entities.Groups;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The groups the pupil records take their values from, filled once by Populate; each list is
	/// empty until then.
	/// </summary>
	public static class GroupCache
	{
		// The tables of the DataSet given to Populate, by position: one table of group rows
		// (base_group_id, code, description, active_state, base_group_type_id) per list.
		private const int TABLE_HOUSES = 0;
		private const int TABLE_REGISTRATION_GROUPS = 1;
		private const int TABLE_YEAR_GROUPS = 2;
		private const int TABLE_NC_YEARS = 3;
		private const int TABLE_BOARDERS = 4;
		private const int TABLE_ATTENDANCE_MODES = 5;
		private const int TABLE_EDUCATED_IN_ANOTHER_SITES = 6;
		private const int TABLE_ETHNICITIES = 7;
		private const int TABLE_ETHNIC_DATA_SOURCES = 8;
		private const int TABLE_RELIGIONS = 9;
		private const int TABLE_LANGUAGES = 10;
		private const int TABLE_LANGUAGE_SOURCES = 11;
		private const int TABLE_MOTHER_TONGUES = 12;
		private const int TABLE_EALS = 13;
		private const int TABLE_RECOUPMENTS = 14;
		private const int TABLE_ROUTES = 15;
		private const int TABLE_TRAVELS = 16;
		private const int TABLE_MEALS = 17;
		private const int TABLE_DIETARY_NEEDS = 18;
		/// <summary>
		/// The highest index is 19, so the DataSet needs at least 20 tables; with fewer, the table
		/// indexer in Populate throws.
		/// </summary>
		private const int TABLE_PARAMEDICAL_SUPPORTS = 19;

		/// <summary>
		/// Each field is reassigned by Populate, never refilled, so a caller that kept a list from
		/// before Populate still holds the old empty one.
		/// </summary>
		private static GroupCollection houses = new GroupCollection();
		private static GroupCollection registrationGroups = new GroupCollection();
		private static GroupCollection yearGroups = new GroupCollection();
		private static GroupCollection nationalCurriculumYears = new GroupCollection();
		private static GroupCollection boarders = new GroupCollection();
		private static GroupCollection attendanceModes = new GroupCollection();
		/// <summary>
		/// The educated-in-another-site, travel, meal, dietary-need and paramedical-support lists
		/// use their own collection types, which take the table directly rather than a factory.
		/// </summary>
		private static EducatedInAnotherSites educatedInAnotherSites = new EducatedInAnotherSites();
		private static GroupCollection ethnicities = new GroupCollection();
		private static GroupCollection ethnicDataSources = new GroupCollection();
		private static GroupCollection religions = new GroupCollection();
		private static GroupCollection languages = new GroupCollection();
		private static GroupCollection languageSources = new GroupCollection();
		private static GroupCollection dfesMotherTongues = new GroupCollection();
		private static GroupCollection dfesEals = new GroupCollection();
		private static GroupCollection recoupments = new GroupCollection();
		private static GroupCollection routes = new GroupCollection();
		private static Travels travels = new Travels();
		private static Meals meals = new Meals();
		private static DietaryNeeds dietaryNeeds = new DietaryNeeds();
		private static ParamedicalSupports paramedicalSupports = new ParamedicalSupports();

		/// <summary>
		/// Tables are read in index order, and each field is set as soon as its list is built. An
		/// exception partway therefore leaves the earlier lists new and the later ones as they
		/// were.
		/// </summary>
		public static void Populate(DataSet dataSet)
		{
			DataTableCollection tables = dataSet.Tables;
			// Each factory passes null for the group type, so these groups carry no BaseGroupType;
			// each row becomes one entity, in table order.
			houses = new GroupCollection(tables[TABLE_HOUSES], row => new House(null, row));
			registrationGroups = new GroupCollection(tables[TABLE_REGISTRATION_GROUPS], row => new RegistrationGroup(null, row));
			yearGroups = new GroupCollection(tables[TABLE_YEAR_GROUPS], row => new YearGroup(null, row));
			nationalCurriculumYears = new GroupCollection(tables[TABLE_NC_YEARS], row => new NationalCurriculumYear(null, row));
			boarders = new GroupCollection(tables[TABLE_BOARDERS], row => new Boarder(null, row));
			attendanceModes = new GroupCollection(tables[TABLE_ATTENDANCE_MODES], row => new AttendanceMode(null, row));
			educatedInAnotherSites = new EducatedInAnotherSites(tables[TABLE_EDUCATED_IN_ANOTHER_SITES]);
			ethnicities = new GroupCollection(tables[TABLE_ETHNICITIES], row => new Ethnicity(null, row));
			ethnicDataSources = new GroupCollection(tables[TABLE_ETHNIC_DATA_SOURCES], row => new EthnicDataSource(null, row));
			religions = new GroupCollection(tables[TABLE_RELIGIONS], row => new Religion(null, row));
			languages = new GroupCollection(tables[TABLE_LANGUAGES], row => new Language(null, row));
			languageSources = new GroupCollection(tables[TABLE_LANGUAGE_SOURCES], row => new LanguageSource(null, row));
			dfesMotherTongues = new GroupCollection(tables[TABLE_MOTHER_TONGUES], row => new DFESMotherTongue(null, row));
			dfesEals = new GroupCollection(tables[TABLE_EALS], row => new DFESEal(null, row));
			recoupments = new GroupCollection(tables[TABLE_RECOUPMENTS], row => new Recoupment(null, row));
			routes = new GroupCollection(tables[TABLE_ROUTES], row => new Route(null, row));
			// Travels builds a Travel from each row through its own constructor, as Meals,
			// DietaryNeeds and ParamedicalSupports do for theirs.
			travels = new Travels(tables[TABLE_TRAVELS]);
			meals = new Meals(tables[TABLE_MEALS]);
			dietaryNeeds = new DietaryNeeds(tables[TABLE_DIETARY_NEEDS]);
			paramedicalSupports = new ParamedicalSupports(tables[TABLE_PARAMEDICAL_SUPPORTS]);
		}

		/// <summary>
		/// The properties give the typed GroupCollection. Recoupments, routes, travels, meals,
		/// dietary needs and paramedical supports have no property and are reached only by their
		/// Get methods.
		/// </summary>
		public static GroupCollection Houses { get { return houses; } }
		public static GroupCollection RegistrationGroups { get { return registrationGroups; } }
		public static GroupCollection YearGroups { get { return yearGroups; } }
		public static GroupCollection NationalCurriculumYears { get { return nationalCurriculumYears; } }
		public static GroupCollection Boarders { get { return boarders; } }
		public static GroupCollection AttendanceModes { get { return attendanceModes; } }
		/// <summary>
		/// The educated-in-another-site list has this property but no Get method.
		/// </summary>
		public static EducatedInAnotherSites EducatedInAnotherSites { get { return educatedInAnotherSites; } }
		public static GroupCollection Ethnicities { get { return ethnicities; } }
		public static GroupCollection EthnicDataSources { get { return ethnicDataSources; } }
		public static GroupCollection Religions { get { return religions; } }
		public static GroupCollection Languages { get { return languages; } }
		public static GroupCollection LanguageSources { get { return languageSources; } }
		public static GroupCollection DFESMotherTongues { get { return dfesMotherTongues; } }
		public static GroupCollection DFESEals { get { return dfesEals; } }

		/// <summary>
		/// Each Get method reads its field at call time, so a reference to it made before Populate
		/// returns the populated list once Populate has run.
		/// </summary>
		public static AbstractCollection GetHouses() { return houses; }
		public static AbstractCollection GetRegistrationGroups() { return registrationGroups; }
		public static AbstractCollection GetYearGroups() { return yearGroups; }
		public static AbstractCollection GetNationalCurriculumYears() { return nationalCurriculumYears; }
		public static AbstractCollection GetBoarders() { return boarders; }
		public static AbstractCollection GetAttendanceModes() { return attendanceModes; }
		public static AbstractCollection GetEthnicities() { return ethnicities; }
		public static AbstractCollection GetEthnicDataSources() { return ethnicDataSources; }
		public static AbstractCollection GetReligions() { return religions; }
		public static AbstractCollection GetLanguages() { return languages; }
		public static AbstractCollection GetLanguageSources() { return languageSources; }
		public static AbstractCollection GetDFESMotherTongues() { return dfesMotherTongues; }
		public static AbstractCollection GetDFESEals() { return dfesEals; }
		public static AbstractCollection GetRecoupments() { return recoupments; }
		public static AbstractCollection GetRoutes() { return routes; }
		public static AbstractCollection GetTravels() { return travels; }
		public static AbstractCollection GetMeals() { return meals; }
		public static AbstractCollection GetDietaryNeeds() { return dietaryNeeds; }
		public static AbstractCollection GetParamedicalSupports() { return paramedicalSupports; }
	}
}
