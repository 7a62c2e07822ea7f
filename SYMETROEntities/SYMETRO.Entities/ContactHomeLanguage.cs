#region Using directives

using System;
using System.Data;

#endregion

namespace SYMETRO.Entities {
	///<summary>
	/// Represents the information held about contact home languages
	///</summary>
    public class ContactHomeLanguage : AbstractDataLookup {

		/// <summary>
		/// The lookup type code used to request contact home languages.
		/// </summary>
		public static string LookupTypeCode = "CONTLANG";

        public ContactHomeLanguage(DataRow row) {
            SqlBinding.BindAttribute(row, "lookup_value_id", id);
            SqlBinding.BindAttribute(row, "code", code);
            SqlBinding.BindAttribute(row, "description", description);
            SqlBinding.BindAttribute(row, "active", active);
		}
	}
	
	///<summary>
	/// A strongly-typed collection of <see cref="ContactHomeLanguage"/> objects.
	///</summary>
	[Serializable]
    public class ContactHomeLanguages : AbstractCollection {
        
        /// <summary>
        /// Builds one entry per row in table order, with no check for duplicate codes.
        /// </summary>
        public ContactHomeLanguages(DataTable table) : base() {
            foreach (DataRow row in table.Rows) {
                base.Add(new ContactHomeLanguage(row));
            }
        }
    }
}
