/*
 * Declares two change-state enums, for sibling records and telephone numbers, whose numeric values
 * differ and so are not interchangeable.
 */
namespace SYMETRO.Entities
{
    #region Sibling Status
    public enum SiblingStatus
    {
        Unchanged = -1,
        /// <summary>
        /// Updated is zero, so an unassigned SiblingStatus defaults to Updated rather than
        /// Unchanged.
        /// </summary>
        Updated = 0,
        New = 1,
        Deleted = 2
    };
    #endregion


    #region Telephone Number State
    public enum TelephoneState
    {
        Unknown = 0,
        Unchanged = 1,
        New = 2,
        Updated = 3,
        Deleted = 4
    }
    #endregion


}
