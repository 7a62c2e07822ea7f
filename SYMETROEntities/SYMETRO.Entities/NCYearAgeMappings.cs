using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Holds a collection of NCYearAgeMapping objects.
    /// </summary>
    public class NCYearAgeMappings : CollectionBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public NCYearAgeMappings()
        {
        }

        /// <summary>
        /// Constructor. Loads NCYearAgeMappings.
        /// </summary>
        /// <param name="table">DataTable of NCYearAgeMapping rows.</param>
        public NCYearAgeMappings(DataTable table)
        {
            Load(table);
        }

        /// <summary>
        /// Adds a NCYearAgeMapping to the collection.
        /// </summary>
        /// <param name="item">NCYearAgeMapping to add.</param>
        /// <returns>Position in collection.</returns>
        public int Add(NCYearAgeMapping item) 
        {
            return this.List.Add(item);
        }

        /// <summary>
        /// Inserts a NCYearAgeMapping into the collection.
        /// </summary>
        /// <param name="index">Position to insert.</param>
        /// <param name="item">NCYearAgeMapping to insert.</param>
        public void Insert(int index, NCYearAgeMapping item) 
        {
            this.List.Insert(index, item);
        }

        /// <summary>
        /// Removes a NCYearAgeMapping from the collection.
        /// </summary>
        /// <param name="item">NCYearAgeMapping to remove.</param>
        public void Remove(NCYearAgeMapping item) 
        {
            this.List.Remove(item);
        }

        /// <summary>
        /// Removes a NCYearAgeMapping from the collection.
        /// </summary>
        /// <param name="index">Position of NCYearAgeMapping to remove.</param>
        public void Remove(int index) 
        {
            NCYearAgeMapping item = this[index];
            if(item != null) 
            {
                Remove(item);
            }
        }

        /// <summary>
        /// Finds the index of the specified object.
        /// </summary>
        /// <param name="item">NCYearAgeMapping to find.</param>
        /// <returns>Index of NCYearAgeMapping.</returns>
        public int IndexOf(NCYearAgeMapping item) 
        {
            return List.IndexOf(item);
        }

        /// <summary>
        /// Finds the index of a NCYearAgeMapping with a specific ncYearId.
        /// </summary>
        /// <param name="ncYearId">NC year id to find.</param>
        /// <returns>Index of NCYearAgeMapping.</returns>
        public int IndexOf(int ncYearId) 
        {
            for(int i = 0; i < Count; i++) 
            {
                // Matches on the NC year's BaseGroupID; with duplicates, the first match wins.
                if (this[i].NCYear.BaseGroupID == ncYearId) 
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Tests if the collection contains an object.
        /// </summary>
        /// <param name="item">NCYearAgeMapping to test for.</param>
        public bool Contains(NCYearAgeMapping item) 
        {
            return List.Contains(item);
        }

        /// <summary>
        /// Copies the collection to an array.
        /// </summary>
        /// <param name="array">Array to copy collection to.</param>
        /// <param name="index">Position to copy to.</param>
        public void CopyTo(NCYearAgeMapping[] array, int index) 
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Load NCYearAgeMappings.
        /// </summary>
        /// <param name="table">DataTable of NCYearAgeMapping rows.</param>
        public void Load(DataTable table) 
        {
            Clear();
            foreach (DataRow row in table.Rows)
            {
                Add(new NCYearAgeMapping(row, table.Columns));
            }
        }

        /// <summary>
        /// Indexer for the collection.
        /// </summary>
        public NCYearAgeMapping this[int index] 
        {
            get { return (NCYearAgeMapping) List[index]; }
        }

        /// <summary>
        /// Works out age of a NationalCurriculumYear.
        /// </summary>
        /// <param name="ncYear">NationalCurriculumYear to work out age of.</param>
        /// <returns>Age of NationalCurriculumYear, -1 for not found.</returns>
        public int GetAgeForNCYear(NationalCurriculumYear ncYear) 
	{
		// Throws if ncYear is null, since BaseGroupID is read straight away.
		return GetAgeForNCYear(ncYear.BaseGroupID);
	}

        /// <summary>
        /// Works out age of a NationalCurriculumYear.
        /// </summary>
        /// <param name="ncYearId">ncYearId of NationalCurriculumYear to work out age of.</param>
        /// <returns>Age of NationalCurriculumYear, -1 for not found.</returns>
        public int GetAgeForNCYear(int ncYearId)
        {
	        // -1 both for no match and for a null entry, so callers cannot tell the two apart.
	        int index = IndexOf(ncYearId);
	        if(index != -1)
	        {
		        NCYearAgeMapping ncYearAgeMapping = this[index];
		        if(ncYearAgeMapping != null)
		        {
			        return ncYearAgeMapping.Age;
		        }
		        else
		        {
			        return -1;
		        }
	        }
	        else
	        {
		        return -1;
	        }
        }

        /// <summary>
        /// Works age of a YearGroup.
        /// </summary>
        /// <param name="yearGroupId">ncYearId of YearGroup to work out age of.</param>
        /// <returns>Age of NationalCurriculumYear.</returns>
        public int GetAgeForYearGroup(int yearGroupId)
        {
	        // A year group with no mapping gives 0, which is then looked up as an NC year id; if
	        // nothing matches, the result is -1.
	        int ncYearID = StudentCache.GetNCYearMappings.GetNCYear(yearGroupId);
	        return GetAgeForNCYear(ncYearID);
        }
    }
}
