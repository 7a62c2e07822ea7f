/*
 * Fills the static caches that the person tests read from small in-memory tables. These are the
 * person lookups, the person-wide lookups with role bits, the rights on one information domain and
 * the allowed e-mail domains. Tests call Load before building any entity that turns ids such as
 * title 61 or gender 71 into lookup items.
 */
using System;
using System.Data;
using SYMETRO.Entities;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Persons
{
    /// <summary>The person lookups and rights the tests share, loaded as the start loads them.</summary>
    static class PersonData
    {
        /// <summary>
        /// This is the only domain that Load grants rights on. Tests hand it to collections that
        /// are built for a domain.
        /// </summary>
        public const InformationDomainEnum Domain = InformationDomainEnum.StudentContacts;

        public static void Load()
        {
            PersonCache.Populate(Set(
                Lookup(1, "H", "Home", 2, "W", "Work", 3, "O", "Other", 4, "T", "Term", 5, "SH", "Second home", 6, "B", "Billing"),
                Lookup(11, "H", "Home", 12, "W", "Work"),
                Lookup(21, "H", "Home", 22, "W", "Work"),
                Lookup(31, "T", "Telephone", 32, "M", "Mobile"),
                Lookup(41, "B", "Brother", 42, "S", "Sister")));
            // Roles gets an extra role_bit column. The loop sets 1 << i, so STUDENT is 1, CONTACT
            // is 2 and APPLICANT is 4, in row order. A Role of 5 therefore reads as Student and
            // Applicant.
            DataTable roles = Lookup(91, "STUDENT", "Student", 92, "CONTACT", "Contact", 93, "APPLICANT", "Applicant");
            roles.Columns.Add("role_bit", typeof(int));
            for (int i = 0; i < 3; i++)
                roles.Rows[i]["role_bit"] = 1 << i;
            LookupCache.PopulatePersonLookups(Set(
                Lookup(1, "GBR", "United Kingdom", 2, "FRA", "France"),
                Lookup(51, "A", "A", 52, "O", "O"),
                Lookup(61, "MRS", "Mrs", 62, "MR", "Mr"),
                Lookup(71, "M", "Male", 72, "F", "Female", 73, "U", "Unknown"),
                Lookup(81, "S", "She/her", 82, "U", "Unknown"),
                roles));
            // The "T", "T" row gives view and update rights on Domain.
            Cache.InformationDomains.Populate(Tables.Make("domain, view, update", Tables.Row(Domain.ToString(), "T", "T")));
            Cache.PopulateEmailDomains(Tables.Make("domain_name", Tables.Row("school.org")));
        }

        /// <summary>A lookup result set from (id, code, description) triples.</summary>
        static DataTable Lookup(params object[] values)
        {
            // Every three values make one row (id, code, description). The id column is named
            // lookup_value_id.
            return Tables.Lookup("lookup_value_id", values);
        }
    }
}
