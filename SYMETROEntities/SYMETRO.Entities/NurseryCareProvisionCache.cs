/*
 * Static holder for nursery-care provision lookup data, filled from a DataSet by Populate. Until
 * then ProvisionTypes and ProvisionTimes are null and Initialised is false. GetProvisionTypes and
 * GetProvisionTimes return the current collections, so entity attributes that hold a delegate to
 * them see whatever was most recently populated.
 */
using System.Data;

namespace SYMETRO.Entities
{
    public class NurseryCareProvisionCache
    {
        private const int TABLE_NURSERY_CARE_PROVISION_TYPES = 0;
        private const int WEEK_LENGTH = 7;
        private static bool initialised = false;

        private NurseryCareProvisionCache() { }

        public static NurseryCareProvisionTypes ProvisionTypes { get; private set; }

        public static TimeValues ProvisionTimes { get; private set; }

        public static IntegerAttribute StartDayofWeek { get; set; }

        public static StringAttribute WeekPattern { get; set; }

        public static bool Initialised
        {
            get
            {
                return initialised;
            }
        }

        public static AbstractCollection GetProvisionTypes()
        {
            return ProvisionTypes;
        }

        public static AbstractCollection GetProvisionTimes()
        {
            return ProvisionTimes;
        }

        public static void Populate(DataSet dataSet)
        {
            initialised = true;
            
            ProvisionTimes = new TimeValues();
            // The provision types are read from the DataSet table at index 0.
            ProvisionTypes = new NurseryCareProvisionTypes(dataSet.Tables[TABLE_NURSERY_CARE_PROVISION_TYPES]);
            // Each Populate replaces StartDayofWeek and WeekPattern with fresh attributes,
            // discarding any earlier values.
            StartDayofWeek = new IntegerAttribute(InformationDomainEnum.NULL);
            WeekPattern = new StringAttribute(InformationDomainEnum.NULL);
        }

        /// <summary>
        /// This function checks if schedule repetition pattern is available for
        /// the day of the week.
        /// </summary>
        /// <param name="dayofweek">dayofweek = 0 for Sunday, 1 for Monday, ...., adn 6 for Saturday</param>
        public static bool DoWPatternAvailable(int dayofweek)
        {
            // The pattern is read as two 7-character halves: for dayofweek 2 it checks positions 2
            // and 9. Any pattern whose length is not 14 gives false, and dayofweek must be 0–6 or
            // the index runs past the string.
            int ucposition=dayofweek;
            int lcposition= WEEK_LENGTH + dayofweek;
            return (WeekPattern.Value.Length == 14 &&
                    (WeekPattern.Value[ucposition] == 'S' || WeekPattern.Value[lcposition] == 'S'));

        }

    }
}
