using System;
using System.Collections.Generic;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The school, its settings and the processes the current user may run.
	/// </summary>
	public static partial class Cache
	{
		private static readonly HashSet<string> processes = new HashSet<string>();

		/// <summary>The school the program runs for; the start loads it.</summary>
		public static School CurrentSchool = new School();

		/// <summary>The school's settings by name; a licence flag is "T" when licensed.</summary>
		public static readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

		/// <summary>Loads the school from the first row of the table.</summary>
		public static void PopulateCurrentSchool(DataTable table)
		{
			CurrentSchool = new School(table.Rows[0]);
		}

		/// <summary>Loads the settings: rows of name and value.</summary>
		public static void PopulateSettings(DataTable table)
		{
			Settings.Clear();
			foreach (DataRow row in table.Rows)
				Settings[Convert.ToString(row["name"])] = Convert.ToString(row["value"]);
		}

		/// <summary>Loads the processes the current user may run: a row per process name.</summary>
		public static void PopulateProcesses(DataTable table)
		{
			processes.Clear();
			foreach (DataRow row in table.Rows)
				processes.Add(Convert.ToString(row["process"]));
		}

		/// <summary>True when the current user may run the process.</summary>
		public static bool ProcessAvailable(string processName)
		{
			return processes.Contains(processName);
		}
	}
}
