/*
 * Declares the contract for a student's additional details, covering meals, recoupment, agency and
 * agent links, free meal and school milk records and key dates. It also inherits the members of
 * ITravel and IWelfareDetails. No property has a setter, and most return attribute wrapper objects
 * rather than plain values.
 */
namespace SYMETRO.Entities
{
    /// <summary>
    /// Additional details of a student
    /// </summary>
    public interface IAdditionalDetails : ITravel, IWelfareDetails
    {
        int PersonID { get; }
        EntityCollectionAttribute MealsAttribute { get; }
        EntityAttribute RecoupmentAttribute { get; }
        EntityAttribute ConnexionsAssentAttribute { get; }
        BoolAttribute JSAIncomeSupportAttribute { get; }
        StringAttribute RecoupmentLEACodeAttribute { get; }
        StringAttribute RecoupmentLEADescriptionAttribute { get; }
        IntegerAttribute RecoupmentIdAttribute { get; }
        Recoupment Recoupment { get; }
        AgencyLinkedStudents LinkedAgencies { get; }
        StudentMembershipCollection FreeMealDetails { get; }
        StudentMembershipCollection FreeSchoolMilkDetails { get; }
        AgentLinkedStudents LinkedAgents { get; }
        DateAttribute DateOfAdmissionAttribute { get; }
        DateAttribute DateOfLeavingAttribute { get; }
        DateAttribute DateOfDeathAttribute { get; }
        DateAttribute DateOfBirthAttribute { get; }
        /// <summary>
        /// Takes any other implementation of this same contract as its source, so details can be
        /// copied between implementations without knowing their concrete types.
        /// </summary>
        void Assign(IAdditionalDetails copyThis);
    }
}
