namespace SYMETRO.Entities
{
    /// <summary>
    /// Parental consents of a student
    /// </summary>
    public interface IParentalConsent
    {
        StringAttribute ParentalConsentCommentsAttribute { get; }
        /// <summary>
        /// The free-text comments are kept separately from the list of consents.
        /// </summary>
        EntityCollectionAttribute ParentalConsentsAttribute { get; }
    }
}
