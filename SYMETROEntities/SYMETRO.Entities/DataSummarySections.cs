#region Using directives

using System;
using System.Collections;

#endregion

namespace SYMETRO.Entities {
	
	///<summary>
	/// A strongly-typed collection of <see cref="DataSummarySection"/> objects.
	///</summary>
	[Serializable]
    public class DataSummarySections : CollectionBase {

        /// <summary>
        /// Holds the sections in the order the control rows were read, which DataSummary depends on
        /// when pairing them with data tables.
        /// </summary>
        public DataSummarySections() {
        }

        public void Add(DataSummarySection dataSummarySection) {
            List.Add(dataSummarySection);
        }
    }
}
