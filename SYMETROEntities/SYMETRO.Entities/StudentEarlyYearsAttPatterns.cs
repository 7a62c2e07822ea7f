/*
 * Keeps one student's early-years attendance patterns: it loads them from a data table and writes
 * the whole list as save XML. Add gives unsaved patterns negative temporary ids, and IsOverlapDate
 * uses a pattern id to skip the pattern being checked. IsOverlapDate can also close an open-ended
 * pattern on the day before a new start, so it alters data as well as answering. Change tracking
 * and undo are passed down to each pattern.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
    public class StudentEarlyYearsAttPatterns : CollectionBase
    {
        /// <summary>
        /// Static, so every collection in the process draws from one counter: -1, then -2, and so
        /// on.
        /// </summary>
        static int nextId;

        public StudentEarlyYearsAttPatterns(InformationDomainEnum informationDomain)
        {
        }

        public StudentEarlyYearsAttPatterns(InformationDomainEnum informationDomain, DataTable dataTable): this(informationDomain)
        {
            Populate(informationDomain, dataTable);
        }

        private static int getNextId()
        {
            nextId--;
            return nextId;
        }

        /// <summary>
        /// Clears the list first, so calling it again replaces the patterns rather than adding to
        /// them.
        /// </summary>
        public void Populate(InformationDomainEnum informationDomainEnum, DataTable dataTable)
        {
            InnerList.Clear();

            foreach (DataRow row in dataTable.Rows)
            {
                InnerList.Add(new StudentEarlyYearsAttPattern(row, informationDomainEnum));
            }
        }

        /// <summary>
        /// Only a pattern with a null id gets a temporary one. A loaded pattern keeps its bound id.
        /// </summary>
        public void Add(StudentEarlyYearsAttPattern instance)
        {
            if (instance.PatternIdAttribute.IsNull)
            {
                instance.PatternIdAttribute.Value = getNextId();
            }
            InnerList.Add(instance);
        }

        public void Remove(StudentEarlyYearsAttPattern instance)
        {
            InnerList.Remove(instance);
        }
        
        /// <summary>
        /// Writes every pattern, whether unchanged, new or deleted. Each row carries its Status as
        /// the last value.
        /// </summary>
        public string GetSaveXMLContent()
        {
            var xmlParameter = new DatabaseXMLParameter();
            foreach (StudentEarlyYearsAttPattern pattern in InnerList)
            {
                pattern.GenerateAttendancePatternXML(xmlParameter);
            }

            return xmlParameter.XMLContent(StudentEarlyYearsAttPattern.GetSaveXMLColumnNames());
        }

        /// <summary>
        /// Returns true when a leaving date is set and either given date falls after it. An unset
        /// leaving date is detected by comparing short date strings with DateTime.MinValue. For
        /// example, leaving on 31 July with a pattern from 1 June to 15 August returns true.
        /// </summary>
        public bool IsOverlapLeavingDate(DateTime startDate, DateTime endDate, DateTime dateOfLeaving)
        {
            bool retValue = false;
            string date = dateOfLeaving.ToShortDateString();

            if (date != DateTime.MinValue.ToShortDateString())
            {
                if ((startDate > dateOfLeaving) || (endDate > dateOfLeaving))
                {
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Patterns with the given id and deleted patterns are ignored. A MinValue end date means
        /// open-ended and is compared as Cache.DBMaxDate. The loop stops at the first pattern that
        /// meets any of the rules below.
        /// </summary>
        public bool IsOverlapDate(int patternId, DateTime startDate, DateTime endDate)
        {
            var retValue = false;
            var comparisonEndDate = endDate;

            foreach (StudentEarlyYearsAttPattern pattern in InnerList)
            {
                if ((pattern.PatternId != patternId ) && (pattern.Status != StudentEarlyYearsAttPattern.AttendancePatternEnum.Deleted))
                {
                    if(comparisonEndDate == DateTime.MinValue)
                    {
                        comparisonEndDate = Cache.DBMaxDate;
                    }

                    // Handles an open-ended existing pattern that starts on or before the new end.
                    // If the new start is at least one day after the existing start, the existing
                    // pattern is closed the day before and no overlap is reported; for example,
                    // existing from 1 September and new from 1 January gives the existing pattern
                    // an end of 31 December. Otherwise the two overlap.
                    if (pattern.EndDate == DateTime.MinValue && comparisonEndDate >= pattern.StartDate)
                    {
                        if (startDate.AddDays(-1) >= pattern.StartDate)
                        {
                            pattern.EndDateAttribute.Value = startDate.AddDays(-1);
                            // A pattern that is already New or Updated keeps its status. Only an
                            // Unchanged one becomes Updated.
                            if (pattern.Status != StudentEarlyYearsAttPattern.AttendancePatternEnum.Unchanged)
                                break;
                            else
                                pattern.Status = StudentEarlyYearsAttPattern.AttendancePatternEnum.Updated;
                            break;
                        }
                        else
                        {
                            retValue = true;
                            break;
                        }
                    }
                    else if (pattern.EndDate == DateTime.MinValue && startDate <= pattern.EndDate)
                    {
                        retValue = true;
                        break;
                    }
                    else if (pattern.StartDate <= comparisonEndDate && pattern.EndDate >= startDate)
                    {
                        retValue = true;
                        break;
                    }
                }
            }

            return retValue;
        }
        
        private DateTime greatestEndDate()
        {
            DateTime dt = Cache.DBMaxDate;

            foreach (StudentEarlyYearsAttPattern pattern in this)
            {
                if (pattern.EndDate > dt) { dt = pattern.EndDate; }
            }

            return dt;
        }
        
        public void ClearChangeFlags()
        {
            foreach (StudentEarlyYearsAttPattern pattern in InnerList)
            {
                pattern.ClearChangeFlags();
            }
        }
        
        /// <summary>
        /// Asks every pattern without stopping early and returns true if any has changed.
        /// </summary>
        public bool Changed()
        {
            var retValue = false;

            foreach(StudentEarlyYearsAttPattern pattern in this)
            {
                if (pattern.Changed())
                {
                    retValue = true;
                }
            }

            return retValue;
        }
        
        public void UndoChanges()
        {
            foreach (StudentEarlyYearsAttPattern pattern in InnerList)
            {
                pattern.UndoChanges();
            }
        }
        
        /// <summary>
        /// Sorts by start date in ascending order, then reverses the list to put the newest start
        /// first.
        /// </summary>
        public void SortByStartDateDesc()
        {
            InnerList.Sort(new StartDateComparer());
            InnerList.Reverse();
        }

        private class StartDateComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                StudentEarlyYearsAttPattern pattern1 = (StudentEarlyYearsAttPattern)x;
                StudentEarlyYearsAttPattern pattern2 = (StudentEarlyYearsAttPattern)y;

                return pattern1.StartDate.CompareTo(pattern2.StartDate);
            }
        }
    }
}
