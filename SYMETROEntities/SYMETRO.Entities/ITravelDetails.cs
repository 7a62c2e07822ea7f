/*
 * Declares a collection of dated traveller records: lookup by date, a new-detail factory taking a
 * readOnly flag, applying a detail by its id, and a change check.
 */
using System;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Collection of traveller records
    /// </summary>
    public interface ITravelDetails
    {
        ITravelDetail RecordOnDate(DateTime date);
        ITravelDetail GetNewDetail(bool readOnly);
        bool ApplyById(ITravelDetail detail);
        bool Changed();
    }
}
