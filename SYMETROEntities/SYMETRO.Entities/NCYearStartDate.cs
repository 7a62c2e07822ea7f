using System;
using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Holds the day and month on which the NC year starts.
    /// </summary>
    public class NCYearStartDate
    {
        protected IntegerAttribute day = new IntegerAttribute(InformationDomainEnum.STU_NCYearLookupsBag);
        protected IntegerAttribute month = new IntegerAttribute(InformationDomainEnum.STU_NCYearLookupsBag);

        private int calcMonth, calcDay;

        /// <summary>
        /// Constructor.
        /// </summary>
        public NCYearStartDate()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="row">A DataRow containing values to populate from.</param>
        public NCYearStartDate(DataRow row) 
        {
            // Only the row constructor computes the calc values; on the parameterless path they
            // stay 0 until Month is set.
            SqlBinding.BindAttribute(row,"nc_age_calculation_day",day);
            SqlBinding.BindAttribute(row,"nc_age_calculation_month",month);
            SetCalcDateAndMonth();
        }

        /// <summary>
        /// Gets / Sets day (day of NCYearStartDate).
        /// </summary>
        public int Day 
        {
            get { return day.Value; }
            set { day.Value = value; }
        }

        /// <summary>
        /// Gets / Sets month (month of NCYearStartDate).
        /// </summary>
        public int Month 
        {
            get { return month.Value; }
            set 
            { 
                month.Value = value; 
                // Only setting Month recalculates; setting Day alone leaves CalcDay and CalcMonth
                // unchanged.
                SetCalcDateAndMonth();
            }
        }

        /// <summary>
        /// The month that has to be used for calculating age on NC year start date. This
        /// will be the last day of the month before NC year start date, unless the start date is March 
        /// 1st, in which case it will be the last day of February.
        /// </summary>
        public int CalcMonth 
        {
            get { return calcMonth;}
        }

        /// <summary>
        /// The day that has to be used for calculating age on NC year start date.
        /// </summary>
        public int CalcDay 
        {
            get { return calcDay;}
        }

        /// <summary>
        /// Calculates the month and date used for calculating the age on NC year start.
        /// </summary>
        public void SetCalcDateAndMonth()
        {
            // Uses the current year, so the results can change between years, for example around
            // 29 February.
            DateTime tempDate = DateTime.Now;
            try
            {
                tempDate = new DateTime(DateTime.Now.Year, this.Month, this.Day);
            }
            catch (ArgumentException)
            {
                // An invalid day and month, such as 31/2, gives 0/0 instead of throwing.
                calcDay = 0;
                calcMonth = 0;
                return;
            }
            
            DateTime dateToUse;

            // In a leap year a 1 March start goes back two days, so 1 March gives 28 February; in
            // other years going back one day gives 28 February too.
            if (DateTime.IsLeapYear(DateTime.Now.Year) && (Month == 3) && (Day == 1))
            {
                dateToUse = tempDate.AddDays(-2); 
            }
            else
            {
                // Example: a start of 1 September gives 31 August.
                dateToUse = tempDate.AddDays(-1);
            }
            
            calcMonth = dateToUse.Month;
            calcDay = dateToUse.Day;
        }
    }
}
