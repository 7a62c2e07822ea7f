using System.Collections;

namespace SYMETRO.Entities.Admissions
{
    /// <summary>
    /// Traveller details of an admission
    /// </summary>
    public interface IAdmissionTravellerDetails
    {
        /// <summary>
        /// This is an untyped IList, so items must be cast by the caller.
        /// </summary>
        IList TravellerDetails { get; }
    }
}
