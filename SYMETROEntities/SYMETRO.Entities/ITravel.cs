namespace SYMETRO.Entities
{
    /// <summary>
    /// Travel details of a student
    /// </summary>
    public interface ITravel
    {
        /// <summary>
        /// Travel modes can hold several values, and the route holds one.
        /// </summary>
        EntityCollectionAttribute TravelModesAttribute { get; }
        EntityAttribute RouteAttribute { get; }
        BoolAttribute LEATransportAttribute { get; }
    }
}
