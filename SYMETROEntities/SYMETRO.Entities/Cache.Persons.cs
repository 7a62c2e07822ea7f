using System.Collections.Generic;
using System.Data;

namespace SYMETRO.Entities
{
	public static partial class Cache
	{
		/// <summary>
		/// The school's own e-mail domains, keyed by "@" and the domain in lower case, as EMail.Domain
		/// gives it; a staff member's main work address must be in one of them. Empty until loaded.
		/// </summary>
		public static IDictionary<string, EmailDomain> EmailDomains = new Dictionary<string, EmailDomain>();

		/// <summary>Loads the school's e-mail domains (column domain_name, without the "@").</summary>
		public static void PopulateEmailDomains(DataTable table)
		{
			EmailDomains.Clear();
			foreach (DataRow row in table.Rows)
			{
				EmailDomain domain = new EmailDomain(row);
				EmailDomains["@" + domain.DomainName.Trim().ToLower()] = domain;
			}
		}
	}

	/// <summary>
	/// An e-mail domain of the school, such as "school.org.uk".
	/// </summary>
	public class EmailDomain
	{
		public EmailDomain(DataRow row)
		{
			DomainName = row["domain_name"].ToString();
		}

		public string DomainName { get; private set; }
	}
}
