#region Using directives

using System;
using System.Collections;

#endregion

namespace SYMETRO.Entities {
	
	///<summary>
	/// A strongly-typed collection of <see cref="DataSummary"/> objects.
	///</summary>
	[Serializable]
    public class DataSummarys : CollectionBase{
        /// <summary>
        /// Add is the only typed method; other members come from CollectionBase and are untyped.
        /// </summary>
        public DataSummarys(){
        }
        public void Add(DataSummary dataSummary){
            List.Add(dataSummary);
        }
    }
}
