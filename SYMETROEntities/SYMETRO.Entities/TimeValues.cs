/*
 * Builds a fixed list of 48 half-hour times, from 00:00 to 23:30, for filling a combo box, and
 * adds typed access to it. The constructor adds the times in order with ids 1 to 48, each using
 * the same HH:mm text as both its code and its description, plus a true flag. Item(int) returns an
 * entry by position and Item(string) by code, each cast with as, so an entry that is not a
 * TimeValue comes back as null.
 */
namespace SYMETRO.Entities
{
    /// <summary>
    /// Class used for half an hour time values for populating combobox
    /// </summary>
    public class TimeValues : AbstractCollection
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TimeValues()
        {
            // The id is the half-hour index plus one: 00:00 is 1, and 08:30 is (8 × 2 + 1) + 1 =
            // 18.
            Add( new TimeValue(1, "00:00", "00:00", true) );
            Add( new TimeValue(2, "00:30", "00:30", true) );
            Add( new TimeValue(3, "01:00", "01:00", true) );
            Add( new TimeValue(4, "01:30", "01:30", true) );
            Add( new TimeValue(5, "02:00", "02:00", true) );
            Add( new TimeValue(6, "02:30", "02:30", true) );
            Add( new TimeValue(7, "03:00", "03:00", true) );
            Add( new TimeValue(8, "03:30", "03:30", true) );
            Add( new TimeValue(9, "04:00", "04:00", true) );
            Add( new TimeValue(10, "04:30", "04:30", true) );
            Add( new TimeValue(11, "05:00", "05:00", true) );
            Add( new TimeValue(12, "05:30", "05:30", true) );
            Add( new TimeValue(13, "06:00", "06:00", true) );
            Add( new TimeValue(14, "06:30", "06:30", true) );
            Add( new TimeValue(15, "07:00", "07:00", true) );
            Add( new TimeValue(16, "07:30", "07:30", true) );
            Add( new TimeValue(17, "08:00", "08:00", true) );
            Add( new TimeValue(18, "08:30", "08:30", true) );
            Add( new TimeValue(19, "09:00", "09:00", true) );
            Add( new TimeValue(20, "09:30", "09:30", true) );
            Add( new TimeValue(21, "10:00", "10:00", true) );
            Add( new TimeValue(22, "10:30", "10:30", true) );
            Add( new TimeValue(23, "11:00", "11:00", true) );
            Add( new TimeValue(24, "11:30", "11:30", true) );
            Add( new TimeValue(25, "12:00", "12:00", true) );
            Add( new TimeValue(26, "12:30", "12:30", true) );
            Add( new TimeValue(27, "13:00", "13:00", true) );
            Add( new TimeValue(28, "13:30", "13:30", true) );
            Add( new TimeValue(29, "14:00", "14:00", true) );
            Add( new TimeValue(30, "14:30", "14:30", true) );
            Add( new TimeValue(31, "15:00", "15:00", true) );
            Add( new TimeValue(32, "15:30", "15:30", true) );
            Add( new TimeValue(33, "16:00", "16:00", true) );
            Add( new TimeValue(34, "16:30", "16:30", true) );
            Add( new TimeValue(35, "17:00", "17:00", true) );
            Add( new TimeValue(36, "17:30", "17:30", true) );
            Add( new TimeValue(37, "18:00", "18:00", true) );
            Add( new TimeValue(38, "18:30", "18:30", true) );
            Add( new TimeValue(39, "19:00", "19:00", true) );
            Add( new TimeValue(40, "19:30", "19:30", true) );
            Add( new TimeValue(41, "20:00", "20:00", true) );
            Add( new TimeValue(42, "20:30", "20:30", true) );
            Add( new TimeValue(43, "21:00", "21:00", true) );
            Add( new TimeValue(44, "21:30", "21:30", true) );
            Add( new TimeValue(45, "22:00", "22:00", true) );
            Add( new TimeValue(46, "22:30", "22:30", true) );
            Add( new TimeValue(47, "23:00", "23:00", true) );
            // The list stops at 23:30 with id 48. There is no 24:00 entry, so an end-of-day time
            // is not among the codes.
            Add( new TimeValue(48, "23:30", "23:30", true) );
        }

        /// <summary>
        /// Add a TimeValue
        /// </summary>
        /// <param name="g"></param>
        public void Add( TimeValue g )
        {
            // The cast picks the base Add overload that takes IIDCodeDescriptionEntity.
            base.Add( (IIDCodeDescriptionEntity)g );
        }

        /// <summary>
        /// Return a TimeValue by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public new TimeValue Item( int index )
        {
            // The new modifier hides the base Item(int), so callers get a TimeValue without
            // casting. The as cast gives null instead of throwing when the stored entry is another
            // type.
            return base.Item(index) as TimeValue;
        }

        /// <summary>
        /// Return a TimeValue by Code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public TimeValue Item(string code)
        {
            // A null code is passed on as an empty string, so ItemByCode is never called with null
            // from here. None of the 48 codes added by the constructor is empty.
            if (code == null)
            {
                return base.ItemByCode("") as TimeValue;
            }
            // Codes added by the constructor use the zero-padded HH:mm form, such as 08:30, so
            // callers should pass codes in that form.
            return base.ItemByCode(code) as TimeValue;
        }
    }
}
