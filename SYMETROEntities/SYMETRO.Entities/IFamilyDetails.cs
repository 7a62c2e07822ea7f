/*
 * Declares a student's family details: contact relations, addressee and salutation text, a
 * mailing-point flag, family links, siblings, addresses and the home address id. StudAddresses is
 * the only member with a setter.
 */
namespace SYMETRO.Entities
{
    /// <summary>
    /// Family details of a student
    /// </summary>
    public interface IFamilyDetails
    {
        IContactRelations Contacts { get; }
        StringAttribute AddresseeAttribute { get; }
        StringAttribute SalutationAttribute { get; }
        BoolAttribute MailingPointAttribute { get; }
        FamilyLinks FamilyLinks { get; }
        int PersonID { get; }
        Siblings Siblings { get; }
        PersonAddressCollection StudAddresses { get; set; }
        IAddressCollection AddressCollection { get; }
        int StudentHomeAddressId { get; }
        InformationDomainEnum FamilyDetailsInformationDomain { get; }
    }
}
