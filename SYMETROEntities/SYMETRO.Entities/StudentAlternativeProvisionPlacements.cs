/*
 * Holds a set of placements in CollectionBase's inner list and adds collection-level steps around
 * them. Populate fills the list from a table. Add gives any placement without an ID a negative
 * temporary one from a counter shared by every collection. GetSaveXMLContent has each placement
 * append its values and then names the columns once. ClearChangeFlags, Changed and UndoChanges
 * pass through to every placement.
 */
using System;
using System.Data;
using System.Collections;


namespace SYMETRO.Entities
{
    public class StudentAlternativeProvisionPlacements : System.Collections.CollectionBase
    {
        /// <summary>
        /// Static, so temporary IDs do not repeat across collections. It starts at 0 and is only
        /// ever decremented.
        /// </summary>
        private static Int32 nextId;

        /// <summary>
        /// StudentAlternativeProvisionPlacements
        /// </summary>
        public StudentAlternativeProvisionPlacements(InformationDomainEnum informationDomain)
        {
        }
        /// <summary>
        /// StudentAlternativeProvisionPlacements
        /// </summary>
        /// <param name="informationDomain">Information Domain</param>
        /// <param name="dataTable">Data Table</param>
        public StudentAlternativeProvisionPlacements(InformationDomainEnum informationDomain, DataTable dataTable)
            : this(informationDomain)
        {
            // Delegates to Populate, which replaces the list rather than adding to it.
            this.Populate(informationDomain, dataTable);

        }

        /// <summary>
        /// Decrements before returning, so successive calls give -1, -2, -3 and so on, always below
        /// zero.
        /// </summary>
        private static Int32 getNextId()
        {
            nextId--;
            return nextId;
        }
        /// <summary>
        /// Populate
        /// </summary>
        public void Populate (InformationDomainEnum informationDomainEnum, DataTable dataTable)
        {
            // Clears first so that a second call replaces the list. Rows are added straight to the
            // inner list, so they keep their bound IDs and never draw a temporary one.
            this.InnerList.Clear();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                this.InnerList.Add(new StudentAlternativeProvisionPlacement(dataRow, informationDomainEnum));
            }
        }

        /// <summary>
        /// Add
        /// </summary>
        public void Add(StudentAlternativeProvisionPlacement instance)
        {

            // Only placements with no ID get one, so a loaded placement keeps its ID. For example,
            // the first two new placements added in any collection get -1 and -2.
            if (instance.AlternativeProvisionPlacement_ID.IsNull)
            {
                instance.AlternativeProvisionPlacement_ID.Value = getNextId();
            }
            this.InnerList.Add(instance);
        }
        /// <summary>
        /// Remove
        /// </summary>
        public void Remove(StudentAlternativeProvisionPlacement instance)
        {
            // Removes the first entry equal to instance, which for this class means the same
            // object. Nothing happens if it is absent, and no Deleted status is set.
            this.InnerList.Remove(instance);
        }


        public string GetSaveXMLContent()
        {
            DatabaseXMLParameter databaseXMLParameter = new DatabaseXMLParameter();

            foreach (StudentAlternativeProvisionPlacement alternativeProvisionPlacement in this)
            {
                alternativeProvisionPlacement.GenerateAttendancePatternXML(databaseXMLParameter);
            }
            // Each placement has appended a fifteen-value row above, and the shared column list
            // names those values in the same order.
            return databaseXMLParameter.XMLContent(StudentAlternativeProvisionPlacement.GetSaveXMLColumnNames());
        }

        /// <summary>
        /// IsOverlapLeavingDate
        /// </summary>
        public bool IsOverlapLeavingDate(DateTime startDate, DateTime endDate, DateTime dateOfLeaving)
        {
            bool isOverLap = false;
            // An unset leaving date, DateTime.MinValue, is detected by comparing short date
            // strings. In that case no overlap is reported.
            if (dateOfLeaving.ToShortDateString() != DateTime.MinValue.ToShortDateString())
            {
                // Overlap means the placement starts or ends after the leaving date. For example,
                // with leaving on day 10, a placement from day 5 to day 12 overlaps, while one
                // ending exactly on day 10 does not.
                if (startDate > dateOfLeaving || endDate > dateOfLeaving) 
                {
                    isOverLap = true;
                }
            }
            return isOverLap;
        }
        
        /// <summary>
        /// Clear the changed flag in each of the placements
        /// </summary>
        public void ClearChangeFlags()
        {
            foreach (StudentAlternativeProvisionPlacement apPlacement in this)
            {
                apPlacement.ClearChangeFlags();
            }
        }
        /// <summary>
        /// Check if any attribute is changed
        /// </summary>
        public bool Changed()
        {
            bool isChanged = false;
            // Every placement is checked; the loop does not stop at the first change.
            foreach (StudentAlternativeProvisionPlacement apPlacement in this)
            {
                if (apPlacement.Changed())
                {
                    isChanged = true;
                }
            }
            return isChanged;
        }

        public void UndoChanges()
        {
            foreach (StudentAlternativeProvisionPlacement apPlacement in this)
            {
                apPlacement.UndoChanges();
            }
        }

        public void SortByStartDateDesc()
        {
            // ArrayList.Sort gives ascending start dates, and Reverse turns that into newest
            // first. The sort is not stable, so placements with equal start dates have no fixed
            // order.
            this.InnerList.Sort(new StartDateComparer());
            InnerList.Reverse();
        }
        #region internal classes
        /// <summary>
        /// Casts both items, so the list must hold only placements.
        /// </summary>
        private class StartDateComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                StudentAlternativeProvisionPlacement alternativeProvisionPlacementX = (StudentAlternativeProvisionPlacement)x;
                StudentAlternativeProvisionPlacement alternativeProvisionPlacementY = (StudentAlternativeProvisionPlacement)y;

                return alternativeProvisionPlacementX.Start_Date.CompareTo(alternativeProvisionPlacementY.Start_Date);
            }
        }
        #endregion
    }
}
