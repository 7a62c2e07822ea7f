/*
 * Declares one dated traveller record for a person: an id, start and end dates, a traveller type
 * and a data source. The dates, type and source also appear as attribute wrappers. No member has a
 * setter.
 */
using System;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Dated traveller record
    /// </summary>
    public interface ITravelDetail
    {
        int ID { get; }
        int PersonId { get; }
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        IIDCodeDescriptionEntity TravellerType { get; }
        IIDCodeDescriptionEntity Datasource { get; }
        DateAttribute StartDateAttribute { get; }
        DateAttribute EndDateAttribute { get; }
        EntityAttribute DatasourceAttribute { get; }
        EntityAttribute TravellerTypeAttribute { get; }
    }
}
