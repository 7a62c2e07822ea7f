namespace SYMETRO.Entities
{
    /// <summary>
    /// Welfare details of a student
    /// </summary>
    public interface IWelfareDetails
    {
        /// <summary>
        /// The in-care details are membership records, and child protection is its own record
        /// collection.
        /// </summary>
        StudentMembershipCollection InCareDetails { get; }
        ChildProtectionRecords ChildProtectionRecords { get; }
    }
}
