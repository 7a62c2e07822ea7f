using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The installation's configuration: where the school is (locale and region) and which edition
	/// of the program it runs, whose code tells independent (IND...) schools and the phase (...SEC,
	/// ...SPEC).
	/// </summary>
	public static class SystemConfigurationCache
	{
		public static string LocaleCode = string.Empty;

		public static string ExtendedRegionCode = string.Empty;

		public static string EditionCode = string.Empty;

		/// <summary>True when the school counts as a pupil referral unit.</summary>
		public static bool IsDeemedToBePRU;

		/// <summary>Loads the configuration from the first row: locale_code, extended_region_code, edition_code, deemed_to_be_pru.</summary>
		public static void Populate(DataTable table)
		{
			DataRow row = table.Rows[0];
			LocaleCode = Convert.ToString(row["locale_code"]);
			ExtendedRegionCode = Convert.ToString(row["extended_region_code"]);
			EditionCode = Convert.ToString(row["edition_code"]);
			IsDeemedToBePRU = BoolAttribute.ToBool(row["deemed_to_be_pru"]);
		}

		public static bool IsNISchool
		{
			get { return LocaleCode.ToUpper() == "NI"; }
		}

		public static bool IsIndependentSchool
		{
			get { return EditionCode.ToUpper().StartsWith("IND"); }
		}

		public static bool IsSecondarySchool
		{
			get { return EditionCode.ToUpper().EndsWith("SEC"); }
		}

		public static bool IsSpecialSchool
		{
			get { return EditionCode.ToUpper().EndsWith("SPEC"); }
		}
	}
}
