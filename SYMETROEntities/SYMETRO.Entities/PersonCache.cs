/*
 * Holds five lookup collections in static fields, all built from the tables of one DataSet passed
 * to Populate, and hands them out through static properties and getters typed as the shared
 * AbstractCollection. The role getters for address types build a new AddressTypes on each call by
 * filtering the cached address types on their code value, so callers get a fresh subset and the
 * cache itself is left as it was. Populate must run before any getter is used. Until then every
 * cached field is null, and the role filters would throw NullReferenceException when they
 * enumerate. Calling Populate again replaces all five collections.
 */
namespace SYMETRO.Entities
{
    using System.Data;

    public class PersonCache
    {
        /// <summary>
        /// These are table positions inside the DataSet given to Populate, so the tables must
        /// arrive in this order: address types, email locations, telephone locations, telephone
        /// devices, sibling types.
        /// </summary>
        private const int ADDRESS_TYPES = 0;
        private const int EMAIL_LOCATIONS = 1;
        private const int TELE_LOCATIONS = 2;
        private const int TELE_DEVICES = 3;
        private const int SIBLING_TYPE = 4;

        /// <summary>
        /// Only Populate sets this. It records that Populate was called, not that any table held
        /// rows.
        /// </summary>
        private static bool initialised;

        private static TelephoneLocations telephoneLocations;
        private static TelephoneDevices telephoneDevices;
        private static EmailLocations emailLocations;
        private static AddressTypes addressTypes;
        private static SiblingTypes siblingTypes;

        public static bool Initialised { get { return initialised; } }

        public static TelephoneLocations TelephoneLocations 
        { 
            get { return telephoneLocations;} 
        }
        public static TelephoneDevices TelephoneDevices 
        { 
            get { return telephoneDevices;} 
        }
        public static EmailLocations EmailLocations 
        { 
            get { return emailLocations; } 
        } 
        public static AddressTypes AddressTypes 
        { 
            get { return addressTypes; } 
        } 
        public static SiblingTypes SiblingTypes 
        { 
            get { return siblingTypes; } 
        } 

        public static AbstractCollection GetTelephoneLocations()
        {
            return PersonCache.TelephoneLocations;
        }

        public static AbstractCollection GetTelephoneDevices()
        {
            return PersonCache.TelephoneDevices;
        }

        public static AbstractCollection GetEmailLocations()
        {
            return PersonCache.EmailLocations;
        }

        public static AbstractCollection GetAddressTypes()
        {
            return PersonCache.AddressTypes;
        }

        public static AbstractCollection GetSiblingTypes()
        {
            return SiblingTypes;
        }

        /// <summary>
        /// Each role getter hands off to one of the private filters below, so the collection it
        /// returns is new on every call and adding to or removing from it does not touch the cache.
        /// </summary>
        public static AbstractCollection GetAddressTypesforStudent()
        {
            return GetStudentAddressTypes(); ;
        }

        public static AbstractCollection GetAddressTypesforAgent()
        {
            return GetAgentAddressTypes();
        }

        public static AbstractCollection GetAddressTypesforContact()
        {
            return GetContactAddressTypes();
        }
        public static AbstractCollection GetAddressTypesforStaff()
        {
            return GetStaffAddressTypes();
        }
        public static AbstractCollection GetAddressTypesforBillPayer()
        {
            return GetBillPayerAddressTypes();
        }
        public static void Populate(DataSet dataSet)
        {
            initialised = true;

            // Tables are read by position, not by name. A DataSet with fewer than five tables
            // makes the indexer throw partway through, after the earlier fields have already been
            // replaced.
            addressTypes = new AddressTypes(dataSet.Tables[ADDRESS_TYPES]);
            emailLocations = new EmailLocations(dataSet.Tables[EMAIL_LOCATIONS]);
            telephoneLocations = new TelephoneLocations(dataSet.Tables[TELE_LOCATIONS]);
            telephoneDevices = new TelephoneDevices(dataSet.Tables[TELE_DEVICES]);
            siblingTypes = new SiblingTypes(dataSet.Tables[SIBLING_TYPE]);
        }

        /// <summary>
        /// Keeps the address types whose code is H, O, T or SH, in cached order. The codes are
        /// compared with exact, case-sensitive string equality, so "h" or "H " is dropped.
        /// </summary>
        private static AbstractCollection GetStudentAddressTypes()
        {
            AddressTypes types = new AddressTypes();
            foreach (AddressType addressType in PersonCache.AddressTypes)
            {
                if (addressType.CodeAttribute.Value == "H" ||
                    addressType.CodeAttribute.Value == "O" ||
                    addressType.CodeAttribute.Value == "T" ||
                    addressType.CodeAttribute.Value == "SH" )
                {
                    types.Add(addressType);
                }
            }
            return types;
        }

        /// <summary>
        /// Keeps only the W code, so a cache holding H, W and B yields a one-item collection.
        /// </summary>
        private static AbstractCollection GetAgentAddressTypes()
        {
            AddressTypes types = new AddressTypes();
            foreach (AddressType addressType in PersonCache.AddressTypes)
            {
                if (addressType.CodeAttribute.Value == "W" )
                {
                    types.Add(addressType);
                }
            }
            return types;
        }

        /// <summary>
        /// This is the widest filter: H, W, O, T, SH and B. For example, a cache with codes H, W
        /// and X yields H and W.
        /// </summary>
        private static AbstractCollection GetStaffAddressTypes()
        {
            AddressTypes types = new AddressTypes();
            foreach (AddressType addressType in PersonCache.AddressTypes)
            {
                if (addressType.CodeAttribute.Value == "H" ||
                    addressType.CodeAttribute.Value == "W" ||
                    addressType.CodeAttribute.Value == "O" ||
                    addressType.CodeAttribute.Value == "T" ||
                    addressType.CodeAttribute.Value == "SH" ||
                    addressType.CodeAttribute.Value == "B")
                {
                    types.Add(addressType);
                }
            }
            return types;
        }

        /// <summary>
        /// Keeps H and W only.
        /// </summary>
        private static AbstractCollection GetContactAddressTypes()
        {
            AddressTypes types = new AddressTypes();
            foreach (AddressType addressType in PersonCache.AddressTypes)
            {
                if (addressType.CodeAttribute.Value == "H" ||
                    addressType.CodeAttribute.Value == "W" )
                {
                    types.Add(addressType);
                }
            }
            return types;
        }

        /// <summary>
        /// Keeps H, W and B. Compared with the staff filter it drops O, T and SH.
        /// </summary>
        private static AbstractCollection GetBillPayerAddressTypes()
        {
            AddressTypes types = new AddressTypes();
            foreach (AddressType addressType in PersonCache.AddressTypes)
            {
                if (addressType.CodeAttribute.Value == "H" ||
                    addressType.CodeAttribute.Value == "W" ||
                    addressType.CodeAttribute.Value == "B")
                {
                    types.Add(addressType);
                }
            }
            return types;
        }
    }
}
