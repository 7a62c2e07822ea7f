/*
 * Declares a read-only view of a pastoral contact at a school: school and contact names, role,
 * school email and phone, an address and a partnership-guest flag.
 */
namespace SYMETRO.Entities
{
    /// <summary>
    /// Pastoral contact at a school
    /// </summary>
    public interface IPastoralContact
    {
        StringAttribute SchoolNameAttribute { get; }
        StringAttribute ContactNameAttribute { get; }
        StringAttribute ContactRoleAttribute { get; }
        StringAttribute SchoolEmailAttribute { get; }
        StringAttribute SchoolPhoneAttribute { get; }
        Address Address { get; }
        bool IsPartnershipGuest { get; }
    }
}
