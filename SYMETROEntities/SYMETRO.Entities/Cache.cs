using System;
using System.Collections.Generic;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// What the program holds for the session: the database's date limits, the user interface's labels,
	/// the current user and their rights, the database, and the lookups the start loads.
	/// </summary>
	public static partial class Cache
	{
		/// <summary>The earliest date the database holds (SQL Server datetime).</summary>
		public static readonly DateTime DBMinDate = new DateTime(1753, 1, 1);

		/// <summary>The latest date the database holds.</summary>
		public static readonly DateTime DBMaxDate = new DateTime(9999, 12, 31);

		private static readonly Dictionary<string, string> labels = new Dictionary<string, string>();

		/// <summary>The user the session runs for; the start sets it after logging in.</summary>
		public static User CurrentUser = new User();

		/// <summary>What the current user may view and update; nothing until the start loads the user's rights.</summary>
		public static InformationDomains InformationDomains = new InformationDomains();

		/// <summary>The school's database; the start connects it.</summary>
		public static SYMETRO.Data.Database CurrentDatabase;

		/// <summary>True while a GDPR erase of pupils runs.</summary>
		public static bool GDPRStudentDeleteRunning;

		/// <summary>The last message put on the status bar, and its kind.</summary>
		public static string LastStatusMessage = string.Empty;
		public static UserMessageEvents.UserMessageEventEnum LastStatusMessageType;

		/// <summary>Loads the school's wording of the user interface's labels (columns label, text).</summary>
		public static void PopulateUserInterfaceLabels(DataTable table)
		{
			labels.Clear();
			foreach (DataRow row in table.Rows)
				labels[Convert.ToString(row["label"])] = Convert.ToString(row["text"]);
		}

		/// <summary>The school's wording of a label, or the label itself when the school has none.</summary>
		public static string UserInterfaceLabel(string label)
		{
			string text;
			return labels.TryGetValue(label, out text) ? text : label;
		}

		/// <summary>Puts a message on the status bar of the user interface.</summary>
		public static void StatusMessage(string message, UserMessageEvents.UserMessageEventEnum type)
		{
			LastStatusMessage = message;
			LastStatusMessageType = type;
		}
	}

	/// <summary>
	/// The user the session runs for.
	/// </summary>
	public class User
	{
		public int UserID { get; set; }

		/// <summary>The user's own person record.</summary>
		public int PersonID { get; set; }

		public string UserName { get; set; }
	}

	/// <summary>
	/// The information domains the current user may view and update, as the user's rights give them.
	/// </summary>
	public class InformationDomains
	{
		private readonly HashSet<InformationDomainEnum> viewable = new HashSet<InformationDomainEnum>();
		private readonly HashSet<InformationDomainEnum> updatable = new HashSet<InformationDomainEnum>();

		/// <summary>Loads the user's rights: rows of domain (the enum's name), view and update ("T"/"F").</summary>
		public void Populate(DataTable rights)
		{
			viewable.Clear();
			updatable.Clear();
			foreach (DataRow row in rights.Rows)
			{
				InformationDomainEnum domain = (InformationDomainEnum)Enum.Parse(typeof(InformationDomainEnum), Convert.ToString(row["domain"]));
				if (BoolAttribute.ToBool(row["view"]))
					viewable.Add(domain);
				if (BoolAttribute.ToBool(row["update"]))
					updatable.Add(domain);
			}
		}

		public bool ViewPermitted(InformationDomainEnum domain)
		{
			return viewable.Contains(domain);
		}

		public bool UpdatePermitted(InformationDomainEnum domain)
		{
			return updatable.Contains(domain);
		}
	}
}
