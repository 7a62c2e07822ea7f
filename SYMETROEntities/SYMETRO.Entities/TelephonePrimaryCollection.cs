/*
 * A fixed two-entry lookup for whether a telephone number is primary: id 1, code T, "Yes", and id
 * 2, code F, "No", held in one static instance built at type load. The private constructor
 * prevents other instances. GetPrimary and GetNonPrimary depend on that insertion order, returning
 * entries 0 and 1.
 */
#region Using directives

using System;

#endregion

namespace SYMETRO.Entities {
	
	///<summary>
	/// Supports static collection of TelephonePrimaryTypes
	///</summary>
	[Serializable]
    public class TelephonePrimaryCollection : AbstractCollection {
        private static TelephonePrimaryCollection values = new TelephonePrimaryCollection();

        private TelephonePrimaryCollection() {
            Add(new CodeDescriptionEntity(1, "T", "Yes"));
            Add(new CodeDescriptionEntity(2, "F", "No"));
        }

        public static AbstractCollection GetValues() {
            return values;
        }

        public static IIDCodeDescriptionEntity GetPrimary() {
            return values.ItemByIndex(0); 
        }

        public static IIDCodeDescriptionEntity GetNonPrimary() {
            return values.ItemByIndex(1);
        }
    }
}
