namespace SYMETRO.Entities
{
    /// <summary>
    /// an AddressState is used to show the external state of an Address object
    /// </summary>
    public enum AddressState
    {
        /// <summary>
        /// Only Deleted, New and Updated map to a save status code; Attached and Unchanged produce
        /// an empty status.
        /// </summary>
        New,
        Attached,
        Updated,
        Unchanged,
        Deleted
    };
}
