/*
 * A fixed two-entry lookup for whether an e-mail is primary: id 1, code T, "Yes", and id 2, code
 * F, "No". It is built once as a static singleton, and the private constructor stops any other
 * instance. GetPrimary and GetNonPrimary rely on this insertion order, taking entries 0 and 1.
 */
#region Using directives

using System;

#endregion

namespace SYMETRO.Entities {
	
	///<summary>
	/// Supports static collection of EMailPrimaryTypes
	///</summary>
	[Serializable]
    public class EMailPrimaryCollection : AbstractCollection {
        private static EMailPrimaryCollection values = new EMailPrimaryCollection();

        private EMailPrimaryCollection() {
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
